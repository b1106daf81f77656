using UnityEngine;

/// <summary>
/// Extension methods for arrays
/// </summary>
public static class ArrayExtensions {
    /// <summary>
    /// A random element of the array
    /// </summary>
    public static T Rand<T>(this T[] array) {
        return array[Random.Range(0, array.Length)];
    }
}
