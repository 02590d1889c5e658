/*
 * Declares a class attribute holding a name, help text and style flags that can be combined.
 */
namespace ToolbarLib
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public class BandObjectAttribute : Attribute
    {
        public BandObjectStyle Style;
        public string Name;
        public string HelpText;

        public BandObjectAttribute() { }

        public BandObjectAttribute(string name, BandObjectStyle style)
        {
            Name = name;
            Style = style;
        }
    }

    [Flags]
    public enum BandObjectStyle : uint
    {
        /// <summary>
        /// Each value is a power of two, so styles combine bitwise: Horizontal | ExplorerToolbar
        /// gives 6.
        /// </summary>
        Vertical = 1,
        Horizontal = 2,
        ExplorerToolbar = 4,
        TaskBar = 8
    }
}
