/*
 * Drives the slot screen's HUD. It slides the reel panel and the bottom bars into place, lets the
 * player step through line counts and bet sizes, starts spins on baseGame, and reacts to base-game
 * events for spin end, coins, XP and free spins. The selected bet and line count are kept only as
 * text in the bottom-bar labels: UpdateBottom1 writes them and GetCurrentBet and GetCurrentLines
 * parse them back. Two bottom bars carry the same labels, and bottomBar2 stays visible while
 * bottomBar1 slides away during a spin. Popups are created under popCanvas, and some of them call
 * back in through Instance.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameUIController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so popups created later can call AutoSpin and InitBottom1 without holding a
    /// reference.
    /// </summary>
    public static GameUIController Instance;
    public Button btnHome;
    public Toggle btnMusic;
    public Button btnBuyCoin;

    [Space]
    public RectTransform topBar;
    public RectTransform slotScrollPanel;
    public RectTransform bottomBar1;
    public RectTransform bottomBar2;

    public BaseGame baseGame;

    [Header("Popup UI")]
    public Canvas popCanvas;
    public RectTransform autoSpinTopBar;
    public PayTablePopUp payTablePopPrefab;
    public FreeSpinPopUp freeSpinPopPrefab;
    public FreeSpinOverPopUp freeSpinPopOverPrefab;
    public LevelUpPopUp levelUpPopPrefab;

    /// <summary>
    /// The pay table for the current slot level. Its lineNum is the highest line count that can be
    /// selected and the value Max Lines uses.
    /// </summary>
    private PayTables.PayTableVal _payTableVal;
    /// <summary>
    /// The bet choices unlocked at the player's level, loaded in InitBottom1. _betIdx indexes into
    /// this list and wraps at both ends.
    /// </summary>
    private List<int> _bets;

    private Button _btnLineReduce;
    private Button _btnLineAdd;
    private Button _btnBetReduce;
    private Button _btnBetAdd;
    private Button _btnPayTable;
    private Button _btnMaxLines;
    private Button _btnSpin;
    
    private int _betIdx;

    // Use this for initialization
    void Awake ()
    {
        Instance = this;
    }

    void Start ()
    {
        // Button references are cached first because SetBottom1BtnsStates and the event handlers
        // subscribed below use them.
        InitButtons();
        InitBottom1();
        // The reel panel starts off-screen at -600 and overshoots up to 100 with OutBack, which
        // ends at 1.1 s. It then settles at 175 from 1.25 s. OnSpinOver later returns the panel to
        // this same 175 height.
        slotScrollPanel.anchoredPosition = new Vector2(0.0f, -600.0f);
        slotScrollPanel.DOAnchorPosY(100f, 1f).SetDelay(0.1f).SetEase(Ease.OutBack);
        slotScrollPanel.DOAnchorPosY(175f, 0.4f).SetDelay(1.25f).SetEase(Ease.OutCubic);
        bottomBar1.anchoredPosition = new Vector2(0.0f, -270.0f);
        // bottomBar2 is held below view and only snapped to 0 after bottomBar1 has slid up, so it
        // appears once the first bar is in place.
        bottomBar2.anchoredPosition = new Vector2(0.0f, -200.0f);
        bottomBar1.DOAnchorPosY(0f, 0.4f).SetDelay(1f).SetEase(Ease.OutCubic).OnComplete(() =>
        {
            bottomBar2.anchoredPosition = new Vector2(0.0f, 0.0f);
        });

        // These subscriptions are how spin results, coin and XP changes and free-spin start and
        // end reach the HUD.
        baseGame.onSpinEnd += OnSpinOver;
        baseGame.onShowFreeSpin += ShowFreeSpin;
        baseGame.onHideFreeSpin += RemoveFreeSpin;
        baseGame.onUpdateFreeSpinCount += UpdateSpinCount;
        baseGame.onUpdateCoin += UpdateCoin;
        baseGame.onUpdateXP += CheckLevelUp;

        UpdateCoin();
        UpdateLevelShow();
    }

    void UpdateCoin()
    {
        // The coin total comes from saved data. The win labels on both bars show the last spin's
        // win held by GameUtil.
        SetTextVal(topBar.Find("TxtCoin"), GameDataUtil.GetCoin());
        SetTextVal(bottomBar1.Find("TextWin (1)"), GameUtil.Instance.spinWinCoin);
        SetTextVal(bottomBar2.Find("TextWin (1)"), GameUtil.Instance.spinWinCoin);
    }

    void OnClickReduceLine()
    {
        AudioManager.Instance.PlaySoundEffect("BottomButton");
        // Going below 1 wraps to the table's maximum. For example, with 25 lines, stepping down
        // from 1 gives 25.
        int line = GetCurrentLines() - 1;
        if (line < 1)
        {
            line = _payTableVal.lineNum;
        }
        UpdateBottom1(GetCurrentBet(), line);
        // Any running win-line animation is stopped before the newly chosen number of lines is
        // previewed.
        baseGame.StopLinesAnim();
        baseGame.ShowLine(line);
    }

    void OnClickAddLine()
    {
        AudioManager.Instance.PlaySoundEffect("BottomButton");
        int line = GetCurrentLines() + 1;
        // Going past lineNum wraps back to 1.
        if (line > _payTableVal.lineNum)
        {
            line = 1;
        }
        UpdateBottom1(GetCurrentBet(), line);
        baseGame.StopLinesAnim();
        baseGame.ShowLine(line);
    }

    void OnClickReduceBet()
    {
        AudioManager.Instance.PlaySoundEffect("BottomButton");
        _betIdx--;
        // Going below the first bet wraps to the highest. With 5 bets, index 0 minus one becomes
        // 4.
        if (_betIdx < 0)
        {
            _betIdx = _bets.Count - 1;
        }
        UpdateBottom1(_bets[_betIdx], GetCurrentLines());
    }

    void OnClickAddBet()
    {
        AudioManager.Instance.PlaySoundEffect("BottomButton");
        _betIdx++;
        if (_betIdx >= _bets.Count)
        {
            _betIdx = 0;
        }
        UpdateBottom1(_bets[_betIdx], GetCurrentLines());
    }

    void OnClickPayTables()
    {
        // A missing prefab reference makes the click do nothing. The popup is instantiated without
        // a parent, so it is attached to popCanvas and reset to unit scale and a centred position.
        if (payTablePopPrefab)
        {
            PayTablePopUp payTablePopUp = Object.Instantiate(payTablePopPrefab);
            payTablePopUp.transform.SetParent(popCanvas.transform);
            payTablePopUp.transform.localScale = Vector3.one;
            payTablePopUp.transform.localPosition = Vector3.zero;
        }
    }

    void OnClickMaxLines()
    {
        // Selects the highest unlocked bet and all lines, then spins at once. The coin check in
        // OnClickSpin still applies.
        _betIdx = _bets.Count - 1;
        UpdateBottom1(_bets[_betIdx], _payTableVal.lineNum);
        OnClickSpin();
    }

    void OnClickSpin()
    {
        AudioManager.Instance.PlaySoundEffect("BottomButton");
        // The chosen bet and lines are written to GameUtil before the coin check, so they change
        // even when the spin is refused.
        GameUtil.Instance.selectedBet = GetCurrentBet();
        GameUtil.Instance.selectedLine = GetCurrentLines();
        // Coins must cover bet times lines; for example, a bet of 50 on 20 lines needs at least
        // 1000. Otherwise the method returns with no feedback, and all controls stay enabled.
        if (GameDataUtil.GetCoin() < GameUtil.Instance.selectedBet * GameUtil.Instance.selectedLine)
        {
            return;
        }
        SetTouchEnable(false);
        // This kills every active DOTween tween, not only this controller's, so any intro tween
        // still running is dropped. The bars and the reel panel are therefore positioned or
        // tweened again explicitly below.
        DG.Tweening.DOTween.Clear(true);
        // bottomBar2 is snapped fully into view so it stays on screen while bottomBar1 slides down
        // and out.
        bottomBar2.DOKill();
        bottomBar2.anchoredPosition = Vector2.zero;
        bottomBar1.DOKill();
        bottomBar1.DOAnchorPosY(-250.0f, 0.4f).SetDelay(0.1f).SetEase(Ease.InSine);
        SetBottom1BtnsStates(false);
        slotScrollPanel.DOKill();
        slotScrollPanel.DOAnchorPosY(100.0f, 0.25f).SetDelay(0.1f).SetEase(Ease.OutSine); 
        // The spin ends through the onSpinEnd event. OnSpinOver then turns back on everything
        // disabled here.
        baseGame.StartScroll();
    }

    void InitButtons()
    {
        // Buttons are found by child name under bottomBar1. If one is renamed in the hierarchy,
        // Find returns null and this line throws.
        _btnLineReduce = bottomBar1.Find("ButtonLine-").GetComponent<Button>();
        _btnLineAdd = bottomBar1.Find("ButtonLine+").GetComponent<Button>();
        _btnBetReduce = bottomBar1.Find("ButtonBet-").GetComponent<Button>();
        _btnBetAdd = bottomBar1.Find("ButtonBet+").GetComponent<Button>();
        _btnPayTable = bottomBar1.Find("ButtonPayTable").GetComponent<Button>();
        _btnMaxLines = bottomBar1.Find("ButtonMaxLines").GetComponent<Button>();
        _btnSpin = bottomBar1.Find("ButtonSpin").GetComponent<Button>();

        _btnLineReduce.onClick.AddListener(OnClickReduceLine);
        _btnLineAdd.onClick.AddListener(OnClickAddLine);
        _btnBetReduce.onClick.AddListener(OnClickReduceBet);
        _btnBetAdd.onClick.AddListener(OnClickAddBet);
        _btnPayTable.onClick.AddListener(OnClickPayTables);
        _btnMaxLines.onClick.AddListener(OnClickMaxLines);
        _btnSpin.onClick.AddListener(OnClickSpin);

        btnHome.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlaySoundEffect("Click");
            Loading.LoadLevel("HomePage");
        });

        btnMusic.onValueChanged.AddListener(delegate(bool flag)
        {
            AudioManager.Instance.PlaySoundEffect("Click");
            // Muting pauses the global AudioListener, which stops all audio in the scene, not only
            // music. isOn true means sound plays.
            AudioListener.pause = !btnMusic.isOn;
        });

        btnBuyCoin.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlaySoundEffect("Click");
            // The balance is raised to exactly 1000 only when it is below that, by writing the
            // saved "coin" value directly. The top-bar label is refreshed here by hand.
            if (GameDataUtil.GetCoin() < 1000)
            {
                PlayerPrefs.SetInt("coin", 1000);
                PlayerPrefs.Save();
                SetTextVal(topBar.Find("TxtCoin"), GameDataUtil.GetCoin());
            }
            else
            {
                AlertPopUp.Show("Your coins is enough!", "OK");
            }
        });
    }

    /// <summary>
    /// Toggles only the bottomBar1 controls. The home button is handled separately by
    /// SetTouchEnable.
    /// </summary>
    public void SetBottom1BtnsStates(bool enable)
    {
        _btnLineReduce.interactable = enable;
        _btnLineAdd.interactable = enable;
        _btnBetReduce.interactable = enable;
        _btnBetAdd.interactable = enable;
        _btnMaxLines.interactable = enable;
        _btnPayTable.interactable = enable;
        _btnSpin.interactable = enable;
    }

    /// <summary>
    /// Rebuilds the bet and line display from the slot level's pay table and the player's level,
    /// selecting all lines and the lowest bet. LevelUpPopUp calls it again after a level-up, so
    /// bets unlocked by the new level are loaded.
    /// </summary>
    public void InitBottom1()
    {
        int slotLevel = GameUtil.Instance.slotLevel;
        _payTableVal = PayTables.Instance.GetPayTableVal(slotLevel);
        SetTextVal(bottomBar1.Find("TextLines (1)"), _payTableVal.lineNum);
        SetTextVal(bottomBar2.Find("TextLines (1)"), _payTableVal.lineNum);
        _bets = LevelUpData.Instance.GetAllBetsByLv(GameDataUtil.GetLv());
        SetTextVal(bottomBar1.Find("TextBet (1)"), _bets[0]);
        SetTextVal(bottomBar2.Find("TextBet (1)"), _bets[0]);
        SetTextVal(bottomBar1.Find("TextTotalBet (1)"), _bets[0] * _payTableVal.lineNum);
        SetTextVal(bottomBar2.Find("TextTotalBet (1)"), _bets[0] * _payTableVal.lineNum);
        GameUtil.Instance.selectedLine = _payTableVal.lineNum;
        // selectedBet is parsed back from the label just set, so it equals _bets[0].
        // AllowThousands is needed because SetTextVal formats numbers with group separators.
        GameUtil.Instance.selectedBet = int.Parse(bottomBar1.Find("TextBet (1)").GetComponent<Text>().text, NumberStyles.AllowThousands);
    }

    /// <summary>
    /// Only the labels change here. They are the stored selection that GetCurrentBet and
    /// GetCurrentLines read. The total is line times bet, so 20 lines at 50 shows 1,000.
    /// </summary>
    void UpdateBottom1(int bet, int line)
    {
        SetTextVal(bottomBar1.Find("TextLines (1)"), line);
        SetTextVal(bottomBar2.Find("TextLines (1)"), line);
        SetTextVal(bottomBar1.Find("TextBet (1)"), bet);
        SetTextVal(bottomBar2.Find("TextBet (1)"), bet);
        SetTextVal(bottomBar1.Find("TextTotalBet (1)"), line * bet);
        SetTextVal(bottomBar2.Find("TextTotalBet (1)"), line * bet);
    }

    int GetCurrentBet()
    {
        // AllowThousands undoes the N0 formatting, turning "1,000" back into 1000. This works only
        // while the current culture's group separator matches the one used when the label was
        // formatted.
        return int.Parse(bottomBar1.Find("TextBet (1)").GetComponent<Text>().text, NumberStyles.AllowThousands);
    }

    int GetCurrentLines()
    {
        return int.Parse(bottomBar1.Find("TextLines (1)").GetComponent<Text>().text, NumberStyles.AllowThousands);
    }

    void SetTextVal(Transform trans, int val)
    {
        // A missing label is skipped without error, so a bar that lacks a given child simply does
        // not show that value.
        if (trans)
        {
            trans.GetComponent<Text>().text = val.ToString("N0");
        }
    }

    void SetTextVal(Transform trans, string val)
    {
        if (trans)
        {
            trans.GetComponent<Text>().text = val;
        }
    }

    void OnSpinOver()
    {
        // Reverses OnClickSpin: the home button comes back, the reels return to their 175 resting
        // height, and bottomBar1 slides back in with its buttons enabled.
        SetTouchEnable(true);
        slotScrollPanel.DOKill();
        slotScrollPanel.DOAnchorPosY(175f, 0.4f).SetDelay(0.1f).SetEase(Ease.OutCubic);
        bottomBar1.DOKill();
        bottomBar1.DOAnchorPosY(0.0f, 0.4f).SetEase(Ease.OutCubic);
        SetBottom1BtnsStates(true);
    }

    public void SetTouchEnable(bool enable)
    {
        btnHome.interactable = enable;
    }

    /// <summary>
    /// Runs on each XP change. When saved XP reaches the current level's threshold, the level is
    /// raised by one, saved, and the level-up popup is shown. The display is refreshed in both
    /// cases.
    /// </summary>
    void CheckLevelUp()
    {
        int xp = GameDataUtil.GetXP();
        int level = GameDataUtil.GetLv();
        int maxXPByLevel = GameDataUtil.GetMaxXPByLevel(level);
        if (xp >= maxXPByLevel)
        {
            level++;
            PlayerPrefs.SetInt("level", level);
            PlayerPrefs.Save();
            LevelUpPopUp levelUpPopUp = Object.Instantiate(levelUpPopPrefab);
            levelUpPopUp.transform.SetParent(popCanvas.transform);
            levelUpPopUp.transform.localScale = Vector3.one;
            levelUpPopUp.transform.localPosition = Vector3.zero;
        }
        UpdateLevelShow();
    }

    void UpdateLevelShow()
    {
        SetTextVal(topBar.Find("LvProbar/TextLv"), GameDataUtil.GetLv() + string.Empty);
        int xp = GameDataUtil.GetXP();
        int level = GameDataUtil.GetLv();
        int maxXPByLevel = GameDataUtil.GetMaxXPByLevel(level);
        // XP is clamped to the level's threshold, so the progress bar cannot overfill.
        if (xp > maxXPByLevel)
        {
            xp = maxXPByLevel;
        }
        // Progress is measured within the current level, from the previous level's threshold to
        // this one's. With thresholds of 100 and 250 and 175 XP at level 2, the fill is
        // (175-100)/(250-100) = 0.5.
        int prevMaxXP = ((level > 1) ? GameDataUtil.GetMaxXPByLevel(level - 1) : 0);
        xp -= prevMaxXP;
        maxXPByLevel -= prevMaxXP;
        float per = (float)xp / maxXPByLevel;
        topBar.Find("LvProbar").GetComponent<Image>().DOFillAmount(per, 0.15f);
    }

    public void ShowFreeSpin()
    {
        UpdateSpinCount();
        // The count label is updated first. The popup appears only while at least one free spin
        // remains.
        if (GameUtil.Instance.freeSpin > 0)
        {
            FreeSpinPopUp freeSpinPopUp = Object.Instantiate(freeSpinPopPrefab); 
            freeSpinPopUp.transform.SetParent(popCanvas.transform);
            freeSpinPopUp.transform.localScale = Vector3.one;
            freeSpinPopUp.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Slides the auto-spin bar up to 623 and shows the summary popup. maxSpins fills the "{0}"
    /// placeholder in its info text, and freeSpinsWin fills the win label.
    /// </summary>
    public void RemoveFreeSpin(int maxSpins, int freeSpinsWin)
    {
        autoSpinTopBar.DOKill();
        autoSpinTopBar.DOAnchorPosY(623f, 0.3f).SetDelay(0.2f);
        FreeSpinOverPopUp freeSpinOverPopUp = Object.Instantiate(freeSpinPopOverPrefab); 
        freeSpinOverPopUp.transform.SetParent(popCanvas.transform);
        freeSpinOverPopUp.transform.localScale = Vector3.one;
        freeSpinOverPopUp.transform.localPosition = Vector3.zero;
        freeSpinOverPopUp.txtInfo.text = freeSpinOverPopUp.txtInfo.text.Replace("{0}", maxSpins + string.Empty);
        freeSpinOverPopUp.txtFreeSpin.text = freeSpinsWin + string.Empty;
    }

    void UpdateSpinCount()
    {
        autoSpinTopBar.Find("Text").GetComponentInChildren<Text>().text = GameUtil.Instance.freeSpin + string.Empty;
    }

    /// <summary>
    /// Called from FreeSpinPopUp.Close. It locks the home button, slides the auto-spin bar to 380
    /// so the remaining count shows, and starts the base game's auto-spin coroutine with 0.5 passed
    /// in.
    /// </summary>
    public void AutoSpin()
    {
        SetTouchEnable(false);
        autoSpinTopBar.DOKill();
        autoSpinTopBar.DOAnchorPosY(380f, 0.5f).SetEase(Ease.OutCubic);
        StartCoroutine(baseGame.AutoSpin(0.5f));
    }
}
