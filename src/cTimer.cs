using UnityEngine;

/// <summary>
/// Counts the game time while not paused and shows it as "mm:ss" on its child Timer.
/// </summary>
public class cTimer : MonoBehaviour
{
	public bool m_isPaused = false;
	private float m_time = 0f;

	void Update()
	{
		if (!m_isPaused)
		{
			m_time += Time.deltaTime;
		}
		transform.FindChild("Timer").GetComponent<UILabel>().text = getTimeString();
	}

	public float getTime()
	{
		return m_time;
	}

	public void setTime(float time)
	{
		m_time = time;
	}

	public string getTimeString()
	{
		int seconds = (int)m_time;
		return (seconds / 60).ToString("00") + ":" + (seconds % 60).ToString("00");
	}
}
