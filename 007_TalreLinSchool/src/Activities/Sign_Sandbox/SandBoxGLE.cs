using System.Linq;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Menus.ControlPanel;
using TalreLin.School.Core.Tools.EntitySystem;
using TalreLin.School.Core.Tools.Pipes2D;
using TalreLin.School.Core.Tools.SignGLE;
using TalreLin.School.Core.Valuables.Scripts;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace TalreLin.School.Activities.Sign_Sandbox
{
    /// <summary>
    /// The inequality sandbox: a pipe on each side fills it with nooms, and the sign between the sides shows how
    /// their totals compare. The wheel on each pipe switches the value of the nooms it makes (1 to 10), and the
    /// central button shows or hides the equation (3 &lt; 5). It sits beside the nooms' entity manager, and tells each
    /// pipe's listener of what that pipe made.
    /// </summary>
    public class SandBoxGLE : ActivitySandboxController<SignSandboxConfig>, IEntityAdditionHandler<ValuableBase>
    {
        [Inject]
        ControlPanelInputPipeController pipeController;

        [SerializeField]
        PipeButton m_PipeLeft;
        [SerializeField]
        PipeButton m_PipeRight;
        [SerializeField]
        Button m_WheelLeft;
        [SerializeField]
        Button m_WheelRight;
        [SerializeField]
        Text m_WheelLeftValue;
        [SerializeField]
        Text m_WheelRightValue;
        [SerializeField]
        Button m_ButtonEquation;
        [SerializeField]
        Text m_TextSign;
        [SerializeField]
        Text m_TextEquation;
        [SerializeField]
        ValuableEntityManager m_Entities;

        readonly UnityEvent<ValuableBase> m_EvtCreatedLeft = new UnityEvent<ValuableBase>();
        readonly UnityEvent<ValuableBase> m_EvtCreatedRight = new UnityEvent<ValuableBase>();
        readonly UnityEvent m_EvtSwitch = new UnityEvent();
        readonly UnityEvent m_EvtTextPresentation = new UnityEvent();

        protected override void Awake()
        {
            base.Awake();
            m_WheelLeft.onClick.AddListener(() => Switch(m_PipeLeft, m_WheelLeftValue));
            m_WheelRight.onClick.AddListener(() => Switch(m_PipeRight, m_WheelRightValue));
            m_ButtonEquation.onClick.AddListener(ChangeTextPresentation);
            m_TextEquation.gameObject.SetActive(false);
        }

        protected override void Update()
        {
            base.Update();
            ShowComparison();
        }

        public void AddPipeListener(UnityAction<ValuableBase> _left, UnityAction<ValuableBase> _right)
        {
            m_EvtCreatedLeft.AddListener(_left);
            m_EvtCreatedRight.AddListener(_right);
        }

        public void AddSwitchListener(UnityAction _listener)
        {
            m_EvtSwitch.AddListener(_listener);
        }

        public void AddTextPresentationHasChangedListener(UnityAction _listener)
        {
            m_EvtTextPresentation.AddListener(_listener);
        }

        public bool WheelsAreVisibleOnLeftPipe()
        {
            return m_WheelLeft.gameObject.activeInHierarchy;
        }

        public void GetPipesPosition(ref Vector3 _left, ref Vector3 _right)
        {
            _left = m_PipeLeft.transform.position;
            _right = m_PipeRight.transform.position;
        }

        /// <summary>
        /// A new valuable belongs to the pipe last clicked.
        /// </summary>
        public void OnEntityAdded(ValuableBase _entity)
        {
            if (pipeController.CurrentPipe == (IPipe)m_PipeLeft)
                m_EvtCreatedLeft.Invoke(_entity);
            else
                m_EvtCreatedRight.Invoke(_entity);
        }

        void Switch(PipeButton _pipe, Text _value)
        {
            _pipe.SetValue(_pipe.Value % 10 + 1);
            _value.text = _pipe.Value.ToString();
            m_EvtSwitch.Invoke();
        }

        void ChangeTextPresentation()
        {
            m_TextEquation.gameObject.SetActive(!m_TextEquation.gameObject.activeSelf);
            m_EvtTextPresentation.Invoke();
        }

        /// <summary>
        /// Each side's total is the sum of the valuables on its half of the board.
        /// </summary>
        void ShowComparison()
        {
            int left = m_Entities.GetEntities().Where(v => v != null && v.transform.position.x < 0f).Sum(v => v.IntValue);
            int right = m_Entities.GetEntities().Where(v => v != null && v.transform.position.x >= 0f).Sum(v => v.IntValue);
            string sign = Sign((GLESignTypes)System.Math.Sign(left - right));
            m_TextSign.text = sign;
            m_TextEquation.text = left + " " + sign + " " + right;
        }

        static string Sign(GLESignTypes _sign)
        {
            switch (_sign)
            {
                case GLESignTypes.Less:
                    return "<";
                case GLESignTypes.Greater:
                    return ">";
                default:
                    return "=";
            }
        }
    }
}
