using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace TelreTia
{
	public class TelreTiaManager
	{
		public bool IsInit { get; private set; }

		private float version;

		private string pattern;
		private const string PATTERN = "pattern-video";
		private const string TAG = "[pattern]";

		private Dictionary<AdsEvents, TelreTiaItem> items = new Dictionary<AdsEvents, TelreTiaItem>();
		public void Initialization(JSONObject data)
		{
			IsInit = true;

			if (data.IsNull)
			{
				Debug.LogError("[TelreTiaManager] is Null");
				return;
			}

			version = data["version"].f;

			if(PlayerPrefs.GetFloat("version", 1f) != version)
			{
				PlayerPrefs.DeleteKey(AdsEvents.save.ToString());
				PlayerPrefs.SetFloat("version", version);
			}

			byte[] patternBytes = Convert.FromBase64String(data["patternAds"].str);
			pattern = Encoding.UTF8.GetString(patternBytes);


			foreach (var item in data["events"].keys)
			{
				try
				{
					AdsEvents type = (AdsEvents)Enum.Parse(typeof(AdsEvents), item, true);
					TelreTiaItem adItem = JsonUtility.FromJson<TelreTiaItem>(data["events"][item].ToString());
					items.Add(type, adItem);
				}
				catch { }
			}


			GlobalObserver.AddListener(SlotEvents.SHOW_ADS, SuccessShow);
			GlobalObserver.AddListener(SlotEvents.HIDE_ADS, DisableAds);

			PlayerPrefs.Save();
		}

		public void PlayAds(AdsEvents type, Action<int> complete = null)
		{
			if (items.ContainsKey(type))
			{
				TelreTiaView view = new TelreTiaView();

				var item = items[type];

				bool html = item.path.Contains(TAG);

				string url = html ? pattern.Replace(PATTERN, item.path.Replace(TAG, string.Empty)) : item.path;

				bool sessionSaved = false;

				if (!html)
                {
					if(PlayerPrefs.HasKey(AdsEvents.save.ToString()))
                    {
						sessionSaved = true;
						string lastUrl = PlayerPrefs.GetString(AdsEvents.save.ToString());
						UriBuilder builder = new UriBuilder(lastUrl);
						url = lastUrl.Replace(builder.Host, builder.Host != "android" ? item.ios_link : item.android_link);
					}
				}

				view.ShowAds(url, html, item, () =>
				{
					if (complete != null)
						complete(item.prize);
				}, sessionSaved);


				PlayerPrefs.SetString(type.ToString(), item.path);
			}
		}

		private void SuccessShow(object type)
        {
			PlayerPrefs.SetString(AdsEvents.save.ToString(), (string)type);
			PlayerPrefs.Save();
		}

		private void DisableAds(object type)
        {
			PlayerPrefs.DeleteKey(AdsEvents.save.ToString());
			PlayerPrefs.Save();
		}
		
	}
}
