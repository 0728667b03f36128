/*
 * Tag names as string constants, so code can compare a GameObject's tag without scattering
 * literals. Unity matches tags exactly and case-sensitively. A tag must exist in the project's tag
 * list before objects can carry it.
 */
using Il2CppDummyDll;

namespace BattleLand;

[Token(Token = "0x2000105")]
public sealed class Tag
{
	[Token(Token = "0x400049F")]
	public const string Untagged = "Untagged";

	[Token(Token = "0x40004A0")]
	public const string Respawn = "Respawn";

	[Token(Token = "0x40004A1")]
	public const string Finish = "Finish";

	[Token(Token = "0x40004A2")]
	public const string EditorOnly = "EditorOnly";

	[Token(Token = "0x40004A3")]
	public const string MainCamera = "MainCamera";

	[Token(Token = "0x40004A4")]
	public const string Player = "Player";

	[Token(Token = "0x40004A5")]
	public const string GameController = "GameController";

	/// <summary>
	/// Untagged through GameController are Unity's built-in tags. RockStatic onward are
	/// project-defined, so each string must match its tag list entry character for character.
	/// </summary>
	[Token(Token = "0x40004A6")]
	public const string RockStatic = "RockStatic";

	[Token(Token = "0x40004A7")]
	public const string RockDynamic = "RockDynamic";

	[Token(Token = "0x40004A8")]
	public const string Enemy = "Enemy";

	[Token(Token = "0x40004A9")]
	public const string Base = "Base";

	[Token(Token = "0x40004AA")]
	public const string Command = "Command";

	[Token(Token = "0x40004AB")]
	public const string Command2 = "Command2";

	[Token(Token = "0x40004AC")]
	public const string ShowEnemyUI = "ShowEnemyUI";

	[Token(Token = "0x40004AD")]
	public const string EnemyBase = "EnemyBase";

	[Token(Token = "0x40004AE")]
	public const string Chest = "Chest";
}
