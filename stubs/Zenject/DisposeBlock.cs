// Stands in for Zenject's DisposeBlock (pooled lists handed back when the block is disposed): plain new lists here.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public class DisposeBlock : IDisposable
    {
        public static DisposeBlock Spawn() => new DisposeBlock();

        public List<T> SpawnList<T>(IEnumerable<T> elements) => new List<T>(elements);

        public void Dispose() { }
    }
}
