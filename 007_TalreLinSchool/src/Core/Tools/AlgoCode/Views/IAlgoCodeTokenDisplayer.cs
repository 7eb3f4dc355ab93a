/*
 * A node view with a settable TokenText, separate from its Token property.
 */
namespace TalreLin.School.Core.Tools.AlgoCode.Views
{
    public interface IAlgoCodeTokenDisplayer : IAlgoCodeNodeView
    {
        string TokenText { get; set; }
    }
}
