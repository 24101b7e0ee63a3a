/*
 * Handles every exchange with the game server through Unity WWW requests that run as coroutines on
 * this component. SetBaseServerURL has to run first, because every request URL starts with
 * baseGHServerURL. CheckGHServer starts a recurring cycle. Each pass fetches the server's UTC time
 * to measure the device clock offset and reloads the server variables JSON, which can trigger one
 * player-stats upload per component lifetime. Responses are parsed with MiniJSON into dictionaries
 * and read through TryGettingResponseData, and the results go into GameModel's shared playerInfo,
 * serverVars and handlers. The token, rated-version and ID posts send their request and never read
 * the response.
 */
using UnityEngine;
using System.Collections;
using System;
using MiniJSON;
using System.Collections.Generic;

public class ServerHandler : MonoBehaviour
{
    #region Instance Variables
    /// <summary>
    /// Set true after a successful variables load; the periodic recheck clears it so the next pass
    /// fetches the variables again.
    /// </summary>
    public bool serverVarsLoaded = false;
    /// <summary>
    /// Overwritten from each parsed variables response; bool.TryParse leaves it false when the key
    /// is missing or unparseable.
    /// </summary>
    public bool needToDoPlayerLogin = false;
    /// <summary>
    /// Latches after the first stats upload so later variable reloads do not post stats again.
    /// </summary>
    private bool playerInfoUpdated = false;
    #endregion

    #region Properties
    /// <summary>
    /// Written only when a connection check finishes, so it stays false until the first check
    /// completes.
    /// </summary>
    public bool isConnectedToGHServer { get; private set; }
    /// <summary>
    /// Stays null until SetBaseServerURL runs, and also afterwards on platforms other than Android
    /// and iOS.
    /// </summary>
    public string baseGHServerURL { get; private set; }

    #endregion

    #region Methods
    public delegate void DoneLoadingServerVarsDelegate();
    /// <summary>
    /// Invoked only after a variables response has been parsed and handed to serverVars.
    /// </summary>
    public DoneLoadingServerVarsDelegate doneLoadingServerVarsDelegate;
    #endregion


    #region Unity
    void Start()
    {

    }

    void Update()
    {

    }
    #endregion
    #region public
    /// <summary>
    /// The connection check is started here but not awaited, so the variables load can run
    /// alongside it. Every call schedules another recheck, so each outside call starts a further
    /// independent loop.
    /// </summary>
    public void CheckGHServer()
    {
        CheckConnectionToGHServer();

        if (GameModel.instance.HasInternet() && !serverVarsLoaded)
        {
            LoadServerVarsFromServer();
        }
        StartCoroutine(CheckGHServerAgainSoon());
    }
    IEnumerator CheckGHServerAgainSoon()
    {
        // serverVarsCheckWait is in minutes and is read when the wait starts; a value of 5 waits
        // 300 seconds.
        yield return new WaitForSeconds(60 * GameModel.instance.serverVars.serverVarsCheckWait);
        serverVarsLoaded = false;
        CheckGHServer();
    }

    public void CheckConnectionToGHServer()
    {
        StartCoroutine(CheckConnectionToGHServerEnum());
    }


