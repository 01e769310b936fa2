// Stand-in for the analytics SDK (UnityEngine.Cloud.Analytics), not the service: it prints what
// it would send.
using System;
using System.Collections.Generic;

namespace UnityEngine.Cloud.Analytics
{
	public static class UnityAnalytics
	{
		public static void StartSDK(string appId)
		{
			Console.WriteLine("[analytics] start " + appId);
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string s = "[analytics] event " + customEventName;
			foreach (KeyValuePair<string, object> kv in eventData)
			{
				s += " " + kv.Key + "=" + kv.Value;
			}
			Console.WriteLine(s);
		}
	}
}
