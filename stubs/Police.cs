// Plain stand-ins for the police gun, helicopter AI and damage scripts: the scripts only switch
// them on, and what they would do outgrows all their callers.
using UnityEngine;

public class PoliceCarGunFocus : MonoBehaviour { }
public class PoliceHeliAI : MonoBehaviour { }
public class TakeDamageFromPlayer : MonoBehaviour { }
