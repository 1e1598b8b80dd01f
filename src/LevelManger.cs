using UnityEngine;

/// <summary>
/// Keeps the best star count of each level and the highest unlocked level in PlayerPrefs.
/// </summary>
public class LevelManger : MonoBehaviour
{
    public static LevelManger ins;

    void Awake()
    {
        ins = this;
    }

    /// <summary>
    /// For the level in "CurrentLevel", keeps the best of the stars given and those stored, and
    /// unlocks the next level without ever lowering the unlock.
    /// </summary>
    public void LevelCompleted(int stars)
    {
        int level = PlayerPrefs.GetInt("CurrentLevel");

        if (stars > PlayerPrefs.GetInt("Stars" + level))
        {
            PlayerPrefs.SetInt("Stars" + level, stars);
        }
        if (level + 1 > PlayerPrefs.GetInt("UnlockedLevel"))
        {
            PlayerPrefs.SetInt("UnlockedLevel", level + 1);
        }
    }
}
