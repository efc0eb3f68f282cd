using UnityEngine;
using UnityEngine.UI;

namespace TelreTia
{
    public class TelreTiaPopup : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] backgrounds;

        [SerializeField]
        private RectTransform mainRect;

        [SerializeField]
        private Image back;

        [SerializeField]
        private Button btnShow;

        [SerializeField]
        private Button btnClose;

        private TelreTiaItem _item;

        private bool isPortrait;


        public void Show(TelreTiaItem item)
        {
            _item = item;
            btnClose.onClick.AddListener(Close);
            btnShow.onClick.AddListener(OpenLink);
            isPortrait = Screen.width < Screen.height;
            UpdateView();
        }

        private void Close()
        {
            btnClose.onClick.RemoveListener(Close);
            btnShow.onClick.RemoveListener(OpenLink);
        }

        private Vector2 GetRectFromProcent(float procent)
        {
            float w = Screen.width * (procent/ 100.0f);
            float h = Screen.height * (procent/ 100.0f);
            return new Vector2(w, h);
        }

        private void OpenLink()
        {
            Application.OpenURL("market://details?id=" + _item.android_link);
            Close();
        }

        private void UpdateView()
        {
            back.sprite = backgrounds[isPortrait ? 0 : 1];
            mainRect.sizeDelta = GetRectFromProcent(_item.size);
        }

        private void Update()
        {
            if (isPortrait != (Screen.width < Screen.height))
            {
                isPortrait = Screen.width < Screen.height;
                UpdateView();
            }
        }
    }
}
