// A plain stand-in for the city traffic kit (pedestrians and AI vehicles): only the members that
// src/ calls.
using UnityEngine;

public class AIContoller : MonoBehaviour
{
    public static AIContoller manager;
    public GameObject playerCamera;
    public int currentHumans, currentVehicles;
    void Awake() { manager = this; }
}

public enum VehicleStatus { Player, AI }
public class AIVehicle : MonoBehaviour { public VehicleStatus vehicleStatus = VehicleStatus.AI; }
public class VehicleControl : MonoBehaviour { }
public class CarComponents : MonoBehaviour { }
public class CreateAI : MonoBehaviour { }
