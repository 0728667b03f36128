/*
 * Reward chest that, once enabled outside MAreaTwo, switches the game to GetReward and sets a
 * waypoint marker. Reaching the marker removes it and starts the Open animation once. CloseChest
 * plays particles and flies a melon coin that awards CoinEarned on arrival. ChestOpenCallback
 * first returns the state to MainMenu.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Events;

public class WinChest : MonoBehaviour
{
    [SerializeField] private Animator animator;

    [SerializeField] private ParticleSystem chestOpenParticle;

    [SerializeField] private ParticleSystem chestSparkleParticle;

    [SerializeField] private ReturnHomeMarker chestMarker;

    private bool isOpened = false;

    public static readonly int CoinEarned = 100;

    private void OnEnable()
    {
        if (GameMgr.Instance == null || GameMgr.Instance.gameState == GameState.MAreaTwo) return;
        GameMgr.Instance.gameState=GameState.GetReward;
        WayPointMgr.Instance.SetPlayerMarker(chestMarker, () => ReachHome());
    }

    void ReachHome()
    {
        WayPointMgr.Instance.TryRemovePlayerMarker(chestMarker);
        OpenChest();
    }

    private void OnDisable()
    {
        // Removes the marker if the chest is disabled before the player reaches it.
        WayPointMgr.Instance.TryRemovePlayerMarker(chestMarker);
    }

    private void SpawnRewardCoin()
    {
        
        Sequence celebrationSequence = DOTween.Sequence();

        MelonCoin melonCoin = GameMgr.Instance.coinFactory.GetMelonCoin();

        melonCoin.transform.position = transform.position;

        melonCoin.gameObject.SetActive(true);
        
        melonCoin.StartLerp(() =>
        {
            // Coins are credited only when the lerp finishes, not when the coin spawns.
            CoinMgr.Instance.GetCoin(CoinEarned,transform);
        }, 30);

        celebrationSequence.Play();
    }

    private void OpenChest()
    {
        // Stops a repeated marker callback from restarting the open animation.
        if (isOpened) return;
        isOpened = true;
        animator.SetBool("Open", true);
    }

    [Button]
    public void CloseChest() // 动画事件后调用
    {
        chestOpenParticle.Play();
        chestSparkleParticle.Play();
        SpawnRewardCoin();
    }

    private void ChestOpenCallback()
    {
        GameMgr.Instance.gameState=GameState.MainMenu;
        CloseChest();
    }
}
