/*
 * Passes when the symmetry data read from the injected SymmetryDraw equals the serialized target
 * under Equals. PullState copies the current drawing into that target.
 */
using System;
using TalreLin.School.Activities.GeometryTransformation_Sandbox;
using UnityEngine;
using VALROVIA.Achievements;
using Zenject;

namespace TalreLin.School.Core.Achievements.Components {
    public class AchievementSymmetry : AchievementComponent, IAchievementEvaluator, IAchievementStatePuller {
        [Inject] SymmetryDraw symmetryDraw;
        [SerializeField] SymmetryDrawData symmetryData;
        public bool Evaluate()
        {
            return symmetryDraw.GetSymmetryData().Equals(symmetryData);            
        }

        public void PullState()
        {
            symmetryData = symmetryDraw.GetSymmetryData();
        }
    }
}
