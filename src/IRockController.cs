// Marks a rock that is driven by its own controller; RockController spawns no treasure for it.
public interface IRockController
{
}
