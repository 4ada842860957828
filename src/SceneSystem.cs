/*
 * Persistent scene switcher. A static registry keeps DontDestroyOnLoad objects grouped by the
 * scene that reserved them and rejects a second object with the same name, which is how persistent
 * singletons remove their duplicates. SwitchScene destroys reservations of scenes later in
 * ScenePriority, shows the loading UI and loads the target. Asynchronous loads hold activation
 * until progress reaches 0.9, and each phase drives its own section of a radial loading image. The
 * server scene loads in two steps: the LoadServer scene first, then the scene named by
 * ServerSystem.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SceneSystem : MonoBehaviour
{
    #region Static Field
    /// <summary>
    /// Has no ServerScene entry; the server scene's name comes from ServerSystem.CurrentServerName.
    /// </summary>
    private static readonly Dictionary<SceneType, string> SceneName;

    /// <summary>
    /// Static so reservations outlive scene loads; created lazily by the first TryReservationObject
    /// call.
    /// </summary>
    private static Dictionary<SceneType, List<GameObject>> ReserveObjects;
    private static HashSet<string> ReserveName;
    public static SceneSystem Component;
    #endregion

    #region Nested Class & Enum
    public enum SceneType
    {
        InitialScene, SelectServerScene, ServerScene, PresentServerScene, RestoreServerScene, LoadServer
    }
    #endregion

    /// <summary>
    /// Order used by ReserveObjectsAdjust: switching to a scene destroys the reservations of every
    /// scene after it in this list.
    /// </summary>
    readonly List<SceneType> ScenePriority;
    public GameObject LoadingUI;
    public Image LoadingImage;

    public SceneType CurrentScene { get; private set; }

    static SceneSystem()
    {
        SceneName = new Dictionary<SceneType, string>();
        SceneName.Add(SceneType.InitialScene, "InitialScene");
        SceneName.Add(SceneType.SelectServerScene, "SelectServer");
        SceneName.Add(SceneType.PresentServerScene, "PresentServer");
        SceneName.Add(SceneType.RestoreServerScene, "RestoreServer");
        SceneName.Add(SceneType.LoadServer, "LoadServer");
    }

    public SceneSystem()
    {
        ScenePriority = new List<SceneType>();
        ScenePriority.Add(SceneType.InitialScene);
        ScenePriority.Add(SceneType.SelectServerScene);
        ScenePriority.Add(SceneType.ServerScene);
    }

    private void Awake()
    {
        // A copy arriving with a reloaded InitialScene has the same name as the reserved original,
        // so it is rejected and destroyed, and Component keeps pointing to the original.
        if (TryReservationObject(SceneType.InitialScene, gameObject) == true)
        {
            Component = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        
        CurrentScene = SceneType.InitialScene;

        LoadingUI.SetActive(false);

    }

    /// <summary>
    /// Returns false without changing anything when an object with the same name is already
    /// reserved; otherwise it records the object under type and makes it survive scene loads.
    /// </summary>
    public bool TryReservationObject(SceneType type, GameObject ReserveObject)
    {
        if (ReserveObjects == null)
        {
            ReserveObjects = new Dictionary<SceneType, List<GameObject>>();
            ReserveName = new HashSet<string>();
        }

        if (!ReserveObjects.ContainsKey(type))
        {
            ReserveObjects.Add(type, new List<GameObject>());            
        }

        if (ReserveName.Contains(ReserveObject.name))
        {
            return false;
        }
        ReserveObjects[type].Add(ReserveObject);
        ReserveName.Add(ReserveObject.name);
        DontDestroyOnLoad(ReserveObject);
        return true;        
    }

    /// <summary>
    /// CurrentScene is updated only at the end, so the music checks compare against the scene being
    /// left. For the coroutine cases it changes before loading finishes.
    /// </summary>
    public void SwitchScene(SceneType movingType)
    {
        AudioSystem.Component.SFX_PlayerStop();
        AudioSystem.Component.SFX_OtherStop();

        LoadingUI.SetActive(true);

        ReserveObjectsAdjust(movingType);
        // The bar starts at its first 10%: progress 1 over range 0–1 gives a gauge of 0.1, so
        // fillAmount is 0.9.
        LoadingBarReflect(0f, 0.1f, 0f, 1f, 1f);
        switch (movingType)
        {
            case SceneType.InitialScene:
                
                SceneManager.LoadScene(SceneName[SceneType.InitialScene]);
                SwitchSceneComplete();

                // InitialScene and SelectServerScene share one track, so music restarts only when
                // coming from some other scene.
                if (CurrentScene != SceneType.InitialScene && CurrentScene != SceneType.SelectServerScene)
                {
                    AudioSystem.Component.MusicStop();
                    AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.Music, AudioSystem.SourceType.InitialOrSelectServer);
                }
                                
                break;
            case SceneType.SelectServerScene:
                
                StartCoroutine(SwitchToSelectServerScene());

                if (CurrentScene != SceneType.InitialScene && CurrentScene != SceneType.SelectServerScene)
                {
                    AudioSystem.Component.MusicStop();
                    AudioSystem.Component.AudioAllocation(AudioSystem.ChannelType.Music, AudioSystem.SourceType.InitialOrSelectServer);                
                }

                break;
            case SceneType.ServerScene:
                StartCoroutine(SwitchToServerScene());
                AudioSystem.Component.MusicStop();
                break;
            // These two types load no scene; they only hide the loading UI that was shown above.
            case SceneType.PresentServerScene:
                SwitchSceneComplete();
                break;
            case SceneType.RestoreServerScene:
                SwitchSceneComplete();
                break;
        }

        CurrentScene = movingType;

    }

    private void SwitchSceneComplete()
    {
        LoadingUI.SetActive(false);

    }

    /// <summary>
    /// Moving to SelectServerScene (index 1) starts at 2 and destroys the ServerScene reservations.
    /// A type not in ScenePriority gives IndexOf -1 and a start of 0, so the reservations of all
    /// three listed scenes are destroyed.
    /// </summary>
    private void ReserveObjectsAdjust(SceneType movingType)
    {
        int index = ScenePriority.IndexOf(movingType) + 1;
        
        for (int i = index; i < ScenePriority.Count; i++)
        {
            if (ReserveObjects.ContainsKey(ScenePriority[i]))
            {
                foreach (GameObject obj in ReserveObjects[ScenePriority[i]])
                {                    
                    ReserveName.Remove(obj.name);
                    Destroy(obj);
                }
                ReserveObjects.Remove(ScenePriority[i]);
            }            
        }
    }

    /// <summary>
    /// While activation is held, Unity stops progress at 0.9, so the first loop maps 0–0.9 onto bar
    /// 0.1–0.8 and the second maps 0.9–1 onto 0.8–1.
    /// </summary>
    IEnumerator SwitchToSelectServerScene()
    {
        AsyncOperation SelectServerSceneOperation 
            = SceneManager.LoadSceneAsync(SceneName[SceneType.SelectServerScene]);
        SelectServerSceneOperation.allowSceneActivation = false;
        while (SelectServerSceneOperation.progress < 0.9f)
        {
            LoadingBarReflect(0.1f, 0.8f, 0f, 0.9f, SelectServerSceneOperation.progress);      
            yield return null;
        }
        SelectServerSceneOperation.allowSceneActivation = true;

        while (SelectServerSceneOperation.progress < 1f)
        {
            LoadingBarReflect(0.8f, 1f, 0.9f, 1f, SelectServerSceneOperation.progress);
            yield return null;
        }

        SwitchSceneComplete();
    }
    
    IEnumerator SwitchToServerScene()
    {
        //로드씬의 로드가 끝나면 게임 서버씬을 로드
        //Load LoadScene After
        AsyncOperation LoadServerOperation =
            SceneManager.LoadSceneAsync(SceneName[SceneType.LoadServer]);
        // LoadLoadSceneTask fills bar 0.1–0.3 and then releases activation; the loop below covers
        // 0.3–0.5 until LoadServer is active.
        yield return StartCoroutine(LoadLoadSceneTask(LoadServerOperation));

        while (LoadServerOperation.progress < 1f)
        {
            LoadingBarReflect(0.3f, 0.5f, 0.9f, 1f, LoadServerOperation.progress);
            yield return null;
        }

        // Player is inactive while the server scene loads and is turned back on once it is fully
        // active.
        Player.OnActive = false;
        AsyncOperation ServerSceneOperation =
            SceneManager.LoadSceneAsync(ServerSystem.Component.CurrentServerName);

        yield return StartCoroutine(LoadServerSceneTask(ServerSceneOperation));

        while (ServerSceneOperation.progress < 1f)
        {
            LoadingBarReflect(0.8f, 1f, 0.9f, 1f, ServerSceneOperation.progress);
            yield return null;
        }

        Player.OnActive = true;
        SwitchSceneComplete();
        // Runs after the server scene is active, so its PlaySystem has awoken and its server file
        // information is available.
        AudioSystem.Component.AudioAllocation(PlaySystem.Component.ServerComponent.Information.ServerForm);
    }

    IEnumerator LoadLoadSceneTask(AsyncOperation LoadOperation)
    {
        LoadOperation.allowSceneActivation = false;
        while (LoadOperation.progress < 0.9f)
        {
            LoadingBarReflect(0.1f, 0.3f, 0f, 0.9f, LoadOperation.progress);
            yield return null;
        }
        LoadOperation.allowSceneActivation = true;
    }
    IEnumerator LoadServerSceneTask(AsyncOperation LoadOperation)
    {
        LoadOperation.allowSceneActivation = false;
        while (LoadOperation.progress < 0.9f)
        {
            LoadingBarReflect(0.5f, 0.8f, 0f, 0.9f, LoadOperation.progress);
            yield return null;
        }
        LoadOperation.allowSceneActivation = true;
    }

    /// <summary>
    /// Maps progress within [progMin, progMax] onto the bar section [barMin, barMax]. Example:
    /// (0.1, 0.3, 0, 0.9, 0.45) gives progressPrint 50 and barGage 0.2, so fillAmount is 0.8. The
    /// image is filled inversely and shrinks as loading advances.
    /// </summary>
    public void LoadingBarReflect(float barMin, float barMax, float progMin, float progMax, float progress)
    {
        if (barMax <= barMin || barMin >= 1f || barMax <= 0f)
        {
            Debug.Log("Bar parameter has invalid number");
            return;
        }

        float progressPrint = (progress - progMin) / (progMax - progMin) * 100;
        float barGage = ((progressPrint) / 100) * (barMax - barMin) + barMin;

        LoadingImage.fillAmount = 1 - barGage;
    }
}
