// Stand-in for the first-person controller package the scripts were built on (outside code): the
// components and members the scripts call, and nothing beyond them.
using UnityEngine;
using UnityEngine.AI;

public class AI : MonoBehaviour
{
    public float walkSpeed;
    /// <summary>Holds the Animation; its parent holds EvadeAI.</summary>
    public GameObject objectWithAnims;
    public NavMeshAgent agent;
}

public class EvadeAI : MonoBehaviour
{
}

public class LocationDamage : MonoBehaviour
{
}

public class PlayerWeapons : MonoBehaviour
{
}

public class AmmoText : MonoBehaviour
{
}

public class InputControl : MonoBehaviour
{
    public bool paused, ChangeSettings, zoom, stopped, infoPause;
}

/// <summary>Picking an item up takes it out of the world.</summary>
public class WeaponPickup : MonoBehaviour
{
    public void PickUpItem()
    {
        Destroy(gameObject);
    }
}

public class HealthPickup : MonoBehaviour
{
    public void PickUpItem(GameObject user)
    {
        Destroy(gameObject);
    }
}

public class AmmoPickup : MonoBehaviour
{
    public void PickUpItem()
    {
        Destroy(gameObject);
    }
}
