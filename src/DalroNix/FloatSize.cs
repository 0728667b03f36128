/*
 * Two floating-point widths: Double is 0, Single is 1.
 */
using System;
using Il2CppDummyDll;

namespace DalroNix;

[Token(Token = "0x2000123")]
public enum FloatSize
{
	[Token(Token = "0x4000576")]
	Double,
	[Token(Token = "0x4000577")]
	Single
}
