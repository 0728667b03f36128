/// <summary>
/// How SceneManager.LoadScene records a scene; Additive lists it beside the active one.
/// </summary>
public enum SceneLoadType
{
    Additive
}
