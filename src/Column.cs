/*
 * Animates one reel of symbol images. Start stacks row × 2 random sprites one icon height apart.
 * While BaseGame keeps calling RandomScroll, the images move at an accelerating speed, and any
 * image leaving the band is wrapped to the far end with a new sprite. StopScroll stores the target
 * symbols, and after a delay sets _stopFlag. From then on, wrapped images take the stored symbols
 * and are named "1". When a marked image crosses the stop line, ModifyPos snaps every image into a
 * grid and, 0.3 s later, onSpinOver reports this column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Column : MonoBehaviour
{
    /// <summary>
    /// Units moved per call, rising by 0.4 per call up to 20.
    /// </summary>
    private float _speed = 1;//下拉速度
    private float _delay;
    /// <summary>
    /// Set by the delayed callback in StopScroll; it switches recycling from random sprites to the
    /// result symbols.
    /// </summary>
    private bool _stopFlag;//停止
    private bool _running;//自动滚动
    public Action<Column> onSpinOver;

    /// <summary>
    /// Replaced by the list given to StopScroll; recycling rotates its entries, so its count never
    /// shrinks while the reel settles.
    /// </summary>
    private LinkedList<int> _result = new LinkedList<int>();
    private int[] _resultArray;
    public Sprite[] icons;
    private int _colIndex;
    public int[] resultArray
    {
        get => _resultArray;
    }

    public int colIndex
    {
        get => _colIndex;
    }
    public Material mat;
    
    void Awake()
    {
        // Taken from the sibling position, so reordering columns in the hierarchy changes the key
        // BaseGame stores the result under and the sound played.
        _colIndex = transform.GetSiblingIndex();
    }

    // Use this for initialization
    void Start()
    {
        // With row 3 and iconSize 100, six images are placed at y = 50, 150 … 550.
        for (int i = 0; i < GameUtil.Instance.row * 2; ++i)
        {
            var s = icons[GetRandomIcon()];
            var obj = new GameObject();
            obj.transform.parent = transform;
            obj.transform.localScale = Vector3.one;
            var img = obj.AddComponent<Image>();
            img.material = mat;
            img.raycastTarget = false;
            img.sprite = s;
            img.SetNativeSize();
            (obj.transform as RectTransform).anchoredPosition = new Vector2(0, (i + 1) * GameUtil.Instance.iconSize - GameUtil.Instance.iconSize * 0.5f);
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    public int GetRandomIcon()
    {
        return GameUtil.Instance.GetRow3RandomIcon();
    }

    public void Reset()
    {
        // This empties the list object last passed in by StopScroll.
        _result.Clear();
        _speed = 1;
        _delay = 0;
        _stopFlag = false;
        _running = true;
        foreach (Transform child in transform)
        {
            // Renaming every image "-1" clears the stop marks from the last round, so only images
            // recycled after the next stop can end the spin.
            child.name = "-1";
            child.DOKill();
            child.localScale = Vector3.one;
        }
    }

    public void StopAll()
    {
        foreach (Transform child in transform)
        {
            child.DOKill();
        }
    }

    public void RandomScroll(float delay,bool upOrDown)
    {
        // Once the reel has settled, _running stays false until Reset.
        if(!_running) return;

        _delay = delay + 0.1f;
        if (_delay < delay)
        {
            return;
        }

        // Speed climbs from 1 and reaches the cap of 20 after about 48 calls.
        if (_speed < 20)
        {
            _speed += 0.4f;
        }
        else
        {
            _speed = 20;
        }
        if (upOrDown)
        {
            UpScroll();
        }
        else
        {
            DownScroll();
        }
    }

    private void UpScroll()
    {
        foreach (Transform child in transform)
        {
            var r = (RectTransform)child;
            if (_stopFlag && child.name == "1")
            {
                // In the upward direction the reel stops once a marked image rises past row − 0.25
                // icons; continue lets the other images still move this frame.
                if (r.anchoredPosition.y > GameUtil.Instance.iconSize * (GameUtil.Instance.row - 0.25f))
                {
                    _running = false;
                    ModifyPos(true);
                    continue;
                }
            }
            r.anchoredPosition = new Vector2(0, r.anchoredPosition.y + _speed);
            // Row 3, icon 100: an image past y = 350 drops by 600 and gets a new sprite.
            if (r.anchoredPosition.y > GameUtil.Instance.iconSize * (GameUtil.Instance.row + 0.5f))
            {
                var val = -1;
                if (_stopFlag && _result.Count > 0)
                {
                    // The last result symbol is moved to the front, so recycled images cycle
                    // through the results from last to first.
                    val = _result.Last.Value;
                    _result.RemoveLast();
                    child.name = "1";
                    _result.AddFirst(val);
                }
                else
                {
                    val = GetRandomIcon();
                }
                var img = child.GetComponent<Image>();
                img.material = mat;
                img.sprite = icons[val];
                img.SetNativeSize();
                r.anchoredPosition = new Vector2(0, r.anchoredPosition.y - GameUtil.Instance.row * 2 * GameUtil.Instance.iconSize);
            }
        }
    }
    private void DownScroll()
    {
        foreach (Transform child in transform)
        {
            var r = (RectTransform)child;
            if (_stopFlag && child.name == "1")
            {
                if (r.anchoredPosition.y < GameUtil.Instance.iconSize * 0.25f)
                {
                    // Break ends the loop, so images after this one are not moved in this frame.
                    _running = false;
                    ModifyPos(false);
                    break;
                }
            }
            r.anchoredPosition = new Vector2(0, r.anchoredPosition.y - _speed);
            // Below −half an icon, an image is lifted by row × 2 icons; it takes the front result,
            // which then moves to the back.
            if (r.anchoredPosition.y < -GameUtil.Instance.iconSize * 0.5f)
            {
                var val = -1;
                if (_stopFlag && _result.Count > 0)
                {
                    val = _result.First.Value;
                    _result.RemoveFirst();
                    child.name = "1";
                    _result.AddLast(val);
                }
                else
                {
                    val = GetRandomIcon();
                }

                var img = child.GetComponent<Image>();
                img.material = mat;
                img.sprite = icons[val];
                img.SetNativeSize();
                r.anchoredPosition = new Vector2(0, r.anchoredPosition.y + GameUtil.Instance.row * 2 * GameUtil.Instance.iconSize);
            }
        }
    }

    /// <summary>
    /// Sorts the images by y, lowest first, then tweens each one to the slot for its rank and sets
    /// sibling order to match. Row 3, icon 100: up-mode slots run −250 … 250 and down-mode slots
    /// run 50 … 550.
    /// </summary>
    private void ModifyPos(bool upOrDown)
    {
        AudioManager.Instance.PlaySoundEffect("gem-"+(_colIndex+1));
        var list = new List<RectTransform>();
        foreach (Transform child in transform)
        {
            list.Add(child as RectTransform);
        }
        //排序
        list.Sort((x, y) =>
        {
            if (x == y)
            {
                return 0;
            }
            else if (x.anchoredPosition.y > y.anchoredPosition.y)
            {
                return 1;
            }
            else
            {
                return -1;
            }
        });
        for (var i = 0; i < list.Count; ++i)
        {
            var child = list[i];
            if (upOrDown)
            {
                float val = (i + 1) * GameUtil.Instance.iconSize - (GameUtil.Instance.row * 2 + 1) * GameUtil.Instance.iconSize * 0.5f;
                child.DOKill();
                child.DOAnchorPosY(val, 0.25f);
            }
            else
            {
                float val = (i + 1) * GameUtil.Instance.iconSize - GameUtil.Instance.iconSize * 0.5f;
                child.DOKill();
                child.DOAnchorPosY(val, 0.25f);
            }
            child.SetSiblingIndex(i);
        }
        // The 0.3 s wait lets the 0.25 s snap tween finish before the column reports.
        StartCoroutine(DelayCall(onSpinOver, 0.3f));
    }

    private IEnumerator DelayCall(Action<Column> callBack, float delay)
    {
        yield return new WaitForSeconds(delay);
        callBack?.Invoke(this);
    }

    public void StopScroll(float delay, LinkedList<int> result)
    {
        _result = result;
        // The list is copied first, so resultArray keeps the given order while the list itself is
        // rotated during recycling.
        _resultArray = new int[_result.Count];
        _result.CopyTo(_resultArray, 0);
        // The Column argument is ignored; the delay × 0.2 factor staggers the columns.
        StartCoroutine(DelayCall(c =>
        {
            _stopFlag = true;
        }, delay * 0.2f));//延时0.2 * 列下标
    }
}
