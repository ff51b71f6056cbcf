using System.Collections.Generic;

public class RandomUtils
{
    /// <summary>
    /// A random int in [min, max) that is not in set, or -1 when none is left.
    /// </summary>
    public static int GetRandom(ref HashSet<int> set, int min, int max)
    {
        List<int> left = new List<int>();
        for (int i = min; i < max; i++)
        {
            if (!set.Contains(i))
            {
                left.Add(i);
            }
        }
        if (left.Count == 0)
        {
            return -1;
        }
        return left[UnityEngine.Random.Range(0, left.Count)];
    }
}
