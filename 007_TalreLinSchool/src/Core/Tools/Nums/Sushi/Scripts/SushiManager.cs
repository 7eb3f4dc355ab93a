using System;
using System.Collections.Generic;
using UnityEngine;

namespace TalreLin.School.Core.Tools.Nums.Sushi.Scripts
{
    /// <summary>
    /// Registry of the live sushis. As a creator and destructor it also tells the contextual actions of every sushi
    /// that comes and goes.
    /// </summary>
    public class SushiManager : MonoBehaviour, ISushiManager, ISushiModel, ISushiCreator, ISushiDestructor
    {
        private readonly List<Sushi> sushis = new List<Sushi>();

        public event Action<Sushi> OnSushiRegistered;
        public event Action<Sushi> OnSushiUnRegistered;
        public event Action<Sushi> OnSushiCreated;
        public event Action<Sushi> OnSushiDestroyed;

        public IEnumerable<Sushi> Sushis { get { return sushis; } }

        public IEnumerable<Sushi> GetSushis()
        {
            return sushis.ToArray();
        }

        public void Register(Sushi sushi)
        {
            sushis.Add(sushi);
            OnSushiCreated?.Invoke(sushi);
            OnSushiRegistered?.Invoke(sushi);
        }

        public void Unregister(Sushi sushi)
        {
            if (sushis.Remove(sushi))
            {
                OnSushiDestroyed?.Invoke(sushi);
                OnSushiUnRegistered?.Invoke(sushi);
            }
        }
    }
}
