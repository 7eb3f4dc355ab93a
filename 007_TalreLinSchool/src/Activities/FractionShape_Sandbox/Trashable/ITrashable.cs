/*
 * Contract for objects that can be trashed, raising onTrashed with the affected GameObject.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Activities.FractionShape_Sandbox.Trashable
{
    public interface ITrashable
    {
        event Action<GameObject> onTrashed;

        void Trash();
    }
}
