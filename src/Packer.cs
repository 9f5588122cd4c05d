/*
 * Packs two to four values, each clamped to [0,1], into one float by quantizing each to an integer
 * field and shifting the fields together. Every overload uses 24 bits in total (4×6, 3×8 or 2×12),
 * which fits the 24-bit float significand, so the packed integer is held exactly.
 */
using UnityEngine;

public static class Packer{
    public static float ToFloat(float x, float y, float z, float w){
        x = x < 0f ? 0f : 1f < x ? 1f : x;
        y = y < 0f ? 0f : 1f < y ? 1f : y;
        z = z < 0f ? 0f : 1f < z ? 1f : z;
        w = w < 0f ? 0f : 1f < w ? 1f : w;

        int p = Mathf.FloorToInt(w * 63f);
        int q = Mathf.FloorToInt(z * 63f);
        int r = Mathf.FloorToInt(y * 63f);
        int s = Mathf.FloorToInt(x * 63f);

        // Example: x=1 with the others 0 gives s=63 and a result of 63; w=1 alone gives 63<<18 =
        // 16515072.
        return (p << 18) + (q << 12) + (r << 6) + s;
    }

    public static float ToFloat(Vector4 factor){
        return ToFloat(Mathf.Clamp01(factor.x), Mathf.Clamp01(factor.y), Mathf.Clamp01(factor.z), Mathf.Clamp01(factor.w));
    }

    public static float ToFloat(float x, float y, float z){
        x = x < 0f ? 0f : 1f < x ? 1f : x;
        y = y < 0f ? 0f : 1f < y ? 1f : y;
        z = z < 0f ? 0f : 1f < z ? 1f : z;

        int d = Mathf.FloorToInt(z * 255f);
        int m = Mathf.FloorToInt(y * 255f);
        int a = Mathf.FloorToInt(x * 255f);

        // Example: x=1 and z=0.5 give a=255 and d=127, so the result is 127·65536 + 255 = 8323327.
        return (d << 16) + (m << 8) + a;
    }

    public static float ToFloat(float x, float y){
        x = x < 0f ? 0f : 1f < x ? 1f : x;
        y = y < 0f ? 0f : 1f < y ? 1f : y;

        int b = Mathf.FloorToInt(y * 4095f);
        int a = Mathf.FloorToInt(x * 4095f);

        return (b << 12) + (a);
    }
}
