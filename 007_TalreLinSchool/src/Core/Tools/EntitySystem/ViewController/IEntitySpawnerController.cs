/*
 * Non-generic form of a spawner controller, exposing its prefab Type, its EntityType and its pipe
 * buttons, which lets the manager register it without knowing T.
 */
using System;
using System.Collections.Generic;
using TalreLin.School.Core.Tools.EntitySystem.EntityType;
using TalreLin.School.Core.Tools.Pipes2D;

namespace TalreLin.School.Core.Tools.EntitySystem.ViewController
{
    public interface IEntitySpawnerController
    {
        Type PrefabType { get; }
        EntityType.EntityType ValuableType { get; }
        List<IPipeButton> PipeButtons { get; }
    }
}
