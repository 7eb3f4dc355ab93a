using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using TalreLin.NumericalInput.InputType;
using TalreLin.NumericalInput.Interfaces;

namespace TalreLin.NumericalInput
{
    /// <summary>
    /// The numerical inputs of the loaded scenes, which add themselves on Awake and leave on OnDestroy. Callers reach
    /// the input of a value type (and input type) through it and request values from it.
    /// </summary>
    public class NumericalInputMultiplexer
    {
        private readonly List<object> inputs = new List<object>();

        public void Add<T>(INumericalInput<T> input) where T : IComparable<T>
        {
            inputs.Add(input);
        }

        public void Remove<T>(INumericalInput<T> input) where T : IComparable<T>
        {
            inputs.Remove(input);
        }

        public INumericalInput<T> GetInput<T>() where T : IComparable<T>
        {
            return inputs.OfType<INumericalInput<T>>().FirstOrDefault();
        }

        public INumericalInput<T> GetInput<T>(NumericalInputType type) where T : IComparable<T>
        {
            return inputs.OfType<INumericalInput<T>>().FirstOrDefault(input => input.Type == type);
        }

        /// <summary>
        /// Hiding an input answers its pending request as canceled.
        /// </summary>
        public void Hide<T>() where T : IComparable<T>
        {
            foreach (var input in inputs.OfType<INumericalInput<T>>().ToList())
            {
                input.SetVisible(false);
            }
        }

        /// <summary>
        /// Shows the T input and waits for its OK (false, value) or its cancel (true, value).
        /// </summary>
        public UniTask<(bool canceled, T result)> RequestInput<T>(T correct) where T : IComparable<T>
        {
            return GetInput<T>().Request(correct);
        }
    }
}
