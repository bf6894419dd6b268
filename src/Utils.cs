using System.Collections.Generic;
using UnityEngine;

public static class Utils {

    /// <summary>
    /// Score of one kill per monster; tougher monsters score more.
    /// </summary>
    static readonly Dictionary<string, int> scores = new Dictionary<string, int>()
    {
        {"Warior", 10},
        {"Shieldman", 15},
        {"Spearman", 20},
        {"Bomber", 25},
        {"Bat Warior", 20},
        {"Bat Bomber", 30},
        {"Shaman", 30},
        {"Giant", 100},
        {"Stone Giant", 150},
        {"Twins", 200},
        {"Boss", 300}
    };

    /// <summary>
    /// A name not in the table scores 0.
    /// </summary>
    public static int GetScore(string enemyName)
    {
        int score;
        scores.TryGetValue(enemyName, out score);
        return score;
    }

    public static void SetCoinsPrefs()
    {
        PlayerPrefs.SetInt("coins", GameManager.coins);
    }
}
