using TMPro;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one clock: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Security.Tests
{
    public abstract class SceneTest
    {
        protected SceneTest()
        {
            Host.Reset();
            PlayerData.Save = new SaveData();
            GameManager.currentGameState = GameState.Idle;
            RewardCoinPopup.HasShownReward = RewardCoinPopup.ShowRate = false;
        }

        // The host events of the example, played on its scene (Scene.Build).
        protected static void Play(params string[] lines)
        {
            foreach (var line in lines)
                Program.Play(line);
        }

        // The player starts the battle at the enemy's base, walks up to its town hall and shoots it down.
        protected static void Win()
        {
            Play("wait 1", "enter EnemyBase Player", "enter Player/Front EnemyBase/TownHall", "wait 10");
            for (var i = 0; i < 5; i++)
                Play("anim Player/PlayerCustomizationParent FireBulletEvent");
        }

        protected static int Coins => PPController.GetItem(PPKeys.Coin);

        protected static T Find<T>(string path) => Host.Find(path).GetComponent<T>();

        protected static string Text(string path) => Find<TMP_Text>(path).text;
    }
}
