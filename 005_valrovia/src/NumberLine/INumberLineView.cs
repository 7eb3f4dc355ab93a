/*
 * Draws the line. It is set up from parameters and redrawn with the graduations and a value range,
 * and OnViewRefreshed is offered for refresh listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.NumberLine
{
    public interface INumberLineView
    {
        Action<INumberLineView> OnViewRefreshed { get; set; }

        void InitializeView(INumberLineParametersGetters _numberLine);
        void RefreshView(List<NumberLinePoint> _graduations, double _valueMin, double _valueMax);
        Vector3 GetCenterPosition();
    }
}
