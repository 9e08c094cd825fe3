/*
 * Holds arrays of target name and amount texts; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class sidepopup : MonoBehaviour
{
    int targets = 0, amount;
    public Text[] targetnames;
    public Text[] targetamounts;
    void Start()
    {
    }
    void Update()
    {
    }
}
