using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Plays the parachute drop one time, moving the player model and the main camera down together.
/// </summary>
public class Parachute : MonoBehaviour
{
    [SerializeField] private ParticleSystem webBreak;
    [SerializeField] private GameObject playerModel;
    [SerializeField] private MeshRenderer packModel;

    int i = 0;

    [SerializeField] private float fallSpeed = 4f;

    // A dropped unit: it sinks at fallSpeed down to its hook's height, then the landed callback
    // gets the unit; onDeath runs once if the unit's health runs out.
    private NPCController npc;
    private Action onDeath;
    private Action<object> onLanded;
    private Action<object> onFailed;
    private float groundHeight;
    private bool landed;
    private bool seenAlive;
    private bool deathReported;

    public void Init(NPCController npc, Vector3 pos, Action onDeath = null)
    {
        this.npc = npc;
        this.onDeath = onDeath;
        npc.transform.position = pos;
        groundHeight = pos.y;
        landed = false;
        seenAlive = false;
        deathReported = false;
    }

    // The unit lands at the hook's height; onFailed gets the unit when it dies before it lands.
    public void AddCallback(Transform hook, Action<object> onLanded, Action<object> onFailed)
    {
        this.onLanded = onLanded;
        this.onFailed = onFailed;
        if (hook != null)
            groundHeight = hook.position.y;
    }

    private void Update()
    {
        if (npc == null || deathReported) return;

        // A unit whose health is not set up yet is not dead: only a fall from alive counts.
        if (npc.health > 0)
            seenAlive = true;
        else if (seenAlive)
        {
            deathReported = true;
            if (!landed)
                onFailed?.Invoke(npc);
            onDeath?.Invoke();
            return;
        }

        if (landed) return;

        var pos = npc.transform.position;
        pos.y = Mathf.Max(groundHeight, pos.y - fallSpeed * Time.deltaTime);
        npc.transform.position = pos;

        if (pos.y <= groundHeight)
        {
            landed = true;
            packModel.enabled = false;
            onLanded?.Invoke(npc);
        }
    }

    public void DropParachute()
    {
        // The counter makes any call after the first do nothing.
        if (i > 0)
            return;

        i++;
        // Unparented so the web-break effect stays in place and is not moved by the player.
        webBreak.transform.parent = null;
        webBreak.gameObject.SetActive(true);
        webBreak.transform.localScale = new Vector3(1f, 1f, 1f);
        webBreak.GetComponent<AutoDestroyObject>().enabled = true;
        packModel.enabled = false;


        Vector3 camOffset, playerOffset;
        playerOffset = new Vector3(0, 10.3f, 5.61f);
        camOffset = new Vector3(0, 13.5f, 4.61f);

        playerModel.transform
            .DOLocalRotate(new Vector3(270, 229, 183), 0.2f)
            .OnComplete(() =>
            {
                // Moves the model down by playerOffset over 0.5 seconds, then snaps it to local
                // zero with no rotation.
                playerModel.transform.DOLocalMove(playerModel.transform.localPosition - playerOffset,
                    0.5f).SetEase(Ease.InQuad).OnComplete(() => 
                    {
                        playerModel.transform.localPosition = Vector3.zero;
                        playerModel.transform.localRotation = Quaternion.identity;
                    });

                // The camera drops by a slightly different offset, 13.5 up and 4.61 forward, over
                // the same 0.5 seconds.
                Camera.main.transform.DOLocalMove(Camera.main.transform.localPosition - camOffset, 0.5f).SetEase(Ease.InQuad);
            });
    }
}
