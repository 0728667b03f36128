/*
 * A serializable flag saying whether one part of a base is enabled.
 */
using System;

[Serializable]
public class BaseInfo
{
    public bool IsEnable;
}
