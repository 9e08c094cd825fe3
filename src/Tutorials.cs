using UnityEngine;

public class Tutorials : MonoBehaviour
{
    /// <summary>
    /// Marks the tutorial as done, so the next level start reads the saved quest.
    /// </summary>
    public void tutorialOk()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
    }
}
