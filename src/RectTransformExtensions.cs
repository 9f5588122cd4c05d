/*
 * Adds RectTransform helpers that change one edge offset, or one coordinate of the world, local or
 * anchored position, while keeping the others.
 */
using UnityEngine;
public static class RectTransformExtensions
{
    public static void SetLeft(this RectTransform rt, float left)
    {
        rt.offsetMin = new Vector2(left, rt.offsetMin.y);
    }

    public static void SetRight(this RectTransform rt, float right)
    {
        // offsetMax is measured from the upper-right anchor, so the inset is negated: SetRight(75)
        // makes offsetMax.x -75, pulling the right edge 75 units inward.
        rt.offsetMax = new Vector2(-right, rt.offsetMax.y);
    }

    public static void SetTop(this RectTransform rt, float top)
    {
        // Negated like SetRight, so a positive top inset moves the top edge down.
        rt.offsetMax = new Vector2(rt.offsetMax.x, -top);
    }

    public static void SetBottom(this RectTransform rt, float bottom)
    {
        rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
    }

    public static void SetPositonX(this RectTransform rt, float x)
    {
        // Position setters rebuild the whole vector because the position property returns a copy
        // that cannot be changed one component at a time.
        rt.position = new Vector3(x, rt.position.y, rt.position.z);
    }

    public static void SetPositonY(this RectTransform rt, float y)
    {
        rt.position = new Vector3(rt.position.x, y, rt.position.z);
    }

    public static void SetPositonZ(this RectTransform rt, float z)
    {
        rt.position = new Vector3(rt.position.x, rt.position.y, z);
    }


    public static void SetLocalPositonX(this RectTransform rt, float x)
    {
        rt.localPosition = new Vector3(x, rt.localPosition.y, rt.localPosition.z);
    }

    public static void SetLocalPositonY(this RectTransform rt, float y)
    {
        rt.localPosition = new Vector3(rt.localPosition.x, y, rt.localPosition.z);
    }

    public static void SetLocalPositonZ(this RectTransform rt, float z)
    {
        rt.localPosition = new Vector3(rt.localPosition.x, rt.localPosition.y, z);
    }

    public static void SetAnchoredPositonX(this RectTransform rt, float x)
    {
        rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y);
    }

    public static void SetAnchoredPositonY(this RectTransform rt, float y)
    {
        rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y);
    }
}
