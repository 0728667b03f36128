/*
 * Serializable data holding one boolean flag, isRareAi.
 */
using System;

[Serializable]
public class User
{
    public bool isRareAi;
}
