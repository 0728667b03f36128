/*
 * Shows the player's carried rocks as a stack of brick objects that grows and shrinks with tweens.
 * Static EventsController events hand an amount through _counter and start coroutines that add or
 * remove bricks one at a time, tracked by the shared index. A transfer counter raises
 * OnDisableInput(true) when the first transfer starts and false when the last ends or the object
 * is disabled, while trigger callbacks track touching rock colliders for IsCollideRock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayerRockDepositor : MonoBehaviour
{
    [SerializeField] private GameObject[] bricks;
    [SerializeField] private Vector3 size;
    [SerializeField] private Vector3 offset;
    [SerializeField] private Transform shadowCast;
    private List<GameObject> brickList;
    /// <summary>
    /// Count of bricks placed by deposits: a new brick goes into brickList at this position, and a
    /// use takes the one just below it.
    /// </summary>
    [SerializeField] private int index;
    private float delay;
    private int _counter;
    private float highestPeakBrick;

    public event Action OnUseRock;
    // True while bricks are being deposited or used, false once the last transfer ends.
    public event Action<bool> OnDisableInput;

    /// <summary>
    /// Rock colliders currently inside this trigger, kept free of duplicates so one exit removes
    /// one entry.
    /// </summary>
    private readonly List<Collider> touchingRocks = new List<Collider>();
    private int runningTransfers;

    private void Awake()
    {
        brickList = new List<GameObject>(15);
    }

    private void Start()
    {
        EnableBricks(3);
        EventsController.OnBulkDepositRockEvent += BulkDepositRockCallback;
        EventsController.OnUseRockEvent += UseRockCallback;
        EventsController.OnBulkUseRockEvent += BulkUseRockCallback;
        delay = 0.3f;
    }

    private void OnDestroy()
    {
        EventsController.OnBulkDepositRockEvent -= BulkDepositRockCallback;
        EventsController.OnUseRockEvent -= UseRockCallback;
        EventsController.OnBulkUseRockEvent -= BulkUseRockCallback;
    }

    private void OnEnable()
    {
        tag = BattleLand.Tag.Player;
    }

    private void OnDisable()
    {
        tag = BattleLand.Tag.Untagged;
        // Deactivation stops the transfer coroutines, so input is handed back here.
        if (runningTransfers > 0)
        {
            runningTransfers = 0;
            OnDisableInput?.Invoke(false);
        }
    }
    public void SetDepositor(bool enable)
    {
        shadowCast.gameObject.SetActive(enable);
    }

    public bool IsCollideRock()
    {
        // Colliders that were destroyed, disabled or deactivated while touching are dropped here
        // before counting.
        touchingRocks.RemoveAll(rock => rock == null || !rock.enabled || !rock.gameObject.activeInHierarchy);
        return touchingRocks.Count > 0;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<RockController>() != null && !touchingRocks.Contains(other))
            touchingRocks.Add(other);
    }

    private void OnTriggerExit(Collider other)
    {
        touchingRocks.Remove(other);
    }

    private void BeginTransfer()
    {
        // Counting lets overlapping transfers share one disable and enable pair: input is disabled
        // on the step from zero to one here and restored on the step from one to zero in
        // EndTransfer.
        runningTransfers++;
        if (runningTransfers == 1)
            OnDisableInput?.Invoke(true);
    }

    private void EndTransfer()
    {
        runningTransfers--;
        if (runningTransfers == 0)
            OnDisableInput?.Invoke(false);
    }


    // Show Bricks Based on the Player Satchel position
    private void EnableBricks(int length)
    {
        var currentRow = length / 3;
        // Bricks appear faster on higher rows: length 3 gives currentRow 1 and a delay of 0.3
        // minus 0.05, so 0.25 seconds.
        delay = 0.3f - (0.05f * currentRow);

        // used to position depositors elements
        var index = 2;
        var start = transform.localPosition.x + offset.x;
        var startY = transform.localPosition.y;

        for (int i = 0; i < bricks.Length; i++)
        {
            var pos = bricks[index].transform.localPosition;
            bricks[index].transform.DOLocalMove(pos + new Vector3(start, startY), delay);
            bricks[index].transform.DOScale(1, delay).OnComplete(() =>
            {
                bricks[2].SetActive(false);

            });
        }

        for (int i = 0; i < length; i++)
        {
            var row = i / 3;
            // Three bricks per row centered on x: i = 4 gives row 1 and column 4 % 3 - 1 = 0, so
            // offset (0, size.y, 0).
            offset = new Vector3((i % 3 - 1) * size.x, row * size.y, 0);
            var element = Instantiate(bricks[0], bricks[0].transform.position, bricks[0].transform.rotation);
            element.transform.parent = transform;
            element.transform.DOLocalMove(new Vector3(start, startY) + offset, delay + 0.1f);
            element.transform.DOScale(1, delay);
            brickList.Insert(0, element);

        }
    }

    private void BulkDepositRockCallback(int amount)
    {
        _counter = amount;
        // StartCoroutine runs DepositRock up to its first yield at once, so it copies _counter
        // before another event can overwrite it.
        StartCoroutine(DepositRock());
    }

    private void BulkUseRockCallback(int amount)
    {
        _counter = amount;
        StartCoroutine(UseRock());
    }

    private void UseRockCallback()
    {
        BulkUseRockCallback(1);
        OnUseRock?.Invoke();
    }

    IEnumerator DepositRock()
    {
        // Works out to 0.3 / 2 - 0.05 = 0.1 seconds for each new brick's scale-up.
        float scaleDuration = (0.3f / 2) - 0.05f;
        var length = _counter;
        _counter = 0;
        BeginTransfer();


        for (int i = 0; i < length; i++)
        {
            var row = index / 3;
            offset = new Vector3((index % 3 - 1) * size.x, row * size.y, 0);
            var element = Instantiate(bricks[0], transform.localPosition, Quaternion.identity);
            element.transform.parent = transform;
            element.transform.DOLocalMove(offset, delay);
            element.transform.DOScale(1, scaleDuration);

            brickList.Insert(index, element);
            index++;

            // Waits shrink by 0.1 seconds per row: 0.3 on row 0, 0.2 on row 1, 0.1 on row 2.
            yield return new WaitForSecondsRealtime(0.3f - row * 0.1f);

        }
        EndTransfer();
    }

    IEnumerator UseRock()
    {
        var length = _counter;
        _counter = 0;
        BeginTransfer();

        for (int i = 0; i < length; i++)
        {
            // With no bricks left an iteration only waits, so asking for more than the stack holds
            // removes what is there.
            if(index - 1 >= 0)
            {
                var brick = brickList[index - 1];
                index--;

                // The scale snaps to zero after 0.15 seconds, midway through the 0.3-second move
                // back to the depositor's origin.
                brick.transform.DOScale(Vector3.zero, 0).SetDelay(0.1f + 0.05f).SetEase(Ease.InOutCubic);
                brick.transform.DOLocalMove(Vector3.zero, 0.3f).SetDelay(0.05f).SetEase(Ease.InOutCubic).OnComplete(() =>
                {
                    // The list entry goes only when the move ends, though index already dropped
                    // when the removal began.
                    brickList.Remove(brick);
                    Destroy(brick);
                });
            }

            yield return new WaitForSecondsRealtime(0.2f);

        }
        EndTransfer();
    }
}
