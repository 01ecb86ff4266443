using UnityEngine;

public class AmmoHandler : MonoBehaviour
{
    // Cleared when the player changes weapon, so ammo can be added again.
    public static bool dontaddammo;
}
