using System;
using System.Collections.Generic;

public static class ListExtension
{
    /// <summary>
    /// An element picked at random, taken out of the list when asked.
    /// </summary>
    public static T GetElt<T>(this List<T> _list, bool _remove)
    {
        int idx = UnityEngine.Random.Range(0, _list.Count);
        T elt = _list[idx];
        if (_remove)
        {
            _list.RemoveAt(idx);
        }
        return elt;
    }

    public static void ApplyFunc<T>(this List<T> _list, Action<T> _func)
    {
        _list.ForEach(_func);
    }
}
