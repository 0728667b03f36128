/*
 * JSON's six value kinds: Object is 0, Array 1, String 2, Number 3, Boolean 4, Null 5.
 */
using System;
using Il2CppDummyDll;

namespace DalroNix;

[Token(Token = "0x2000121")]
public enum JObjectKind
{
	[Token(Token = "0x4000566")]
	Object,
	[Token(Token = "0x4000567")]
	Array,
	[Token(Token = "0x4000568")]
	String,
	[Token(Token = "0x4000569")]
	Number,
	[Token(Token = "0x400056A")]
	Boolean,
	[Token(Token = "0x400056B")]
	Null
}
