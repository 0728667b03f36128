/// <summary>
/// NPCController subtype that adds nothing; every behaviour comes from NPCController.
/// </summary>
public class MedicController : NPCController
{
}
