/*
 * Stops the object's NavMeshAgent once at start so it does not move.
 */
using UnityEngine;


public class NavMeshStop : MonoBehaviour
{
    void Start()
    {
        GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
    }
    void Update()
    {

    }
}
