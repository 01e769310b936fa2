/*
 * Persists across scene loads so that, on quit, it shuts down global state and can open a web
 * page.
 */
using UnityEngine;

public class cQuitListener : MonoBehaviour {

	void Awake(){
		DontDestroyOnLoad (gameObject);
	}

	void OnApplicationQuit(){
		cGlobal.shutdown ();

		if (cGlobal.m_isNeedOpenURLWhenExit) {
			string url = "http://www.publisher.example/stats/lucky-sudoku.html";
			Application.OpenURL (url);
		}
	}

}
