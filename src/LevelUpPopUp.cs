/*
 * Shows a level-up reward popup. It fills the bet and coin placeholders for the new level, then
 * plays its intro step by step, waiting on each tween. A click on the back button is accepted only
 * once that button has appeared. Closing fades the backdrop to full opacity, destroys the popup
 * and has GameUIController reload the bets for the new level.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class LevelUpPopUp : MonoBehaviour
{
    public Image mask;
    public RectTransform container;
    public Transform lighting;
    public RectTransform center;
    public RectTransform top;
    public Button btnBack;
    
    // Use this for initialization
    IEnumerator Start ()
    {
        AudioManager.Instance.PlaySoundEffect("LevelUp");
        // GameUIController saves the raised level before creating this popup, so this reads the
        // new level.
        int lv = GameDataUtil.GetLv();
        top.Find("TextVal").GetComponentInChildren<Text>().text = GameDataUtil.GetLv() + string.Empty;

        List<int> allBets = LevelUpData.Instance.GetAllBetsByLv(lv);

        Text txtBet = center.Find("TextBet").GetComponent<Text>();
        // The list drops repeated bets, so the bet reached at this level is its last entry.
        txtBet.text = txtBet.text.Replace("{0}", allBets[allBets.Count - 1] + string.Empty);

        Text txtCoin = center.Find("TextCoin").GetComponent<Text>();
        txtCoin.text = txtCoin.text.Replace("{0}", LevelUpData.Instance.GetCountTimeRewards(lv) + string.Empty);

        // The mask alpha is set to zero and later faded to a fixed 0.6, not back to its authored
        // value.
        Color c = mask.color;
        c.a = 0.0f;
        mask.color = c;

        container.localScale = Vector3.zero;
        center.localScale = Vector3.zero;
        top.localScale = Vector3.zero;
        btnBack.transform.localScale = Vector3.zero;

        // Each WaitForCompletion holds the coroutine, so the mask fade, the panel pop and the back
        // button pop run one after another.
        yield return mask.DOFade(0.6f, 0.3f).WaitForCompletion();
        yield return container.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();
        center.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
        lighting.DORotate(new Vector3(0, 0, 360f), 5f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
        top.DOScale(1f, 0.5f).SetDelay(0.2f).SetEase(Ease.OutBack);
        yield return btnBack.transform.DOScale(1f, 0.5f).SetDelay(0.5f).SetEase(Ease.OutBack).WaitForCompletion();

        btnBack.onClick.AddListener(delegate
        {
            AudioManager.Instance.PlaySoundEffect("Click");
            StartCoroutine(Close());
        });
    }

    IEnumerator Close()
    {
        // Disabling the button stops a second click from starting another Close coroutine.
        btnBack.enabled = false;
        yield return container.DOScale(0f, 0.5f).SetEase(Ease.InBack).WaitForCompletion();
        yield return mask.DOFade(1f, 0.25f).WaitForCompletion();
        Destroy(gameObject);
        // Unity carries out Destroy at the end of the frame, so this call still runs. It refreshes
        // the bottom bar with the bets for the new level.
        GameUIController.Instance.InitBottom1();
    }
}
