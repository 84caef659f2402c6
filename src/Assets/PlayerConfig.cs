/*
 * Keeps the score in PlayerPrefs under the key "score", cast between uint and int.
 */
using UnityEngine;

public static class PlayerConfig
{
    public static void SaveScore(uint score)
    {
        PlayerPrefs.SetInt("score", (int)score);
        PlayerPrefs.Save();
    }

    public static uint LoadScore()
    {
        return (uint)PlayerPrefs.GetInt("score");
    }

}
