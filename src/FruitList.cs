/*
 * Picks one fruit kind uniformly at random; the Min clamp keeps a Random.value of exactly 1 inside
 * the enum's range.
 */
using UnityEngine;

/// <summary>
/// The fruit a level launches.
/// </summary>
public class FruitList
{
    public enum Fruit
    {
        Apple,
        Banana,
        Lemon,
        Orange,
        Pear,
        Plum,
    }

    public static Fruit RandomFruit()
    {
        int count = System.Enum.GetValues(typeof(Fruit)).Length;
        return (Fruit)Mathf.Min((int)(Random.value * count), count - 1);
    }
}
