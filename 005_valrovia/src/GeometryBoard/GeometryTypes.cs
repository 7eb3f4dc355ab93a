namespace VALROVIA.GeometryBoard
{
    /// <summary>
    /// The shape an elastic makes around its pegs.
    /// </summary>
    public enum GeometryTypes
    {
        Triangle,
        Square,
        Rectangle,
        Quadrilateral,
        Polygon
    }
}
