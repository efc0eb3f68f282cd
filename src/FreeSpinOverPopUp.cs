/*
 * Shows the end-of-free-spins panel. Start fades the mask in, then after 0.2 s pops the panel,
 * text and back button into view, and spins the two light transforms endlessly in opposite
 * directions. The back button gets its listener only when its pop-in tween completes, so it cannot
 * close the panel mid-animation. Close then shrinks the panel and destroys it after the mask
 * fades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreeSpinOverPopUp : MonoBehaviour
{
    public Image mask;
    public RectTransform container;
    public Text txtFreeSpin;
    public Text txtInfo;
    public Button btnBack;

    public Transform[] lights;
    // Use this for initialization

    IEnumerator Start()
    {
        AudioManager.Instance.PlaySoundEffect("FreeSpinPop");
        var originColor = mask.color;
        var alpha = originColor.a;
        originColor.a = 0;
        mask.color = originColor;

        mask.DOFade(alpha, 0.3f);

        container.localScale = Vector3.zero;
        txtFreeSpin.transform.localScale = Vector3.zero;
        btnBack.transform.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.2f);
        container.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        AudioManager.Instance.PlaySoundEffect("FreeSpinPop");
        // The lights array needs at least two entries: the first makes a full turn every 3 s, and
        // the second turns the other way every 8 s.
        lights[0].DOLocalRotate(new Vector3(0, 0, 360), 3, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);

        lights[1].DOLocalRotate(new Vector3(0, 0, -360), 8, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);

        txtFreeSpin.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        btnBack.transform.DOScale(1, 0.5f).SetDelay(0.4f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            btnBack.onClick.AddListener(Close);
        });
    }

    public void Close()
    {
        AudioManager.Instance.PlaySoundEffect("FreeSpinOver");
        AudioManager.Instance.PlaySoundEffect("Click");
        // Disabling the Button component blocks repeat clicks while the close tweens run.
        btnBack.enabled = false;
        container.DOScale(0, 0.5f).SetEase(Ease.InBack);
        mask.DOFade(0, 0.3f).SetDelay(0.4f).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }
}
