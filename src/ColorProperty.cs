/*
 * White tints that differ only in alpha: fully opaque, 30 percent, and fully transparent.
 */
using UnityEngine;

public class ColorProperty
{
    public static readonly Color ActiveAlpha = new Color(1f, 1f, 1f, 1f);
    public static readonly Color SemiactiveAlpha = new Color(1f, 1f, 1f, 0.3f);
    public static readonly Color UnactiveAlpha = new Color(1f, 1f, 1f, 0f);
}
