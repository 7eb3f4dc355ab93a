/*
 * A curriculum node that owns a list of child nodes of type T.
 */
using System.Collections.Generic;

namespace TalreLin.School.Core.Curriculum
{
    public interface ICurriculumContainer<T> : ICurriculumNode
        where T : ICurriculumNode
    {
		List<T> Children { get; }
    }
}
