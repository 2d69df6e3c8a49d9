// Stand-in for the Odin Inspector attributes: they only shape the editor's inspector, so in a player build
// (and here) they do nothing.
using System;

namespace Sirenix.OdinInspector
{
    public enum InfoMessageType
    {
        None,
        Info,
        Warning
    }

    /// <summary>
    /// Odin's attributes keep their constructor arguments, such as an info box's message and type,
    /// for the inspector to read; these constructors drop them.
    /// </summary>
    public class InfoBoxAttribute : Attribute
    {
        public InfoBoxAttribute(string message, InfoMessageType infoMessageType = InfoMessageType.Info)
        {
        }
    }

    public class FoldoutGroupAttribute : Attribute
    {
        public FoldoutGroupAttribute(string groupName, int order = 0)
        {
        }
    }

    public class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string text)
        {
        }
    }

    public class SuffixLabelAttribute : Attribute
    {
        public bool Overlay;

        public SuffixLabelAttribute(string label)
        {
        }
    }

    public class ColorPaletteAttribute : Attribute
    {
        public ColorPaletteAttribute(string paletteName)
        {
        }
    }

    public class HorizontalGroupAttribute : Attribute
    {
        public float LabelWidth;

        public HorizontalGroupAttribute(string group, float width = 0)
        {
        }
    }

    public class BoxGroupAttribute : Attribute
    {
        public BoxGroupAttribute(string group)
        {
        }
    }
}
