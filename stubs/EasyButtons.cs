// Stand-in for the EasyButtons inspector asset: the [Button] attribute (global, as the scripts use it without
// `using EasyButtons;`) and the EasyButtons namespace the scripts import. Inspector buttons do nothing outside the editor.
using System;

[AttributeUsage(AttributeTargets.Method)]
public sealed class ButtonAttribute : Attribute
{
    public ButtonAttribute()
    {
    }

    public ButtonAttribute(string name)
    {
    }
}

namespace EasyButtons
{
    // When an inspector button can be pressed.
    public enum ButtonMode
    {
        AlwaysEnabled,
        EnabledInPlayMode,
        DisabledInPlayMode
    }
}
