using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Saves a screenshot when the S key is released.
/// </summary>
public class ScreenShot : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    private int index = 1;
    private int preindex = 1;
    

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.S))
        {
            DateTime dt = DateTime.Now.ToLocalTime();
            // Both branches currently do the same thing.
            if (Singleton<GameManager>.Instance.GetCurrentSubLevel() % 3 == 0)
            {
                // The file name only has second resolution, so two captures within the same second
                // overwrite each other.
                ScreenCapture.CaptureScreenshot(Application.streamingAssetsPath + "/" +
                                                dt.ToString("HH-mm-ss") + ".png", 0);
                Debug.Log("save! " + dt.ToString("HH-mm-ss") + ".png");
              
            }
            else
            {
                ScreenCapture.CaptureScreenshot(Application.streamingAssetsPath + "/" +
                                                dt.ToString("HH-mm-ss") + ".png", 0);
                Debug.Log("save! " + dt.ToString("HH-mm-ss") + ".png");
                
            }
        }
    }
}
