using UnityEngine;


public class PoliceHandler : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Outside a wanted level the officer is removed and the human count reduced to match.
        if(PlayerWantedLevelHandler.wantedlevel < 1)
        {
            AIContoller.manager.currentHumans--;
            Destroy(this.gameObject);
        }
    }
}
