/*
 * Eight integer widths, widest first, each size unsigned then signed: UInt64 is 0 and Int8 is 7.
 */
using System;
using Il2CppDummyDll;

namespace DalroNix;

[Token(Token = "0x2000122")]
public enum IntegerSize
{
	[Token(Token = "0x400056D")]
	UInt64,
	[Token(Token = "0x400056E")]
	Int64,
	[Token(Token = "0x400056F")]
	UInt32,
	[Token(Token = "0x4000570")]
	Int32,
	[Token(Token = "0x4000571")]
	UInt16,
	[Token(Token = "0x4000572")]
	Int16,
	[Token(Token = "0x4000573")]
	UInt8,
	[Token(Token = "0x4000574")]
	Int8
}
