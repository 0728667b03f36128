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
        }

        // The host events of the example, played on its scene (Scene.Build).
        protected static void Play(params string[] lines)
        {
            foreach (var line in lines)
                Program.Play(line);
        }

        protected static T Find<T>(string path) => Host.Find(path).GetComponent<T>();

        protected static string Text(string path) => Find<TMP_Text>(path).text;
    }
}
