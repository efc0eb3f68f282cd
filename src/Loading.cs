/*
 * Fades the block image to opaque black, loads the named scene asynchronously, then fades back out
 * and destroys itself. It survives the scene change because Awake marks it DontDestroyOnLoad.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public Image block;
    public float delay;

    public string nextScene;
    public float tweenTime = 0.4f;

    private AsyncOperation m_ao;
    public static void LoadLevel(string name)
    {
        // Awake runs inside Instantiate but Start runs later, so nextScene is set before Start
        // reads it.
        Loading loading = Instantiate(Resources.Load<Loading>("Loading"));
        loading.nextScene = name;
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        block.color = new Color(0, 0, 0, 0);
    }

    IEnumerator Start()
    {
        if (delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }

        yield return block.DOFade(1f, tweenTime).WaitForCompletion();

        m_ao = SceneManager.LoadSceneAsync(nextScene);
        while (!m_ao.isDone)
        {
            yield return m_ao;
        }

        yield return block.DOFade(0f, tweenTime).WaitForCompletion();

        Destroy(gameObject);
    }
}
