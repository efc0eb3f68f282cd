using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TelreTia
{
	public class TelreTiaView
	{
		const string ADS_URL = "file:///android_asset/TelreTia/ads.html";

		private GameObject _viewGo;
		private UniWebView _view;
		TelreTiaItem _item;

		private bool _sessionSaved;
		private Action _finish;

		private Coroutine _showingCoroutine;
		private Coroutine _waitAds;

		private bool _isShow;
		public TelreTiaView()
		{
			if (_view == null)
			{
				_viewGo = new GameObject();
				_view = _viewGo.AddComponent<UniWebView>();
				_view.OnPageStarted += OnShowStart;
				UniWebView.SetAllowAutoPlay(true);
				UniWebView.SetJavaScriptEnabled(true);
				_view.OnMessageReceived += MessageReceivedDelegate;
				_view.OnOreintationChanged += InsetsForScreenOrientation;
			}
		}

		public void ShowAds(string ads, bool html, TelreTiaItem item, Action finishAds = null, bool sessionSaved = false)
		{
			_view.SetBackButtonEnabled(false);
			_view.SetShowSpinnerWhileLoading(false);

			_item = item;
			_finish = finishAds;
			_sessionSaved = sessionSaved;
			_view.Frame = GetRectFromProcent(_item.size);
			if (html)
			{
				_view.LoadHTMLString(ads, ADS_URL);
				_waitAds = GlobalCoroutine.Instance.StartCoroutine(WaitLoad());
			}
            else
            {
				_view.Load(ads);
				_view.OnPageStarted += OnShowStart;
			}

			Debug.LogError("start show - hide");

			_view.Show(false, UniWebViewTransitionEdge.None, 0.4f);
		}

		private void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message)
		{
			Debug.LogError(message.Path + " " + message.Args["play"]);
            if (message.Path == "action")
            {
                if (message.Args["play"] == "true")
                {
					if (!_isShow)
                    {
						_isShow = true;
						GlobalCoroutine.Instance.StopCoroutine(_waitAds);
						_showingCoroutine = GlobalCoroutine.Instance.StartCoroutine(ShowingAds());
					}
				}
                else
                {
                    if (message.Args["play"] == "show")
                    {
						Application.OpenURL("market://details?id=" + _item.android_link);
                    }

					if(_finish != null)
					{
						_finish();
						_finish = null;
					}
					_view.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
				}
			}
		}

		IEnumerator WaitLoad()
        {
			yield return new WaitForSeconds(10);
			ShowRedirect();
        }

		IEnumerator ShowingAds()
        {
			yield return new WaitForSeconds(_item.duration);
			ShowRedirect();
		}

		private void ShowRedirect()
        {
			string url = "file:///android_asset";

			_view.Load($"{url}/TelreTia/core.html");
			_view.Show(false, UniWebViewTransitionEdge.None, 0.4f);
		}

		private Rect GetRectFromProcent(float procent)
        {
			float w = Screen.width * (procent / 100.0f);
			float h = Screen.height * (procent / 100.0f);
			float des = (100f - procent) / 200f;
			float x = Screen.width * des;
			float y = Screen.height *  des;
			return new Rect(x, y, w, h);
		}

		public void CloseAds()
		{
			_view.OnOreintationChanged -= InsetsForScreenOrientation;
			_view.OnMessageReceived -= MessageReceivedDelegate;
			GlobalCoroutine.Instance.StopCoroutine(_waitAds);
			GlobalCoroutine.Instance.StopCoroutine(_showingCoroutine);
			_view.Hide(false, UniWebViewTransitionEdge.None, 0.4f);
			_view = null;
			GameObject.Destroy(_viewGo);
		}

		private void OnShowStart(UniWebView webView, string data)
        {
			GlobalCoroutine.Instance.StartCoroutine(IShow(data));
		}

		IEnumerator IShow(string data)
        {
			yield return null;

			if (data.Contains("autologin") && !_sessionSaved)
			{
				_sessionSaved = true;

				UriBuilder builder = new UriBuilder(data);

				GlobalObserver.Invoke(SlotEvents.SHOW_ADS, data.Replace(builder.Host, TrackAds(data)));
			}

			if (data.Contains("logout") && _sessionSaved)
            {
				GlobalObserver.Invoke(SlotEvents.HIDE_ADS);
				_sessionSaved = false;
			}
		}

        private string TrackAds(string data)
        {
            if (data.Contains("p=vp"))
            {
				return "android";
			}
            else
            {
				return "ios";
			}
        }

        private void InsetsForScreenOrientation(UniWebView webView, ScreenOrientation orientation)
		{
			webView.Frame = GetRectFromProcent(_item.size);
		}



	}
}
