using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniMapCameraSwitch : MonoBehaviour
{
    GameObject temp;
    // Use this for initialization
    void OnEnable()
    {
        // The inventory is hidden for one second after enabling and then restored.
        temp = GameObject.FindGameObjectWithTag("Inventory");
        if (temp)
        {
            temp.SetActive(false);
        }
        StartCoroutine(wait());
        
    }

    // Disabling stops the wait, so an inventory still hidden is restored here.
    void OnDisable()
    {
        if (temp)
        {
            temp.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
        // Reassigned each frame so the canvas follows whichever main camera is current.
        GetComponent<Canvas>().worldCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        GetComponent<Canvas>().planeDistance = 1f;
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(1f);
        if (temp)
        {
            temp.SetActive(true);
            temp = null;
        }
        
    }
}
