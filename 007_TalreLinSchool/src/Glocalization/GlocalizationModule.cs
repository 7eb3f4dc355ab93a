/*
 * Serializable pairing of one locale with the localization modules the settings manager assigns to
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VALROVIA.Glocalization;

namespace TalreLin.School.Glocalization
{
    [Serializable]
    public class GlocalizationModule
    {
        [SerializeField] public Glocale glocale;
        [SerializeField] public List<LocalizationModule> localizationModule = new List<LocalizationModule>();
    }
}