    /// <summary>
    /// Checks that the server is reachable and reads its UTC time in a single POST request.
    /// </summary>
    IEnumerator CheckConnectionToGHServerEnum()
    {

        string url = baseGHServerURL + "GetServerUTCTime.php";
        bool tempIsConnected = false;
        DateTime serverTime = DateTime.MinValue;


        WWWForm form = new WWWForm();
        // Adding a field gives the form a body, which makes WWW send a POST.
        form.AddField("notEmpty", "notEmpty");

        WWW www = new WWW(url, form);
        yield return www;

        if (www.error == null)
        {
            if (www.text == string.Empty)
            {
                print("No result returned. Don't do anything...(CheckConnectionToGHServerEnum)");
            }
            else if (Json.Deserialize(www.text) == null)
            {
                print("error in parsing the www.text, Probably page missing:" + url);
            }
            else
            {
                Dictionary<string, object> responseData = Json.Deserialize(www.text) as Dictionary<string, object>;
                if (responseData != null)
                {
                    // A missing or unparseable ServerTime leaves serverTime at MinValue, but the
                    // check still counts as connected.
                    DateTime.TryParse(TryGettingResponseData(responseData, "ServerTime"), out serverTime);
                    tempIsConnected = true;
                }
                else
                {
                    print("GH var page not reacting - CheckConnectionToGHServer");
                }
            }


        }
        else
        {
            Debug.LogError("WWW error:" + www.error);
        }

        // Assigned once, after the request ends, so readers never see a half-finished check.
        isConnectedToGHServer = tempIsConnected;

        if (isConnectedToGHServer)
        {
            // The offset is server time minus device UTC. A server at 12:00:30 and a device at
            // 12:00:00 give +30 seconds.
            SetDeviceTimeOffset(serverTime - DateTime.UtcNow);

            PlayerInfo playerInfo = GameModel.instance.playerInfo;
            playerInfo.SetLastConnectToGHServerTime(serverTime);

            // Stamps the install time once, using GetCurrentDateTime after the new offset has been
            // stored.
            if (playerInfo.needToUpdateInstalledDateTimeFromServer)
            {
                playerInfo.needToUpdateInstalledDateTimeFromServer = false;
                playerInfo.SetInstalledDateTime(GameModel.instance.GetCurrentDateTime());
            }

            // The daily reward is checked only after a successful connection.
            GameModel.instance.adsHandler.CheckDailyReward();
        }
        else
        {
            print("player not conencted to gh server!");
        }
    }

    public void LoadServerVarsFromServer()
    {
        StartCoroutine(LoadServerVarsEnum());
    }

    IEnumerator LoadServerVarsEnum()
    {
        string url = string.Empty;

        // iOS requests a file named after the app version and Android requests a single file; test
        // mode overrides both.
        if (GameModel.IsIPhone() || GameModel.IsIPad())
        {
            url = baseGHServerURL + "ServerVars/KTB2_Vars_" + GameModel.appVersion + ".php";                        
            print("url:" + url);
        }
        else if (GameModel.IsAndroid())
        {
            url = baseGHServerURL + "ServerVars/KTB2_Vars.php";
        }

        if (GameModel.isTestMode)
        {
            url = baseGHServerURL + "ServerVars/KTB2_Vars_Test.php";
        }

        DateTime timeNow = DateTime.Now;
        // Adds the local time down to the second as a query value, so each request URL differs and
        // no cached copy is returned.
        url = url + "?dummyVar=" + timeNow.Year + "_" + timeNow.Month + "_" + timeNow.Day + "_" + timeNow.Hour + "_" + timeNow.Minute + "_" + timeNow.Second;

        print("url:" + url);
        WWW www = new WWW(url);
        yield return www;

        if (www.error == null)
        {
            if (www.text == string.Empty)
            {
                print("No result returned. Don't do anything...(LoadServerVarsEnum)");
            }
            else if (Json.Deserialize(www.text) == null)
            {
                print("GH: error in parsing the www.text, Probably page missing:" + url);
            }
            else
            {
                Dictionary<string, object> responseData = Json.Deserialize(www.text) as Dictionary<string, object>;
                if (responseData != null)
                {
                    // This call uses GameModel's TryGettingResponseData, not the static method of
                    // this class.
                    bool.TryParse(GameModel.instance.TryGettingResponseData(responseData, "needToDoPlayerLogin"), out needToDoPlayerLogin);
                    GameModel.instance.serverVars.LoadServerVarsFromServer(responseData);
                    print("Server vars loaded, latest version:" + GameModel.instance.serverVars.latestVersion);
                    serverVarsLoaded = true;
                    if (doneLoadingServerVarsDelegate != null)
                    {
                        doneLoadingServerVarsDelegate();
                    }
                }
                else
                {
                    print("GH var page not reacting. - LoadServerVarsEnum");
                }
            }

        }
        else
        {
            Debug.LogError("WWW error:" + www.error);
        }

        // Runs even when the request failed, using whatever needToDoPlayerLogin last held. The
        // flag is set before the call so the upload starts only once.
        if (needToDoPlayerLogin && !playerInfoUpdated)
        {
            playerInfoUpdated = true;
            UpdatePlayerInfo();
        }

        // Runs at the end of every load attempt, whatever its outcome.
        GameModel.instance.iAPHandler.CheckAndStartRunningIAPPromotionTimer();
    }

