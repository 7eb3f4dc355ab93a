/*
 * Declares StickerPuzzle as a StickerComponent subclass with an empty body, so it adds no fields
 * or methods and differs from StickerComponent only by its type.
 */
using TalreLin.School.Gameplay;
using TalreLin.School.Stickers.TimelineElements;
using TalreLin.School.App;
using TalreLin.School.App.Installers;
using TalreLin.School.Core.UI.Views;
using TalreLin.School.Core.Views.UI.SkillTimeline;
using TalreLin.School.Reports;
using TalreLin.School.Utilities.ResourceAsset;
using TalreLin.School.Utilities.ResourceAsset.LoadingScreen;
using TalreLin.School.Utilities.Parameters;
using TalreLin.UI;
using Ralvania.Profiles;
using TMPro;
using UnityEngine;

namespace TalreLin.School.Stickers.Components
{
    public class StickerPuzzle : StickerComponent
    {

    }
}
