using UnityEngine;

public class GameUI : MonoBehaviour
{
    // Which flying vehicle the controls drive: 0 the helicopter, 2 the dragon.
    public static int flyID;
}
