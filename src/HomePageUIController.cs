/*
 * Runs the home screen's top bar and slot selection. Start shows the coin count and level
 * progress, and wires the free-coins button to an ad whose callback value goes to
 * GameDataUtil.SetCoin. OnSelectedCenterViewItem either loads the centred slot level or, if it is
 * locked, buys it with coins, stores the unlock under the item's name and refreshes the coin text.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TelreTia;

public class HomePageUIController : MonoBehaviour
{

    public CenterView centerView;
    public RectTransform topBar;
    public Button btnBuyCoin;
    // Use this for initialization
    void Start()
    {
        SetTextVal(topBar.Find("BgCoins/TxtCoin"), GameDataUtil.GetCoin());
        UpdateLevelShow();
		btnBuyCoin.onClick.AddListener(
            ()=>
            {
                Debug.LogError("click free coins");
                AudioManager.Instance.PlaySoundEffect("Click");
                Core.Instance._adsManager.PlayAds(AdsEvents.free_coins,i=>{
                    // The ad's value goes straight to SetCoin, the same call used with a negative
                    // cost when buying a slot.
                    GameDataUtil.SetCoin(i);
			        SetTextVal(topBar.Find("BgCoins/TxtCoin"), GameDataUtil.GetCoin());
                });
            }
        );
    }

    public void OnSelectedCenterViewItem()
    {
        AudioManager.Instance.PlaySoundEffect("Click");
        string name = centerView.CenterItem.name;
        CenterViewItem ci = centerView.CenterItem.GetComponent<CenterViewItem>();
        if (ci.open)
        {
            // The item name from index 4 on must parse as an int, or int.Parse throws; the same
            // text picks the scene "Slot_" + text.
            GameUtil.Instance.slotLevel = int.Parse(name.Substring(4));
            Loading.LoadLevel("Slot_" + name.Substring(4));
        }
        else
        {
            // The check is strict, so having exactly the cost is refused.
            if (GameDataUtil.GetCoin() > ci.cost)
            {
                GameDataUtil.SetCoin(-ci.cost);
                ci.open = true;
                ci.Open();
                // The unlock is saved under the item's name with value 1.
                PlayerPrefs.SetInt(name, 1);
                Core.Instance._adsManager.PlayAds(AdsEvents.slot_unlock);
                SetTextVal(topBar.Find("BgCoins/TxtCoin"), GameDataUtil.GetCoin());
            }
            else
            {
                AlertPopUp.Show("Your coins is enough!");
            }
        }
    }

    void SetTextVal(Transform trans, int val)
    {
        if (trans)
        {
            // "N0" adds group separators and drops decimals: 1234567 shows as "1,234,567" in an
            // English culture.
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

    void UpdateLevelShow()
    {
        SetTextVal(topBar.Find("BgLevel/LvProbar/TextLv"), "LVL " + GameDataUtil.GetLv());
        int xp = GameDataUtil.GetXP();
        int lv = GameDataUtil.GetLv();
        int maxXP = GameDataUtil.GetMaxXPByLevel(lv);
        if (xp > maxXP)
        {
            xp = maxXP;
        }

        // XP is measured from the previous level's cap (0 at level 1): caps of 100 and 250 with
        // 175 XP give a fill of 75 / 150 = 0.5.
        int prevMaxXP = lv > 1 ? GameDataUtil.GetMaxXPByLevel(lv - 1) : 0;
        xp = xp - prevMaxXP;
        maxXP = maxXP - prevMaxXP;

        float per = (float)xp / maxXP;


        topBar.Find("BgLevel/LvProbar").GetComponent<Image>().DOFillAmount(per, 0.15f);
    }
}
