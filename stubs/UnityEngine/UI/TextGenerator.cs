// Stand-in for the Unity engine: TextGenerator, text measuring with a fixed glyph width of half the font size.
namespace UnityEngine
{
    public class TextGenerator
    {
        public float GetPreferredWidth(string str, TextGenerationSettings settings) => (str ?? "").Length * settings.fontSize * 0.5f;
    }

    public struct TextGenerationSettings
    {
        public int fontSize;
    }
}
