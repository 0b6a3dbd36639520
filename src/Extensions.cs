/*
 * Small helpers for strings, transforms and rect transforms: a blank-text test, a world position
 * shifted by a 2D offset, and placing UI at a world point through the main camera.
 */
using UnityEngine;

public static class Extensions
{
    public static bool IsBlank(this string text)
    {
        return string.IsNullOrWhiteSpace(text);
    }

    public static Vector3 GetPositionWithSpriteOffset(this Transform transform, Vector2 offset)
    {
        // The offset's z is 0, so only x and y move: a transform at (1, 2, 5) with offset (0.5, 1)
        // gives (1.5, 3, 5).
        return transform.position + (Vector3)offset;
    }

    public static Vector2 WorldToScreenRectTransformPoint(this RectTransform canvasRect, Vector3 worldPosition)
    {
        return Camera.main.WorldToScreenPoint(worldPosition);
    }

    public static void SetPosition(this RectTransform rect, Vector2 position)
    {
        rect.position = position;
    }
}