    /// <summary>
    /// Picks one of four server folders from two choices, rated-R or not and Android or iOS; other
    /// platforms leave the URL unset.
    /// </summary>
    public void SetBaseServerURL()
    {
        if (GameModel.IsRatedR())
        {
            if (GameModel.IsAndroid())
            {
                baseGHServerURL = "http://www.game-server.example/KTB2R/Android/";
            }
            else if (GameModel.IsIPhone() || GameModel.IsIPad())
            {
                baseGHServerURL = "http://www.game-server.example/KTB2R/IOS/";
            }
        }
        else
        {
            if (GameModel.IsAndroid())
            {
                baseGHServerURL = "http://www.game-server.example/KTB2/Android/";
            }
            else if (GameModel.IsIPhone() || GameModel.IsIPad())
            {
                baseGHServerURL = "http://www.game-server.example/KTB2/IOS/";
            }
        }
    }

    /// <summary>
    /// Shows the first eight characters of the player ID, or all of it when shorter (12 characters
    /// show 8, 5 show 5), and sends the full ID to the server.
    /// </summary>
    public void PromptGHID()
    {
        if (baseGHServerURL == string.Empty)
        {
            return;
        }
        int validSize = 8;
        string ghid = GameModel.instance.playerInfo.GHID;

        if (validSize > ghid.Length)
        {
            validSize = ghid.Length;
        }

        //Prevent array over flow
        GHTool.CreateAlertPanel((PanelScript.YesButtonDelegate)null, (PanelScript.CloseButtonDelegate)null, "Player ID", ghid.Substring(0, validSize));
        string url = baseGHServerURL + "LogCustomerService.php";
        WWWForm form = new WWWForm();

        form.AddField("GHID", ghid);
        // The request starts without being yielded on, and its response is never read.
        WWW www = new WWW(url, form);
    }
    
    /// <summary>
    /// Returns the value's ToString, or an empty string when the dictionary is null, the key is
    /// missing or the value is null. The first two cases always log an error; a null value logs
    /// only when iNeedToLogError is true. A JSON true becomes "True", which bool.TryParse accepts.
    /// </summary>
    public static string TryGettingResponseData(Dictionary<string, object> iResponse, string iKey, bool iNeedToLogError)
    {
        string result = string.Empty;

        if (iResponse == null)
        {
            Debug.LogError("Hashtable is null!");
        }
        else if (!iResponse.ContainsKey(iKey))
        {
            Debug.LogError("Dictionary does not contain:" + iKey);
        }
        else
        {
            object value = iResponse[iKey];
            if (value == null)
            {
                if (iNeedToLogError)
                {
                    Debug.LogError("Failed to parse the json object:" + iKey);
                }
            }
            else
            {
                result = value.ToString();
            }
        }
        return result;
    }

    /// <summary>
    /// Overload that stays silent on null values.
    /// </summary>
    public static string TryGettingResponseData(Dictionary<string, object> iResponse, string iKey)
    {
        return TryGettingResponseData(iResponse, iKey, false);
    }

