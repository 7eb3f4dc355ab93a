/*
 * Three settable callbacks, each receiving the answerable and an int: one for any answer, one for
 * right answers and one for wrong answers.
 */
using System;

namespace TalreLin.School.Core.Tools.Model
{
    public interface IModelAnswerable
    {
        Action<IModelAnswerable, int> OnAnswer { get; set; }
        Action<IModelAnswerable, int> OnRightAnswer { get; set; }
        Action<IModelAnswerable, int> OnWrongAnswer { get; set; }
    }
}
