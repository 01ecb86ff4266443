// A plain stand-in for the flight camera script: it holds the target that the scripts hand it.
using UnityEngine;

public class FollowTargetCamera : MonoBehaviour { public Transform Target; }
