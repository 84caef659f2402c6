/*
 * Returns one of eight fixed palette colors, chosen uniformly.
 */
using UnityEngine;

public static class Util
{
    static Color[] colors = new Color[] {
        new Color (0.8f,0.2f,0.2f),
        new Color (0.2f,0.8f,0.2f),
        new Color (0.2f,0.2f,0.8f),
        new Color (0.8f,0.8f,0.2f),
        new Color (0.8f,0.2f,0.8f),
        new Color (0.2f,0.8f,0.8f),
        new Color (0.8f,0.8f,0.8f),
        new Color (0.2f,0.2f,0.2f),
    };

    public static Color RandomColor()
    {
        // The integer Random.Range excludes its upper bound, so the index is 0–7.
        return colors[Random.Range(0, colors.Length)];
    }
}
