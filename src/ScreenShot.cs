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
                // The file name has the date and millisecond resolution, so no capture overwrites
                // an earlier one.
                ScreenCapture.CaptureScreenshot(Application.streamingAssetsPath + "/" +
                                                dt.ToString("yyyy-MM-dd-HH-mm-ss-fff") + ".png", 0);
                Debug.Log("save! " + dt.ToString("yyyy-MM-dd-HH-mm-ss-fff") + ".png");
              
            }
            else
            {
                ScreenCapture.CaptureScreenshot(Application.streamingAssetsPath + "/" +
                                                dt.ToString("yyyy-MM-dd-HH-mm-ss-fff") + ".png", 0);
                Debug.Log("save! " + dt.ToString("yyyy-MM-dd-HH-mm-ss-fff") + ".png");
                
            }
        }
    }
}
