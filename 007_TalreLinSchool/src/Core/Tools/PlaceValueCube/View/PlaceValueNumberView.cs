/*
 * Base for the number views: it declares the value and label entry points and gives empty defaults
 * for the color setup hooks. It also resolves a place's color from the injected cube settings.
 */
using System.Collections.Generic;
using System.Linq;
using TalreLin.School.Core.Tools.PlaceValueCube.Entity;
using UnityEngine;
using valrovia.ViewSystem;
using Zenject;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public abstract class PlaceValueNumberView : valrovia.ViewSystem.View, IPlaceValueNumberView
    {
        [Inject]
        protected PlaceValueEntityManager.Settings settings;

        public abstract void SetPlaceValue(int place, int value);
        public abstract void SetPlaceValueLabel(int place, string value);

        public virtual void SetUpPlaceValueColors()
        {
        }

        public virtual void SetUpPlaceValueLabelColors()
        {
        }

        /// <summary>
        /// Sorts the settings by place on first use and caches the list, so later settings changes
        /// are not seen. The argument is a position in that sorted list; it is not matched against
        /// each setting's place field.
        /// </summary>
        protected Color GetColor(int place)
        {
            if (cubeSettings == null)
            {
                cubeSettings = settings.GetSettings().OrderBy(s => s.place).ToList();
            }

            return cubeSettings[place].color;
        }

        private List<PlaceValueEntityManager.Settings.Cube> cubeSettings;
    }
}
