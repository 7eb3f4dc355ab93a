using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Tools.EntitySystem;
using TalreLin.School.Core.Tools.Pipes2D;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalreLin.School.Activities.Mega_Sandbox
{
    /// <summary>
    /// The noom sandbox: a pipe makes nooms of the value its wheel shows (each click on the wheel turns it, 1 to 10),
    /// which are sliced and eat each other. It sits beside the nooms' entity manager and tells its listeners of every
    /// noom that comes into play.
    /// </summary>
    public class MegaSbx : ActivitySandboxController<MegaSandboxConfig>, IEntityAdditionHandler<ValuableBase>
    {
        [SerializeField]
        PipeButton m_PipeNums;

        [SerializeField]
        Button m_Wheel;

        [SerializeField]
        Text m_WheelValue;

        readonly UnityEvent<ValuableBase> m_EvtNumsCreated = new UnityEvent<ValuableBase>();

        protected override void Awake()
        {
            base.Awake();
            m_Wheel.onClick.AddListener(TurnWheel);
        }

        void TurnWheel()
        {
            m_PipeNums.SetValue(m_PipeNums.Value % 10 + 1);
            m_WheelValue.text = m_PipeNums.Value.ToString();
        }

        public void AddPipeListenerToNums(UnityAction<ValuableBase> _listener)
        {
            m_EvtNumsCreated.AddListener(_listener);
        }

        public Vector3 GetPipeNumPosition()
        {
            return m_PipeNums.transform.position;
        }

        public void OnEntityAdded(ValuableBase _entity)
        {
            m_EvtNumsCreated.Invoke(_entity);
        }
    }
}
