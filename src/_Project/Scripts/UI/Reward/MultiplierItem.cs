/*
 * Serializable pair of an integer multiplier and its display Color, edited inline wherever a field
 * holds it.
 */
using System;
using Il2CppDummyDll;
using UnityEngine;

namespace _Project.Scripts.UI.Reward;

[Token(Token = "0x2000101")]
[Serializable]
public class MultiplierItem
{
	[Token(Token = "0x4000487")]
	[FieldOffset(Offset = "0x8")]
	public int multiplierValue;

	[Token(Token = "0x4000488")]
	[FieldOffset(Offset = "0xC")]
	public Color multiplierColor;
}
