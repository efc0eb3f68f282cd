/*
 * Scores a five-reel, three-row slot spin and plays its win display. CheckResult runs each active
 * pay line through CheckOneLine and GetPayTableCount, adds scatter free spins, saves coins (and XP
 * when a free-spin round ends) to PlayerPrefs, and collects wins in _lines. ShowWins then starts
 * ShowRewardsOneLine, which restarts itself to cycle through those wins. StopScroll picks each
 * reel's three stop symbols, from a preset pattern or at random. Symbol 0 acts as a wild and 11 as
 * a scatter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Row3Game : BaseGame {
    /// <summary>
    /// Index into _lines of the win ShowRewardsOneLine shows next; it wraps to 0 past the end.
    /// </summary>
    private int _showLineIndex;
    /// <summary>
    /// True after the current line's blink ran, so the next pass lights its cells and moves on.
    /// </summary>
    private bool _lineBlinked;
    /// <summary>
    /// Wins from the last CheckResult; an entry with lineIndex -1 holds scatter positions instead
    /// of a pay line.
    /// </summary>
    private List<Lines> _lines = new List<Lines>();


    protected virtual void Awake()
    {
        GameUtil.Instance.row = 3;
    }


    protected override bool CheckResult() {
        base.CheckResult();

        // Cleared every spin so wins from the previous spin are not shown again.
        _lines.Clear();
        PayTables.PayTableVal payTableVal = PayTables.Instance.GetPayTableVal(GameUtil.Instance.slotLevel);
        for (int i = 0; i < payTableVal.lineNum && i < GameUtil.Instance.selectedLine; i++) {
            List<int> positions = GameUtil.Instance.row3linesPoints[i];
            CheckOneLine(i, positions, payTableVal);
        }
        CheckScatter(payTableVal);
        // spinWinCoin holds this spin's total from the line and wild payouts added above.
        PlayerPrefs.SetInt("coin", GameDataUtil.GetCoin() + GameUtil.Instance.spinWinCoin);
        if (onUpdateCoin != null) {
            onUpdateCoin();
        }

        //增加经验
        if (GameUtil.Instance.isFreeSpin) {
            GameUtil.Instance.freeSpinsWinCoin += GameUtil.Instance.spinWinCoin;

            if (GameUtil.Instance.freeSpin == 0) {
                GameUtil.Instance.isFreeSpin = false;
                print("在" + GameUtil.Instance.maxSpins + "中共赢得: " + GameUtil.Instance.freeSpinsWinCoin);
                if (onShowFreeSpin != null) {
                    onShowFreeSpin();
                }
                if (onHideFreeSpin != null) {
                    onHideFreeSpin(GameUtil.Instance.maxSpins, GameUtil.Instance.freeSpinsWinCoin);
                }
                GameUtil.Instance.maxSpins = 0;
                GameUtil.Instance.freeSpinsWinCoin = 0;

                int xp = GameDataUtil.GetXP();
                xp += GameUtil.Instance.selectedLine * GameUtil.Instance.selectedBet;
                PlayerPrefs.SetInt("XP", xp);
                if (onUpdateXP != null) {
                    onUpdateXP();
                }
                print("加经验：" + GameUtil.Instance.selectedLine * GameUtil.Instance.selectedBet + "   " + xp);
            }
        }
        PlayerPrefs.Save();

        // ShowWins starts before returning, so a true result means a win display is running.
        if (_lines.Count > 0) {
            ShowWins();
            return true;
        }

        return false;
    }


    /// <summary>
    /// Scans all 15 cells for symbol 11; with 3, 4, or 5 and more scatters, freeSpins is indexed by
    /// that count, so 4 scatters add freeSpins[4] to both freeSpin and maxSpins. Running after the
    /// line checks puts any scatter entry last in _lines.
    /// </summary>
    protected virtual void CheckScatter(PayTables.PayTableVal payVal) {
        List<Vector2> scatters = new List<Vector2>();
        for (int i = 0; i < 5; i++) {
            for (int j = 0; j < 3; j++) {
                // resultArray[j] is row j of reel i, and the stored Vector2 is (reel, row).
                if (_result[i].resultArray[j] == 11) {//11 === scatter   
                    scatters.Add(new Vector2(i, j));
                }
            }
        }
        int count = scatters.Count;
        if (count >= 3) {
            int reward = 0;
            if (count >= 5) {
                reward = payVal.freeSpins[5];
            } else if (count == 4) {
                reward = payVal.freeSpins[4];
            } else if (count == 3) {
                reward = payVal.freeSpins[3];
            }
            if (count > 0) {
                Lines lines = new Lines();
                lines.lineIndex = -1;
                lines.scatters = scatters;
                _lines.Add(lines);
            }
            GameUtil.Instance.freeSpin += reward;
            GameUtil.Instance.maxSpins += reward;
            print("\t Total spins:" + GameUtil.Instance.maxSpins + "   current spins: " + GameUtil.Instance.freeSpin);
        }
    }

    /// <summary>
    /// positions gives the row read on each reel, so result is the line's five symbols left to
    /// right. A line can add both a pure-wild win and a symbol win.
    /// </summary>
    protected virtual void CheckOneLine(int lineIndex, List<int> positions, PayTables.PayTableVal payVal) {

        int p1 = _result[0].resultArray[positions[0]];
        int p2 = _result[1].resultArray[positions[1]];
        int p3 = _result[2].resultArray[positions[2]];
        int p4 = _result[3].resultArray[positions[3]];
        int p5 = _result[4].resultArray[positions[4]];

        int[] result = { p1, p2, p3, p4, p5 };

        // lineSymbol is the first paying symbol (1-10) from the left. A scatter before it leaves -1,
        // so only the leading wilds can pay.
        int lineSymbol = -1;
        for (int i = 0; i < 5; i++) {
            int value = result[i];
            if (value == 11) {
                break;
            }
            if (value > 0 && value < 11) {
                lineSymbol = value;
                break;
            }
        }

        // With no paying symbol only a leading wild run pays; for 0,0,11,4,4 the count is 2, so
        // wild[1] is added without the bet multiplier.
        if (lineSymbol == -1) {
            int count = 0;
            for (int i = 0; i < 5; i++) {
                int value = result[i];
                if (value == 0) {
                    count++;
                } else {
                    break;
                }
            }
            if (count > 0 && payVal.wild[count - 1] > 0) {
                GameUtil.Instance.spinWinCoin += payVal.wild[count - 1];

                Lines lines = new Lines();
                lines.lineIndex = lineIndex;
                lines.count = count;
                _lines.Add(lines);
            }
        }

        // Each key goes through GetPayTableCount, but only the lineSymbol key builds a run count.
        foreach (var key in payVal.pay.Keys) {
            int cont = 0;
            int coin = 0;
            GetPayTableCount(key, result, lineSymbol, payVal, out cont, out coin);
            if (cont > 0) {
                GameUtil.Instance.spinWinCoin += coin;

                Lines lines = new Lines();
                lines.lineIndex = lineIndex;
                lines.count = cont;
                _lines.Add(lines);
            }
        }
    }

    /// <summary>
    /// Counts the run of key or wild symbols from reel 0 and looks up its payout; cont and coin are
    /// both 0 when no table entry matches.
    /// </summary>
    private void GetPayTableCount(int key, int[] values, int lineSymbol, PayTables.PayTableVal payVal, out int cont, out int coin) {
        int count = 0;
        int wild = 0;
        for (int i = 0; i < 5; i++) {
            int value = values[i];
            // The run reads from reel 0 and takes wilds (0) as the key. For 0,3,3,0,7 with lineSymbol
            // 3, count is 4 and wild is 2, so coin is pay[3][4] * bet + wild[1].
            if (value == key || value == 0) {
                if (value == 0) {
                    wild++;
                }
                // Only lineSymbol counts up its run; other keys keep count 0.
                if (key == lineSymbol) {
                    count++;
                }
            } else {
                break;
            }
        }
        // A run length missing from pay[key], such as 2 when only 3 to 5 are listed, pays nothing.
        if (payVal != null && payVal.pay[key].ContainsKey(count)) {
            // The wild bonus is taken from the number of wilds in the run and added without the
            // bet multiplier.
            int coinWild = wild <= 0 ? 0 : payVal.wild[wild - 1];
            cont = count;
            coin = payVal.pay[key][count] * GameUtil.Instance.selectedBet + coinWild;
        } else {
            coin = 0;
            cont = 0;
        }
    }

    /// <summary>
    /// _runTime counts stops; from level 10, every fifth stop (5, 10, 15…) uses a preset pattern
    /// from row3DefaultLine instead of random symbols.
    /// </summary>
    public override void StopScroll() {
        _runTime++;
        if (GameDataUtil.GetLv() >= 10 && _runTime % 5 == 0) {
            int r = UnityEngine.Random.Range(0, GameUtil.Instance.row3DefaultLine.Count);
            List<Vector3> v3List = GameUtil.Instance.row3DefaultLine[r];

            //是否对换一下v3的X,Z
            if (UnityEngine.Random.value > 0.5f) {
                for (int i = 0; i < 5; i++) {
                    Vector3 v3 = v3List[i];
                    float t = v3.x;
                    v3.x = v3.z;
                    v3.z = t;
                    v3List[i] = v3; 
                }
            }
            
            //0-星星,11-scatter
            for (int i = 0; i < cols.Length; i++) {
                Vector3 val = v3List[i];
                LinkedList<int> result = new LinkedList<int>();
                result.AddLast((int)val.x);
                result.AddLast((int)val.y);
                result.AddLast((int)val.z);
                cols[i].StopScroll(i, result);
            }
        } else {
            for (int i = 0; i < cols.Length; i++) {
                Column column = cols[i];
                int v1 = column.GetRandomIcon();
                int v2 = column.GetRandomIcon();
                int v3 = column.GetRandomIcon();
                // Rerolls until the three symbols on a reel differ, which needs a reel able to
                // return at least three distinct icons.
                while (true) {
                    if (v2 == v1) {
                        v2 = column.GetRandomIcon();
                    } else {
                        break;
                    }
                }
                while (true) {
                    if (v3 == v1 || v3 == v2) {
                        v3 = column.GetRandomIcon();
                    } else {
                        break;
                    }
                }
                LinkedList<int> result = new LinkedList<int>();
                result.AddLast(v1);
                result.AddLast(v2);
                result.AddLast(v3);

                column.StopScroll(i, result);
            }
        }
    }


    /// <summary>
    /// Lights every winning pay line, then picks a display: a lone scatter win shows at once, a
    /// trailing scatter entry replaces _lines and shows after 2 s, a free spin auto-spins after 1.5
    /// s, and other wins cycle after 1.5 s.
    /// </summary>
    private void ShowWins() {
        AudioManager.Instance.PlaySoundEffect("winning");
        for (int i = 0; i < _lines.Count; i++) {
            Lines line = _lines[i];
            if (line.lineIndex == -1) {
                continue;
            }
            UILineRenderer lineRenderer = linesContainer.GetChild(line.lineIndex).GetComponent<UILineRenderer>();
            lineRenderer.DOKill();
            lineRenderer.enabled = true;//显示中奖线
        }

        _showLineIndex = 0;
        _lineBlinked = false;
        if (_lines.Count == 1 && _lines[0].scatters != null) {
            StartCoroutine(ShowRewardsOneLine(0));
        } else {
            linesContainer.SetAsLastSibling();
            if (_lines[_lines.Count - 1].lineIndex == -1) {
                Lines lastLine = _lines[_lines.Count - 1];
                _lines = new List<Lines>();
                _lines.Add(lastLine);
                StartCoroutine(ShowRewardsOneLine(2));
            } else if (GameUtil.Instance.isFreeSpin) {
                StartCoroutine(AutoSpin(1.5f));
            } else {
                StartCoroutine(ShowRewardsOneLine(1.5f));
            }
        }
    }


    /// <summary>
    /// Each pay line takes two passes: first it blinks (four 0.5 s fades) and the tween callback
    /// reruns this with no delay; then it lights the run's cells and schedules the next line after
    /// 2 s. A scatter entry lights its cells and then auto-spins or shows the free-spin display.
    /// </summary>
    private IEnumerator ShowRewardsOneLine(float delay) {
        if (delay > 0) {
            yield return new WaitForSeconds(delay);
        }
        AudioManager.Instance.PlaySoundEffect("line");
        GameUIController.Instance.SetTouchEnable(true);
        linesContainer.SetSiblingIndex(1);
        if (_showLineIndex >= _lines.Count) {
            _showLineIndex = 0;
        }
        Lines line = _lines[_showLineIndex];
        int linesIndex = line.lineIndex;

        if (linesIndex > -1) {
            if (_lineBlinked) {
                List<int> positions = GameUtil.Instance.row3linesPoints[linesIndex];
                for (int i = 0; i < line.count; i++) {
                    // Cells are named reel-row, e.g. 2-1, and only the first count reels are lit
                    // because the run starts at reel 0.
                    Transform t = rectContainer.Find(i + "-" + positions[i]);
                    t.GetComponent<UILineRenderer>().enabled = true;
                }
                _showLineIndex++;
                _lineBlinked = false;
                StartCoroutine(ShowRewardsOneLine(2));
            } else {

                EnableChildren(linesContainer, false);
                EnableChildren(rectContainer, false);

                UILineRenderer lineRenderer = linesContainer.GetChild(linesIndex).GetComponent<UILineRenderer>();
                lineRenderer.enabled = true;

                Sequence s = DOTween.Sequence();
                s.Append(lineRenderer.DOFade(0, 0.5f));
                s.Append(lineRenderer.DOFade(1, 0.5f));
                s.Append(lineRenderer.DOFade(0, 0.5f));
                s.Append(lineRenderer.DOFade(1, 0.5f));

                s.AppendCallback(() => {
                    lineRenderer.DOKill();
                    lineRenderer.enabled = false;
                    StartCoroutine(ShowRewardsOneLine(0));
                });
                _lineBlinked = true;
            }
        } else {//free spin

            EnableChildren(linesContainer, false);
            EnableChildren(rectContainer, false);

            for (int i = 0; i < line.scatters.Count; i++) {
                int a = (int)line.scatters[i].x;
                int b = (int)line.scatters[i].y;
                Transform t = rectContainer.Find(a + "-" + b);
                t.GetComponent<UILineRenderer>().enabled = true;
            }
            _showLineIndex++;
            _lineBlinked = false;
            if (GameUtil.Instance.isFreeSpin) {
                StartCoroutine(AutoSpin(2));
            } else if (onShowFreeSpin != null) {
                StartCoroutine(DelayCall(onShowFreeSpin, 2));
            }
        }
    }

    /// <summary>
    /// 中奖行数据
    /// </summary>
    public class Lines {
        public int lineIndex;
        public int count;
        public List<Vector2> scatters;
    }
}
