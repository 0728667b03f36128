/// <summary>
/// An NPC unit type with no behaviour beyond NPCController.
/// </summary>
public class LancerController : NPCController
{
}
