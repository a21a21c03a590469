// Stand-in for NaughtyAttributes (inspector attributes): inert markers, the editor that reads them is absent.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = true)]
    public class BoxGroupAttribute : Attribute
    {
        /// <summary>
        /// The name is dropped here; NaughtyAttributes keeps it to group fields.
        /// </summary>
        public BoxGroupAttribute(string name) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
        public ButtonAttribute(string text) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class ShowAssetPreviewAttribute : Attribute
    {
        public ShowAssetPreviewAttribute(int width, int height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MinValueAttribute : Attribute
    {
        public MinValueAttribute(float minValue) { }
    }
}
