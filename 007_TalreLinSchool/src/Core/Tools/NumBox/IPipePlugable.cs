/*
 * Single parameterless PlugInPipe method for objects that can be plugged into a pipe.
 */
using UnityEngine;

using TalreLin.School.Utilities.View;


namespace TalreLin.School.Core.Tools.NumBox
{
    public interface IPipePlugable
    {
        void PlugInPipe();
    }
}
