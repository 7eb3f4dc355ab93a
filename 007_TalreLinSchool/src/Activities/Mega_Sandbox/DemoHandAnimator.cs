/*
 * Drives the tutorial hand and a dotted guide line for the sandbox demo. Each public AddActionClic
 * or StartAction method first clears the ActionMgr, then queues one demonstration: a click, a
 * slice along the dotted line, or an eat gesture between two Nums. Update ticks the manager every
 * frame. The dotted line is shown when a slice is queued, and it is hidden by a delegate step
 * queued after the slice or by a direct HideDotedLine call.
 */
using TalreLin.School.Core.Tools.Nums.Scripts;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.Mega_Sandbox {
    public class DemoHandAnimator : MonoBehaviour {
        [SerializeField]
        GameObject m_HandAnim;

        [SerializeField]
        List< SpriteRenderer > m_LDotedLine;

        ActionMgr m_ActionMgr = new ActionMgr();

        void Start() {

        }

        void Update() {
            m_ActionMgr.Update();
        }

        public void AddActionClic( Vector3 _Pos) {
            
            m_ActionMgr.Clear();
            ActionSerie action = new ActionSerie();

            m_HandAnim.transform.position = _Pos;
            action.AddAction(new ActionTutoAD( m_HandAnim, true));
            action.AddAction(new ActionTutoClic(m_HandAnim));
            action.AddAction(new ActionTutoAD(m_HandAnim, false));

            m_ActionMgr.Add(action);
        }
        public void StartActionSlice(Nums _NumTarget) {

            m_ActionMgr.Clear();
            ActionSerie action = new ActionSerie();

            ShowDotedLine(_NumTarget);

            ActionTutoSlice item = new ActionTutoSlice(m_HandAnim, _NumTarget);

            // Added after the slice step in the same series; it hides the guide line when it
            // starts.
            ActionDelegate actionD    = new ActionDelegate();
            actionD.StartActionEvent += delegate () {
                HideDotedLine();
            };

            action.AddAction(item);
            action.AddAction(actionD);
            m_ActionMgr.Add(action);
        }

        void ShowDotedLine(Nums _NumTarget) {
            float Scale = 2f;
            for ( int i = 0; i < m_LDotedLine.Count; i ++) {
                GameObject obj = m_LDotedLine[i].gameObject;
                obj.transform.localScale = new Vector3(Scale, Scale, 1f);
                // Segments are centred on the target and spaced by Scale. With 5 segments and
                // Scale 2 the x offsets run -4, -2, 0, 2, 4. The y offset is Value*0.5, the same
                // height the slice hand moves to.
                obj.transform.position = _NumTarget.transform.position+new Vector3( (i- (m_LDotedLine.Count -1) *  0.5f) *Scale, _NumTarget.Value *0.5f, -0.1f);
                obj.SetActive(true);
            }
        }
        public void HideDotedLine() {
            for (int i = 0; i < m_LDotedLine.Count; i++) {
                m_LDotedLine[i].gameObject.SetActive(false);
            }
        }

        public void StartActionEat( Nums _Num1, Nums _Num2) {

            m_ActionMgr.Clear();
            ActionTutoEat item = new ActionTutoEat(m_HandAnim, _Num1, _Num2);
            m_ActionMgr.Add( item );
        }
    }
}
