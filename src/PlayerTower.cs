/*
 * Gives a player tower health that grows with each level-up and is reset when a base is created or
 * all bases are rebuilt, and handles what happens at zero health. Event handlers are attached only
 * while the object is enabled. Collapse branches on whether an NPCController sits on the same
 * object. If it does, the tower dies as a character with a tower-fallen event and a death
 * animation. Otherwise it plays its particle, disables base obstacles and raises the base-fall
 * event.
 */
using rvgclone.Game.Scripts;
using UnityEngine;
using UnityEngine.AI;

[SelectionBase]
public class PlayerTower : ALife
{
    private NPCController npcController;

    [SerializeField] private ParticleSystem fallParticle;
    private NavMeshObstacle navMeshObstacle;
    private BaseController baseController;
    private UIHealth uiHealth;

    #region Base Methods
    private void Awake()
    {
        navMeshObstacle = GetComponent<NavMeshObstacle>();
        baseController = GetComponent<BaseController>();

        
        TryGetComponent(out uiHealth);
    }

    private void OnEnable()
    {
        // Health is set up before the handlers are attached, on every enable.
        SetupHealth();

        EventsController.OnLevelUp += OnLevelUp;
        EventsController.OnBaseCreateEvent += OnBaseCreate;
        EventsController.OnReachHomeEvent += OnHomeReach;
        EventsController.OnRebuildAllBaseEvent += ResetInfo;
    }
    
    private void OnLevelUp()
    {
        var igPerLevel = PlayerPrefConstant.IgPerLevel;
        // The increase goes both to this instance's maxHealth and to the stored TownHealth, and
        // only then is health refilled.
        maxHealth += igPerLevel;
        
        PlayerPrefConstant.TownHealth += igPerLevel;
        ResetHealth();
    }
    
    private void OnDisable()
    {
        EventsController.OnLevelUp -= OnLevelUp;
        EventsController.OnBaseCreateEvent -= OnBaseCreate;
        EventsController.OnReachHomeEvent -= OnHomeReach;
        EventsController.OnRebuildAllBaseEvent -= ResetInfo;
    }

    private void OnBaseCreate(int index)
    {
        ResetInfo();
    }

    #endregion

    public void ResetInfo()
    {
        ResetHealth();

        // uiHealth is optional because Awake only tries to fetch it.
        if (uiHealth != null)
        {
            uiHealth.ResetInfo();
        }
    }
    
    private void OnHomeReach()
    {
        if (npcController != null)
        {
            npcController.IsRunning = false;
        }
    }
    
    private void Start()
    {
        // npcController is null on towers that have no NPCController; the home-reach handler
        // depends on this.
        TryGetComponent(out npcController);
    }
    
    public override void OnHealthChange()
    {
        if (health <= 0f)
        {
            Collapse();
        }
    }
    
    private void Collapse()
    {
        // Queries the component again and overwrites the field set in Start. If an NPCController
        // is present the tower is treated as a character; otherwise it is treated as a building.
        if (TryGetComponent(out npcController))
        {
            EventsController.TownTowerFallen();
            IsDead = true;

            GetComponent<Collider>().enabled = false;
            GetComponent<NPCController>().ExecuteAnim(PlayerAnimation.Dead);
        }
        
        else
        {
            fallParticle.Play();
            baseController.DisableObstacles();
            EventsController.RaisePlayerBaseFallEvent();
        }
    }
}
