/*
 * Builds a story sandbox from its config. One pipe is created per name in a '|'-separated list,
 * each is cloned from the "Std" pipe template and set to output the ValueableBk entry of that
 * name, and all of them are registered on a MultiPipeBase along with its limits.
 */
using TalreLin.School.Core.Activities;
using TalreLin.School.Core.Activities.Sandbox;
using TalreLin.School.Core.Tools.Pipes;
using TalreLin.School.Core.Valuables.Scripts;
using Ralvania.Profiles;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.Story_Sandbox
{
    public class ScStorySbx : ActivitySandboxController<StorySandboxConfig>
    { 
        [Inject] PipeVlbBk m_PipeBk;
        [Inject] ValueableBk m_VlbBk;
        [SerializeField] MultiPipeBase m_MultiPipe;

        public override void ComputeConfig(StorySandboxConfig config)
        {
            base.ComputeConfig(config);
            
            // "Std" is a template only. Each entry gets its own instantiated copy, so changing one
            // pipe's output never affects the others.
            PipeVlb pipeStd = m_PipeBk.GetElement("Std");
            // For example, "a|b" yields two pipes, outputting the ValueableBk elements "a" and
            // "b", in that order.
            var l = AppUtils.SplitText(config.LRep, '|');
            for (int i = 0; i < l.Count; i++)
            {
                string s = l[i];
                var pipe = instantiator.InstantiatePrefabForComponent<PipeVlb>(pipeStd);
                var vlb = m_VlbBk.GetElement(s);
                pipe.m_OutPutPrefab = vlb;
                m_MultiPipe.AddPipe(pipe);
            }
            // Limits are applied after all pipes are added, with exploding always allowed
            // regardless of config.
            m_MultiPipe.SetAllowExplode(true);
            m_MultiPipe.SetMaxValue(config.MaxValue);
            m_MultiPipe.SetMaxAtOnceValue(config.MaxAtOnce);
        }
    }

    public class StorySandboxConfig : ActivitySandboxConfig
    {
        public string LRep { get; set; }
        public int MaxValue { get; set; }
        public int MaxAtOnce { get; set; }
        /// <summary>
        /// Defaults: eraser enabled, no pipe names, and both limits at 100.
        /// </summary>
        public StorySandboxConfig()
        {
            Eraser = true;
            LRep = "";
            MaxValue = 100;
            MaxAtOnce = 100;
        }
    }
}
