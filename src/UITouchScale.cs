/*
 * Adds press feedback to a UI element. On pointer down it fires onTouchDown, plays a
 * grow-then-restore scale tween with DOTween and may play a sound. On click it fires onTouchClick
 * and plays the sound if it was not already played on down. Both handlers do nothing while this
 * component, or a Button or Toggle that Start found on the target, is disabled or not
 * interactable.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

//对uibutton进行特色化改造
[DisallowMultipleComponent]
public class UITouchScale : MonoBehaviour, IPointerDownHandler, IPointerClickHandler {

	public float changeScale = 0.11f;   //目标缩放值
	public float during = 0.3f;        //缩放动画时长
	public bool animable = true;       // 是否允许播放动画
	public Transform target;            //对象
	public Vector3 baseScale = Vector3.one;    //基础缩放大小
	public string clickSound = "Click";        //触发音效的名称

	private Button m_btn;
	private Toggle m_Toggle;

	public UnityEvent onTouchDown;
	public UnityEvent onTouchClick;

	public bool downPlaySound = false;    //按下时播放音效
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		if (!target) {
			target = transform;
		}
		m_btn = target.GetComponent<Button>();
		m_Toggle = target.GetComponent<Toggle> ();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (CheckEnable ()) {
			onTouchDown.Invoke ();
			if (animable) {
				Anim ();
			}
			if (downPlaySound && null != clickSound && string.Empty != clickSound) {   //检测音效名称
				AudioManager.Instance.PlaySoundEffect (clickSound);
			}
		}
	}
	public void OnPointerClick(PointerEventData eventData)
	{
        //UIButton不配置任何项目的时候，就是可以点击播放音效
		if (CheckEnable ()) {
			// Because this checks that downPlaySound is false, the sound plays once per press,
			// either here or on down.
			if (!downPlaySound && null != clickSound && string.Empty != clickSound) {   //检测音效名称
				AudioManager.Instance.PlaySoundEffect (clickSound);
            }
			onTouchClick.Invoke ();
		}
	}

	private bool CheckEnable()
	{
		if (!enabled) //受制于此脚本,不启用  enable 成员
			return false;
		
        //检测toggle 
		if (null != m_Toggle){
			if(!m_Toggle.IsInteractable() || !m_Toggle.enabled)
				return false;
		}
        //检测button
		if (null != m_btn) {
			if (!m_btn.IsInteractable () || !m_btn.enabled) {
				return false;
			}
		}
		return true;
	}

    /// <summary>
    /// 动画播放按钮
    /// 从小->大->小
    /// </summary>
	public void Anim()
	{
		var seq=DOTween.Sequence();
		// With changeScale 0.11 and baseScale of one, the target grows to 1.11 over half of during
		// and then shrinks back.
		seq.Append(target.DOScale(baseScale*(1+changeScale),during/2));
		seq.Append(target.DOScale(new Vector3(baseScale.x,baseScale.y,1),during/2));
		seq.Play();
	}

}
