/*
 * Each time it is enabled, shows one randomly chosen tip; the exclusive upper bound makes every
 * index reachable.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingRandomTextTip : MonoBehaviour
{
    public string[] tips;

    // Use this for initialization
    private void OnEnable()
    {
        int temp = Random.Range(0, tips.Length);
        GetComponent<Text>().text = tips[temp];

    }
}
