// Stand-in for the analytics service: design events are written to the log.
using UnityEngine;

public class GAManager
{
	public static GAManager Instance = new GAManager();

	public void LogDesignEvent(string eventName)
	{
		Debug.Log("Design event: " + eventName);
	}
}
