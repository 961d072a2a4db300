/*
 * Holds a reference to a GoogleAnalyticsV4 component, reached through a static instance that is
 * looked up lazily.
 */
using UnityEngine;

public class AnalyticsManager : MonoBehaviour
{
	private static AnalyticsManager instance;
	public static AnalyticsManager getInstance
	{
		get
		{
			// The scene is searched only while nothing is cached, so a missing object gives null
			// and is searched for again on the next call.
			if(instance == null)
			{
				instance = FindObjectOfType(typeof(AnalyticsManager)) as AnalyticsManager;
			}
			return instance;
		}
	}

	public GoogleAnalyticsV4 googleAnalytics;

	
}
