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
    }
}
