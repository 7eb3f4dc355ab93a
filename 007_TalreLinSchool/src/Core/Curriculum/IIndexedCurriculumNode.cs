/*
 * A curriculum node that adds a read-only integer Index.
 */
namespace TalreLin.School.Core.Curriculum
{
    public interface IIndexedCurriculumNode : ICurriculumNode
    {
        int Index { get; }
    }
}
