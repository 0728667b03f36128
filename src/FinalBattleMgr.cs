/*
 * Serializable holder of the final battle's bridge, kept inside GameMgr.
 */
using System;

[Serializable]
public class FinalBattleMgr
{
    public Bridge bridge;
}
