/*
 * Boots the game as a persistent singleton: it subscribes to events, builds user data, opens a
 * socket only when internet is enabled, then waits ten seconds. The config event initializes ads
 * and plays an entry ad whose completion loads HomePage; if ads are still uninitialized after the
 * wait, HomePage loads anyway.
 */
using System.Collections;
using System.Collections.Generic;
using TelreTia;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Core : MonoBehaviour
{
    private UserData _userData;
    private SocketConnect _socketConnect;
    public TelreTiaManager _adsManager = new TelreTiaManager();
    private User _user;
    public static Core Instance;
    public User User => _user;

    private IEnumerator Start()
    {
        Instance = this;
        // Keeps this object alive across the HomePage load so Instance stays valid.
        DontDestroyOnLoad(this);
        GlobalObserver.AddListener(SlotEvents.INIT_USER_DATA, FinishInit);
        GlobalObserver.AddListener(SlotEvents.INIT_SOCKET, FinishInit);
        GlobalObserver.AddListener(SlotEvents.LOAD_CONFIG, LoadConfig);
        _userData = new UserData();
       
        if(InternetValidator.State == InternetState.enable)
            _socketConnect = new SocketConnect();

        _user = new User(new Storage());
        yield return new WaitForSeconds(10f);
        if (_adsManager.IsInit == false)
            SceneManager.LoadScene("HomePage");
    }

    private void OnApplicationQuit()
    {
        _socketConnect?.CloseConnect();
    }

    private void FinishInit(object data)
    {
        // Either init event resends the user data; nothing is sent when no socket was opened.
        _socketConnect?.SendData(_userData);
    }
    
    private void LoadConfig(object data)
    {
        var playerAdsData = data as JSONObject;
        _adsManager.Initialization(playerAdsData);
        _adsManager.PlayAds(AdsEvents.enter_game, CompleteEnterGame);
    }

    private void CompleteEnterGame(int coins)
    {
        SceneManager.LoadScene("HomePage");
    }
}
