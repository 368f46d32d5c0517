/*
 * Runs the deck-editing scene. A start screen with two banners leads either to deck editing or to
 * browsing owned cards. In deck editing the player picks one of three decks, taps a slot, chooses
 * a replacement from the owned-card grid and confirms. In browsing, a card's detail view can sell
 * it for jewels. Each SetGameMode* method sets gameMode, prepares data, lets setLayout hide the
 * old UI and build the new, then resets the Receiver's touch data. Spawned objects get indexed
 * names that later GameObject.Find calls destroy, and choiceCard plus the target fields carry the
 * chosen slot and candidate between screens.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expects a FooterManager on the same GameObject, and scene objects named CardData, PlayerData,
/// Canvas, Receiver, InfoText and the other names looked up below.
/// </summary>
public class DeckManager : MonoBehaviour {
    // クラス内定数
    const int DeckSetNum = 3;
    /// <summary>
    /// DeckSetNum decks of CardSetNum slots each; these size playerDeckIcon and bound every loop
    /// over the DeckButton and CardData objects, so 3 × 6 gives 18 cached icons.
    /// </summary>
    const int CardSetNum = 6;
    const float ScreenX = 800.0f;
    const float ScreenY = 480.0f;
    /// <summary>
    /// Column count of the selection grid; four visible rows of 6 give the 24-card threshold that
    /// MoveCharList uses before scrolling is allowed.
    /// </summary>
    const int CardListNum_W = 6; // デフォルト表示数（4*6）
    /// <summary>
    /// Column count of the browsing grid; four rows of 9 give the 36-card scrolling threshold in
    /// MoveCharList.
    /// </summary>
    const int CardAllListNum_W = 9; // デフォルト表示数（4*9）
    /// <summary>
    /// Must not exceed the two entries in each banner text array nor the two banner sprites chosen
    /// in setSelectBanner.
    /// </summary>
    const int SelectBannerNum = 2; // 選択バナーの要素数

    // Prefabオブジェクト
    public GameObject SelectBannerPrefab;
    public GameObject DeckCardPrefab;
    public GameObject DeckButtonPrefab;
    public GameObject CardListDataPrefab;
    public GameObject SellBannerPrefab;
    public Sprite Banner0Sprite;
    public Sprite Banner1Sprite;

    /// <summary>
    /// PushBackButton steps back through these: Charset to Deckset, Deckset and CharList to Select,
    /// and CharDetail to CharList, while Select has no back target.
    /// </summary>
    public enum GameMode {
        Select, // 初期画面
        Deckset, // デッキ選択
        Charset, // キャラクター選択
        CharList, // 持ちキャラクター一覧
        CharDetail, // 持ちキャラクター詳細
    };

    /// <summary>
    /// The deck slot being edited: ownListNum indexes the player's owned cards, deckNum is 0 to 2,
    /// deckPos is the slot 0 to 5, and cardPos is the card's position in the card table.
    /// </summary>
    public struct ChoiceCard {
        public int ownListNum;
        public int deckNum;
        public int deckPos;
        public int cardPos;
    };

    /// <summary>
    /// Read by setLayout, setCharList, initCharListData and MoveCharList, so every SetGameMode*
    /// method assigns it before building the layout.
    /// </summary>
    GameMode gameMode;
    bool englishFlag;
    bool layoutSetFlag;
    ChoiceCard choiceCard;

    /// <summary>
    /// Candidate card position shown on the selection panel, and also the card priced and sold from
    /// the detail screen.
    /// </summary>
    int targetCardPos; // キャラクター選択時のカード番号
    /// <summary>
    /// Owned-list index of the candidate, passed to ChangeTargetCard and DeleteOwnCard.
    /// </summary>
    int targetListNum; // キャラクター選択時の持ちキャラ番号

    /// <summary>
    /// Gap fields are set in Start from the current screen size, so the layout scales with
    /// resolution instead of using fixed pixel offsets.
    /// </summary>
    float CardSetP_GapX;
    float CardSetP_GapY;
    float ButtonSetP_GapX;
    float CharCardSetP_Gap;
    /// <summary>
    /// Grid row count from initCharListData, never below 4; MoveCharList allows scrolling by
    /// CardListNum_H - 4 rows.
    /// </summary>
    int CardListNum_H; // キャラクター横一列
    float BannerSetP_GapY; // 選択バナー配置位置

    //配置データ
    CardData cd;
    PlayerData pd;

    /// <summary>
    /// Cached deck icons; SetDeck fills all of them, ChangeTargetCard replaces one slot, and
    /// setDeckCard reads them instead of loading sprites itself.
    /// </summary>
    Sprite[, ] playerDeckIcon = new Sprite[DeckSetNum, CardSetNum];

    /// <summary>
    /// Banner text arrays are indexed by banner number i, and englishFlag picks between the
    /// Japanese and English sets.
    /// </summary>
    string[] BannerInfo = {
        "バトルデッキの編集",
        "カードの閲覧と売却"
    };
    string[] BannerInfo_EN = {
        "Deck Edit",
        "Card Browsing"
    };
    string[] BannerName = {
        "デッキ",
        "カード"
    };
    string[] BannerName_EN = {
        "Deck",
        "Card"
    };

    // Use this for initialization
    void Start() {
        // 初期化
        cd = GameObject.Find("CardData").GetComponent<CardData>();
        pd = GameObject.Find("PlayerData").GetComponent<PlayerData>();

        // Horizontal gaps are fractions of screen width; BannerSetP_GapY scales 104 units of the
        // 480-high reference, giving 104 on a 480-pixel-tall screen and 208 on 960.
        CardSetP_GapX = 0.4775f * Screen.width;
        CardSetP_GapY = -0.15f * Screen.height;
        ButtonSetP_GapX = 0.09f * Screen.width;
        CharCardSetP_Gap = 0.1f * Screen.width;
        BannerSetP_GapY = 104f / ScreenY * Screen.height;

        // Read once here; every language-dependent text in this class uses this cached flag.
        englishFlag = pd.IsLanguageEnglish();

        // Swipe slot 0 is reset to the origin, so the browsing grid opens at its top the first
        // time this scene shows it.
        initSwipePosition();

        // 初期表示
        // ["DECK" or "デッキ編集"]表示
        Text goText = GameObject.Find("IndexText").GetComponent<Text>();
        goText.text = englishFlag ? "DECK" : "デッキ編集";

        GetComponent<FooterManager>().SetFooterText();

        // フッターデータ[所持カード数,所持ジュエル数]
        pd.UpdateFooterInfoCard();
        pd.UpdateFooterInfoJewel();

        // Builds the start screen before any other mode; the choice data is then cleared once
        // more.
        SetGameModeSelect(); // ゲーム画面初期設定

        // カードデータの初期化
        initChoiceCardData();
    }

    // Update is called once per frame
    void Update() {
    }

    // 初期画面
    public void SetGameModeSelect() {
        // Clearing the choice data here makes the next deck screen open on deck 0.
        gameMode = GameMode.Select;
        initChoiceCardData();
        // cardPos is ignored for Select; only Charset and CharDetail use it.
        setLayout(gameMode, 0);
        clearTouchData();
    }

    // デッキ選択画面
    public void SetGameModeDeckSet() {
        gameMode = GameMode.Deckset;
        // Icons are reloaded from the card data before layout, so setDeckCard shows any swap just
        // made by PushChangeButton.
        SetDeck();
        setLayout(gameMode, 0);
        clearTouchData();
    }

    // キャラクター選択画面
    public void SetGameModeCharSet(int cardPos) {
        gameMode = GameMode.Charset;
        // initCharListData switches on gameMode, so gameMode must already be Charset here for the
        // row count and arrows to use the six-column grid.
        initCharListData();
        setLayout(gameMode, cardPos);
        clearTouchData();
    }

    // 持ちキャラクター一覧画面
    public void SetGameModeCharList() {
        gameMode = GameMode.CharList;
        initCharListData();
        setLayout(gameMode, 0);
        clearTouchData();
    }

    // 持ちキャラクター詳細画面
    public void SetGameModeCharDetail(int ownlistnum, int cardpos) {
        // Targets are stored before setLayout because SetLayoutCharDetail reads targetListNum; the
        // detail view gets the card position again from the owned list.
        targetListNum = ownlistnum;
        targetCardPos = cardpos;
        gameMode = GameMode.CharDetail;
        setLayout(gameMode, cardpos);
        clearTouchData();
    }

    /// <summary>
    /// Routes each mode to its layout builder; a layout builder hides only what the previous screen
    /// on its path had shown.
    /// </summary>
    void setLayout(GameMode gm, int cardPos) {
        switch(gm) {
        case GameMode.Select:
            setLayoutSelect();
            break;
        case GameMode.Deckset:
            SetLayoutDeck();
            break;
        case GameMode.Charset:
            SetLayoutCard(cardPos);
            break;
        case GameMode.CharList:
            SetLayoutCardList();
            break;
        case GameMode.CharDetail:
            SetLayoutCharDetail(cardPos);
            break;
        default:
            break;
        }
    }

    // スワイプ位置の初期化
    void initSwipePosition() {
        pd.SetSwipePosition(0, new Vector3(0f, 0f, 0f));
    }

    // タッチデータのクリア
    void clearTouchData() {
        TouchManager goReceiver = GameObject.Find("Receiver").GetComponent<TouchManager>();
        goReceiver.InitTouchData();
    }

    // スワイプ関係
    // キャラクタ選択もしくは、キャラクタ一覧画面はスワイプ可能
    public bool IsGameModeSwipeEnable() {
        // Only the two grid screens let swipes reach MoveCharList.
        if(gameMode == GameMode.Charset || gameMode == GameMode.CharList) {
            return true;
        }
        return false;
    }

    public bool IsGameModeCharList() {
        if(gameMode == GameMode.CharList) {
            return true;
        }
        return false;
    }

    // 戻るボタン
    public void PushBackButton() {
        SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
        // No case for Select, so the back button does nothing on the start screen, where
        // setSelectHeader greys it.
        switch(gameMode) {
        case GameMode.Charset:
            SetGameModeDeckSet();
            break;
        case GameMode.Deckset:
            SetGameModeSelect();
            break;
        case GameMode.CharList:
            SetGameModeSelect();
            break;
        case GameMode.CharDetail:
            SetGameModeCharList();
            break;
        }
    }

    // デッキ変更ボタン
    public void PushChangeButton() {
        // 30コストを超えている場合は、入れ替え不可
        if(getChoiceDeckCost(choiceCard.deckNum) > 30) {
            // Reached when the deck total with the candidate in the chosen slot is above 30; the
            // swap is refused without a sound or a change of screen.
            return;
        }
        // The card data and icon cache are updated first; SetGameModeDeckSet then reloads every
        // icon and redraws the chosen deck.
        ChangeTargetCard();
        SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
        // Moves the tutorial from step 4 to 5 only when it is exactly at 4; other steps are left
        // unchanged.
        if(pd.GetTutorialData() == 4) {
            pd.SetTutorialData(5);
        }
        SetGameModeDeckSet();
    }

    // 売却ボタン
    public void PushSellButton() {
        SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);

        // Banner表示
        GameObject goCanvas = GameObject.Find("Canvas");
        // The name SellBanner is what PushSellButtonYes and PushSellButtonNo find and destroy.
        GameObject goBanner = Instantiate(SellBannerPrefab) as GameObject;
        goBanner.name = "SellBanner";

        goBanner.transform.SetParent(goCanvas.transform, true);
        goBanner.transform.localPosition = new Vector3(0f, 0f, 0f);
        goBanner.transform.localScale = new Vector3(1f, 1f, 1f);
        goBanner.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

        // 売却情報設定
        Text goText = goBanner.transform.FindChild("SellInfo").gameObject.GetComponent<Text>();
        // The price comes from the rank of targetCardPos; PushSellButtonYes repeats the same call,
        // so the shown and granted amounts match while the target is unchanged.
        goText.text = englishFlag ? ("Do you sell at " +
            pd.SellJewelPrice(cd.GetCardRankInt(targetCardPos)) + "Jewel?") :
            ("ジュエル" + pd.SellJewelPrice(cd.GetCardRankInt(targetCardPos)) + "で売りますか？");

        // YesButton
        goText = goBanner.transform.FindChild("YesButton/YesText").gameObject.GetComponent<Text>();
        goText.text = englishFlag ? "Sell" : "売る";

        // NoButton
        goText = goBanner.transform.FindChild("NoButton/NoText").gameObject.GetComponent<Text>();
        goText.text = englishFlag ? "quit" : "やめる";
    }

    // 売却ボタン(YES)
    public void PushSellButtonYes() {
        SingletonMonoBehavior<AudioManager>.Instance.PlaySE("jewel", 0.4f);
        // Price computed again from the same target card that the banner showed.
        int sellJewel = pd.SellJewelPrice(cd.GetCardRankInt(targetCardPos));
        int playerJewel = pd.GetPlayerJewel();
        // The count-up animation runs from the current total to the total after the sale, and is
        // started before the jewels are actually added.
        GameObject.Find("InfoJewelData").GetComponent<CountUp>().CountUpStart(
            playerJewel, playerJewel + sellJewel);
        pd.AddPlayerJewel(sellJewel);
        // Removes the owned card at targetListNum, which SetGameModeCharDetail set from the tapped
        // grid entry.
        pd.DeleteOwnCard(targetListNum);
        Destroy(GameObject.Find("SellBanner"));
        pd.UpdateFooterInfoCard();
        pd.UpdateFooterInfoJewel();
        // Moves the tutorial from step 5 to 6 only when it is exactly at 5.
        if(pd.GetTutorialData() == 5) {
            pd.SetTutorialData(6);
        }
        // The browsing grid is rebuilt from the owned count after the deletion, and the footer
        // counts were refreshed just before.
        SetGameModeCharList();
    }

    // 売却ボタン(NO)
    public void PushSellButtonNo() {
        SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
        Destroy(GameObject.Find("SellBanner"));
    }

    // 選択バナーボタン
    public void PushSelectBanner(int buttonID) {
        SingletonMonoBehavior<AudioManager>.Instance.PlaySE("tap", 0.4f);
        // Start-screen elements are removed first, because the deck and browse layouts do not hide
        // the guide, card count or banners themselves.
        hideSelectLayout();
        // Button ids match SetButtonID(i) in setSelectBanner: 0 is the deck banner and 1 is the
        // card banner; any other id only hides the start screen.
        switch(buttonID) {
        case 0: //デッキ
            SetGameModeDeckSet();
            break;
        case 1: //カード
            SetGameModeCharList();
            break;
        default:
            break;
        }
    }

    // カードデータの初期化
    void initChoiceCardData() {
        // All zero means deck 0, slot 0; the targets are cleared together so no stale candidate
        // survives a return to the start screen.
        choiceCard.ownListNum = 0;
        choiceCard.deckNum = 0;
        choiceCard.deckPos = 0;
        choiceCard.cardPos = 0;
        targetCardPos = 0;
        targetListNum = 0;
    }

    // 選択したカードデータの設定
    public void SetChoiceCardData(int ownlistnum, int decknum, int deckpos, int cardpos) {
        // The values come from a tapped deck card, which stored them in setDeckCard.
        choiceCard.ownListNum = ownlistnum;
        choiceCard.deckNum = decknum;
        choiceCard.deckPos = deckpos;
        choiceCard.cardPos = cardpos;
        // The target starts as the card already in the slot, so until dispCardInfo shows another
        // candidate, a swap would put the same card back.
        targetListNum = ownlistnum;
        targetCardPos = cardpos;
    }

    // カード情報入れ替え
    public void ChangeTargetCard() {
        // Passes the candidate's card id, the deck and slot being edited, and both the old and new
        // owned-list indexes to the card data's swap.
        cd.SetDeckCardID(
            cd.GetCardID(targetCardPos),
            choiceCard.deckNum,
            choiceCard.deckPos,
            choiceCard.ownListNum,
            targetListNum);
        // The deck's attribute is read after the swap and stored for that deck.
        cd.SetPlayerDeckAttribute(cd.GetDeckAtrInt(choiceCard.deckNum), choiceCard.deckNum);
        // Only the edited slot's icon is replaced; the other 17 cached icons stay as loaded.
        playerDeckIcon[choiceCard.deckNum, choiceCard.deckPos]
            = Resources.Load<Sprite>("Image/icon/" + cd.GetCardImageID(targetCardPos));
    }

    // 画面レイアウト(初期画面)
    void setLayoutSelect() {
        // The start screen can be reached from Start, Deckset or CharList, so the UI of every
        // other mode is hidden here.
        hideDeckLayout();
        hideCharList(GameObject.Find("Canvas"));
        hideArrow();
        hideCardDetail();
        hideCardSellButton();
        hideCardDetail();
        hideCardInfo();
        hideDeckInfo();
        hideSelectBanner();

        setSelectHeader();
        dispPlayerCardInfo();
        GameObject.Find("GuideChar").GetComponent<Image>().enabled = true; // ガイド表示
        setSelectBanner();
    }

    void hideSelectLayout() {
        GameObject.Find("GuideChar").GetComponent<Image>().enabled = false; // 古いガイド非表示
        hidePlayerCardInfo();
        hideSelectBanner();
    }

    // 選択画面バナー
    void hideSelectBanner() {
        for(int i = 0; i < SelectBannerNum; i++) {
            Destroy(GameObject.Find("SelectBanner" + i));
        }
    }

    // 情報表示(所持カード数/最大数)
    void dispPlayerCardInfo() {
        GameObject.Find("PlayerCard").GetComponent<Image>().enabled = true;
        Text goText = GameObject.Find("PlayerInfo").GetComponent<Text>();
        // Shows owned and maximum counts, for example "12 / 100".
        goText.text = "" + pd.GetOwnCardNum() + " / " + pd.GetOwnCardMaxNum();
        goText.enabled = true;
    }

    void hidePlayerCardInfo() {
        GameObject.Find("PlayerCard").GetComponent<Image>().enabled = false;
        GameObject.Find("PlayerInfo").GetComponent<Text>().enabled = false;
    }

    void setSelectHeader() {
        Text goInfoText = GameObject.Find("InfoText").GetComponent<Text>();
        goInfoText.text = englishFlag ?
            "Edit the deck to be used in the battle,\nconvert to Jewel to sell the card." :
            "バトルで使用するデッキを編集したり、\nカードを売却してジュエルに変換できます。";

        // ボタン表示設定
        GameObject.Find("BackButton").GetComponent<Image>().color =
            Color.gray;
        // Replay button tint depends on the stored replay number; see GetReplayButtonColor.
        GameObject.Find("ReplayButton").GetComponent<Image>().color =
            GetReplayButtonColor();
    }

    // 選択バナー設定
    void setSelectBanner() {
        GameObject goCanvas = GameObject.Find("Canvas");
        for(int i = 0; i < SelectBannerNum; i++) {
            GameObject goBanner = Instantiate(SelectBannerPrefab) as GameObject;
            SelectBanner selectBanner = goBanner.GetComponent<SelectBanner>();
            goBanner.name = "SelectBanner" + i;

            goBanner.transform.SetParent(goCanvas.transform, true);
            // Banners stack downward from 8 units below the canvas centre; on a 480-high screen
            // banner 0 sits at y = -8 and banner 1 at y = -112.
            goBanner.transform.localPosition = new Vector3(0f, -BannerSetP_GapY * i - 8f, 0f);
            goBanner.transform.localScale = new Vector3(1f, 1f, 1f);
            goBanner.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            // Sprite設定
            Image goImage = goBanner.transform.FindChild("BannerImage").gameObject.GetComponent<Image>();
            // Banner 0 gets Banner0Sprite and any other index gets Banner1Sprite.
            goImage.overrideSprite = (i == 0) ? Banner0Sprite : Banner1Sprite;
            selectBanner.SetButtonID(i);

            // 配置Textの設定
            Text goText = goBanner.transform.FindChild("BannerInfo").gameObject.GetComponent<Text>();
            goText.text = (englishFlag) ? BannerInfo_EN[i] : BannerInfo[i];
            goText = goBanner.transform.FindChild("SelectButton/BannerName").gameObject.GetComponent<Text>();
            goText.text = (englishFlag) ? BannerName_EN[i] : BannerName[i];
        }
    }

    // プレイヤーデッキのセット
    public void SetDeck() {
        for(int i = 0; i < DeckSetNum; i++) {
            for(int j = 0; j < CardSetNum; j++) {
                // Each slot's card id is turned into a table position, whose image id forms the
                // path Image/icon/<id>; this runs for all 18 slots.
                int cardID = cd.GetDeckCardID(i, j);
                int cardPos = cd.GetCardPos(cardID);
                playerDeckIcon[i, j]
                    = Resources.Load<Sprite>("Image/icon/" + cd.GetCardImageID(cardPos));
            }
        }
    }

    // 画面レイアウト(カード詳細画面)
    public void SetLayoutCard(int cardPos) {
        GameObject goCanvas = GameObject.Find("Canvas");
        // Order matters: deck UI is removed, the candidate panel is enabled, the cost is shown for
        // choiceCard.deckNum, the candidate's data is filled in, and then the grid is spawned.
        hideDeckLayout();
        setCardHeader();
        setCardInfo();
        dispDeckInfo();
        dispCardInfo(targetListNum, cardPos);
        setCharList(goCanvas); // キャラクター選択画面にキャラクターリスト設定
    }

    // 画面レイアウト(持ちキャラクター一覧)
    public void SetLayoutCardList() {
        GameObject goCanvas = GameObject.Find("Canvas");
        // Hides the detail and sell UI left over when this is reached from CharDetail via the back
        // button or after a sale.
        hideCardDetail();
        hideCardSellButton();
        setCardListHeader();
        setCharList(goCanvas);
    }

    // 画面レイアウト(持ちキャラクター売却)
    public void SetLayoutCharDetail(int cardPos) {
        GameObject goCanvas = GameObject.Find("Canvas");
        // Destroys the grid entries by name, using the current owned count.
        hideCharList(goCanvas);
        hideArrow(); // 矢印非表示
        setCharDetailHeader();
        dispCardDetail(targetListNum);
        dispCardSellButton(targetListNum);
    }

    void setCardHeader() {
        Text goInfoText = GameObject.Find("InfoText").GetComponent<Text>();
        goInfoText.text = englishFlag ?
            "Select the character by swiping up and down,\nplease tap the Change button." :
            "上下にスワイプしてキャラクターを選択し、\n変更ボタンをタップしてください。";

        // ボタン表示設定
        GameObject.Find("BackButton").GetComponent<Image>().color =
            Color.white;
        GameObject.Find("ReplayButton").GetComponent<Image>().color =
            GetReplayButtonColor();
    }

    void setCardListHeader() {
        Text goInfoText = GameObject.Find("InfoText").GetComponent<Text>();
        goInfoText.text = englishFlag ?
            "Select the character by swiping up and down,\nplease tap the icon." :
            "上下にスワイプしてキャラクターを選択し、\nアイコンをタップしてください。";

        // ボタン表示設定
        GameObject.Find("BackButton").GetComponent<Image>().color =
            Color.white;
        GameObject.Find("ReplayButton").GetComponent<Image>().color =
            GetReplayButtonColor();
    }

    void setCharDetailHeader() {
        Text goInfoText = GameObject.Find("InfoText").GetComponent<Text>();
        goInfoText.text = englishFlag ?
            "When you tap the Sale icon will sell the card.\nCards that are included in the deck can not be sold." :
            "売却アイコンをタップするとカードを売却できます。\nデッキに含まれているカードは売却できません。";
    }

    // デッキ編集画面
    void hideDeckLayout() {
        Image goBox = GameObject.Find("DeckBox").GetComponent<Image>();
        goBox.enabled = false;
        Text goText = GameObject.Find("DeckNum").GetComponent<Text>();
        goText.enabled = false;
        goText = GameObject.Find("DeckText").GetComponent<Text>();
        goText.enabled = false;
        for(int i = 0; i < CardSetNum; i++)
            Destroy(GameObject.Find("CardData" + i));
        for(int i = 0; i < DeckSetNum; i++)
            Destroy(GameObject.Find("DeckButton" + i));
    }

    void dispDeckInfo() {
        Image goImage = GameObject.Find("ChangeButton").GetComponent<Image>();
        goImage.enabled = true;
        Text goText = GameObject.Find("ChangeDeckNum").GetComponent<Text>();
        goText.enabled = true;
        // Shows the deck's stored total, while ChangeDeckInfo shows the total with the candidate
        // swapped in.
        goText.text = "COST " + cd.GetDeckCost(choiceCard.deckNum) + "/30";
    }

    void hideDeckInfo() {
        Image goImage = GameObject.Find("ChangeButton").GetComponent<Image>();
        goImage.enabled = false;
        Text goText = GameObject.Find("ChangeDeckNum").GetComponent<Text>();
        goText.enabled = false;
    }

    public void ChangeDeckInfo() {
        Text goText = GameObject.Find("ChangeDeckNum").GetComponent<Text>();
        // Public so the cost label can be refreshed when another candidate is picked; it applies
        // the same rule PushChangeButton checks.
        goText.text = "COST " + getChoiceDeckCost(choiceCard.deckNum) + "/30";
    }

    // キャラクター入れ替え時のデッキ合計コストを計算
    int getChoiceDeckCost(int deckNum) {
        // The chosen slot is skipped and the candidate is added instead; with the other five slots
        // costing 4, 5, 6, 3 and 7 (25), a cost-5 candidate gives 30 and is allowed, and a cost-6
        // candidate gives 31 and is refused.
        int deckCost = 0;
        int cardPos = 0;
        for(int i = 0; i < CardSetNum; i++) {
            if(i == choiceCard.deckPos)
                continue;
            cardPos = cd.GetCardPos(cd.GetDeckCardID(deckNum, i));
            deckCost += cd.GetCardCost(cardPos);
        }
        // The candidate's cost is added once, whatever card sat in the skipped slot.
        deckCost += cd.GetCardCost(targetCardPos);
        return deckCost;
    }

    // 売却ボタン
    void dispCardSellButton(int cardListNum) {
        // DeckSetNum is one past the last deck index and asks about every deck; setCharList passes
        // the same value to IsDeckCard for the browsing list.
        if(pd.IsDeckCard(cardListNum, DeckSetNum) == false) {
            // The sell button is enabled only for cards in no deck; otherwise it stays hidden from
            // hideCardSellButton.
            Image goImage = GameObject.Find("SellButton").GetComponent<Image>();
            goImage.enabled = true;
        }
    }

    void hideCardSellButton() {
        GameObject.Find("SellButton").GetComponent<Image>().enabled = false;
    }

    void dispCardDetail(int cardListNum) {
        // 持ちカードリスト番号からPos番号を取得
        int cardPos = cd.GetCardPos(pd.GetOwnCardID(cardListNum));
        Image goImage;
        Text goText;
        // カード画像表示
        goImage = GameObject.Find("CardImage").GetComponent<Image>();
        goImage.overrideSprite = Resources.Load<Sprite>("Image/card/" + cd.GetCardImageID(cardPos));
        goImage.enabled = true;
        // カード名表示
        goText = GameObject.Find("CardName").GetComponent<Text>();
        goText.text = cd.GetCardName(cardPos);
        goText.enabled = true;
        // カードレア度表示
        goText = GameObject.Find("CardRare").GetComponent<Text>();
        goText.text = cd.GetCardRank(cardPos);
        goText.enabled = true;
        // 属性表示
        goText = GameObject.Find("CardAttribute").GetComponent<Text>();
        goText.text = cd.GetCardAtr(cardPos) + "   COST " + cd.GetCardCost(cardPos);
        goText.enabled = true;
        // "ATTACK"表示
        for(int i = 0; i < 2; i++) {
            goText = GameObject.Find("CardAttack" + (i + 1)).GetComponent<Text>();
            goText.enabled = true;
        }
        // カードアタック表示
        for(int i = 0; i < 2; i++) {
            goText = GameObject.Find("CardAttackText" + (i + 1)).GetComponent<Text>();
            goText.text = cd.GetCardCommand(cardPos, i + 1);
            goText.enabled = true;
        }
    }

    void hideCardDetail() {
        Image goImage;
        Text goText;
        // カード画像を非表示
        goImage = GameObject.Find("CardImage").GetComponent<Image>();
        goImage.enabled = false;
        // カード名を非表示
        goText = GameObject.Find("CardName").GetComponent<Text>();
        goText.enabled = false;
        // カードレアリティを非表示
        goText = GameObject.Find("CardRare").GetComponent<Text>();
        goText.enabled = false;
        // 属性非表示
        goText = GameObject.Find("CardAttribute").GetComponent<Text>();
        goText.enabled = false;
        // "ATTACK"を非表示
        for(int i = 0; i < 2; i++) {
            goText = GameObject.Find("CardAttack" + (i + 1)).GetComponent<Text>();
            goText.enabled = false;
        }
        // カードアタック非表示
        for(int i = 0; i < 2; i++) {
            goText = GameObject.Find("CardAttackText" + (i + 1)).GetComponent<Text>();
            goText.enabled = false;
        }
    }

    // カード表示関数
    public void dispCardInfo(int ownListNum, int cardPos) {
        // Targets are updated in every mode, but the candidate panel is redrawn only on the
        // selection screen.
        targetListNum = ownListNum;
        targetCardPos = cardPos;

        if(gameMode == GameMode.Charset) {
            Image goImage = GameObject.Find("Card0").GetComponent<Image>();
            goImage.overrideSprite = Resources.Load<Sprite>("Image/card/" + cd.GetCardImageID(cardPos));
            Text goText = GameObject.Find("Card0Name").GetComponent<Text>();
            goText.text = cd.GetCardName(cardPos);
            goText = GameObject.Find("Card0Attribute").GetComponent<Text>();
            goText.text = cd.GetCardAtr(cardPos) + "   COST " + cd.GetCardCost(cardPos);
            goText = GameObject.Find("Card0AttackText1").GetComponent<Text>();
            goText.text = cd.GetCardCommand(cardPos, 1);
            goText = GameObject.Find("Card0AttackText2").GetComponent<Text>();
            goText.text = cd.GetCardCommand(cardPos, 2);
        }
    }

    void setCardInfo() {
        // Only enables the panel; its content is written by dispCardInfo.
        Image goImage = GameObject.Find("Card0").GetComponent<Image>();
        goImage.enabled = true;
        Text goText = GameObject.Find("Card0Name").GetComponent<Text>();
        goText.enabled = true;
        goText = GameObject.Find("Card0Attribute").GetComponent<Text>();
        goText.enabled = true;
        goText = GameObject.Find("Card0Attack1").GetComponent<Text>();
        goText.enabled = true;
        goText = GameObject.Find("Card0AttackText1").GetComponent<Text>();
        goText.enabled = true;
        goText = GameObject.Find("Card0Attack2").GetComponent<Text>();
        goText.enabled = true;
        goText = GameObject.Find("Card0AttackText2").GetComponent<Text>();
        goText.enabled = true;
    }

    void hideCardInfo() {
        Image goImage = GameObject.Find("Card0").GetComponent<Image>();
        goImage.enabled = false;
        Text goText = GameObject.Find("Card0Name").GetComponent<Text>();
        goText.enabled = false;
        goText = GameObject.Find("Card0Attribute").GetComponent<Text>();
        goText.enabled = false;
        goText = GameObject.Find("Card0Attack1").GetComponent<Text>();
        goText.enabled = false;
        goText = GameObject.Find("Card0AttackText1").GetComponent<Text>();
        goText.enabled = false;
        goText = GameObject.Find("Card0Attack2").GetComponent<Text>();
        goText.enabled = false;
        goText = GameObject.Find("Card0AttackText2").GetComponent<Text>();
        goText.enabled = false;
    }

    // キャラクター一覧
    void setCharList(GameObject goCanvas) {
        // Only the browsing grid restores the saved scroll offset; the selection grid always
        // starts at its top.
        Vector3 swipePos = (gameMode == GameMode.CharList) ? pd.LoadSwipePosition(0) : Vector3.zero;
        int cardListNum = ((gameMode == GameMode.Charset) ? CardListNum_W : CardAllListNum_W);
        // The browsing grid is moved left by 3.3 gaps to fit nine columns; on an 800-wide screen
        // the gap is 80, so the columns run from x = -264 to 376.
        float offsetX = ((gameMode == GameMode.Charset) ? 0f : -CharCardSetP_Gap * 3.3f);
        for(int i = 0; i < pd.GetOwnCardNum(); i++) {
            GameObject goParent = Instantiate<GameObject>(CardListDataPrefab);
            CharCard charCard = goParent.GetComponent<CharCard>();
            GameObject goCardPosObj = goCanvas.transform.FindChild("CardPos").gameObject;
            goParent.name = "CardListData" + i;
            goParent.transform.SetParent(goCardPosObj.transform, true);
            // Column is i modulo the width and row is i divided by it; card 10 is column 4, row 1
            // in the six-column grid and column 1, row 1 in the nine-column grid, with rows going
            // down by one gap each.
            goParent.transform.localPosition = swipePos + new Vector3(
                offsetX + i % cardListNum * CharCardSetP_Gap,
                i / cardListNum * -CharCardSetP_Gap,
                0f);
            goParent.transform.localScale = new Vector3(1f, 1f, 1f);
            goParent.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            // Each entry keeps both its owned-list index and its card-table position for its tap
            // handler.
            int cardPos = cd.GetCardPos(pd.GetOwnCardID(i));
            charCard.SetCardPos(i, cardPos);
            // CardImageButtonの画像入れ替え
            Image goImage = goParent.transform.FindChild("CardListButton").gameObject.GetComponent<Image>();
            goImage.overrideSprite =
                Resources.Load<Sprite>("Image/icon/" + cd.GetCardImageID(cardPos));

            // In the selection list, a card already in the chosen deck is marked in both flags; in
            // browsing, only the continue flag is set, using the same every-deck query as the
            // sell check.
            if(gameMode == GameMode.Charset) {
                bool isContinue = pd.IsDeckCard(i, choiceCard.deckNum);
                charCard.SetCardImage(
                    goImage, /*decknum*/isContinue, /*continue*/isContinue);
            } else {
                charCard.SetCardImage(
                    goImage, /*decknum*/false, /*continue*/pd.IsDeckCard(i, DeckSetNum));
            }
        }
    }

    void hideCharList(GameObject goCanvas) {
        // Finds entries CardListData0 to N-1, so N must match the count used when the grid was
        // built.
        for(int i = 0; i < pd.GetOwnCardNum(); i++) {
            Destroy(GameObject.Find("CardListData" + i));
        }
    }

    void initCharListData() {
        switch(gameMode) {
        case GameMode.Charset:
            arrowPosDefault();
            // リスト位置再設定
            CardListNum_H = pd.GetOwnCardNum() / CardListNum_W;
            CardListNum_H += (pd.GetOwnCardNum() % CardListNum_W == 0) ? 0 : 1;
            // With four rows or fewer the value is clamped to 4 and the arrows are left as they
            // were; with more, the list starts at its top, so only the down arrow is shown.
            if(CardListNum_H <= 4) {
                CardListNum_H = 4;
            } else {
                hideArrowUp();
                dispArrowDown();
            }
            break;
        case GameMode.CharList:
            arrowPosCenter();
            // リスト位置再設定
            CardListNum_H = pd.GetOwnCardNum() / CardAllListNum_W;
            CardListNum_H += (pd.GetOwnCardNum() % CardAllListNum_W == 0) ? 0 : 1;
            if(CardListNum_H <= 4) {
                CardListNum_H = 4;
            } else {
                hideArrowUp();
                dispArrowDown();
            }
            break;
        default:
            break;
        }
    }

    // スワイプの動作
    // Xを変更すると、左右=>右方向の移動
    // Yを変更すると、上下=>下方向の移動
    public void MoveCharList(float moveY) {
        bool isScroll = false;
        // These counts equal four full rows, so scrolling starts exactly when CardListNum_H is
        // above 4.
        if(gameMode == GameMode.Charset && pd.GetOwnCardNum() > 24) {
            isScroll = true;
        } else if(gameMode == GameMode.CharList && pd.GetOwnCardNum() > 36) {
            isScroll = true;
        }
        if(isScroll) {
            for(int i = 0; i < pd.GetOwnCardNum(); i++) {
                GameObject goCardData = GameObject.Find("CardListData" + i);
                Vector3 pos = goCardData.transform.localPosition;
                // 上限値
                if(i == 0) {
                    // The allowed range for card 0's y is 0 to gap × (rows - 4); with 6 rows and a
                    // gap of 80 that is 0 to 160, and a move past either end is cut to land
                    // exactly on it.
                    if(pos.y + moveY <= 0f) {
                        moveY = -pos.y;
                        hideArrowUp();
                    } else if(pos.y + moveY >= CharCardSetP_Gap * (CardListNum_H - 4)) {
                        moveY = CharCardSetP_Gap * (CardListNum_H - 4) - pos.y;
                        hideArrowDown();
                    } else {
                        dispArrow();
                    }
                }
                pos.y += moveY;
                goCardData.transform.localPosition = pos;
                // Only the browsing grid saves card 0's y in swipe slot 0, which setCharList reads
                // back on the next rebuild.
                if(i == 0 && gameMode == GameMode.CharList) {
                    pd.SetSwipePosition(0, new Vector3(0f, pos.y, 0f));
                }
            }
        }
    }

    void dispArrow() {
        dispArrowUp();
        dispArrowDown();
    }

    void dispArrowUp() {
        GameObject.Find("ArrowUp").GetComponent<Image>().enabled = true;
    }

    void dispArrowDown() {
        GameObject.Find("ArrowDown").GetComponent<Image>().enabled = true;
    }

    void hideArrow() {
        hideArrowUp();
        hideArrowDown();
    }

    void hideArrowUp() {
        GameObject.Find("ArrowUp").GetComponent<Image>().enabled = false;
    }

    void hideArrowDown() {
        GameObject.Find("ArrowDown").GetComponent<Image>().enabled = false;
    }

    void arrowPosCenter() {
        // The arrows are centred for the wider browsing grid.
        for(int i = 0; i < 2; i++) {
            GameObject goArrow;
            if(i == 0) {
                goArrow = GameObject.Find("ArrowUp");
            } else {
                goArrow = GameObject.Find("ArrowDown");
            }
            Vector3 pos = goArrow.transform.localPosition;
            pos.x = 0f;
            goArrow.transform.localPosition = pos;
        }
    }

    void arrowPosDefault() {
        for(int i = 0; i < 2; i++) {
            GameObject goArrow;
            if(i == 0) {
                goArrow = GameObject.Find("ArrowUp");
            } else {
                goArrow = GameObject.Find("ArrowDown");
            }
            Vector3 pos = goArrow.transform.localPosition;
            // The arrows are moved right for the selection grid; on an 800-wide screen x becomes
            // 145.
            pos.x = 0.18125f * Screen.width;
            goArrow.transform.localPosition = pos;
        }
    }

    // 画面レイアウト(デッキ編集)
    public void SetLayoutDeck() {
        GameObject goCanvas = GameObject.Find("Canvas");
        // Reached from the start screen or back from Charset, so the grid, candidate panel, cost
        // label and arrows are removed.
        hideCharList(goCanvas);
        hideCardInfo();
        hideDeckInfo();
        hideArrow();
        setDeckHeader();
        setDeckButton(goCanvas);
        setDeckCard(goCanvas, choiceCard.deckNum); // 選択したデッキ表示
    }

    void setDeckHeader() {
        Text goInfoText = GameObject.Find("InfoText").GetComponent<Text>();
        goInfoText.text = englishFlag ?
            "Select the deck by tapping the deck number,\nplease tap the character you want to swap." :
            "デッキ番号をタップしてデッキを選択し、\n入れ替えたいキャラクターをタップしてください。";

        GameObject.Find("BackButton").GetComponent<Image>().color =
            Color.white;
        GameObject.Find("ReplayButton").GetComponent<Image>().color =
            GetReplayButtonColor();
    }

    void setDeckButton(GameObject goCanvas) {
        for(int i = 0; i < DeckSetNum; i++) {
            GameObject goDeckButton = Instantiate(DeckButtonPrefab) as GameObject;
            DeckButton deckButton = goDeckButton.GetComponent<DeckButton>();
            goDeckButton.name = "DeckButton" + i;

            goDeckButton.transform.SetParent(goCanvas.transform, true);
            // Buttons sit one gap apart; on an 800-wide screen x is 0, 72 and 144.
            goDeckButton.transform.localPosition = new Vector3(i * ButtonSetP_GapX, 0f, 0f);
            goDeckButton.transform.localScale = new Vector3(1f, 1f, 1f);
            goDeckButton.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            // The stored id tells the button's handler which deck it selects.
            deckButton.SetDeckID(i);

            // 配置Textの設定
            Text goText = goDeckButton.transform.FindChild("DeckBtn/DeckBtnNum").gameObject.GetComponent<Text>();
            // Labels are 1-based, while deck ids stay 0-based.
            goText.text = "" + (i + 1);
        }
        // Highlights the deck in choiceCard, which is deck 0 after a return to the start screen.
        setDeckButtonSelectColor(choiceCard.deckNum);
    }

    // デッキ選択時のボタン色入れ替え
    public void setDeckButtonSelectColor(int deckNum) {
        for(int i = 0; i < DeckSetNum; i++) {
            GameObject goDB = GameObject.Find("DeckButton" + i);
            Image goImage = goDB.transform.FindChild("DeckBtn").gameObject.GetComponent<Image>();
            // The selected deck's button is green and the others are white.
            goImage.color = (i == deckNum) ? Color.green : Color.white;
        }
    }

    // デッキカード入れ替え
    public void setDeckCard(GameObject goCanvas, int deckNum) {
        // 一回目の実行時のみ無意味
        for(int i = 0; i < CardSetNum; i++) {
            Destroy(GameObject.Find("CardData" + i));
        }
        for(int i = 0; i < CardSetNum; i++) {
            GameObject goCardData = Instantiate(DeckCardPrefab) as GameObject;
            DeckCard deckCard = goCardData.GetComponent<DeckCard>();
            goCardData.name = "CardData" + i;

            goCardData.transform.SetParent(goCanvas.transform, true);
            // Two columns and three rows; slot 3 is column 1, row 1 at (CardSetP_GapX,
            // CardSetP_GapY), and rows go down because CardSetP_GapY is negative.
            goCardData.transform.localPosition = new Vector3(
                (i % 2) * CardSetP_GapX, (i / 2) * CardSetP_GapY, 1f);
            goCardData.transform.localScale = new Vector3(1f, 1f, 1f);
            goCardData.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

            int cardPos = cd.GetCardPos(cd.GetDeckCardID(deckNum, i));
            // Each deck card keeps its owned-list index, deck, slot and card position; these are
            // passed to SetChoiceCardData when the card is tapped.
            deckCard.SetCardPos(pd.GetOwnDeckCardListNum(deckNum, i), deckNum, i, cardPos);
            // カード情報表示
            Text goText = goCardData.transform.FindChild("CardName").gameObject.GetComponent<Text>();
            // The name and cost are shown together, for example "Name   cost 5".
            goText.text = cd.GetCardName(cardPos) + "   cost " + cd.GetCardCost(cardPos);
            goText = goCardData.transform.FindChild("CardAtk1").gameObject.GetComponent<Text>();
            goText.text = cd.GetCardCommand(cardPos, 1);
            goText = goCardData.transform.FindChild("CardAtk2").gameObject.GetComponent<Text>();
            goText.text = cd.GetCardCommand(cardPos, 2);
            Image goImage =
                goCardData.transform.FindChild("CardButton").gameObject.GetComponent<Image>();
            // Uses the cached icon, so SetDeck or ChangeTargetCard must have filled this slot
            // first.
            goImage.overrideSprite =
                playerDeckIcon[deckNum, i];
        }
        Text goInfoText = GameObject.Find("DeckText").GetComponent<Text>();
        // Summary line uses the deck's stored attribute and total cost.
        goInfoText.text =
            cd.GetDeckAtr(deckNum) + "  cost " + cd.GetDeckCost(deckNum) + "/30";
        goInfoText.enabled = true;
        Image goDeckImg = GameObject.Find("DeckBox").GetComponent<Image>();
        goDeckImg.enabled = true;
        goInfoText = GameObject.Find("DeckNum").GetComponent<Text>();
        // Deck label is 1-based, matching the button numbers.
        goInfoText.text = (englishFlag) ? ("Deck" + (deckNum + 1)) : ("デッキ" + (deckNum + 1));
        goInfoText.enabled = true;
    }

    // Replayボタンの色設定
    Color GetReplayButtonColor() {
        // Gray is also the result for any replay number other than 0, 1 or 2, which fall through
        // to the default case.
        Color replayButtonColor = Color.gray;
        switch(pd.GetReplayNumber()) {
        case 0:
            replayButtonColor = Color.gray;
            break;
        case 1:
            replayButtonColor = Color.white;
            break;
        case 2:
            replayButtonColor = Color.cyan;
            break;
        default:
            break;
        }

        return replayButtonColor;
    }
}
