using UnityEngine;

/// <summary>
/// Draws an index with chances in proportion to its weights; a zero weight is never drawn.
/// </summary>
public class RandomGenerator : MonoBehaviour
{
    private float[] values;

    public float[] Values => values;

    public void Init(float[] values)
    {
        this.values = values;
    }

    /// <summary>
    /// Draws among the indexes min to max of the given weights, or of Values when none are given;
    /// a max of -1 means the last index.
    /// </summary>
    public int Get(float[] weights = null, int min = 0, int max = -1)
    {
        weights = weights ?? values;
        max = max == -1 ? weights.Length - 1 : max;
        float total = 0;
        for (int i = min; i <= max; i++)
        {
            total += weights[i];
        }
        float draw = Random.Range(0f, total);
        int last = min;
        for (int i = min; i <= max; i++)
        {
            if (weights[i] <= 0)
            {
                continue;
            }
            last = i;
            if (draw < weights[i])
            {
                return i;
            }
            draw -= weights[i];
        }
        // A draw equal to the total lands on the last index that has a weight.
        return last;
    }
}
