/*
 * Enum with a single member, Dead, whose underlying value is 0.
 */
namespace rvgclone.Game.Scripts
{
    public enum PlayerAnimation
    {
        Dead
    }
}
