/*
 * Reports the whole screen as the safe area, with no inset.
 */
using UnityEngine;

public class IosSDK
{
    public static Rect GetSafeArea()
    {
        return new Rect(0, 0, Screen.width, Screen.height);
    }
}
