/*
 * Keeps a cell's digit, given flag, correctness and candidates on the view object itself and draws
 * them on the child objects "Wrong", "Label_Num", "Label_Hint", "Filled" and "Selected". setNumber
 * updates state and labels together, and showHint renders candidates for empty cells. fixCell
 * marks a cell as given, and highlight toggles the selection frame.
 */
using UnityEngine;
using System.Collections.Generic;



public class cCellView2 : MonoBehaviour
{
    public int m_number;
    public bool m_isFixed;
    public bool m_isCorrect;
    public List<int> m_possibleNumbers = new List<int>();

    // Use this for initialization
    void Start()
    {

    }


    public int number
    {
        get
        {
            return m_number;
        }
        // Setting number only stores the digit; the labels change only through setNumber.
        set
        {
            m_number = value;
        }
    }

    public bool correct
    {
        get
        {
            return m_isCorrect;
        }
    }

    public bool isFixed
    {
        get
        {
            return m_isFixed;
        }
    }



    public void setNumber(int num,bool isCorrect = false)
    {
        m_number = num;
        m_isCorrect = isCorrect;

        if (m_number == 0)
        {
			gameObject.transform.FindChild("Wrong").gameObject.SetActive(false);
			gameObject.transform.FindChild("Label_Num").GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
			gameObject.transform.FindChild("Wrong").gameObject.SetActive(!m_isCorrect);
			gameObject.transform.FindChild("Label_Num").GetComponent<UILabel>().text = string.Empty + m_number;
        }
    }

	public void showHint(){
		if (m_number == 0 && cGlobal.m_isShowHints == true)
		{
					gameObject.transform.FindChild ("Label_Hint").gameObject.SetActive (true);

					string s = string.Empty;
					// Empty cells show their candidates joined without separators, or "X" when
					// none remain.
					foreach (int num in m_possibleNumbers) {
						s += string.Empty + num;
					}

					if (s == string.Empty) {
						s = "X";
					}

					gameObject.transform.FindChild ("Label_Hint").GetComponent<UILabel> ().text = s;
		}
		else {
				gameObject.transform.FindChild ("Label_Hint").gameObject.SetActive (false);
		}
	}

    public void fixCell(bool isFixed)
    {
        m_isFixed = isFixed;
		gameObject.transform.FindChild ("Filled").gameObject.SetActive (isFixed);

        // Given cells lose their collider, so raycast clicks pass them by; the object must have a
        // BoxCollider.
        GetComponent<BoxCollider>().enabled = !m_isFixed;
    }


    public void highlight(bool isOn)
    {
		transform.FindChild ("Selected").gameObject.SetActive (isOn);
    }

}
