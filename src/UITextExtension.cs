/*
 * Copies font, size, style and color from a TextStyle onto a UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UITextExtension
{
    public static void SetTextStyle(this Text text, TextStyle style)
    {
        text.font = style.Font;
        text.fontSize = style.FontSize;
        text.fontStyle = style.FontStyle;
        text.color = style.FontColor;
    }
}
