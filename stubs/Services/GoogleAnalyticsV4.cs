// Stand-in for the analytics service: events are printed, nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Host.Out.WriteLine("analytics: " + category + "/" + action + "/" + label + "/" + value);
	}
}
