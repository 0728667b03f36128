/// <summary>
/// Scene name constants, such as the meta scene's name.
/// </summary>
public static class SceneNames
{
    public const string MetaScene = "MetaScene";
}
