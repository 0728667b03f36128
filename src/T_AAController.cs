/// <summary>
/// NPCController subtype with no members; it adds nothing to its base.
/// </summary>
public class T_AAController : NPCController
{
}
