using System;
using System.Collections.Generic;

public static class ListHelper
{
    /// <summary>
    /// Fisher-Yates shuffle in place.
    /// </summary>
    public static void Shuffle<T>(List<T> list, Random random)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            Swap(list, i, random.Next(i + 1));
        }
    }

    /// <summary>
    /// Removes and returns the last item; an empty list gives the default value.
    /// </summary>
    public static T Pop<T>(List<T> list)
    {
        if (list.Count == 0)
        {
            return default(T);
        }

        T item = list[list.Count - 1];
        list.RemoveAt(list.Count - 1);
        return item;
    }

    public static bool IndexInRange<T>(List<T> list, int index)
    {
        return list != null && index >= 0 && index < list.Count;
    }

    public static void Swap<T>(List<T> list, int indexA, int indexB)
    {
        T item = list[indexA];
        list[indexA] = list[indexB];
        list[indexB] = item;
    }
}
