/*
 * Adds an in-place Fisher-Yates shuffle to any IList.
 */
using System;
using System.Collections.Generic;

public static class Extensions
{
    public static void Shuffle<T>(this IList<T> list)
    {
        var n = list.Count;
        var rnd = new Random();
        while (n > 1)
        {
            n--;
            // k is drawn from 0 to n inclusive, so an element may swap with itself. Lists of 0 or
            // 1 items are left untouched.
            var k = rnd.Next(n + 1);
            var value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
