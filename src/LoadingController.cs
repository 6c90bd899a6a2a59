/*
 * Sets up the app at launch and persists across scenes. It loads the balance, then opens the play
 * scene for a player on level 1 or the start scene otherwise. It then requests the remote balance
 * file and re-runs Balance.InitData with whatever is saved afterwards.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingController : MonoBehaviour
{
    public static LoadingController Instance;
    public bool IsDebugBuild;

    [SerializeField]
    private GameObject m_Analytics;

    [SerializeField]
    private string m_BalanceServer = "http://203.0.113.10";


    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
        // Switches Mono to its reflection-based serializer on iOS.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        if (IsDebugBuild)
            Destroy(m_Analytics);
    }

    private void Start()
    {
        Balance.InitData();
        if (PlayerData.LevelNumber == 1)
        {
            StartScreen.PrevLevel = 1;
            // StartScreen.PrevLevel is set because this path skips the start screen.
            SceneManager.LoadScene("PlayScene");
        }
        else
            SceneManager.LoadScene("StartScene");
        string url;
        // A debug build fetches the debug balance file from the same server.
        if (IsDebugBuild)
            url = m_BalanceServer + "/tapgun/balance_debug.json";
        else
            url = m_BalanceServer + "/tapgun/balance.json";
        SingletonGameObject<RemoteDataGetter>.Instance.Get(url, 0,
                                                            (hasConnection, answer, requestId) =>
                                                            {
                                                                // The file is replaced only when the request
                                                                // succeeded with a non-empty answer. The balance is
                                                                // re-read either way.
                                                                if (hasConnection && answer != string.Empty)
                                                                    Balance.TryUpdateBalance(answer);
                                                                Balance.InitData();
                                                            });
    }
}
