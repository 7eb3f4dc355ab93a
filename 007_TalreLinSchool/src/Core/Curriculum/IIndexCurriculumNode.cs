/*
 * An indexed node that also exposes the container holding nodes of type T.
 */
namespace TalreLin.School.Core.Curriculum
{
    public interface IIndexCurriculumNode<T> : IIndexedCurriculumNode
        where T : ICurriculumNode
    {
        ICurriculumContainer<T> Container { get; }
    }
}
