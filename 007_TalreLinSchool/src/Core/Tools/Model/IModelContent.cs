/*
 * Holds a texture and a string; SetContent sets both, and its string argument is optional.
 */
using UnityEngine;

namespace TalreLin.School.Core.Tools.Model
{
    public interface IModelContent
    {
        Texture2D ContentTex { get; }
        string ContentSz { get; }
        void SetContent(Texture2D _spt, string _sz="");
    }
}
