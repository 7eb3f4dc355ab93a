/*
 * Serves as the hub of the number line. Awake builds a graduations calculator and a positions
 * calculator around the main camera, and the rest of the class hands value-to-position work to
 * them. Parameter controllers are subscribed through their OnParametersChanged event. Each change
 * is copied into this component's parameters and into the positions calculator, and then every
 * registered update requester is told, in registration order. The calculators exist only after
 * Awake, so a refresh or a position query made before it finds them null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace VALROVIA.NumberLine
{
    public class NumberLine : MonoBehaviour, INumberLine, INumberLineUpdatedRequesterController
    {
        /// <summary>
        /// Serialized defaults that readers see through LineParametersGetters; RefreshParameters
        /// overwrites all four of its fields with the latest controller values.
        /// </summary>
        [SerializeField] protected NumberlineParameters numberlineParameters = new NumberlineParameters();


        private IGraduationsCalculator graduationsCalculator;
        private INumberLinePositionsCalculator numberLinePositionsCalculator;
        /// <summary>
        /// Both lists reject duplicates, so registering an object twice still attaches one handler
        /// and sends one notification per update.
        /// </summary>
        private List<INumberLineParameterController> parametersController = new List<INumberLineParameterController>();
        private List<INumberLineUpdatedRequester> numberLineUpdatedRequesters = new List<INumberLineUpdatedRequester>();

        private Camera targetCamera;

        public INumberLineParametersGetters LineParametersGetters => numberlineParameters;
        public IGraduationsCalculator GraduationsCalculator => graduationsCalculator;
        public INumberLinePositionsCalculator NumberLinePositionsCalculator => numberLinePositionsCalculator;

        private void Awake()
        {
            targetCamera = Camera.main;
            this.graduationsCalculator = new GraduationsWorldAreaCalculator(targetCamera);
            numberLinePositionsCalculator = new NumberLineWorldAreaPositionCalculator(targetCamera);
        }

        #region MVC - Update links

        public void RegisterNumberLineUpdatedRequester(INumberLineUpdatedRequester _numberLineUpdatedRequester)
        {
            if (!numberLineUpdatedRequesters.Contains(_numberLineUpdatedRequester))
            {
                numberLineUpdatedRequesters.Add(_numberLineUpdatedRequester);
            }
        }

        public void UnRegisterNumberLineUpdatedRequester(INumberLineUpdatedRequester _numberLineUpdatedRequester)
        {
            if (numberLineUpdatedRequesters.Contains(_numberLineUpdatedRequester))
            {
                numberLineUpdatedRequesters.Remove(_numberLineUpdatedRequester);
            }
        }

        public void RegisterParameterController(INumberLineParameterController _parameterController)
        {
            if (!parametersController.Contains(_parameterController))
            {
                parametersController.Add(_parameterController);
                // Subscribing only inside the duplicate check keeps a single handler per
                // controller; UnRegister detaches it the same way.
                _parameterController.OnParametersChanged += RefreshParameters;
            }
        }

        public void UnRegisterParameterController(INumberLineParameterController _parameterController)
        {
            if (parametersController.Contains(_parameterController))
            {
                parametersController.Remove(_parameterController);
                _parameterController.OnParametersChanged -= RefreshParameters;
            }
        }

        protected void RefreshParameters(INumberLineParametersGetters _parameters)
        {
            numberlineParameters.SetParameters(_parameters);
            // The positions calculator keeps its own copy of the parameters, so it must be given
            // them here or conversions would still use the previous origin, zoom and ten power.
            NumberLinePositionsCalculator.SetParameters(_parameters);
            TriggerUpdate();
        }

        public void TriggerUpdate()
        {
            for (int i = 0; i < numberLineUpdatedRequesters.Count; i++)
            {
                numberLineUpdatedRequesters[i].NumberLineUpdated(this);
            }
        }
        #endregion

        public Vector3 GetPointPosition(NumberLinePoint _point)
        {
            // Only x is set; y and z stay zero, so the point lies on the line's local horizontal
            // axis.
            Vector3 position = Vector3.zero;
            position.x = (float)NumberLinePositionsCalculator.GetLocalAbscissaPositionFromValue(_point.FullValue);
            return position;
        }
        public double GetPointAbscissa(NumberLinePoint _point)
        {
            return NumberLinePositionsCalculator.GetLocalAbscissaPositionFromValue(_point.FullValue);
        }

        public bool IsInScreenArea(NumberLinePoint _point)
        {
            return GraduationsCalculator.AreaContainPointPosition(GetPointAbscissa(_point));
        }
        /// <summary>
        /// Takes an abscissa already in the line's local space, as GetPointAbscissa returns, not a
        /// value on the line.
        /// </summary>
        public bool IsInScreenArea(float xPos)
        {
            return GraduationsCalculator.AreaContainPointPosition(xPos);
        }

    }
}
