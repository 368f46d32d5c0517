/*
 * Runs a two-player online card battle over Unity's legacy Network, MasterServer and NetworkView
 * RPCs, kept as a single instance across scene loads. A host tests NAT, starts a server and
 * registers it with the master server, and other players pick a room in an OnGUI list and connect
 * by guid. When a player connects, the server broadcasts RPCs that reset battle data, exchange
 * both decks and names, and share a random seed. LateUpdate then starts the battle. Later RPCs
 * sync picks, counts and points per side, where 0 is the server and 1 the client.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class NetworkManager : MonoBehaviour  {

	public GUISkin CustomSkin;		//UI GUISkin

	//静的変数
	private const string GameTypeName = "JSCardBattle";		//マスターサーバー登録用
    /// <summary>
    /// Sizes every per-side array, and index 0 is always the server's side and 1 the client's.
    /// </summary>
    private const int PlayerNum = 2;						//対戦するプレイヤー数
	private const string LocalServerIP = "127.0.0.1";		//ローカル用サーバーIP
 	private const int ServerPort = 25000;					//通信を行うポート番号
    private const float ListRefreshTime = 3f;
    /// <summary>
    /// The deck RPCs pass six card IDs as separate arguments, so a different count also needs
    /// setOnlineBattleDeck and onlineBattleDeckReady changed.
    /// </summary>
    private const int CardSetNum = 6;						//山札にあるカードの枚数

    //フィールド
    private string gameServerName;							//ゲームサーバー名
    /// <summary>
    /// Set only by the SetConnect RPC, and cleared by EndConnect on reset, on disconnect and on
    /// shutdown of the link.
    /// </summary>
    private bool connectFlag;								//ゲームサーバー接続の成功フラグ
    private bool player0DeckFlag;							//プレイヤー1のデッキ送信フラグ
    private bool player1DeckFlag;							//プレイヤー2のデッキ送信フラグ

    private int[,] playerDeckData = new int[PlayerNum,CardSetNum];		//プレイヤーのデッキ(カードNo)
    private int[] battleDeckAtr = new int[PlayerNum];					//デッキの属性

    private string[] playerName = new string[PlayerNum];		//プレイヤー名

	private int randomSeed;	//乱数のシード

    private CardData cd;
    private PlayerData pd;
    private MissionManager mm;

	// 接続状態enum
	public enum Status
	{
		NoError,			        //エラーなし
		LaunchingServer,	        //サーバー起動中
		ServerLaunched,		        //サーバー起動完了
		LaunchServerFailed,	        //サーバー起動失敗
		ConnectingToServer,	        //サーバー接続中
		ConnectedToServer,	        //サーバー接続完了
		ConnectToServerFailed,		//サーバー接続失敗
		DisconnectedFromServer,		//サーバー切断
	};
	
	/// <summary>
	/// GetNetworkStatus maps this value to the message shown to the player.
	/// </summary>
	private Status _status;

	// 現在の接続状態
	public Status status {
		get { return _status; }
		private set { _status = value; }
	}

	//フィールド
	private bool useNat;

    /// <summary>
    /// Static, so it is shared by every instance and marks that a kept instance exists.
    /// NetworkManagerDelete clears it so the next Awake keeps its own object.
    /// </summary>
    private static bool isCreated = false;
    /// <summary>
    /// True only on the instance that Awake kept, so OnDestroy on a discarded copy leaves the live
    /// connection alone.
    /// </summary>
    private bool isKept = false;							//シーンをまたいで残るインスタンスか

    public void NetworkManagerDelete() {
        isCreated = false;
    }

    //MonoBehaviour

    void Awake() {
        // The first instance survives scene loads, and any later instance destroys its own object
        // at once.
        if (!isCreated) {
            DontDestroyOnLoad(gameObject);
            isCreated = true;
            isKept = true;
        } else {
            Destroy(gameObject);
        }
    }

    void Start() {
        mm = GameObject.Find("MissionManager").GetComponent<MissionManager>();
        cd = GameObject.Find("CardData").GetComponent<CardData>();
        pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();

        // Random.Range with ints excludes the upper bound, so the room name is "Room " plus a
        // number from 0 to 99999998, chosen once when Start runs.
        int instanceId = Random.Range(0, 99999999);
        gameServerName = "Room " + instanceId;

        // Called directly here, not as an RPC, so only this machine's battle data is reset at
        // start.
        initOnlineBattleData();
	}


    void LateUpdate() {
        // This manager outlives battle_select, so a reloaded scene's MissionManager replaces the destroyed one.
        if (mm == null && GameObject.Find("MissionManager") != null) {
            // This also runs on the client, so either machine that sees all three flags set in
            // network mode broadcasts onlineBattleStart to all.
            mm = GameObject.Find("MissionManager").GetComponent<MissionManager>();
        }
        //　対戦の準備ができたらゲーム開始
        if(SceneManager.GetActiveScene().name == "battle_select"
        && mm.IsGameModeNetworkSelect()
        && connectFlag
        && player0DeckFlag
        && player1DeckFlag) {
            GetComponent<NetworkView>().RPC("onlineBattleStart", RPCMode.All);
        }
	}

    [RPC]
    public void initOnlineBattleData() {
        // Clears the connect flag and both deck flags, sets picks, winning points and card-set
        // counts back to -1, and clears the pick marks. Run as the first RPC on player connect so
        // both machines start from the same cleared state.
        EndConnect();
        player0DeckFlag = false;
        player1DeckFlag = false;
        clearCardData();
        clearWinningPoint();
        clearCardSetCount();
    }

	/// <summary>
	/// サーバー登録を行う関数（サーバー作成を行うクライアントのみ）
	/// </summary>
	public void LaunchServer(string roomName)
	{
		// Status is set before the coroutine so GetNetworkStatus shows the launching message while
		// the NAT test runs over several frames.
		status = Status.LaunchingServer;
        StartCoroutine(LaunchServerCoroutine(gameServerName));		
	}
	
	/// <summary>
	/// ローカルのNATの有無をチェック
	/// </summary>
	private IEnumerator CheckNat()
	{
		ConnectionTesterStatus connectionTestResult;
		bool doneTesting = false;
		bool probingPublicIP = false;
		float timer = 0;
		
		// Starts false, so an Error result leaves the server launching without NAT.
		useNat = false;
		
		// Polls the connection test once per frame until it reaches a final result; Undetermined
		// keeps it looping.
		while (!doneTesting)
		{
			connectionTestResult = Network.TestConnection ();
			switch (connectionTestResult)
			{
			case ConnectionTesterStatus.Error:
				doneTesting = true;
				break;
			case ConnectionTesterStatus.Undetermined:
				doneTesting = false;
				break;
			case ConnectionTesterStatus.PublicIPIsConnectable:
				useNat = false;
				doneTesting = true;
				break;
			// The first blocked result starts a NAT test and sets a 10-second deadline. For
			// example, started at 5.0 s, the coroutine falls back to NAT once Time.time passes
			// 15.0 while still blocked.
			case ConnectionTesterStatus.PublicIPPortBlocked:
				useNat = false;
				if (!probingPublicIP)
				{
					connectionTestResult = Network.TestConnectionNAT ();
					probingPublicIP = true;
					timer = Time.time + 10;
				}
				else if (Time.time > timer)
				{
					probingPublicIP = false;
					useNat = true;
					doneTesting = true;
				}
				break;
			case ConnectionTesterStatus.PublicIPNoServerStarted:
				// 公開IPなのでNAT不要（サーバーはこのあと起動する）
				useNat = false;
				doneTesting = true;
				break; 
			case ConnectionTesterStatus.LimitedNATPunchthroughPortRestricted:
			case ConnectionTesterStatus.LimitedNATPunchthroughSymmetric:
				// The restricted and symmetric types, like the cone types below, need NAT
				// punchthrough.
				useNat = true;
				doneTesting = true;
				break;
			case ConnectionTesterStatus.NATpunchthroughAddressRestrictedCone:
			case ConnectionTesterStatus.NATpunchthroughFullCone:
				useNat = true;
				doneTesting = true; 
				break;
			default:
				Debug.Log ("Error in test routine, got " + connectionTestResult);
				break;
			}
			
			yield return null;
		}
	}
	
	private IEnumerator LaunchServerCoroutine(string roomName) {
		// NAT環境の確認
		yield return StartCoroutine(CheckNat());
		
        // サーバー立ち上げ処理
        NetworkConnectionError error = Network.InitializeServer(PlayerNum, ServerPort, useNat);

		// The server takes PlayerNum as its connection limit, ServerPort, and the flag from
		// CheckNat. On success the status changes to ServerLaunched only later, in
		// OnServerInitialized.
		if (error != NetworkConnectionError.NoError)
		{
            // 立ち上げ失敗
            Debug.Log("Can't Launch Server");
            status = Status.LaunchServerFailed;
			yield break;
		}
		else
		{
            //立ち上げ成功の場合接続用ロビーサーバを起動
			MasterServer.RegisterHost(GameTypeName, gameServerName);
		}		
	}
	
	
    /// <summary>
    /// ネットワーク通信を切断
    /// </summary>
    public void DisconnectNetwork()
	{
		// Only the connect flag is cleared here, and deck flags and other battle data stay as they
		// are until initOnlineBattleData runs again.
		MasterServer.UnregisterHost();
		Network.Disconnect();

        EndConnect();
	}
	
    /// <summary>
    /// サーバーへ接続するための関数
    /// </summary>
    /// <param name="serverGuid">サーバーのホスト情報</param>
    /// <param name="connectLocalServer">ローカルサーバーへ接続するフラグ</param>
    public void ConnectToServer(string serverGuid, bool connectLocalServer)
    {
        status = Status.ConnectingToServer;

        // A local game uses the loopback address and fixed port, and otherwise the host guid from
        // the master-server list is used.
        if (connectLocalServer) {
            Network.Connect(LocalServerIP, ServerPort);
        } else {
            Network.Connect(serverGuid);
        }
    }
	
	/// <summary>
    /// サーバー立ち上げコールバック
    /// </summary>
    void OnServerInitialized()
    {
        status = Status.ServerLaunched;
    }

    void OnConnectedToServer()
    {
        status = Status.ConnectedToServer;
    }

    void OnFailedToConnect(NetworkConnectionError error)
    {
        Debug.Log("FailedToConnect: " + error);
        status = Status.ConnectToServerFailed;
    }

    void OnPlayerDisconnected(NetworkPlayer player)
	{
        EndConnect();
		// Runs on the server. The departed player's buffered RPCs and network objects are removed,
		// and inside the battle scene the GameManager is told of the disconnect unless the battle
		// has already ended.
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);

        // 対戦中に相手が回線切断した場合
        if (SceneManager.GetActiveScene().name == "battle") {
            GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            if(!gameManager.IsBattleEnd()) {
                gameManager.SetNetworkDisconnected();
            }
        }
	}

    void OnDisconnectedFromServer(NetworkDisconnection info)
	{
        // Runs when this machine's own connection closes, with the same battle-scene handling as a
        // departed player.
        EndConnect();
        Debug.Log("DisconnectedFromServer: " + info);
        status = Status.DisconnectedFromServer;

        //server(auto player instantiate) and client connect
        if (SceneManager.GetActiveScene().name == "battle") {
            GameManager gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
            if(!gameManager.IsBattleEnd()) {
                gameManager.SetNetworkDisconnected();
            }
        }
    }
	
	//プレイヤーが接続した時
	void OnPlayerConnected() {
        // Runs on the server, and every RPC goes to All, so both machines execute them. The reset
        // comes first because it clears the connect flag that SetConnect then sets. The seed is
        // the integer seconds since start modulo 100, from 0 to 99; at Time.time 123.7 it is 23.
        SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);

        GetComponent<NetworkView>().RPC("initOnlineBattleData", RPCMode.All);
        GetComponent<NetworkView>().RPC("onlineBattleDeckReady", RPCMode.All);
		GetComponent<NetworkView>().RPC("SetConnect", RPCMode.All);
        GetComponent<NetworkView>().RPC("SetPlayerName", RPCMode.All);
        GetComponent<NetworkView>().RPC("setRandomSeed", RPCMode.All, (int)Time.time % 100);
    }

    //ネットワーク対戦の準備ができたらフラグをON
    [RPC]
    public void SetConnect()
    {
        connectFlag = true;
    }

    // 対戦終了
    public void EndConnect()
    {
        connectFlag = false;
    }

    public bool IsConnect()
    {
        return connectFlag;
    }


    [RPC]
    public void SetPlayerName() {

        // Each machine sends its own name with its own side index, so on both machines slot 0
        // holds the server's name and slot 1 the client's.
        if (Network.isServer) {
            GetComponent<NetworkView>().RPC("SetPlayerNameString", RPCMode.All, 0, pd.GetPlayerName());
        } else if (Network.isClient) {
            GetComponent<NetworkView>().RPC("SetPlayerNameString", RPCMode.All, 1, pd.GetPlayerName());
        }
    }

    [RPC]
    public void SetPlayerNameString(int plNum, string plStr) {
        // A side index outside the array from a remote call is ignored.
        if (plNum < 0 || plNum >= playerName.Length) {
            return;
        }
        playerName[plNum] = plStr;
    }

    public string GetPlayerName(int plNum) {
        return playerName[plNum];
    }
	
    [RPC]
    //自分側のデッキを送る
    private void onlineBattleDeckReady()
    {
        // Each machine fills only its own row from the deck chosen in MissionManager, then
        // broadcasts that row. The attribute RPC follows the deck RPC because every receiver
        // computes the attribute from its own copy of playerDeckData.
        int deckNumber = mm.GetSelectDeckNumber();

        if (Network.isServer)
        {
            for(int cardNum =  0; cardNum < CardSetNum; cardNum++)
            {
                playerDeckData[0,cardNum] = cd.GetDeckCardID(deckNumber, cardNum);
            }
            GetComponent<NetworkView>().RPC("setOnlineBattleDeck",RPCMode.All,
                0,
                playerDeckData[0,0],
                playerDeckData[0,1],
                playerDeckData[0,2],
                playerDeckData[0,3],
                playerDeckData[0,4],
                playerDeckData[0,5]);
            GetComponent<NetworkView>().RPC("SetOnlineBattleDeckAtr", RPCMode.All, 0);

        }
        else if (Network.isClient)
        {
            for (int cardNum = 0; cardNum < CardSetNum; cardNum++) {
                playerDeckData[1, cardNum] = cd.GetDeckCardID(deckNumber, cardNum);
            }

            GetComponent<NetworkView>().RPC("setOnlineBattleDeck", RPCMode.All, 1,
                playerDeckData[1,0], playerDeckData[1,1], playerDeckData[1,2], playerDeckData[1,3], playerDeckData[1,4], playerDeckData[1,5]);
            GetComponent<NetworkView>().RPC("SetOnlineBattleDeckAtr", RPCMode.All, 1);
        }
    }

    //デッキの情報を受け取る
    [RPC]
    private void setOnlineBattleDeck(int networkSide, int deck0, int deck1, int deck2, int deck3, int deck4, int deck5)
    {
        // An out-of-range side is ignored, so no row is written and no flag is sent.
        if (networkSide < 0 || networkSide >= playerDeckData.GetLength(0)) {
            return;
        }
        playerDeckData[networkSide, 0] = deck0;
        playerDeckData[networkSide, 1] = deck1;
        playerDeckData[networkSide, 2] = deck2;
        playerDeckData[networkSide, 3] = deck3;
        playerDeckData[networkSide, 4] = deck4;
        playerDeckData[networkSide, 5] = deck5;

        // Every receiver sends this flag again to all, so each side's flag arrives more than once.
        // setDeckFlag only sets true, so repeats leave the same state.
        GetComponent<NetworkView>().RPC("setDeckFlag", RPCMode.All, networkSide);
    }

    [RPC]
    //デッキが送られたらフラグONにする
    private void setDeckFlag(int decknum)
    {
        // Any value other than 0 or 1 changes nothing.
        if (decknum == 0)
        {
            player0DeckFlag = true;
        }else if(decknum == 1)
        {
            player1DeckFlag = true;
        }
    }

    [RPC]
    private void onlineBattleStart()
    {
        mm.OnlineBattleStart();
    }

    public int GetBattleDeckCardID(int plNum, int deckPos)
    {
        return playerDeckData[plNum,deckPos];
    }

    [RPC]
    public void SetOnlineBattleDeckAtr(int plNum) {
        if (plNum < 0 || plNum >= battleDeckAtr.Length || plNum >= playerDeckData.GetLength(0)) {
            return;
        }
        // CardData receives the whole two-row deck array plus the side, and returns that side's
        // attribute.
        battleDeckAtr[plNum] = cd.GetOnlineBattleDeckAtrInt(playerDeckData, plNum);
    }

    public int GetOnlineBattleDeckAtr(int plnum) {
        return battleDeckAtr[plnum];
    }

    public Status GetStatus()
    {
        return status;
    }

    public string GetServerName()
    {
        return gameServerName;
    }

    void OnDestroy() {
        // Awake で消える複製は、残っている方の接続に触れない
        if (isKept && Network.isServer)
        {
            // サーバー登録抹消
            MasterServer.UnregisterHost();

            // 回線切断
            Network.Disconnect();
        }
    }

/// ここから下はゲーム対戦ルームを作成する処理に使用 ///

    /// <summary>
    /// サーバーのホストリスト情報を更新
    /// </summary>
    public void UpdateHostList()
    {
        // The old list is cleared first, so PollHostList shows nothing stale and stays empty until
        // the master server answers the new request.
        MasterServer.ClearHostList();
        MasterServer.RequestHostList(GameTypeName);
    }

    /// <summary>
    /// サーバーのホストリストを返す関数
    /// </summary>
    /// <returns> ホストリスト</returns>
    public HostData[] GetHostList()
    {
        return MasterServer.PollHostList();
    }

    //マスターサーバーのIPとNATSアドレスを設定
    private void SetMasterServerAndNatFacilitatorIP(string masterServerAddress, string facilitatorAddress)
    {
        // These addresses must be set before a server launch or a guid connect if they are to take
        // effect for them.
        MasterServer.ipAddress = masterServerAddress;
        Network.natFacilitatorIP = facilitatorAddress;
    }	
	
    /// <summary>
    /// サーバー情報の抹消
    /// </summary>
    public void UnregisterHost() {
        MasterServer.UnregisterHost();
    }

    void OnGUI() {
        GUI.skin = CustomSkin;
        string setSceneName = "battle_select";
        if(SceneManager.GetActiveScene().name == setSceneName 
        && GameObject.Find("MissionManager").GetComponent<MissionManager>().IsGameModeNetworkSelect()) {
            
            // オンライン対戦メニューを開いた時に
            // すでに他のプレイヤーを部屋に入室させていた場合はルーム一覧を表示しない
            if(Network.isClient || Network.isServer) {
                // Once this machine is hosting or connected, the room list is hidden.
                return;
            }

            dispNetworkSettingWindow();
        }
    }

    private void dispNetworkSettingWindow() {
        // The layout is made for a 480-pixel-high screen, so a 1080-pixel screen scales it by
        // 2.25. The origin sits at 64% and 65% of the screen, and the negative window offsets
        // place the window around that point.
        float guiScale = Screen.height / 480f;
        GUI.matrix = Matrix4x4.TRS(new Vector3(Screen.width * 0.64f, Screen.height * 0.65f, 0), Quaternion.identity, new Vector3(guiScale , guiScale, 1f));
        if(pd.IsLanguageEnglish()) {
            GUI.Window(0,new Rect(-246, -226, 512, 312), NetworkSettingWindow, "Please select by tapping the Battle Room.");
        } else {
            GUI.Window(0,new Rect(-246, -226, 512, 312), NetworkSettingWindow, "バトルルームをタップして選択してください。");
        }
    }

    Vector2 scrollposition;

    private void NetworkSettingWindow(int windowID)
    {
        scrollposition = GUILayout.BeginScrollView(scrollposition,GUILayout.Width(500),GUILayout.Height(250));
        // The host draws an empty scroll view, and only a client lists rooms, where tapping one
        // connects by its guid.
        if (Network.isServer) {
        } else {
            HostData[] hostList = GetHostList();
            if(hostList.Length > 0) {
                foreach (HostData server in hostList) {
                    if (GUILayout.Button(server.gameName, GUI.skin.box,GUILayout.Width(480),GUILayout.Height(40))) {
                        ConnectToServer(server.guid, false);
                    }
                }
            } else {
                if(pd.IsLanguageEnglish()) {
                    GUILayout.Label("Battle Room does not exist.");
                } else {
                    GUILayout.Label("バトルルームはありません。");
                }
            }
            
        }
        GUILayout.EndScrollView();
    }

    /// <summary>
    /// 通信状態取得関数
    /// </summary>
    /// <returns>　通信状態　</returns>
    public string GetNetworkStatus() {
        string retStatus;
        // The status is mapped to a message in the player's language, and an unknown value gives
        // an empty string.
        switch (status)
        {
            case Status.NoError:
                retStatus = (pd.IsLanguageEnglish()) ? "It is waiting for connection." : "接続待ちです。";
                break;
            case Status.LaunchingServer:
                retStatus = (pd.IsLanguageEnglish()) ? "Trying to create a room." : "ルームを作成しています。";
                break;
            case Status.ServerLaunched:
                retStatus = (pd.IsLanguageEnglish()) ? "We created a room. The opponent is waiting." : "ルームを作成しました。対戦相手を待機中です。";
                break;
            case Status.LaunchServerFailed:
                retStatus = (pd.IsLanguageEnglish()) ? "Failed to room to create. please try again." : "ルームの作成に失敗しました。もう一度お試しください。";
                break;
            case Status.ConnectingToServer:
                retStatus = (pd.IsLanguageEnglish()) ? "Trying to connect to the room." : "ルームに接続しています。";
                break;
            case Status.ConnectedToServer:
                retStatus = (pd.IsLanguageEnglish()) ? "It was connected to the room" : "ルームに接続しました。";
                break;
            case Status.ConnectToServerFailed:
                retStatus = (pd.IsLanguageEnglish()) ? "Failed to connect to the room. please try again." : "ルームへの接続に失敗しました。もう一度お試しください。";
                break;
            case Status.DisconnectedFromServer:
                retStatus = (pd.IsLanguageEnglish()) ? "The connection has been disconnected." : "接続が切断されました。";
                break;
            default:
                retStatus = string.Empty;
                break;
        }

        return retStatus;
    }

    /// <summary>
    /// A value of -1 means no pick. A pick is kept only if its own slot is empty, and it clears the
    /// other side's slot, so at most one side's pick is held. Later picks wait for clearCardData.
    /// </summary>
    int[] selectCardNumber = new int[PlayerNum] { -1, -1 };
    bool[] getCardNumber = new bool[PlayerNum];

    [RPC]
    public void SetCardNumber(int plnum, int buttonNum) {
        if (plnum == 0) {
            if (selectCardNumber[0] == -1) {
               selectCardNumber[0] = buttonNum;
               selectCardNumber[1] = -1;
            }
        } else if(plnum == 1) {
            if (selectCardNumber[1] == -1) {
               selectCardNumber[0] = -1;
               selectCardNumber[1] = buttonNum;
            }
        }
    }

    /// <summary>
    /// Once a pick is read both sides mark it collected, a side returns it only once, and when both
    /// marks are set every machine clears the picks for the next round.
    /// </summary>
    public int GetCardNumber(int plnum, bool isServer) {
        // Example: side 0 picks 3. A server read returns 3 and marks side 0. A client read returns
        // 3 and marks side 1, and whichever read first sees both marks broadcasts the clear.
        int retVal = selectCardNumber[plnum];

        if (retVal != -1) {
            // この側が読み済みなら同じ選択を二度返さない（両側が読めば下で消える）
            if (getCardNumber[isServer ? 0 : 1]) {
                retVal = -1;
            }
            if (isServer) {
                GetComponent<NetworkView>().RPC("getCardNumberFlagOn",RPCMode.All, 0);
            } else {
                GetComponent<NetworkView>().RPC("getCardNumberFlagOn",RPCMode.All, 1);
            }

            if (getCardNumber[0] == true && getCardNumber[1] == true) {
                GetComponent<NetworkView>().RPC("clearCardData",RPCMode.All);
            }
        } else {
            if (isServer) {
                if (getCardNumber[0] == true) {
                    retVal = -1;
                }
            } else {
                if (getCardNumber[1] == true) {
                    retVal = -1;
                }
            }
        }
        return retVal;
    }

    [RPC]
    private void getCardNumberFlagOn(int plnum) {
        if (plnum < 0 || plnum >= getCardNumber.Length) {
            return;
        }
        getCardNumber[plnum] = true;
    }

    [RPC]
    private void clearCardData() {
        selectCardNumber[0] = -1;
        selectCardNumber[1] = -1;
        getCardNumber[0] = false;
        getCardNumber[1] = false; 
    }

    /// <summary>
    /// Each side holds a player number and a count, both -1 after a clear.
    /// </summary>
    int[,] cardSetCount = new int[PlayerNum,2];

    [RPC]
    public void SetCardSetCount(int serverSide, int plNum, int count) {
        if (serverSide < 0 || serverSide >= cardSetCount.GetLength(0)) {
            return;
        }
        cardSetCount[serverSide, 0] = plNum;
        cardSetCount[serverSide, 1] = count;
    }

    private void clearCardSetCount() {
        for (int side = 0; side < PlayerNum; side++) {
            for (int index = 0; index < 2; index++) {
                cardSetCount[side, index] = -1;
            }
        }
    }

    public bool IsCardSetCountSync() {
        // True only when both counts are set and both rows match in both values. Rows 0,3 and 0,3
        // give true, while rows 0,3 and 1,3 give false.
        if (cardSetCount[0,1] != -1 && cardSetCount[1,1] != -1 &&
        cardSetCount[0,1] == cardSetCount[1,1] &&
        cardSetCount[0,0] == cardSetCount[1,0]) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Reset to -1 for both sides by initOnlineBattleData.
    /// </summary>
    int[] winningPoint = new int[PlayerNum];

    [RPC]
    public void SetWinningPoint(int plnum, int point) {
        if (plnum < 0 || plnum >= winningPoint.Length) {
            return;
        }
        winningPoint[plnum] = point;
    }

    public int GetWinningPoint(int plnum) {
        return winningPoint[plnum];
    }

    private void clearWinningPoint() {
        winningPoint[0] = -1;
        winningPoint[1] = -1;
    }

    public int isPlayerWin(bool isServer)
    {
        int retVal = 0;
        // The result is 1 for a server win, 0 for a draw and -1 for a loss, negated for the
        // client. With points 5 and 3, the server gets 1 and the client -1.
        if (winningPoint[0] >= winningPoint[1]) {
            if (winningPoint[0] == winningPoint[1]) {
                retVal = 0;
            } else {
                retVal = 1;
            }
        } else {
            retVal = -1;
        }

        if(!isServer) {
            retVal *= -1;
        }
        return retVal;
    }

    [RPC]
    private void setRandomSeed(int seed) {
		// Delivered by RPC from the server, so both machines hold the same seed.
		randomSeed = seed;
    }

    public int GetRandomSeed() {
        return randomSeed;
    }

	public void PushRoomButton() {
		// Starts hosting under the room name generated in Start.
		LaunchServer(gameServerName);
	}
}
