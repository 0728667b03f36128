/*
 * Ten named colors. With no explicit values they number 0 to 9 in declaration order, so inserting
 * or reordering entries changes what stored ints mean.
 */
using Il2CppDummyDll;

namespace Custom_Debug_Log.Scripts;

[Token(Token = "0x200011C")]
public enum CustomColorType
{
	[Token(Token = "0x4000540")]
	Red,
	[Token(Token = "0x4000541")]
	Yellow,
	[Token(Token = "0x4000542")]
	Green,
	[Token(Token = "0x4000543")]
	Blue,
	[Token(Token = "0x4000544")]
	Cyan,
	[Token(Token = "0x4000545")]
	Magenta,
	[Token(Token = "0x4000546")]
	Orange,
	[Token(Token = "0x4000547")]
	Olive,
	[Token(Token = "0x4000548")]
	Purple,
	[Token(Token = "0x4000549")]
	Gold
}
