/*
 * Plays the popup that announces the current free-spin count. The backdrop fades in, then the
 * panel, the count and the start button scale in while two light layers spin without end. Pressing
 * the button after it has fully appeared plays the exit animation, destroys the popup and asks
 * GameUIController to begin automatic spinning.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FreeSpinPopUp : MonoBehaviour
{
    public Image mask;
    public RectTransform container;
    public Text txtFreeSpin;
    public Button btnStart;
    public Transform[] lights;
    
    // Use this for initialization
    IEnumerator Start ()
    {
        AudioManager.Instance.PlaySoundEffect("FreeSpinPop");
        txtFreeSpin.text = GameUtil.Instance.freeSpin + string.Empty;

        // The mask's authored alpha is saved before it is set to zero, so the fade returns to the
        // prefab's own opacity instead of a fixed value.
        Color c = mask.color;
        float a = c.a;
        c.a = 0.0f;
        mask.color = c;
        mask.DOFade(a, 0.3f);
        container.localScale = Vector3.zero;

        txtFreeSpin.transform.localScale = Vector3.zero;
        btnStart.transform.localScale = Vector3.zero;

        yield return new WaitForSeconds(0.2f);
        container.DOScale(1.0f, 0.5f).SetEase(Ease.OutBack);
        AudioManager.Instance.PlaySoundEffect("FreeSpinPop");
        lights[0].DOLocalRotate(new Vector3(0, 0, 360f), 3f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
        lights[1].DOLocalRotate(new Vector3(0, 0, -360f), 8f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
        txtFreeSpin.transform.DOScale(1f, 0.5f).SetEase(Ease.OutBack);
        // Close is attached only when the button has finished scaling in, so a click during the
        // intro does nothing.
        btnStart.transform.DOScale(1f, 0.5f).SetDelay(0.4f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            btnStart.onClick.AddListener(Close);
        });
    }

    public void Close()
    {
        AudioManager.Instance.PlaySoundEffect("RemoveFreeSpin");
        AudioManager.Instance.PlaySoundEffect("Click");
        // Disabling the Button component stops later clicks from stacking more close tweens and
        // AutoSpin calls.
        btnStart.enabled = false;
        container.DOScale(0f, 0.5f).SetEase(Ease.InBack);
        mask.DOFade(0f, 0.3f).SetDelay(0.4f).OnComplete(() =>
        {
            Destroy(gameObject);
            GameUIController.Instance.AutoSpin();
        });
    }
}
