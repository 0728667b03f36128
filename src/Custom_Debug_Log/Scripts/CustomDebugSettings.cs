/*
 * Debug-log settings asset that CreateAssetMenu lets designers create from the editor's Create
 * menu. It holds a flag that switches logging on or off and a color choice for each of normal
 * logs, warnings and errors. Each Space attribute only adds inspector spacing.
 */
using System;
using Il2CppDummyDll;
using UnityEngine;

namespace Custom_Debug_Log.Scripts;

[Token(Token = "0x2000120")]
[Attribute(Name = "CreateAssetMenuAttribute", RVA = "0x3C5A9C", Offset = "0x3C5A9C")]
public class CustomDebugSettings : ScriptableObject
{
	[Token(Token = "0x4000561")]
	[FieldOffset(Offset = "0xC")]
	[Attribute(Name = "SpaceAttribute", RVA = "0x3C81D8", Offset = "0x3C81D8")]
	public bool showLog;

	/// <summary>
	/// Each color field stores a CustomColorType, which Unity serializes as its underlying int.
	/// </summary>
	[Token(Token = "0x4000562")]
	[FieldOffset(Offset = "0x10")]
	[Attribute(Name = "SpaceAttribute", RVA = "0x3C81E8", Offset = "0x3C81E8")]
	public CustomColorType logColorType;

	[Token(Token = "0x4000563")]
	[FieldOffset(Offset = "0x14")]
	[Attribute(Name = "SpaceAttribute", RVA = "0x3C81F8", Offset = "0x3C81F8")]
	public CustomColorType warningColorType;

	[Token(Token = "0x4000564")]
	[FieldOffset(Offset = "0x18")]
	[Attribute(Name = "SpaceAttribute", RVA = "0x3C8208", Offset = "0x3C8208")]
	public CustomColorType errorColorType;
}
