/*
 * Holds a sensitivity and a volume, both starting at 1.
 */
using UnityEngine;

public class SoundAndSensitivityManager : MonoBehaviour
{
    public float Sensitivity = 1.0f;
    public float Volume = 1.0f;
}
