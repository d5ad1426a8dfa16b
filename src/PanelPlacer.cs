/*
 * Gives the offset that hides a panel past one side: the given percentage of the rect's width for
 * Left and Right, of its height for Up, and any other side counts as down. Example: width 800 at
 * 50 percent with Left gives (-400, 0).
 */
using UnityEngine;

public static class PanelPlacer
{
    public static Vector2 GetPanelHidePosition(Side side, Rect rect, float percentage)
    {
        var width = rect.width * percentage / 100;
        var height = rect.height * percentage / 100;
        switch (side)
        {
            case Side.Left:
                return new Vector2(-width, 0);
            case Side.Right:
                return new Vector2(width, 0);
            case Side.Up:
                return new Vector2(0, height);
            default:
                return new Vector2(0, -height);
        }
    }
}
