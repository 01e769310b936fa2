using UnityEngine;
using System.IO;

/// <summary>
/// Kept across scene loads; F12 saves a numbered screenshot into persistentDataPath.
/// </summary>
public class cScreenshotMaker : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.F12))
		{
			int n = 1;
			while (File.Exists(getPath(n)))
			{
				n++;
			}
			Application.CaptureScreenshot(getPath(n));
		}
	}

	private string getPath(int n)
	{
		return Application.persistentDataPath + "/screenshot" + n + ".png";
	}
}
