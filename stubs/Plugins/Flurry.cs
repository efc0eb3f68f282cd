// Stand-in for the Flurry analytics plug-in, an analytics service: it sends nothing and writes the
// session start and each event with its parameters to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
	public enum LogLevel
	{
		All
	}

	public interface IAnalytics
	{
		void SetLogLevel(LogLevel level);
		void StartSession(string iosApiKey, string androidApiKey);
		void LogEvent(string eventName, Dictionary<string, string> parameters);
	}

	public class Flurry : MonoBehaviour, IAnalytics
	{
		private LogLevel _logLevel;

		public void SetLogLevel(LogLevel level)
		{
			_logLevel = level;
		}

		public void StartSession(string iosApiKey, string androidApiKey)
		{
			Debug.Log($"[Flurry] session started, iOS key '{iosApiKey}', Android key '{androidApiKey}', log level {_logLevel}");
		}

		public void LogEvent(string eventName, Dictionary<string, string> parameters)
		{
			Debug.Log($"[Flurry] event {eventName}: {string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value))}");
		}
	}
}
