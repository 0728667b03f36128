/*
 * Hands itself to GameMgr's final battle manager when it starts.
 */
using UnityEngine;

public class Bridge : MonoBehaviour
{
    private void Start()
    {
        GameMgr.Instance.finalBattleMgr.bridge = this;
    }

    void Update()
    {
        
    }
}
