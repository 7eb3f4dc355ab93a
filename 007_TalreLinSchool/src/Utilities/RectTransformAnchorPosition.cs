/// <summary>
/// Where a RectTransform added by AddRectransform is anchored in its parent.
/// </summary>
public enum RectTransformAnchorPosition
{
    MiddleCenter,
    FullStretch
}