    /// <summary>
    /// Only Android sets the ID here, using the system identifier or a fixed placeholder when that
    /// is null or empty.
    /// </summary>
    public void SetDeviceID()
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;

        if (GameModel.IsIPhone() || GameModel.IsIPad())
        {
            //device ID is not set here on iOS
        }
        else if (GameModel.IsAndroid())
        {
            if (SystemInfo.deviceUniqueIdentifier != null && SystemInfo.deviceUniqueIdentifier != string.Empty)
            {
                playerInfo.SetDeviceID(SystemInfo.deviceUniqueIdentifier);
            }
            else
            {
                playerInfo.SetDeviceID("NULL_ANDROID_ID");
            }
        }
    }
    /**************************************** Update user *********************************/
    public void UpdatePlayerInfo()
    {
        if (baseGHServerURL == string.Empty)
        {
            return;
        }
        StartCoroutine(UpdatePlayerInfoEnum());
    }
    /****************** Save user information**************************/
    //Player information and kills are sent to KTB2
    IEnumerator UpdatePlayerInfoEnum()
    {

        string url = baseGHServerURL + "PlayerLogin.php";
        if (GameModel.isTestMode)
        {
            url = baseGHServerURL + "PlayerLoginTest.php";
        }

        //save specific information to gh server
        WWWForm form = new WWWForm();

        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        StatsHandler statsHandler = GameModel.instance.statsHandler;

        form.AddField("lastStatsSubmissionTime", playerInfo.lastStatsSubmissionTime.ToString());

        form.AddField("GHID", playerInfo.GHID);
        form.AddField("deviceID", playerInfo.deviceID);
        form.AddField("deviceType", GameModel.deviceType.ToString());
        form.AddField("isRatedR", GameModel.IsRatedR().ToString());
        // Refreshes the total game time before sending it, so the value includes the current
        // session.
        form.AddField("totalGameTime", playerInfo.UpdateAndGetTotalGameTime().ToString());        
        form.AddField("level", playerInfo.level);

        form.AddField("totalKillCount", playerInfo.totalKillCount);        
        form.AddField("objectivesCompleted", playerInfo.objectivesCompleted);

        form.AddField("stagesUnlocked", playerInfo.stagesUnlocked);

        form.AddField("totalWeaponsBought", playerInfo.totalWeaponsBought);
        form.AddField("uniqueWeaponsBought", playerInfo.uniqueWeaponsBought);

        form.AddField("totalWeaponsUpgraded", playerInfo.totalWeaponsUpgraded);
        form.AddField("uniqueWeaponsUpgraded", playerInfo.uniqueWeaponsUpgraded);

        form.AddField("coinsSpentCoinWeaponUpgrade", playerInfo.coinsSpentCoinWeaponUpgrade.ToString());
        form.AddField("coinsSpentUniqueWeaponUpgrade", playerInfo.coinsSpentUniqueWeaponUpgrade.ToString());

        // Both date fields use the same fixed 24-hour format, so they arrive in one layout
        // whatever the device culture.
        form.AddField("installedDateTime", playerInfo.installedDateTime.ToString("yyyy-MM-dd HH:mm:ss"));
        form.AddField("installedVersion", playerInfo.installedVersion);        
        form.AddField("appVersion", GameModel.appVersion);

        form.AddField("lastSavedVersion", playerInfo.lastSavedVersion);
        form.AddField("lastSavedDateTime", playerInfo.lastSavedDateTime.ToString("yyyy-MM-dd HH:mm:ss"));

        //IAP realted
        for (int i = 0; i < 3; ++i)
        {
            form.AddField("IAP" + i, playerInfo.purchasedIAPType[i].ToString());

            form.AddField("IAP" + i + "_PlayTime", playerInfo.purchasedIAPPlayTime[i].ToString());

            form.AddField("IAP" + i + "_Level", playerInfo.purchasedIAPLevel[i]);
        }

        form.AddField("totalIAPBought", playerInfo.totalIAPBought);
        form.AddField("totalIAPSpending", playerInfo.totalIAPSpending.ToString());
        form.AddField("totalIAPSpendingInUSD", playerInfo.totalIAPSpendingInUSD.ToString());

        bool isTestUser = GameModel.isTestMode;
        form.AddField("isTestUser", isTestUser.ToString());

        form.AddField("isJailBroken", playerInfo.isJailBroken.ToString());

        //Chest Game
        for (int i = 0; i < ChestGame.TEMPLATE_COUNT; ++i)
        {
            form.AddField("chestGameTemplateDiamondSpent_" + i, statsHandler.chestGameTemplateDiamondSpent[i]);
            form.AddField("chestGameTemplatePlayCount_" + i, statsHandler.chestGameTemplatePlayCount[i]);
        }

        form.AddField("diamondsSpentTotal", (int)statsHandler.diamondsSpentTotal);
        form.AddField("diamondsSpentWeaponPartsCommon", (int)statsHandler.diamondsSpentWeaponPartsCommon);
        form.AddField("diamondsSpentWeaponPartsUnique", (int)statsHandler.diamondsSpentWeaponPartsUnique);
        form.AddField("diamondsSpentWeaponAssembleSpeedUp", (int)statsHandler.diamondsSpentWeaponAssembleSpeedUp);
        form.AddField("diamondsSpentStageBuy", (int)statsHandler.diamondsSpentStageBuy);
        form.AddField("diamondsSpentStageSpeedUp", (int)statsHandler.diamondsSpentStageSpeedUp);
        form.AddField("diamondsSpentRevive", (int)statsHandler.diamondsSpentRevive);
        form.AddField("diamondsSpentChestGamePlay", (int)statsHandler.diamondsSpentChestGamePlay);
        form.AddField("diamondsSpentBossBuy", (int)statsHandler.diamondsSpentBossBuy);

        for (int i = 0; i < ChestGame.CONTINUE_COUNT; ++i)
        {
            form.AddField("diamondsSpentChestGameContinue_" + i, (int)statsHandler.diamondsSpentChestGameContinue[i]);
        }

        form.AddField("totalIAPConvert", statsHandler.totalIAPConvert);
        // Five iapConvertTypeAndNote entries are sent, so that array needs at least five.
        for (int i = 0; i < 5; ++i)
        {
            form.AddField("iapConvertTypeAndNote_" + i, statsHandler.iapConvertTypeAndNote[i]);
        }

        form.AddField("totalCoinsEarnt", (int)statsHandler.totalCoinsEarnt);
        form.AddField("totalDiamondsEarnt", (int)statsHandler.totalDiamondsEarnt);
        form.AddField("totalHeartsEarnt", (int)statsHandler.totalHeartsEarnt);

        for (int i = 0; i < StatsHandler.INCOME_TYPE_COUNT; ++i)
        {
            // The key suffix is the IncomeType member name, or the plain number when no member has
            // that value.
            form.AddField("incomeDiamond_" + ((IncomeType)i), ((int)statsHandler.diamondsEarntType[i]).ToString());
        }
        for (int i = 0; i < StatsHandler.INCOME_TYPE_COUNT; ++i)
        {
            form.AddField("incomeCoin_" + ((IncomeType)i), ((int)statsHandler.coinsEarntType[i]).ToString());
        }

        WWW www = new WWW(url, form);
        yield return www;
        print(www.text);

        if (www.error == null)
        {
            if (www.text == string.Empty)
            {
                print("No result returned. Don't do anything...(UpdatePlayerInfoEnum)");
            }
            else if (Json.Deserialize(www.text) == null)
            {
                print("GH:error in parsing the www.text, Probably page missing:" + url);
                print("GH: original txt:" + www.text);
            }
            else
            {
                Dictionary<string, object> responseData = Json.Deserialize(www.text) as Dictionary<string, object>;
                if (responseData != null)
                {

                    // The submission time advances only when the reply parses into a dictionary.
                    playerInfo.SetLastStatsSubmissionTime(GameModel.instance.GetCurrentDateTime());

                    float pushDiamondReward = 0;
                    float pushCoinReward = 0;

                    float.TryParse(TryGettingResponseData(responseData, "DiamondRewardAmount"), out pushDiamondReward);
                    float.TryParse(TryGettingResponseData(responseData, "CoinRewardAmount"), out pushCoinReward);

                    int isHackerInt = 0;
                    // isHacker arrives as an integer; zero or a missing key gives false and any
                    // other value gives true.
                    int.TryParse(TryGettingResponseData(responseData, "isHacker"), out isHackerInt);

                    bool isHacker = Convert.ToBoolean(isHackerInt);
                    GameModel.instance.playerInfo.setIsHacker(isHacker);
                    // The local ID is replaced by the server's value, and becomes empty when the
                    // key is missing.
                    playerInfo.SetGHID(TryGettingResponseData(responseData, "GHID"));

                    // Diamonds count from 1 but coins only above 1, so a reply of 0 diamonds and 1
                    // coin gives no reward. The reward also needs a current boss.
                    if (pushDiamondReward >= 1 || pushCoinReward > 1)
                    {
                        if (PlayScene.instance.GetCurrentBoss() != null)
                        {
                            PlayScene.instance.GetCurrentBoss().AddCrownToBoss(pushCoinReward, pushDiamondReward);
                        }
                    }

                    print("GH: Done updating player info");
                }
                else
                {
                    print("GH var page not reacting.- UpdatePlayerInfoEnum");
                }
            }
        }
    }


    /// <summary>
    /// Sends the player ID and current app version without reading the response.
    /// </summary>
    public void UpdatePlayerLastRatedVersion()
    {
        if (baseGHServerURL == string.Empty)
        {
            return;
        }
        string url = baseGHServerURL + "UpdateLastRatedVersion.php";
        WWWForm form = new WWWForm();

        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        form.AddField("GHID", playerInfo.GHID);
        form.AddField("appVersion", GameModel.appVersion);

        WWW www = new WWW(url, form);

    }

    /// <summary>
    /// The new token is stored locally before the URL check, so it is kept even when no request can
    /// be sent.
    /// </summary>
    public void UpdatePlayerPushNotificationToken(string iPushNotificationToekn)
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;
        print("GH: Done updating push notification token:" + playerInfo.pushNotificationToken + "->" + iPushNotificationToekn);
        playerInfo.SetPushNotificationToken(iPushNotificationToekn);

        if (baseGHServerURL == string.Empty)
        {
            return;
        }
        string url = baseGHServerURL + "UpdateToken.php";

        WWWForm form = new WWWForm();

        form.AddField("GHID", playerInfo.GHID);
        form.AddField("deviceToken", iPushNotificationToekn);

        WWW www = new WWW(url, form);

    }

    /// <summary>
    /// Returns zero when playerInfo is null, otherwise the stored offset.
    /// </summary>
    public TimeSpan GetDeviceTimeOffset()
    {
        PlayerInfo playerInfo = GameModel.instance.playerInfo;

        if (playerInfo == null)
        {
            return TimeSpan.Zero;
        }

        return playerInfo.deviceTimeOffset;
    }

    /// <summary>
    /// Brings the total game time up to date before the offset changes, then resets the
    /// elapsed-time mark from GetCurrentDateTime once the new offset is stored.
    /// </summary>
    private void SetDeviceTimeOffset(TimeSpan iTimeSpan)
    {
        GameModel.instance.UpdateTotalGameTime();
        GameModel.instance.playerInfo.UpdateDeviceTimeOffset(iTimeSpan);
        GameModel.instance.lastTimeElapsedUpdateTime = GameModel.instance.GetCurrentDateTime();
    }

    #endregion    
}
