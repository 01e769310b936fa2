/*
 * Binds one cCell model to its on-screen cell. It shows the digit, a wrong-entry marker, a fill
 * for given cells and, for empty cells, the candidate list as a hint. Update polls the model every
 * frame and redraws only when the digit differs from the one last drawn.
 */
using UnityEngine;




public class cCellView : MonoBehaviour
{
    private cCell m_cell;
	private int m_visibleNumber = -1;



    void Update() {
		// A change to m_isCorrect or to the candidates alone does not trigger a redraw; showHint
		// must be called for those.
		if (m_cell.m_number != m_visibleNumber) {
			setNumberSprite ();
		}
    }




    public cCell cell
    {
        get
        {
            return m_cell;
        }
        set
        {
            m_cell = value;
			gameObject.transform.FindChild ("Filled").gameObject.SetActive (m_cell.m_isFixed);
			setNumberSprite ();
        }
    }

	private void setNumberSprite(){
		if (m_cell.m_number == 0) {
			gameObject.transform.FindChild ("Wrong").gameObject.SetActive(false);
			gameObject.transform.FindChild ("Label_Num").GetComponent<UILabel>().text = string.Empty;
		} else {
			gameObject.transform.FindChild ("Wrong").gameObject.SetActive(!m_cell.m_isCorrect);
			gameObject.transform.FindChild ("Label_Num").GetComponent<UILabel>().text = string.Empty + m_cell.m_number;
		}

		m_visibleNumber = m_cell.m_number;
		showHint ();
    }

	public void showHint()
	{
		if (m_cell.m_number == 0 && cGlobal.m_isShowHints == true) {
			gameObject.transform.FindChild ("Label_Hint").gameObject.SetActive (true);

			string s = string.Empty;
			// Candidates are joined with no separator, so [2, 5, 9] shows "259"; an empty list
			// shows "X".
			foreach (int num in m_cell.m_possibleNumbers)
			{
				s += string.Empty + num;
			}

			if(s == string.Empty){
				s = "X";
			}

			gameObject.transform.FindChild ("Label_Hint").GetComponent<UILabel> ().text = s;
		} else {
			gameObject.transform.FindChild ("Label_Hint").gameObject.SetActive (false);
		}
	}
}
