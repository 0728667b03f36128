/*
 * Makes bricks into a trolley at a set rate, sends each one toward a send point, and stores bricks
 * that come back into its trigger as visible slots under storeBricksRoot. The stored count is
 * saved to PlayerPrefs. Update fills the trolley slots one at a time from the pool. When every
 * slot is used, MakeTrolleyEmpty detaches and hides the trolley's children one per wood-clip
 * length, and production waits until it finishes. The rate comes from brickCreateRate, which
 * OnEnable, OnDisable and the miner level-up event adjust using a shared upgrade value; delay is
 * derived from the rate. When the store is full, an event is raised and Update stops producing.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ScriptableObjects;
using TMPro;
using UnityEngine;

public class AutoMiner : MonoBehaviour
{
    [SerializeField] private Transform trolley;
    [SerializeField] private Transform trolleyBricksRoot;
    [SerializeField] private Transform trolleyBrickSendPoint;
    [SerializeField] private Transform storeBricksRoot;
    [SerializeField] private TMP_Text brickCountText;
    public int autoMinerCapacity;

    [Tooltip("How Much Bricks Complete Per seconds")]
    public int brickCreateRate;

    /// <summary>
    /// Local slot positions are copied in Awake, before MakeTrolleyEmpty detaches the children they
    /// came from.
    /// </summary>
    private Vector3[] trolleyBrickPos;
    /// <summary>
    /// Points to the next trolley slot to fill and runs from 0 up to trolleyBrickPos.Length, at
    /// which point it resets to 0.
    /// </summary>
    private int brickId = 0;
    /// <summary>
    /// Counts the bricks in the store; it is saved under AutoMinerBrickKey and kept no higher than
    /// storeBricksRoot.childCount.
    /// </summary>
    private int currentBrickCount;

    private const string AutoMinerBrickKey = "AutoMinerBrick";

    private float delay;
    private Sequence seq;
    /// <summary>
    /// Cleared for one second after each accepted brick. Bricks that arrive during that second are
    /// ignored entirely and stay active.
    /// </summary>
    private bool enableCollision = true;

    private void Awake()
    {
        trolleyBrickPos = new Vector3[trolleyBricksRoot.childCount];
        for (int i = 0; i < trolleyBrickPos.Length; i++)
        {
            trolleyBrickPos[i] = trolleyBricksRoot.GetChild(i).localPosition;
        }
    }

    private void OnEnable()
    {
	    EventsController.OnMinerLevelUpEvent += AutoMinerLevelUP;

	    // Subtracts 10 from the shared value, then lowers the rate by the new value. For example,
	    // a rate of 20 with a value of 15 gives a value of 5 and a rate of 15.
	    UpgradeHandler.instance.autoTurret.timeToCompleteTurret -= 10;
	    print(UpgradeHandler.instance.autoTurret.timeToCompleteBrick + "=====> OLD CREATE RATE");
	    brickCreateRate = brickCreateRate - UpgradeHandler.instance.autoTurret.timeToCompleteTurret;
	    print(brickCreateRate + "=====> NEW CREATE RATE");
	    
	    // Delay is seconds per brick, so a rate of 15 gives about 0.067 s.
	    delay = 1f / brickCreateRate;
	    print(delay + "=====> NEW DELAY");

	    StartCoroutine(MakeTrolleyEmpty());
    }

    private void OnDisable()
    {
	    EventsController.OnMinerLevelUpEvent -= AutoMinerLevelUP;
	    print(UpgradeHandler.instance.autoTurret.timeToCompleteBrick + "=====> CREATE RATE NOT MODIFIED");
	    // Adds the shared value back before restoring its 10, the reverse of OnEnable's order. In
	    // the example above, 15 + 5 gives 20 and the value returns to 15.
	    brickCreateRate = brickCreateRate + UpgradeHandler.instance.autoTurret.timeToCompleteTurret;
	    UpgradeHandler.instance.autoTurret.timeToCompleteTurret += 10;
	    print(brickCreateRate + "=====> REVERTED");
	    
	    delay = 1f / brickCreateRate;
	    print(delay + "=====> REDUCED DELAY");

	    StartCoroutine(MakeTrolleyEmpty());
    }

    void AutoMinerLevelUP()
    {
	    // A level-up applies the same step as OnEnable on top of the current rate.
	    UpgradeHandler.instance.autoTurret.timeToCompleteTurret -= 10;
	    brickCreateRate = brickCreateRate - UpgradeHandler.instance.autoTurret.timeToCompleteTurret;
	    delay = 1f / brickCreateRate;
    }

    // Start is called before the first frame update
    void Start()
    {
        currentBrickCount = PlayerPrefs.GetInt(AutoMinerBrickKey, 0);
        if (currentBrickCount != 0)
        {
            // Clamping stops a saved count larger than the number of slots from indexing past the
            // store's children.
            currentBrickCount = Mathf.Clamp(currentBrickCount, 0, storeBricksRoot.childCount);
            for (int i = 0; i < currentBrickCount; i++)
            {
                storeBricksRoot.GetChild(i).gameObject.SetActive(true);
            }
        }

        brickCountText.text = currentBrickCount + " / 30";

        delay = 1f / brickCreateRate;

        trolley.gameObject.SetActive(true);
        StartCoroutine(MakeTrolleyEmpty());
    }

    IEnumerator MakeTrolleyEmpty()
    {
        trolley.parent.gameObject.SetActive(true);
        // Killing the previous sequence means a new call restarts emptying from whatever children
        // remain.
        seq?.Kill();
        seq = DOTween.Sequence();

        // One clip is chosen per emptying, and its length sets the spacing between removals.
        var clipToPlay = ResourceManager.Instance.GetRandomWoodClip();
        var clipLength = clipToPlay.length;

        // Removal runs from the last child down, so each queued index still matches a child when
        // its callback fires.
        for (int i = trolleyBricksRoot.childCount - 1; i >= 0; i--)
        {
            // The copy gives each callback its own index, because the for-loop variable is shared
            // across iterations.
            var index = i;
            seq.AppendCallback(() =>
            {
                AudioSource.PlayClipAtPoint(clipToPlay, CameraManager.Instance.CurrentCamera.transform.position);
            });
            seq.AppendCallback(() =>
            {
                var child = trolleyBricksRoot.GetChild(index);
                // Detaching lowers childCount, which Update watches to resume production once the
                // trolley is bare.
                child.SetParent(null);
                child.gameObject.SetActive(false);
            });
            seq.AppendInterval(clipLength);
        }

        seq.OnComplete(() =>
        {
            trolley.parent.gameObject.SetActive(false);
            trolley.transform.position = transform.position;
        });
        // The coroutine yields only once; the removals happen in the sequence, not in the
        // coroutine.
        yield return null;
    }

    float cyclesUsed = 0;

    // Update is called once per frame
    void Update()
    {
        if (currentBrickCount >= storeBricksRoot.childCount)
            return;

        // No new bricks while the trolley is still being emptied.
        if (brickId == 0 && trolleyBricksRoot.childCount > 0)
            return;

        // Accumulates brick cycles over frames, so frames shorter than the delay add up.
        cyclesUsed += Time.deltaTime / delay;
        // Several bricks can come in one frame. For example, a 0.1 s delay and a 0.25 s frame add
        // 2.5 cycles, which makes two bricks and carries 0.5 over.
        while (cyclesUsed >= 1)
        {
            cyclesUsed--;

            var brick = PoolManager.Instance.GetPooledObject(ItemType.Brick);
            var brickTransform = brick.transform;
            // Puts the brick in the next trolley slot, at the position cached in Awake.
            brickTransform.SetParent(trolleyBricksRoot);
            brickTransform.localPosition = trolleyBrickPos[brickId++];
            // The Brick component stays disabled while the brick flies out of the trolley.
            brick.GetComponent<Brick>().enabled = false;
            brick.SetActive(true);

            // The spin loops without end until OnTriggerEnter kills the brick's tweens on its
            // return.
            DOTween.Sequence()
                .Append(brickTransform.DOMove(trolleyBrickSendPoint.position, .2f))
                .Join(brickTransform.DORotate(new Vector3(0, 360, 0), .2f, RotateMode.FastBeyond360)
                    .SetLoops(-1, LoopType.Incremental));

            // After the last slot, emptying starts and brickId returns to 0, so Update then waits
            // while the trolley still has children.
            if (brickId == trolleyBrickPos.Length)
            {
                StartCoroutine(MakeTrolleyEmpty());
                brickId = 0;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Brick") && enableCollision)
        {
            enableCollision = false;
            DOVirtual.DelayedCall(1f, () => enableCollision = true);
            var brick = other.gameObject;
            brick.transform.DOKill();
            brick.SetActive(false);

            var childCount = storeBricksRoot.childCount;
            // When the store is full the brick is still hidden but not counted.
            if (currentBrickCount >= childCount)
                return;

            // The slot is indexed by the current count, so slots fill in child order.
            var storeSlot = storeBricksRoot.GetChild(currentBrickCount);
            var miniBrick = PoolManager.Instance.GetPooledObject(ItemType.MiniBrick);
            miniBrick.transform.position = brick.transform.position;

            // The mini brick makes a single jump with a power of 2, lasting 0.5 s.
            miniBrick.transform.DOLocalJump(storeSlot.position, 2, 1, .5f).SetEase(Ease.Flash).OnComplete(() =>
            {
                miniBrick.transform.localPosition = storeSlot.localPosition;
                storeSlot.gameObject.SetActive(true);
                miniBrick.SetActive(false);

                AudioManager.Instance.PlayGetCoinAudio();

                // The one-second collision lock outlasts the 0.5 s jump, so each jump raises the
                // count before the next brick picks its slot.
                currentBrickCount++;
                brickCountText.text = currentBrickCount + " / 30";
                ItemController.Instance.DecreaseBrickCount();
                PlayerPrefs.SetInt(AutoMinerBrickKey, currentBrickCount);
                // The equality check raises the full event once, on the brick that fills the last
                // slot.
                if (currentBrickCount == childCount)
                    EventsController.RaiseAutoMinerFullEvent();
            });
        }
    }
}
