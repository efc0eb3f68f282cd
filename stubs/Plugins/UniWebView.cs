// Stand-in for the UniWebView plug-in, a device's web view in the real game. It renders nothing: it
// keeps what it shows (address or HTML, frame, shown or hidden) and raises the plug-in's events. Loading
// a uniwebview:// address raises OnMessageReceived, as the plug-in does for its own scheme; any other
// address raises OnPageStarted. A turn of the screen raises OnOreintationChanged.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewTransitionEdge
{
	None
}

public class UniWebViewMessage
{
	public string Path { get; }
	public Dictionary<string, string> Args { get; } = new Dictionary<string, string>();

	// uniwebview://path?key=value&... gives Path and the URL-decoded Args.
	internal UniWebViewMessage(string url)
	{
		string[] parts = url.Substring(UniWebView.Scheme.Length).Split('?', 2);
		Path = parts[0].Trim('/');
		if (parts.Length < 2)
			return;
		foreach (var pair in parts[1].Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] kv = pair.Split('=', 2);
			Args[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : string.Empty;
		}
	}
}

public class UniWebView : MonoBehaviour
{
	internal const string Scheme = "uniwebview://";

	private bool _portrait;

	public event Action<UniWebView, string> OnPageStarted;
	public event Action<UniWebView, UniWebViewMessage> OnMessageReceived;
	public event Action<UniWebView, ScreenOrientation> OnOreintationChanged;

	public Rect Frame { get; set; }
	public string Url { get; private set; }
	public string Html { get; private set; }
	public bool Shown { get; private set; }

	public static void SetAllowAutoPlay(bool flag)
	{
	}

	public static void SetJavaScriptEnabled(bool enabled)
	{
	}

	public void SetBackButtonEnabled(bool enabled)
	{
	}

	public void SetShowSpinnerWhileLoading(bool flag)
	{
	}

	public void Load(string url)
	{
		if (url.StartsWith(Scheme))
		{
			OnMessageReceived?.Invoke(this, new UniWebViewMessage(url));
			return;
		}
		Url = url;
		Html = null;
		OnPageStarted?.Invoke(this, url);
	}

	public void LoadHTMLString(string htmlString, string baseUrl)
	{
		Url = baseUrl;
		Html = htmlString;
		OnPageStarted?.Invoke(this, baseUrl);
	}

	public bool Show(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f)
	{
		Shown = true;
		return true;
	}

	public bool Hide(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f)
	{
		Shown = false;
		return true;
	}

	private void Awake()
	{
		_portrait = Screen.width < Screen.height;
	}

	private void Update()
	{
		if (_portrait == Screen.width < Screen.height)
			return;
		_portrait = !_portrait;
		OnOreintationChanged?.Invoke(this, _portrait ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft);
	}
}
