/*
 * Application singleton. Awake registers the instance, sets frame rate and input, hooks sound key
 * lookup, logs in, registers notifications and opens the startup scene. Focus changes reset the
 * local notifications.
 */
using UnityEngine;


public class GameApplication : MTApplicationImp
{
    public static string StartupScene = "GameScene";
    private static GameApplication _instance = null;
    /// <summary>
    /// If no instance has run Awake yet, this creates a new GameObject and adds the component,
    /// whose Awake then assigns _instance.
    /// </summary>
    public static GameApplication Instance
    {
        get
        {
            if (_instance == null)
            {
                var go = new GameObject();
                _instance = go.AddComponent<GameApplication>();
            }
            return _instance;
        }
    }

    protected override void Awake()
    {
        _instance = this;
        base.Awake();
        
        Application.targetFrameRate = 60;
        
        SampleSound2D.OnKey2Audio = Sound2DKey2AudioProxy.OnKey2Audio;
        SampleSound2D.OnKey2AudioNoParam = Sound2DKey2AudioProxy.OnKey2AudioNoParam;
        
        Login();
        
        Input.multiTouchEnabled = false;
        
       
        
        RegisterLocalNotification();
        // The startup scene load is skipped in the Windows editor or when StartupScene is empty.
        if (Application.platform != RuntimePlatform.WindowsEditor && StartupScene != "")
        {
            LoadingScene.GotoScene(StartupScene, "LoadingScene");
        }
    }
    void OnApplicationFocus(bool isFocus)
    {
        ClearAllLocalNotifications();
        // Notifications are cleared on every focus change, and the three localized ones are
        // scheduled again only when focus is lost.
        if(isFocus == false)
        {
            AddCommonLocalNotifications(StringTemplate.Tem("notify:nextday").text,StringTemplate.Tem("notify:thirdday").text,StringTemplate.Tem("notify:fourthday").text);
        }
    }
    
    
}
