using System.Collections.Generic;
using TalreLin.School.Activities.SliceNumbers_Quiz.Layout;
using TalreLin.School.Activities.SliceNumbers_Quiz.SliceSystem;
using TalreLin.School.Activities.SliceNumbers_Quiz.WaveSystem;
using UnityEngine;
using Zenject;

namespace TalreLin.School.Activities.SliceNumbers_Quiz.RodSystem
{
    /// <summary>
    /// A wave of rods: one rod per RodData, made from the prefab of that name, showing its target and its tick marks,
    /// laid out by the layout system. A rod stands on its position, its length the height of its collider, its min at
    /// the bottom and its max at the top. The wave is over once every rod is cut.
    /// </summary>
    public class RodWave : Wave
    {
        [Inject]
        private IInstantiator rodInstantiator;

        private RodWaveData rodWaveData;
        private LayoutSystem layoutSystem;
        private readonly Dictionary<Sliceable, RodData> rods = new Dictionary<Sliceable, RodData>();

        public void SetRodWaveData(RodWaveData _rodWaveData)
        {
            rodWaveData = _rodWaveData;
        }

        public void SetLayoutSystem(LayoutSystem _layoutSystem)
        {
            layoutSystem = _layoutSystem;
        }

        public RodData GetRodData(Sliceable _rod)
        {
            return rods.TryGetValue(_rod, out RodData data) ? data : null;
        }

        public override void Launch(Transform entityContainer = null)
        {
            var launched = new List<Transform>();
            foreach (RodData data in rodWaveData.rods)
            {
                Transform prefab = entityPrefabs.Find(p => p.name == data.prefab.ToString());
                Sliceable rod = rodInstantiator.InstantiatePrefabForComponent<Sliceable>(prefab);
                float length = rod.GetComponent<BoxCollider>().size.y;
                string unit = data.unitSystem != null ? " " + data.targetUnit : "";
                Label(rod.transform, "Target", (string.IsNullOrEmpty(data.valueExpression) ? data.value.ToString() : data.valueExpression) + unit, length + 0.5f);
                foreach (int mark in data.gradation)
                {
                    Label(rod.transform, "Mark" + mark, mark.ToString(), length * (mark - data.min) / (data.max - data.min));
                }
                rods[rod] = data;
                launched.Add(rod.transform);
            }
            base.Launch(launched, entityContainer);
            layoutSystem.Place(rodWaveData.layout, launched);
        }

        private static void Label(Transform _rod, string _name, string _text, float _height)
        {
            var label = new GameObject(_name).AddComponent<TextMesh>();
            label.text = _text;
            label.transform.SetParent(_rod, false);
            label.transform.localPosition = new Vector3(0.8f, _height, 0f);
        }
    }
}
