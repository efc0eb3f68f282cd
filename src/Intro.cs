using System.Collections;
using TelreTia;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Intro : MonoBehaviour {
    public Image fillProgress;

    public float TIME_TO_LOAD = 5f;

    [SerializeField] private GameObject _progress;
    [SerializeField] private GameObject tf_Info;

    private float currentProgress = 0;

    private IEnumerator Start () {
        // Fills the bar over TIME_TO_LOAD seconds of frame time; at 5 seconds and 60 fps that
        // takes about 300 frames.
        while (currentProgress < TIME_TO_LOAD) {
            currentProgress += Time.deltaTime;
            fillProgress.fillAmount = currentProgress / TIME_TO_LOAD;
            yield return null;
        }

        // Once the bar is full, only an offline start is handled here: players with saved data get
        // the info panel, others go to HomePage.
        if (InternetValidator.State == InternetState.disable) {
            if (PlayerPrefs.HasKey(AdsEvents.save.ToString())) {
                _progress.SetActive(false);
                tf_Info.SetActive(true);
            } else {
                SceneManager.LoadScene("HomePage");
            }
        }
    }
}
