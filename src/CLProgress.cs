using UnityEngine;

public class CLProgress : MonoBehaviour
{
    /// <summary>
    /// Saves "Level" as the level reached, and keeps under "Saved" + key the highest level reached
    /// so far, so a replayed earlier level never lowers it. Winning quest 9 saves SavedQuest 10.
    /// </summary>
    public void updateLevel(string key, int level)
    {
        PlayerPrefs.SetInt("Level", level + 1);
        if (level + 1 > PlayerPrefs.GetInt("Saved" + key))
        {
            PlayerPrefs.SetInt("Saved" + key, level + 1);
        }
    }
}
