using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene change through a loading scene. GotoScene loads the loading scene on top of the current
/// one; the LoadingScene in it then runs Enter, loads the target scene, runs Exit and removes
/// itself. Subclasses override Init, Enter and Exit for their transition.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    /// <summary>
    /// True from GotoScene until the loading object has finished Exit.
    /// </summary>
    public static bool Loading { get; private set; }

    private static string sTargetSceneName = "";

    public static void GotoScene(string sceneName, string loadingSceneName)
    {
        Loading = true;
        sTargetSceneName = sceneName;
        SceneManager.LoadScene(loadingSceneName, LoadSceneMode.Additive);
    }

    private void Awake()
    {
        // Kept while the target scene replaces the current ones.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        Init();
        Enter(() =>
        {
            SceneManager.LoadScene(sTargetSceneName);
            Exit(() =>
            {
                Loading = false;
                Destroy(gameObject);
            });
        });
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Transition in; callback must be called when it is done.
    /// </summary>
    protected virtual void Enter(System.Action callback)
    {
        callback();
    }

    /// <summary>
    /// Transition out; callback must be called when it is done.
    /// </summary>
    protected virtual void Exit(System.Action callback)
    {
        callback();
    }
}
