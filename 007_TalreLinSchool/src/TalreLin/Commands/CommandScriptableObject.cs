using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace TalreLin.Commands
{
    /// <summary>
    /// A command kept as an asset, so settings can name it; its [Inject] members are filled by the
    /// container that uses it.
    /// </summary>
    public abstract class CommandScriptableObject : ScriptableObject, ICommand
    {
        public abstract UniTask Execute(CancellationToken cancellationToken = default, IProgress<float> progress = null);
    }
}
