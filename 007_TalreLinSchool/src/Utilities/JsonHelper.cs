/*
 * Works around JsonUtility's need for an object at the top level by wrapping arrays in a
 * serializable class. One-dimensional arrays sit in an Items field; jagged arrays are flattened
 * row by row into Items with each row's length kept in ItemsCounts, and FromJson2D slices Items
 * back in that same order. T must be a type JsonUtility can serialize.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Utilities
{
    public static class JsonHelper
    {
        [Serializable]
        private class Wrapper1D<T>
        {
            public T[] Items;
        }

        [Serializable]
        private class Wrapper2D<T>
        {
            public int[] ItemsCounts;
            public T[] Items;
        }

        public static T[] FromJson1D<T>(string json) 
        {
            return JsonUtility.FromJson<Wrapper1D<T>>(json).Items;
        }

        public static string ToJson1D<T>(T[] array)
        {
            var wrapper = new Wrapper1D<T>
            {
                Items = array
            };
            return JsonUtility.ToJson(wrapper);
        }


        public static T[][] FromJson2D<T>(string json)
        {
            var wrapper = JsonUtility.FromJson<Wrapper2D<T>>(json);

            // ItemsCounts fixes the row count and each row length; Items must hold at least their
            // sum or indexing throws.
            var result = new T[wrapper.ItemsCounts.Length][];

            int itemIndex = 0;
            for (int i = 0; i < wrapper.ItemsCounts.Length; i++)
            {
                int expectedLength = wrapper.ItemsCounts[i];
                var array = new T[expectedLength];
                for (int j = 0; j < expectedLength; j++)
                {
                    array[j] = wrapper.Items[itemIndex++];
                }
                
                result[i] = array;
            }

            return result;
        }

        public static string ToJson2D<T>(T[][] array)
        {
            var wrapper = new Wrapper2D<T>();
            // For [[1, 2], [3]] this gives ItemsCounts [2, 1] and Items [1, 2, 3]; every row must
            // be non-null.
            int[] counts = new int[array.Length];
            int totalItemsCount = 0;
            for (int i = 0; i < array.Length; i++)
            {
                var subArrayLength = array[i].Length;
                counts[i] = subArrayLength;
                totalItemsCount += subArrayLength;
            }
            // A second pass copies the rows end to end now that the total size is known.
            var items = new T[totalItemsCount];
            
            var itemsIndex = 0;
            for (int i = 0; i < array.Length; i++)
            {
                var subArray = array[i];
                var subArrayLength = subArray.Length;
                for (int j = 0; j < subArrayLength; j++)
                {
                    items[itemsIndex++] = subArray[j];
                }
                
            }
            
            wrapper.ItemsCounts = counts;
            wrapper.Items = items;
            
            return JsonUtility.ToJson(wrapper);
        }
    }
}
