using UnityEngine;

public class screenMuki : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // A fixed orientation also turns off auto-rotation for the app.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
