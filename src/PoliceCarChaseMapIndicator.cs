using UnityEngine;
using UnityEngine.UI;

public class PoliceCarChaseMapIndicator : MonoBehaviour
{
    GameObject PoliceVehicle;

    // Start is called before the first frame update
    void Start()
    {
        PoliceVehicle = GameObject.Find("Target");
    }

    // Update is called once per frame
    void Update()
    {
        if(PoliceVehicle)
        {
            transform.position = PoliceVehicle.transform.position;
        }
        else
        {
            PoliceVehicle = GameObject.Find("Target");
        }
    }
}
