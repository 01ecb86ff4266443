// A stand-in for the type-out text script: once On, it types FinalText into its Text one more
// character each frame; reset clears it.
using UnityEngine;
using UnityEngine.UI;

public class TypeOutScript : MonoBehaviour
{
    public bool reset, On;
    public string FinalText = "";
    int shown;

    void Update()
    {
        if (reset)
        {
            reset = On = false;
            shown = 0;
            GetComponent<Text>().text = "";
        }
        if (On && shown < FinalText.Length)
            GetComponent<Text>().text = FinalText.Substring(0, ++shown);
    }
}
