using UnityEngine;

public class PlayerWantedLevelHandler : MonoBehaviour
{
    // The police scripts read the wanted level; 0 means not wanted.
    public static int wantedlevel;
    // The inventory found by the loading panel, so it can be shown again later.
    public static GameObject Inventory_Temp;
}
