/*
 * Records one slice through a Sliceable: its entry and exit points, creation time, and three
 * stages (begun, cut, ended) that stay set once reached. The Just* properties report a stage only
 * on the frame it first turned true, so Update must run once per frame after callers have read
 * them, copying the current flags into the *Old fields. The point helpers pick whichever of the
 * entry or exit point lies to the right in the sliceable's local space.
 */
using TalreLin.Entities;
using TalreLin.School.Activities.SliceNumbers_Quiz.SliceSystem;
using UnityEngine;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.SliceSystem
{
    public class Slice
    {
        public Vector3 enterPosition;
        public Vector3 exitPosition;
        public float time;
        public Sliceable sliceable;
        
        private bool ended = false;
        private bool cut = false;
        private bool begun = false;
        private bool begunOld = false;
        private bool cutOld = false;
        private bool endedOld = false;
        private bool goodSlice = false;
        private float cutError = 0f;


        public bool Begun
        {
            get { return begun; }
        }

        public bool Cut
        {
            get { return cut; }
        }

        public bool Ended
        {
            get { return ended; }
        }

        public bool JustBegun
        {
            // True from the Begin call until the next Update, when begunOld catches up; the same
            // holds for JustCut and JustEnded.
            get { return begun && !begunOld; }
        }

        public bool JustCut
        {
            get { return cut && !cutOld; }
        }

        public bool JustEnded
        {
            get { return ended && !endedOld; }
        }

        public bool GoodSlice
        {
            get { return goodSlice;}
        }


        public Slice(Sliceable sliceable, Vector3 enterPosition, Vector3 exitPosition )
        {
            this.sliceable = sliceable;
            this.enterPosition = enterPosition;
            this.exitPosition = exitPosition;
            // Stamps the game time at construction, not when Begin is later called.
            this.time = Time.time;       

        }

        public void Begin( bool goodSlice)
        {
            this.begun = true;
            this.goodSlice = goodSlice;
        }
        
        public void CutSlice(float error)
        {
            cutError = error;
            this.cut = true;
        }

        public void End()
        {
            this.ended = true;          
        }

        public Vector3 GetMiddlePoint()
        {    
            // Moves half a world unit from the exit point toward the entry point; enter (0,0,0)
            // and exit (4,0,0) give (3.5,0,0), and equal points give the exit point.
            return  exitPosition + Vector3.Normalize(enterPosition - exitPosition) * 0.5f;
        }

        public Vector3 GetRightPointLocal()
        {
            return sliceable.transform.InverseTransformPoint(GetRightPoint());
        }

        public Vector3 GetRightPoint()
        {
            // Comparing in the sliceable's local space makes "right" follow the object's rotation
            // rather than the world x axis.
            var localMid = sliceable.transform.InverseTransformPoint(GetMiddlePoint());
            var localEP = sliceable.transform.InverseTransformPoint(enterPosition);
            var localXP = sliceable.transform.InverseTransformPoint(exitPosition);

            // If the reference point lies left of the entry point, the entry point is the
            // rightmost end and is returned.
            if (localMid.x < localEP.x)
            {
                return enterPosition;
            }

            return exitPosition;
        }

        public void Update()
        {
            // Must run after all readers of the Just* properties each frame, or those edges are
            // missed or seen twice.
            begunOld = begun;
            cutOld = cut;
            endedOld = ended;
        }
    }
}
