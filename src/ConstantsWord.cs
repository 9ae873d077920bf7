using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class ConstantsWord
{
    // Instance of the random number generator
    private static System.Random rng = new System.Random();

    // Shuffle function (extension method for IList<T> collections)
    public static void Shuffle<T>(this IList<T> list, int seed = 0)
    {
        // A seed other than 0 gives a repeatable order; without one the shared generator goes on
        System.Random random = seed != 0 ? new System.Random(seed) : rng;

        // Shuffling logic based on Fisher-Yates algorithm
        int n = list.Count;
        // Fisher-Yates from the end; only indices 0..n are swapped in, so every order is equally
        // likely.
        while (n > 1)
        {
            n--;  // Must do this first since if the rng rolls a self-swap, nothing happens
            int k = random.Next(n + 1);  // Random int 0 to n
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
