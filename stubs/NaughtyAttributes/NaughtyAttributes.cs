// Stand-in for NaughtyAttributes: inspector attributes that only change how the editor draws fields and methods; here they do nothing.
using System;

namespace NaughtyAttributes
{
    public enum EButtonEnableMode
    {
        Always,
        Editor,
        Playmode
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        /// <summary>
        /// Arguments are dropped here and in the constructors below, where NaughtyAttributes keeps
        /// them as properties for its inspector drawing.
        /// </summary>
        public ButtonAttribute(string text = null, EButtonEnableMode enabledMode = EButtonEnableMode.Always)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ReadOnlyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class ShowIfAttribute : Attribute
    {
        public ShowIfAttribute(string condition)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string name = "")
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SceneAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SortingLayerAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class LayerAttribute : Attribute
    {
    }
}
