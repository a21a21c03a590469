/*
 * Option sets for UI effects: blur strength, how a tint color is combined, the area an effect
 * covers, the image effect and the shadow style. In BlurMode, EffectMode and ShadowStyle, None is
 * zero, so an unset field means no effect.
 */
namespace Coffee.UIExtensions
{
    public enum BlurMode
    {
        None,
        FastBlur,
        MediumBlur,
        DetailBlur,
    }

    public enum ColorMode
    {
        Multiply,
        Fill,
        Add,
        Subtract,
    }

    public enum EffectArea
    {
        RectTransform,
        Fit,
        Character
    }

    public enum EffectMode
    {
        None,
        Grayscale,
        Sepia,
        Nega,
        Pixel,
    }

    public enum ShadowStyle
    {
        None,
        Shadow,
        Outline,
        Outline8,
        Shadow3,
    }
}
