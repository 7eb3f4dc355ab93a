using System;
using Cysharp.Threading.Tasks;
using TalreLin.NumericalInput.InputType;
using TalreLin.NumericalInput.Interfaces;
using UnityEngine;
using valrovia.ViewSystem;
using Zenject;

namespace TalreLin.NumericalInput
{
    /// <summary>
    /// A numerical input view, added to the multiplexer on Awake. A request shows it and is answered by Validate
    /// (false, value) or by hiding it (true, value); showing it again starts from a reset value.
    /// </summary>
    public abstract class NumericalInputBase<T> : View, INumericalInput<T> where T : IComparable<T>
    {
        [SerializeField] private NumericalInputType type;

        [Inject] private NumericalInputMultiplexer multiplexer;

        private Action<bool> answer;

        public NumericalInputType Type => type;

        public T Value { get; protected set; }

        public abstract void ResetValue();

        private void Awake()
        {
            multiplexer.Add(this);
        }

        private void OnDestroy()
        {
            multiplexer.Remove(this);
        }

        public async UniTask<(bool canceled, T result)> Request(T correct)
        {
            (bool canceled, T result)? reply = null;
            answer = canceled =>
            {
                answer = null;
                reply = (canceled, Value);
            };
            SetVisible(true);
            await UniTask.WaitUntil(() => reply.HasValue);
            return reply.Value;
        }

        public override void SetVisible(bool visible)
        {
            if (visible && !Visible)
            {
                ResetValue();
            }
            base.SetVisible(visible);
            if (!visible)
            {
                answer?.Invoke(true);
            }
        }

        /// <summary>
        /// OK: answers the pending request; the input stays shown.
        /// </summary>
        public void Validate()
        {
            answer?.Invoke(false);
        }

        public void Cancel()
        {
            SetVisible(false);
        }
    }
}
