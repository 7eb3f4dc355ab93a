/*
 * Read-only line state: graduation ten power and step, origin, zoom, and the step after zoom.
 */
namespace VALROVIA.NumberLine
{
    public interface INumberLineParametersGetters
    {
        int GradutationTenPower { get; }
        double GraduationStep { get; }
        double OriginPosition { get; }
        double LineZoom { get; }
        double GraduationStepZoomed { get; }
    }
}
