/*
 * The settable line parameters: setters for the ten power, step, origin and zoom (none for
 * GraduationStepZoomed), plus SetParameters to take values from another set.
 */
namespace VALROVIA.NumberLine
{
    public interface INumberLineParameters : INumberLineParametersGetters
    {
        void SetGraduationTenPower(int _tenPower);
        void SetGraduationStep(double _graduationStep);
        void SetOriginPosition(double _originPosition);
        void SetLineZoom(double _lineZoom);
        void SetParameters(INumberLineParametersGetters _parameters);
    }
}
