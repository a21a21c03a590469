/*
 * Packs two, three or four values in the 0 to 1 range into one float by quantizing each to a fixed
 * bit width and placing the results side by side in an integer, which is returned as a float.
 * Every overload uses 24 bits in total, which a float holds exactly, so the packed integer is not
 * rounded.
 */
using UnityEngine;

public static class Packer
{
    public static float ToFloat(float x, float y, float z, float w)
    {
        // Out-of-range inputs are clamped first, so -0.5 is stored as 0 and 1.7 as 63.
        x = (x < 0f) ? 0f : ((1f < x) ? 1f : x);
        y = (y < 0f) ? 0f : ((1f < y) ? 1f : y);
        z = (z < 0f) ? 0f : ((1f < z) ? 1f : z);
        w = (w < 0f) ? 0f : ((1f < w) ? 1f : w);

        const int shift6 = (1 << 6);
        const int shift12 = (1 << 12);
        const int shift18 = (1 << 18);

        return (
            (Mathf.FloorToInt(w * 63) * shift18) +
            (Mathf.FloorToInt(z * 63) * shift12) +
            (Mathf.FloorToInt(y * 63) * shift6) +
            Mathf.FloorToInt(x * 63)
            );
    }

    public static float ToFloat(Vector4 factor)
    {
        return ToFloat(Mathf.Clamp01(factor.x), Mathf.Clamp01(factor.y), Mathf.Clamp01(factor.z), Mathf.Clamp01(factor.w));
    }

    public static float ToFloat(float x, float y, float z)
    {
        x = (x < 0f) ? 0f : ((1f < x) ? 1f : x);
        y = (y < 0f) ? 0f : ((1f < y) ? 1f : y);
        z = (z < 0f) ? 0f : ((1f < z) ? 1f : z);

        const int shift8 = (1 << 8);
        const int shift16 = (1 << 16);

        return (
            (Mathf.FloorToInt(z * 255) * shift16) +
            (Mathf.FloorToInt(y * 255) * shift8) +
            Mathf.FloorToInt(x * 255)
            );
    }

    public static float ToFloat(float x, float y)
    {
        x = (x < 0f) ? 0f : ((1f < x) ? 1f : x);
        y = (y < 0f) ? 0f : ((1f < y) ? 1f : y);

        const int shift12 = (1 << 12);

        // Example: x = 1, y = 0.5 gives 2047 * 4096 + 4095 = 8388607.
        return (
            (Mathf.FloorToInt(y * 4095) * shift12) +
            Mathf.FloorToInt(x * 4095)
            );
    }
}
