/*
 * On enable, resets the type-out text to the mission entry for currentlevel and starts typing two
 * seconds later; currentlevel must be a valid index into mission_text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Video;
using UnityEngine;
using UnityEngine.UI;

public class MissionTextHandler : MonoBehaviour {

    public string[] mission_text;
    private void OnEnable()
    {
        GetComponent<TypeOutScript>().reset = true;
        GetComponent<TypeOutScript>().FinalText = mission_text[MissionSystemHandler.currentlevel];
        StartCoroutine(wait());
    }

    IEnumerator wait()
    {
        yield return new WaitForSeconds(2);
        GetComponent<TypeOutScript>().On = true;
    }
}
