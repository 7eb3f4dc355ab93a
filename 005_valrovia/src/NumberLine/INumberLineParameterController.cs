using System;

namespace VALROVIA.NumberLine
{
    /// <summary>
    /// A source of line parameters; the line listens to OnParametersChanged.
    /// </summary>
    public interface INumberLineParameterController
    {
        Action<INumberLineParametersGetters> OnParametersChanged { get; set; }
    }
}
