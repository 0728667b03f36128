/// <summary>
/// Declares no members, so it runs only what it inherits from NPCController.
/// </summary>
public class MilitaryController : NPCController
{
}
