using UnityEngine;
using UnityEngine.UI;
using Analytics;

public class FlurryMono : MonoBehaviour
{

	[Header("Flurry Settings"), SerializeField] string	_iosApiKey = string.Empty;
	[SerializeField] string	_androidApiKey = string.Empty;

	public FlurryMono()
	{
		
	}

	private void Start()
	{
	}

	private void Awake()
	{
		IAnalytics analytics = MonoSingleton<Analytics.Flurry>.Instance;

		analytics.SetLogLevel( LogLevel.All );
		analytics.StartSession( _iosApiKey, _androidApiKey );
	}
}
