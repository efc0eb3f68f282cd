/*
 * Animates a paging popup in and out. Start fades the mask from transparent back to its set alpha,
 * waits 0.2 s, scales the container up from zero, and only then wires the page and back buttons.
 * Close removes those same listeners, shrinks the container and destroys the object once the mask
 * fade ends.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class PayTablePopUp : MonoBehaviour {


    public Image mask;
    public RectTransform container;
    public PageView pageView;
    public Button btnBackGame;
    public Button btnPrevPage;
    public Button btnNextPage;


    private IEnumerator Start() {
        Color c = mask.color;
        float alpha = c.a;
        c.a = 0;
        mask.color = c;
        mask.DOFade(alpha, 0.3f);

        container.localScale = Vector3.zero;
        yield return new WaitForSeconds(0.2f);
        container.DOScale(1, 0.5f).SetEase(Ease.OutBack);

        pageView.onPageChange.AddListener(OnPageViewChange);
        btnPrevPage.onClick.AddListener(pageView.PrevPage);
        btnNextPage.onClick.AddListener(pageView.NextPage);
        btnBackGame.onClick.AddListener(Close);

        // The buttons are otherwise refreshed only in OnPageViewChange, which runs on a page
        // change.
        btnPrevPage.interactable = false;
    }


    private void OnPageViewChange() {
        AudioManager.Instance.PlaySoundEffect("Click");
        btnPrevPage.interactable = pageView.HasPrevPage();
        btnNextPage.interactable = pageView.HasNextPage();
    }

    private void Close() {
        AudioManager.Instance.PlaySoundEffect("Click");
        pageView.onPageChange.RemoveListener(OnPageViewChange);
        btnPrevPage.onClick.RemoveListener(pageView.PrevPage);
        btnNextPage.onClick.RemoveListener(pageView.NextPage);
        btnBackGame.onClick.RemoveListener(Close);

        container.DOScale(0, 0.5f).SetEase(Ease.InBack);
        // The 0.4 s delay starts the fade after most of the 0.5 s shrink, and the object is
        // destroyed only when this fade completes.
        mask.DOFade(0, 0.3f).SetDelay(0.4f).OnComplete(()=> Destroy(gameObject));
    }

   
}
