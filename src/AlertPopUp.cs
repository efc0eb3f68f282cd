/*
 * Builds a modal notice or confirm dialog. Show loads the prefab from Resources, Init sets the
 * message and button captions, and Start then fades the mask in, pops the panel open after a short
 * wait and wires the two buttons. Each button reports its index through callBack and then calls
 * Close, which locks both buttons, shrinks the panel and destroys the object once the mask has
 * faded.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AlertPopUp : MonoBehaviour
{
    public Image mask;
    public RectTransform container;
    [Space]
    public Text txtInfo;
    public Button btnNo;
    public Button btnYes;
    /// <summary>
    /// Receives 0 from the No button or 1 from the Yes button; it may be left null.
    /// </summary>
    public System.Action<int> callBack;

    // Use this for initialization

    IEnumerator Start()
    {
        // The prefab's own mask alpha is saved, zeroed, then tweened back, so the prefab sets the
        // final dimness.
        var originColor = mask.color;
        var alpha = originColor.a;
        originColor.a = 0;
        mask.color = originColor;

        mask.DOFade(alpha, 0.3f);

        container.localScale = Vector3.zero;
        // The panel stays at zero scale for 0.2 s while the mask starts fading, then springs to
        // full size.
        yield return new WaitForSeconds(0.2f);
        container.DOScale(1, 0.5f).SetEase(Ease.OutBack);


        btnNo.onClick.AddListener(() =>
        {
            callBack?.Invoke(0);
            Close();
        });
        btnYes.onClick.AddListener(() =>
        {
            callBack?.Invoke(1);
            Close();
        });
    }

    /// <summary>
    /// Style 0 hides No and centres Yes at x = 0; null or empty titles keep the prefab captions.
    /// </summary>
    public void Init(int style,string msg,string btn0Title=null ,string btn1Title = null)
    {
        // 0 : only 1button 
        txtInfo.text = msg;
        if (style == 0)
        {
            btnNo.gameObject.SetActive(false);
            var pos=btnYes.transform.localPosition;
            pos.x = 0;
            btnYes.transform.localPosition = pos;
        }
		if(!string.IsNullOrEmpty(btn0Title))
		{
            btnNo.GetComponentInChildren<Text>().text = btn0Title;
		}
        if (!string.IsNullOrEmpty(btn1Title))
        {
            btnYes.GetComponentInChildren<Text>().text = btn1Title;
        }
    }

    void Close()
    {
        AudioManager.Instance.PlaySoundEffect("Click");
        // Disabling both buttons stops a second click from invoking callBack again while the close
        // tweens run.
        btnNo.interactable = false;
        btnYes.interactable = false;
        container.DOScale(0, 0.5f).SetEase(Ease.InBack);
        // The fade waits 0.4 s, so it ends after the 0.5 s scale-down and only then destroys the
        // dialog.
        mask.DOFade(0, 0.3f).SetDelay(0.4f).OnComplete(() =>
        {
            Destroy(this.gameObject);
        });
    }

    public static void Show(string msg,string btn1Title="OK")
    {
        var prefab = Resources.Load<AlertPopUp>("AlertPopUp");
        AlertPopUp tipPopObj = Instantiate(prefab);
        tipPopObj.Init(0, msg,null, btn1Title);
        // Show always uses style 0 and needs a root object named Canvas in the scene.
        tipPopObj.transform.SetParent(GameObject.Find("/Canvas").transform);
        tipPopObj.transform.localScale = Vector3.one;
        tipPopObj.transform.localPosition = Vector3.zero;
    }
}
