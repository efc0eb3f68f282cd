/*
 * Drives a five-reel spin round. StartScroll either spends a free spin or charges the bet, resets
 * every Column and sets _scrollEnable, so Update moves the reels each frame. Then, 2.5 s later,
 * StopScroll hands each column its stop symbols. Each column reports back through onSpinOver, and
 * when the count reaches GameUtil.Instance.col the round ends: XP is granted on paid spins, and if
 * the overridable CheckResult reports nothing to show, AutoSpin chains the next free spin. UI code
 * listens through the Action fields to refresh coins, XP and free-spin counters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BaseGame : MonoBehaviour
{
    public Action onSpinEnd;
    public Action onUpdateCoin;
    public Action onUpdateXP;
    public Action onShowFreeSpin;
    public Action<int, int> onHideFreeSpin;
    public Action onUpdateFreeSpinCount;
    public Column[] cols;
    //游戏方块区域
    public Transform rectContainer;
    //赢得动画区域
    public Transform linesContainer;
    protected bool _scrollEnable;
    /// <summary>
    /// Update indexes this by column, so cols must not hold more than five; entries left false make
    /// that reel scroll downward.
    /// </summary>
    protected bool[] _scrollDirection = new bool[5];
    protected bool _isStopped;
    /// <summary>
    /// Counts columns that have settled since StartScroll last reset it to zero.
    /// </summary>
    int _overNum;
    protected int _runTime;
    /// <summary>
    /// Keyed by colIndex, so a column reporting twice overwrites its entry, while _overNum still
    /// goes up.
    /// </summary>
    protected Dictionary<int, Column> _result = new Dictionary<int, Column>();
    // Use this for initialization
    protected virtual void Start()
    {
        foreach (var col in cols)
        {
            col.onSpinOver = OnColumnSpinOver;
        }
        EnableChildren(linesContainer,false);
        EnableChildren(rectContainer, false);
    }
    protected virtual void OnColumnSpinOver(Column col)
    {
        _result[col.colIndex] = col;
        ++_overNum;
        // With GameUtil.Instance.col = 5, the fifth callback closes the round.
        if (_overNum == GameUtil.Instance.col)
        {
            _scrollEnable = false;
            if (!GameUtil.Instance.isFreeSpin)
            {
                // Only paid spins earn XP, worth lines × bet: 20 lines at bet 5 adds 100.
                int xp = PlayerPrefs.GetInt("XP", GameDataUtil.DEFAULT_XP);
                xp += GameUtil.Instance.selectedLine * GameUtil.Instance.selectedBet;
                PlayerPrefs.SetInt("XP", xp);
                PlayerPrefs.Save();
                onUpdateXP?.Invoke();
            }
            if(!CheckResult())
            {
                AudioManager.Instance.PlaySoundEffect("SpinEnd");
                StartCoroutine(AutoSpin(0));
            }
            // Listeners hear about the end of the round only once no free spins remain.
            if (GameUtil.Instance.freeSpin == 0)
            {
                onSpinEnd?.Invoke();
            }
        }
    }
    
    public virtual IEnumerator AutoSpin(float delay)
    {   
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        // With no free spins left the coroutine ends here. Otherwise, after 0.5 s, it zeroes the
        // round's winnings, refreshes the coin display and spins again.
        if (GameUtil.Instance.freeSpin > 0)
        {
            StartCoroutine(DelayCall(() =>
            {
                GameUtil.Instance.spinWinCoin = 0;
                onUpdateCoin?.Invoke();
                StartScroll();
            }, 0.5f));
            
        }
    }

    public virtual void StartScroll()
    {   
        // While _isStopped is true, no new spin starts.
        if (_isStopped)
        {
            return;
        }
        GameUtil.Instance.spinWinCoin = 0;
        _isStopped = false;
        // Stops timers left from the previous round, so an old StopScroll or AutoSpin call cannot
        // fire in the middle of this spin.
        StopAllCoroutines();
        EnableChildren(rectContainer, false);
        EnableChildren(linesContainer, false);
        // The lines layer sits at sibling index 1 while scrolling; ShowLine moves it to index 2.
        linesContainer.SetSiblingIndex(1);
        AudioManager.Instance.PlayMusic("scrollBGM");
        if (GameUtil.Instance.freeSpin > 0)
        {
            GameUtil.Instance.freeSpin--;
            GameUtil.Instance.isFreeSpin = true;
            onUpdateFreeSpinCount?.Invoke();
        }
        else
        {
            GameUtil.Instance.isFreeSpin = false;
            int coin = PlayerPrefs.GetInt("coin", GameDataUtil.DEFAULT_COIN);
            // The cost is lines × bet, taken from the stored coin value.
            coin -= GameUtil.Instance.selectedLine * GameUtil.Instance.selectedBet;
            PlayerPrefs.SetInt("coin", coin);
            PlayerPrefs.Save();
            onUpdateCoin?.Invoke();
        }

        // Clearing the counter and the results before the columns reset makes only this round's
        // callbacks count.
        _overNum = 0;
        _result.Clear();
        for (int i = 0; i < cols.Length; ++i)
        {
            cols[i].Reset();
        }
        _scrollEnable = true;
        // The reels spin freely for 2.5 s before they receive their stop symbols.
        StartCoroutine(DelayCall(StopScroll,2.5f));
    }
    
    /// <summary>
    /// The base version only stops the scroll music and reports no win; subclasses override it to
    /// read _result.
    /// </summary>
    protected virtual bool CheckResult()
    {
        AudioManager.Instance.StopMusicByPath("scrollBGM");
        return false;
    }

    protected virtual void Update()
    {
        if (_scrollEnable)
        {
            for (int i = 0; i < cols.Length; ++i)
            {
                // The column index is passed as the delay argument.
                cols[i].RandomScroll(i,_scrollDirection[i]);
            }

        }
    }

    protected virtual IEnumerator DelayCall(Action callBack, float delay)
    {
        yield return new WaitForSeconds(delay);
        callBack?.Invoke();
    }

    /// <summary>
    /// Every child must carry a UILineRenderer. Tweens on the child and its line are killed and
    /// alpha is restored to 1, so a line faded earlier shows fully when enabled again.
    /// </summary>
    protected virtual void EnableChildren(Transform container,bool enable)
    {
        for (int i = 0; i < container.childCount; ++i)
        {
            var t = container.GetChild(i);
            t.DOKill();

            var line = t.GetComponent<UILineRenderer>();
            line.DOKill();
            var oriColor = line.color;
            oriColor.a = 1;
            line.color = oriColor;
            line.enabled = enable;
        }
    }

    public virtual void StopScroll()
    {
        // Fixed indices into each Column's icons array, so in this base class every round lands on
        // the same symbols.
        LinkedList<int> list1 = new LinkedList<int>(new[] { 2, 11, 1 });
        LinkedList<int> list2 = new LinkedList<int>(new[] { 3, 2, 8 });
        LinkedList<int> list3 = new LinkedList<int>(new[] { 4, 11, 2 });
        LinkedList<int> list4 = new LinkedList<int>(new[] { 5, 2, 9 });
        LinkedList<int> list5 = new LinkedList<int>(new[] { 6, 3, 11 });
        // The column index doubles as the delay, so column n sets its stop flag after 0.2·n s (0,
        // 0.2 … 0.8 s), staggering the stops in column order.
        cols[0].StopScroll(0, list1);
        cols[1].StopScroll(1, list2);
        cols[2].StopScroll(2, list3);
        cols[3].StopScroll(3, list4);
        cols[4].StopScroll(4, list5);
    }

    public virtual void ShowGetLines()
    {
        EnableChildren(linesContainer, false);
    }
    //显示线
    public virtual void ShowLine(int count)
    {
        linesContainer.SetSiblingIndex(2);
        for (int i = 0; i < linesContainer.childCount; ++i)
        {
            // Enables the first count lines: count 3 shows children 0–2 and hides the rest.
            linesContainer.GetChild(i).GetComponent<UILineRenderer>().enabled = i < count;
        }
    }

    public virtual void StopLinesAnim()
    {
    }
}
