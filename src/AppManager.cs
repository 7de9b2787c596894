/*
 * Persistent app entry object. On startup it wires the web client's retry prompt, loads the stage
 * list and the local game data, and initializes Play Games. For a returning player who is online,
 * it then signs in and pulls the cloud save.
 */
using Achievements;
using UnityEngine;

public class AppManager : MonoBehaviour
{
    [HideInInspector]
    public GoogleAnalyticsV3 googleAnalytics;

    #region Singleton
    private static AppManager s_Instance = null;
    public static AppManager Instance
    {
        get { return AppManager.s_Instance; }
        set { AppManager.s_Instance = value; }
    }

    /// <summary>
    /// Registers itself before any Start runs and survives scene loads, such as the MainScene
    /// reload after a cloud merge.
    /// </summary>
    void Awake()
    {
        AppManager.Instance = this;

        DontDestroyOnLoad(this);
    }
    #endregion

    void Start()
    {
        // A web request that failed all its retries asks whether to try again.
        Singleton<WebServiceClient>.Instance.RetryCallback = () => MessageBox.Instance.Open(MessageBoxType.YesNo, "Could not reach the server.\nTry again?", null, Singleton<WebServiceClient>.Instance.RetryRequest, Singleton<WebServiceClient>.Instance.DropRequest, Vector3.zero);

        // The stage list loads before game data and sign-in because the cloud merge bounds the
        // open stage by its stage count.
        Singleton<StageDataManager>.Instance.LoadStageListFile();

        Singleton<GameDataManager>.Instance.LoadGameDataFile(true);

        // Platform setup precedes sign-in, as Authenticate and the cloud calls go through the
        // active Play Games platform.
        Singleton<AchievementReporter>.Instance.InitializePlatform();
        if (Singleton<LoginState>.Instance.IsFacebookLogedIn || Singleton<LoginState>.Instance.IsGooglePlusSignedIn)
        {
            if (Singleton<AnalyticsTracker>.Instance.IsOnline())
            {
                // A successful sign-in loads the cloud save without the loading gauge; a failed
                // one clears the Google sign-in flag.
                GooglePlusSignin((bool result) =>
                {
                    Debug.Log("=========== GooglePlusSignin 3 :" + result + ", " + Social.localUser.authenticated);
                    if (result)
                        Singleton<CloudDataManager>.Instance.LoadFromCloud(false);
                    else
                        Singleton<LoginState>.Instance.IsGooglePlusSignedIn = false;
                });

                if (Debug.isDebugBuild)
                    Singleton<GlobalData>.Instance.AndroidID = Singleton<AnalyticsTracker>.Instance.GetAndroidID();

            }
        }
    }

    // Web responses are handled on the main thread, one a frame.
    void Update()
    {
        Singleton<WebServiceClient>.Instance.ProcessResponse();
    }

    public void AppOnStart(string message)
    {
        Debug.Log("AppOnStart event received");
    }

    public void AppOnStop(string message)
    {
        Debug.Log("AppOnStop event received");
    }
    void GooglePlusSignin(System.Action< bool> callback){
        Debug.Log("=========== GooglePlusSignin");
        Social.localUser.Authenticate(callback);
    }
}
