/*
 * Base contract for every curriculum element: a getter returning its owning ICurriculum.
 */
namespace TalreLin.School.Core.Curriculum
{
    public interface ICurriculumNode
    {
        ICurriculum Curriculum { get; }
    }
}
