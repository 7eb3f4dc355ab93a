/*
 * Draws tick marks on the number line by reusing a pool of GraduationView instances that only
 * grows. DisplayGraduation hides every view, grows the pool to the point count, then gives view i
 * to point i. It sets that view's label, text visibility and position from the injected number
 * line, records it in the point-to-view map and key list, and finally raises
 * onGraduationsViewActivated. Style setters write into currentParameters and push the value to
 * every pooled view; colour and line alpha go only to one material instance shared by all views.
 * Awake seeds currentParameters, creates that material and prebuilds 100 views.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VALROVIA.GameManager;
using VALROVIA.NumberLine.Strategy;
using Zenject;

namespace VALROVIA.NumberLine
{
	public class GraduationsDisplayer : MonoBehaviour, IGraduationsDisplayer
    {
        /// <summary>
        /// Views are used by index; those at or past the latest point count stay deactivated after
        /// DisplayGraduation.
        /// </summary>
        private List<IGraduationView> graduationsViewPool = new List<IGraduationView>();
        /// <summary>
        /// A duplicate point in the input overwrites its earlier map entry, while the key list
        /// keeps both copies.
        /// </summary>
        private Dictionary<NumberLinePoint, IGraduationView> activatedGraduationsMap = new Dictionary<NumberLinePoint, IGraduationView>();
        protected List<NumberLinePoint> activatedGraduationsKeys = new List<NumberLinePoint>();
        [Inject]
        private INumberLine numberLine;
        [Inject]
        private DiContainer container;

        public event Action<IGraduationsDisplayer,List<IGraduationView>> onGraduationsViewActivated;
        public Dictionary<NumberLinePoint, IGraduationView> Graduations
        {
            get
            {
                return activatedGraduationsMap;
            }
        }

        [SerializeField]
        private StrategyCreatorManager creatorManager;

        [SerializeField]
        protected GraduationView graduationViewPrefab;

        [SerializeField]
        protected Transform graduationsViewContainer;

        [SerializeField]
        private GraduationDisplayerParameters initialParameters;

        [SerializeField]
        private GraduationDisplayerParameters currentParameters;

        [SerializeField]
        private Material materialPrefab;

        /// <summary>
        /// Cloned from materialPrefab in Awake so colour changes reach every view without altering
        /// the prefab asset.
        /// </summary>
        private Material sharedMaterial;

        /// <summary>
        /// Remembered so that views activated later in DisplayGraduation follow the last show or
        /// hide request.
        /// </summary>
        private bool showText = true;



        public IGraduationDisplayerParametersGetters InitialParameters {
            get {
                return initialParameters;
            }
        }

        public IGraduationDisplayerParametersGetters CurrentParameters {
            get {
                return currentParameters;
            }
        }

        private void Awake()
        {
            // Must come before RefreshPoolCount, which styles new views from currentParameters.
            currentParameters.SetParameters(initialParameters);

            sharedMaterial = Instantiate(materialPrefab);
            // The alpha here comes from GraduationsColor itself; GraduationsAlpha is not applied
            // until SetGraduationsAlpha is called.
            sharedMaterial.SetColor("_Color", initialParameters.GraduationsColor);
            // The material must already exist, because each new view receives it.
            RefreshPoolCount(100);

            if (creatorManager != null)
            {
                creatorManager.onShowGraduationValue += ShowGraduationValue;
            }
        }

        private void OnDestroy()
        {
            if (creatorManager != null)
            {
                creatorManager.onShowGraduationValue -= ShowGraduationValue;
            }
        }

        private void ShowGraduationValue(bool show)
        {
            showText = show;
            foreach (IGraduationView gview in activatedGraduationsMap.Values)
            {
                gview.ShowTextAnimate(showText);
            }
        }

        public void DisplayGraduation(List<NumberLinePoint> _graduations)
        {
            // Hiding first makes each call replace the previous set rather than add to it.
            HideGraduations();

            // Grows only when needed; for example, 120 points with 100 pooled views creates 20
            // more.
            RefreshPoolCount(_graduations.Count);

            List<IGraduationView> viewsActivated = new List<IGraduationView>();

            // With an empty list all views stay hidden and no event is raised.
            if (_graduations.Count <= 0)
                return;
            
            for (int i = 0; i < _graduations.Count; i++)
            {
                NumberLinePoint point = _graduations[i];
                IGraduationView graphic = graduationsViewPool[i];

                graphic.ViewActivated = true;
                // Only Values that are multiples of 5 get a label: 0, 5, 10 or -5 show
                // DecimalValue, while 3 shows an empty string.
                graphic.DisplayValue(point.Value % 5 == 0 ? point.DecimalValue.ToString(): "");

                graphic.ShowTextAnimate(showText);

                graphic.SetPosition(numberLine.GetPointPosition(point));

                activatedGraduationsMap[point] = graphic;
                activatedGraduationsKeys.Add(point);

                viewsActivated.Add(graphic);
            }

            if(onGraduationsViewActivated != null)
                onGraduationsViewActivated(this, viewsActivated);
        }

        public void SetGraduationsHeight(float _height)
        {
            currentParameters.SetGraduationsHeight(_height);

            // The whole pool is updated, hidden views included, so reused views already carry the
            // new style.
            for (int i = 0; i < graduationsViewPool.Count; i++)
            {
                graduationsViewPool[i].SetHeight(_height);
            }
        }

        public void SetGraduationsThickness(float _thickness)
        {
            currentParameters.SetGraduationsThickness(_thickness);

            for (int i = 0; i < graduationsViewPool.Count; i++)
            {
                graduationsViewPool[i].SetThickness(_thickness);
            }

        }

        public void SetGraduationsColor(Color _color)
        {
            currentParameters.SetGraduationsColor(_color);
            // The colour is written with its own alpha, replacing any alpha set earlier through
            // SetGraduationsAlpha.
            sharedMaterial.SetColor("_Color", _color);
        }

        public void SetGraduationsAlpha(float _alpha)
        {
            currentParameters.SetGraduationsAlpha(_alpha);

            // Keeps the stored RGB and replaces only alpha; for example, white with 0.5 gives (1,
            // 1, 1, 0.5).
            Color col = currentParameters.GraduationsColor;
            col.a = _alpha;

            sharedMaterial.SetColor("_Color", col);
        }

        public void SetGraduationsTextAlpha(float _alpha)
        {
            currentParameters.SetGraduationsTextAlpha(_alpha);

            for (int i = 0; i < graduationsViewPool.Count; i++)
            {
                graduationsViewPool[i].SetTextAlpha(_alpha);
            }
        }

        public void SetGraduationsTextSize(float _size)
        {
            currentParameters.SetGraduationsTextSize(_size);

            for (int i = 0; i < graduationsViewPool.Count; i++)
            {
                graduationsViewPool[i].SetTextSize(_size);
            }
        }

        private void RefreshPoolCount(int _count)
        {
            // The pool never shrinks here; only ClearPool empties it.
            if (graduationsViewPool.Count < _count)
            {
                int difference = _count - graduationsViewPool.Count;

                for (int i = 0; i < difference; i++)
                {
                    // Created through the Zenject container so the view's own injected fields get
                    // filled.
                    var instance = container.InstantiatePrefab(graduationViewPrefab).GetComponent<GraduationView>();
                    instance.transform.SetParent(graduationsViewContainer);
                    instance.transform.localScale = Vector3.one;
                    instance.transform.localPosition = Vector3.zero;
                    // New views take the current style, so setters made earlier also apply to
                    // them.
                    instance.SetHeight(currentParameters.GraduationsHeight);
                    instance.SetThickness(currentParameters.GraduationsThickness);
                    instance.SetTextSize(currentParameters.GraduationsTextSize);
                    instance.SetTextAlpha(currentParameters.GraduationsTextAlpha);
                    instance.SetMaterial(sharedMaterial);
                   
                    instance.ViewActivated = false;

                    graduationsViewPool.Add(instance);
                }
            }
        }

        public void HideGraduations()
        {
            for (int i = 0; i < graduationsViewPool.Count; i++)
            {
                graduationsViewPool[i].ViewActivated = false;
            }

            activatedGraduationsMap.Clear();
            activatedGraduationsKeys.Clear();
        }

        public void ClearPool()
        {
            // Destroys the container's children and forgets the views; the activated map and key
            // list are left as they are.
            graduationsViewContainer.gameObject.ClearAllChild();
            graduationsViewPool.Clear();
        }

        public override string ToString()
        {
            string s = "";

            // Lists the activated points one per line, in dictionary enumeration order.
            foreach (NumberLinePoint key in activatedGraduationsMap.Keys)
            {
                s += key.ToString() + "\n";
            }

            return s;
        }
    }
}
