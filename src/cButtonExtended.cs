/*
 * Toggles a set of UI windows from one button. When the first window is hidden, every window is
 * shown with its "Open" animation, the Blur on Camera1 is turned on and the WinTimer clock is
 * paused; otherwise the windows close and the clock resumes. A static counter shared by all
 * instances tracks outstanding opens, so the blur goes off only when that counter drops to zero.
 * Clicks are ignored while "WinStats" is showing, and the exit button in the main menu is routed
 * to cMainMenu instead.
 */
using UnityEngine;


public class cButtonExtended : MonoBehaviour
{
    public GameObject [] m_windows;


    public void OnClick()
    {
		GameObject win = GameObject.Find ("WinStats");

		if (win && win.activeInHierarchy) {
			return;
		}


		if (gameObject.name == "Butt_exit" && Application.loadedLevelName == "MainMenu") {
			GameObject.Find("Code").GetComponent<cMainMenu>().onExit();
			return;
		}


        // m_windows must hold at least one window; its state alone decides whether the whole set
        // opens or closes.
        if (m_windows[0].activeInHierarchy == false)
        {
            foreach (GameObject win2 in m_windows)
            {
                win2.SetActive(true);

                if (win2.name == "WinSettings")
                {
                    win2.AddComponent<cOptions>();
                }

                Animator anim = win2.GetComponent<Animator>();
                if (anim)
                {
                    anim.Play("Open");
                }

            }

            GameObject.Find("Camera1").GetComponent<Blur>().enabled = true;
            m_numTimesBlurActivated++;

            if (GameObject.Find("WinTimer") != null) {
                GameObject.Find("WinTimer").GetComponent<cTimer>().m_isPaused = true;
            }

        }
        else
        {
            foreach (GameObject win2 in m_windows)
            {
                if (win2.GetComponent<cOptions>() != null) {
                    Destroy(win2.GetComponent<cOptions>());
                }

                Animator anim = win2.GetComponent<Animator>();
                if (anim)
                {
                    anim.Play("Close");
                }
                else {
	                win2.SetActive(false);
					
                }
            }

            // Example: two buttons have opened windows, so the counter is 2; closing one leaves 1
            // and the blur on, and closing the other reaches 0 and turns it off.
            m_numTimesBlurActivated--;
            if (m_numTimesBlurActivated <= 0) {
                GameObject.Find("Camera1").GetComponent<Blur>().enabled = false;
            }

            if (GameObject.Find("WinTimer") != null) {
                GameObject.Find("WinTimer").GetComponent<cTimer>().m_isPaused = false;
            }
        }

        Debug.Log("m_numTimesBlurActivated = " + m_numTimesBlurActivated);
    }

    public static int m_numTimesBlurActivated = 0;
}
