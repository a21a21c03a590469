/*
 * Serializable bundle of font, size, style and color settings for text; only the color can be
 * changed after creation, through its setter.
 */
using UnityEngine;

[System.Serializable]
public struct TextStyle
{
    [SerializeField]
    private Font font;
    [SerializeField]
    private int fontSize;
    [SerializeField]
    private FontStyle fontStyle;
    [SerializeField]
    private Color fontColor;

    public Font Font => font;

    public int FontSize => fontSize;

    public FontStyle FontStyle => fontStyle;

    public Color FontColor { get => fontColor; set => fontColor = value; }
}
