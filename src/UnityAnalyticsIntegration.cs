/*
 * Starts the Unity Analytics SDK with the given app id string when this component's Start runs.
 */
using UnityEngine;
using UnityEngine.Cloud.Analytics;


//****************************************
// Calls initialization.
//****************************************

public class UnityAnalyticsIntegration : MonoBehaviour
{
    void Start()
    {
		UnityAnalytics.StartSDK("YOUR_UNITY_ANALYTICS_APP_ID");
    }
}
