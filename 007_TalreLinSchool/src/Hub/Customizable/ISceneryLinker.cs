/*
 * Hub scenery contract: look up element rects by index, expose the avatar root, hold a settable
 * savable float position, link two int callbacks, set up icons with scaling options, refresh, and
 * take a HubConfig.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Hub.Customizable
{
    public interface ISceneryLinker
    {
        RectTransform GetElement(int index);
        Transform AvatarRoot { get; }

        float SavablePosition { get; set; }

        void Link(Action<int> FunctionToLink1, Action<int> FunctionToLink2);
        void SetupIcons(List<Sprite> icons, bool _scaleLastLevel, float scaleSprite);
        void Refresh();
        void SetConfig(HubConfig _config);
    }
}
