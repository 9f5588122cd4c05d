using UnityEngine;

public class IosSDK
{
    public static Rect GetSafeArea()
    {
        float x = 0;
        float y = 0;
        float w = Screen.width;
        float h = Screen.height;

        return new Rect(x, y, w, h);
    }
}
