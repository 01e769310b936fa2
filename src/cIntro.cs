/*
 * Initialises global state, then loads the main menu after one second.
 */
using UnityEngine;

public class cIntro : MonoBehaviour
{
	private float m_time = 1f;
	
	void Start()
	{
		cGlobal.init();
	}
	
	void Update()
	{
		m_time -= Time.deltaTime;
		if (m_time <= 0)
			Application.LoadLevel("MainMenu");
	}
}
