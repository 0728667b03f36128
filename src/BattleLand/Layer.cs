/*
 * Unity layer indices as int constants, with the nested Mask class holding the matching single-bit
 * values (1 << index) for layer-mask parameters such as raycast filters. Layer names the index and
 * Mask names the bit, so the two must change together.
 */
using Il2CppDummyDll;

namespace BattleLand;

[Token(Token = "0x2000103")]
public sealed class Layer
{
	[Token(Token = "0x400048B")]
	public const int Default = 0;

	[Token(Token = "0x400048C")]
	public const int TransparentFX = 1;

	[Token(Token = "0x400048D")]
	public const int IgnoreRaycast = 2;

	/// <summary>
	/// Index 3 has no constant, so Water jumps from 2 to 4.
	/// </summary>
	[Token(Token = "0x400048E")]
	public const int Water = 4;

	[Token(Token = "0x400048F")]
	public const int UI = 5;

	[Token(Token = "0x4000490")]
	public const int Player = 6;

	[Token(Token = "0x4000491")]
	public const int Enemy = 7;

	[Token(Token = "0x4000492")]
	public const int Objects = 8;

	[Token(Token = "0x4000493")]
	public const int Ground = 9;

	[Token(Token = "0x4000494")]
	public const int Disable = 10;

	/// <summary>
	/// Each value is 1 shifted by the same-named Layer index, e.g. Player 6 gives 64. Masks combine
	/// with bitwise OR: Player | Enemy is 64 | 128 = 192.
	/// </summary>
	[Token(Token = "0x2000104")]
	public sealed class Mask
	{
		[Token(Token = "0x4000495")]
		public const int Default = 1;

		[Token(Token = "0x4000496")]
		public const int TransparentFX = 2;

		[Token(Token = "0x4000497")]
		public const int IgnoreRaycast = 4;

		[Token(Token = "0x4000498")]
		public const int Water = 16;

		[Token(Token = "0x4000499")]
		public const int UI = 32;

		[Token(Token = "0x400049A")]
		public const int Player = 64;

		[Token(Token = "0x400049B")]
		public const int Enemy = 128;

		[Token(Token = "0x400049C")]
		public const int Objects = 256;

		[Token(Token = "0x400049D")]
		public const int Ground = 512;

		[Token(Token = "0x400049E")]
		public const int Disable = 1024;
	}
}
