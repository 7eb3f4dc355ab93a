/*
 * Gives each of four place slots a short localized letter and hands the labels to the number
 * views. The component registers with the injected LocalizerManager while enabled, and Localize
 * stores one character per slot. On the first Update the letters are made distinct by case and
 * sent to every view, after its colors are set. In Negative mode the slots run from 10^3 down to
 * 10^0, and all but the last get a decimal suffix.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalreLin.AccountServices.Localization;
using TalreLin.School.Core.Tools.PlaceValueCube.Installers;
using TalreLin.School.Core.Tools.PlaceValueCube.Utilities;
using Humanizer;
using UnityEngine;
using VALROVIA.Glocalization;
using Zenject;

namespace TalreLin.School.Core.Tools.PlaceValueCube.View
{
    public class PlaceValueNumberViewLocalizer : MonoBehaviour, ILocalizer
    {
        [Inject]
        private LocalizerManager localizerManager;
        [Inject]
        private PlaceValueMode placeValueMode;
        
        [SerializeField] 
        private List<PlaceValueNumberView> views;
        
        private string[] labels = new string[4];
        
        private bool initialized;

        private void OnEnable()
        {
            localizerManager.Register(this);
        }

        private void OnDisable()
        {
            localizerManager.Unregister(this);
        }

        public void Initialize()
        {
        }

        /// <summary>
        /// initialized is never reset, so the labels are pushed only once per component. The
        /// letters come from Localize, which must have run before this first Update.
        /// </summary>
        public void Update()
        {
            if (!initialized)
            {
                initialized = true;
                PostInitialisationLocalize();
            }
        }

        public void Localize(Glocale locale, LocalizationManager localizationManager,
            bool force = false)
        {
            // A fresh array on each call, so a later Localize replaces the earlier letters.
            labels = new string[4];
            for (int i = 0; i <= 3; i++)
            {
                // Slot i uses 10^i, or 10^(3 - i) in Negative mode. The Humanizer decomposed text
                // is split into terms on '+', the first term containing "1" is kept, and the first
                // character of its second space-separated word becomes the label.
                string decomposed = PlaceValueUtility.GetPow10(placeValueMode == PlaceValueMode.Negative ? 3 - i : i)
                    .ToWordsDecomposed(Humanizer.ShowDigitQuantityAs.Numbers, Humanizer.DecompositionSeparator.Equation,
                        locale.CultureInfo)
                    .Split('+')
                    .First(e => e.Contains("1"))
                    .Split(' ')[1][0].ToString();
                labels[i] = decomposed;
            }
        }

        private void PostInitialisationLocalize()
        {
            // If all four letters differ they are all upper-cased; otherwise only the repeats
            // after a first occurrence are, so "a", "b", "c", "b" becomes "a", "b", "c", "B".
            int distinctCount = labels.Distinct().Count();
            if (distinctCount == labels.Length)
                labels = labels.Select(l => l.ToUpper()).ToArray();

            else
            {
                for (int i = 0; i < labels.Length; i++)
                {
                    int index = Array.IndexOf(labels, labels[i]);
                    if (index != i)
                    {
                        if (index < i)
                            labels[i] = labels[i].ToUpper();
                    }
                }
            }

            // The suffix is wrapped in a size-9 rich-text tag so it renders smaller than the
            // letter.
            string decimalSuffix =
                $"<size=9>{LegacyLocalizationManager.Get("Gym.Activity.PlaceValueBuilder.DecimalSuffix")}</size>";

            foreach (var view in views)
            {
                // Each view gets its colored header before its labels.
                view.SetUpPlaceValueLabelColors();
                for (int i = 0; i <= 3; i++)
                {
                    if (placeValueMode == PlaceValueMode.Negative && i != 3)
                        view.SetPlaceValueLabel(i, labels[i] + decimalSuffix);
                    else
                        view.SetPlaceValueLabel(i, labels[i]);
                }
            }
        }
    }
}
