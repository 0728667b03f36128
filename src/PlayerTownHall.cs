/*
 * Keeps the town hall's health and its row of per-base health bars in step with the enabled bases,
 * and plays a one-time collapse when health reaches zero. Child i of healthBar belongs to
 * BaseInfos[i], so every loop that shows, hides or refreshes bars relies on both having matching
 * order and count. A fall is guarded by hasFallen and ignored once the level is finished. A revive
 * clears that guard, hides the broken parts again and sets health to 1.
 */
using UnityEngine;

public class PlayerTownHall : ALife
{
    [SerializeField] private ParticleSystem fallParticle;
    private BaseController baseController;
    public Transform brokenParts;
    public GameObject healthBar;
    private Coroutine callback;
    private bool hasFallen;
    
    private void Awake()
    {
        baseController = GetComponent<BaseController>();
    }
    
    private void Start()
    {
        SetupHealth();
    }
    
    private void OnEnable()
    {
        // This runs after Awake, so baseController is already set. Only bars for bases that are
        // currently enabled are shown, and OnDisable hides all of them.
        for (var i = 0; i < baseController.BaseInfos.Length; i++)
        {
            if (baseController.BaseInfos[i].IsEnable)
            {
                healthBar.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        
        EventsController.OnBaseCreateEvent += EnableHealthBar;
        EventsController.OnLevelUp += OnLevelUp;
        EventsController.OnPlayerReviveEvent += OnPlayerRevive;
    }
    
    private void OnDisable()
    {
        foreach (Transform child in healthBar.transform)
        {
            child.gameObject.SetActive(false);
        }
        
        EventsController.OnBaseCreateEvent -= EnableHealthBar;
        EventsController.OnLevelUp -= OnLevelUp;
        EventsController.OnPlayerReviveEvent -= OnPlayerRevive;
    }
    
    private void EnableHealthBar(int index)
    {
        // index is the created base's slot in BaseInfos and must be a valid child index of
        // healthBar.
        healthBar.transform.GetChild(index).gameObject.SetActive(true);
    }
    
    public void OnLevelUp()
    {
        var igPerLevel = PlayerPrefConstant.IgPerLevel;
        maxHealth += igPerLevel;
        PlayerPrefConstant.TownHealth += igPerLevel;
        ResetHealth();

        for (var i = 0; i < baseController.BaseInfos.Length; i++)
        {
            if (baseController.BaseInfos[i].IsEnable)
            {
                // After the refill, each enabled base's bar is refreshed; bars for disabled bases
                // are left alone.
                healthBar.transform.GetChild(i).GetComponent<UIHealth>().ResetInfo();
            }
        }
    }
    
    public override void OnHealthChange()
    {
        if (health <= 0f)
        {
            // hasFallen makes repeated zero-health changes run the collapse, the fall event and
            // the currency payout only once per fall, and nothing runs once the level is finished.
            if (!hasFallen && !GameController.LevelFinished)
            {
                hasFallen = true;
                Collapse();
                EventsController.HasTownFallen();
                
                // On a fall this run's earnings are added to the currency count and then announced
                // through CurrencyCreate.
                PlayerPrefConstant.IronGoldCount += PlayerPrefConstant.IgPerRun;
                EventsController.CurrencyCreate();
            }
        }
    }
    
    private void Collapse()
    {
        for (var i = 0; i < baseController.BaseInfos.Length; i++)
        {
            if (baseController.BaseInfos[i].IsEnable)
            {
                healthBar.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        
        brokenParts.gameObject.SetActive(true);
        
        foreach (Transform child in brokenParts)
        {
            var rb = child.GetComponent<Rigidbody>();
            // The same dx is used for x and z, so each piece flies off diagonally. For example, dx
            // = 1.5 and py = 4 give an impulse of (1.5, 4, 1.5), applied both as force and as
            // torque.
            var dx = Random.Range(-2f, 2f);
            var py = Random.Range(3f, 6f);
            var randForce = new Vector3(dx, py, dx);
            rb.AddForce(randForce, ForceMode.Impulse);
            rb.AddTorque(randForce, ForceMode.Impulse);
        }
        
        fallParticle.Play();
    }
    
    private void OnPlayerRevive()
    {
        hasFallen = false;
        
        for (var i = 0; i < baseController.BaseInfos.Length; i++)
        {
            if (baseController.BaseInfos[i].IsEnable)
            {
                healthBar.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
        
        brokenParts.gameObject.SetActive(false);
        // Health restarts at 1 rather than at maxHealth.
        health = 1f;
    }
}
