/*
 * At start, picks a random sprite for the Image and resizes the Image to that sprite's native
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class MianMenuRandomImage : MonoBehaviour
{
    public Sprite[] images;
    // Use this for initialization
    void Start()
    {
        GetComponent<Image>().sprite = images[Random.Range(0, images.Length)];
        GetComponent<Image>().SetNativeSize();
    }
}
