/// <summary>
/// The pivot of a RectTransform added by AddRectransform.
/// </summary>
public enum RectTransformPivotPosition
{
    Center
}
