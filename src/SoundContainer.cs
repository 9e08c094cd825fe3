/*
 * Holds the success, failure and button sound clips.
 */
using UnityEngine;

public class SoundContainer : MonoBehaviour
{
    public AudioClip successSound;
    public AudioClip failSound;
    public AudioClip buttonSound;
}
