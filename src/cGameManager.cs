/*
 * Runs the main Sudoku screen. Start reads cGlobal settings, generates a puzzle whose given count
 * depends on difficulty, computes every cell's candidates, and binds the cells already placed
 * under m_cellsContainer to the model through a dictionary keyed "x,y". A left click selects a
 * non-given cell and shows a frame, row, column and box highlight and the number pad in m_phone; a
 * right click hides them. The pad's choice arrives in onPhone2, which updates the cell, recomputes
 * all candidates and hints, and shows the victory window once every cell is correct.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;




public class cGameManager : MonoBehaviour
{

    public Camera m_camera;
    public Transform m_cellsContainer;
    public GameObject m_cellsHighlight;
    public GameObject m_cellSelectFrame;
    public GameObject[] m_phones;
    public GameObject m_victoryWindow;
    public AudioClip[] m_victorySounds;


    private GameObject m_phone;

    private List<cCell> m_cells;
    private Dictionary<string, cCellView> m_cellsView;

    private cCellView m_selectedCell;


	public static bool m_isNeedHideOrShowTips = false;


	void Start() {
		cGlobal.init ();
		GameObject.Find ("Back1").GetComponent<UISprite> ().spriteName = "Back"+cGlobal.m_backIndex;
		// The blur counter is static and outlives scene loads, so it is reset here for the new
		// scene.
		cButtonExtended.m_numTimesBlurActivated = 0;

        puzzle_generateFromScratch();


        // Candidates must exist before binding, since the view setter draws the hints from them.
        foreach (cCell c in m_cells)
        {
            c.calcPossibleNumbers(m_cells);
        }


        sudokuGrid(m_cells);

        m_phone = m_phones[0];

        m_cellSelectFrame.SetActive(false);
        m_cellsHighlight.SetActive(false);
        m_phone.SetActive(false);

        m_victoryWindow.SetActive(false);
    }


    private void puzzle_generateFromScratch() {
		int fail = 0;
		while (generateSudoku () == false) {
			fail++;
			if(fail > 10000){
				break;
			}
		}

		Debug.Log (fail+" tries!");

		// needEmptyValueCount ends up as the number of given cells kept: 48 at difficulty 0, 45 at
		// 1 and 39 otherwise. From a full 81-cell grid at difficulty 1, 81 - 45 = 36 cells are
		// blanked, and picks of cells that are already blank are retried.
		int needEmptyValueCount = 81;
		if (cGlobal.m_difficulty == 0) {
			needEmptyValueCount = 48;
		} else if (cGlobal.m_difficulty == 1) {
			needEmptyValueCount = 45;
		} else {
			needEmptyValueCount = 39;
		}

		fail = m_cells.FindAll(c => c.m_isFixed).Count - needEmptyValueCount;
		while (fail > 0) {
			
			int index = Random.Range (0, m_cells.Count);
			if(m_cells[index].m_isFixed == false){
				continue;
			}
			
			m_cells[index].m_number = 0;
			m_cells[index].m_isFixed = false;
			m_cells[index].m_isCorrect = false;
			
			fail--;
		}
	}



	private void puzzle_loadFromResources() {
		string puzzle = string.Empty;

		if (cGlobal.m_difficulty == 0) {
			// Random.Range with integers excludes its upper bound, so file numbers 0-29, 0-19 or
			// 0-9 are drawn. A missing asset gives null, and reading .text then throws.
			puzzle = (Resources.Load ("puzzles/easy"+Random.Range(0, 30)) as TextAsset).text;
		} else if (cGlobal.m_difficulty == 1) {
			puzzle = (Resources.Load ("puzzles/medium"+Random.Range(0, 20)) as TextAsset).text;
		} else {
			puzzle = (Resources.Load ("puzzles/hard"+Random.Range(0, 10)) as TextAsset).text;
		}

		createFromString (puzzle);

		// Every non-zero digit from the text becomes a given, correct cell, and every zero becomes
		// an open cell.
		foreach (cCell c in m_cells) {
			if (c.m_number == 0) {
				c.m_isFixed = false;
				c.m_isCorrect = false;
			}
			else {
				c.m_isFixed = true;
				c.m_isCorrect = true;
			}
		}
	}
    
    
	void Update()
    {
        // The flag is a local true, so keys 1, 2 and Space are handled every frame: 1 and 2 choose
        // which pad m_phone uses, and Space shows the victory window.
        bool isDebugMode = true;
        if (isDebugMode)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                m_phone = m_phones[0];
                m_phones[1].SetActive(false);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                m_phone = m_phones[1];
                m_phones[0].SetActive(false);
            }
            else if (Input.GetKeyDown(KeyCode.Space))
            {
                victory();
            }
        }

		// When the static flag has been set, all cells' hints are redrawn once and the flag is
		// cleared.
		if (m_isNeedHideOrShowTips) {
			m_isNeedHideOrShowTips = false;
			foreach (cCell c in m_cells) {
				m_cellsView[c.m_x + "," + c.m_y].showHint();
			}
		}

		if (Input.GetMouseButtonDown (0)) {
			Ray ray = m_camera.ScreenPointToRay (Input.mousePosition);
			
			RaycastHit hit;
			if(Physics.Raycast(ray.origin,ray.direction, out hit)){
				
				cCellView cellView = hit.transform.GetComponent<cCellView>();
				
				if(cellView != null){
					if(cellView.cell.m_isFixed == false){
                        selectCell(cellView);
					}
				}
			}
		} else {
			if(Input.GetMouseButtonDown(1)){
				if(m_selectedCell != null){
                    deselectCell();
				}
			}
		}
    }

    private void selectCell(cCellView cellView){
        m_cellSelectFrame.SetActive(true);
        m_cellSelectFrame.transform.position = cellView.transform.position;


        m_cellsHighlight.SetActive(true);
        // The highlight is placed relative to the centre cell of the box: for x=7, y=2 the centre
        // is (7, 1), under key "7,1".
        cCellView centerCell = getCenterCellForThisField(cellView.cell.m_x, cellView.cell.m_y);

        // centeral cell
        m_cellsHighlight.transform.FindChild("Quad").position = centerCell.transform.position;

        // distance from centeral cell to selected
        Vector3 diff = centerCell.transform.position - cellView.transform.position;
        // Subtracting only one component of the difference puts HLine on the selected cell's row
        // and Vline on its column, each still centred on the box.
        m_cellsHighlight.transform.FindChild("HLine").position = m_cellsHighlight.transform.FindChild("Quad").position - new Vector3(0, diff.y, 0);
        m_cellsHighlight.transform.FindChild("Vline").position = m_cellsHighlight.transform.FindChild("Quad").position - new Vector3(diff.x, 0, 0);



        m_phone.SetActive(true);

        // The pad named "Phone2" sits over the selected cell in world space; any other pad is
        // placed at a fixed local offset of (105, -23) from the frame.
        if (m_phone.name == "Phone2")
        {
            m_phone.transform.position = m_cellSelectFrame.transform.position;
        }
        else {
			m_phone.transform.localPosition = m_cellSelectFrame.transform.localPosition + new Vector3(105f, -23f, 0f);
        }

        m_selectedCell = cellView;
    }

    private void deselectCell()
    {
        m_selectedCell = null;

        m_cellSelectFrame.SetActive(false);

        m_cellsHighlight.SetActive(false);

        m_phone.SetActive(false);
    }


    /// <summary>
    /// This method is private and not called in this class, so it is reached by message name with a
    /// string argument, as cButton sends. "-1" cancels, "0" clears the cell, and any other value is
    /// parsed as the digit to enter; the last two need a selected cell.
    /// </summary>
    private void onPhone2(string value)
    {
        if (value == "-1")
        {
            deselectCell();
        }
        else if (value == "0")
        {
            m_selectedCell.cell.m_number = 0;
            m_selectedCell.cell.m_isCorrect = false;
            deselectCell();
        }
        else {
            int num = int.Parse(value);
            cCell cell = m_selectedCell.cell;

            // A digit counts as correct when it was among the candidates computed with the cell
            // emptied, before it was entered.
            cell.m_number = 0;
            cell.calcPossibleNumbers(m_cells);
            cell.m_isCorrect = false;
            foreach (int n in cell.m_possibleNumbers)
            {
                if (num == n)
                {
                    cell.m_isCorrect = true;
                    break;
                }
            }

            cell.m_number = num;
        }

        // Every branch, cancel included, reaches this pass. Each cell's candidates and hint are
        // refreshed against the current digits, and victory needs every cell, givens included, to
        // be correct.
        bool isOk = true;
        foreach (cCell c in m_cells)
        {
            c.calcPossibleNumbers(m_cells);
			m_cellsView[c.m_x + "," + c.m_y].showHint();

            if (!c.m_isCorrect)
            {
                isOk = false;
            }
        }

        deselectCell();


        if (isOk)
        {
            victory();
        }
    }


    private void victory()
    {
        m_victoryWindow.SetActive(true);

        // Needs a "WinTimer" object with a cTimer; the clock is paused and its text is copied into
        // the window.
        GameObject.Find("WinTimer").GetComponent<cTimer>().m_isPaused = true;
		string time = GameObject.Find("WinTimer").GetComponent<cTimer>().getTimeString();
		m_victoryWindow.transform.FindChild ("Win").FindChild ("Time").FindChild ("Timer").GetComponent<UILabel> ().text = time;

        // The integer upper bound is exclusive, so one of the titles t_vin1 to t_vin3 is shown.
        int variantWin = Random.Range(1, 4);
		m_victoryWindow.transform.FindChild ("tittle").FindChild ("t_vin" + variantWin).gameObject.SetActive(true);

        foreach (AudioClip sound in m_victorySounds)
        {
            AudioSource.PlayClipAtPoint(sound, Vector3.zero);
        }
    }


    private void onRestart2()
    {
        Application.LoadLevel("Game");
    }
    private void onMainMenu2()
    {
        Application.LoadLevel("MainMenu");
    }
    private void onExitGame2()
    {
        Application.Quit();
    }





    private void sudokuGrid(List<cCell> cells){

        m_cellsView = new Dictionary<string, cCellView>();

        // Expects a two-level hierarchy, with groups under the container and cells under each
        // group; every cell is renamed to "x,y" from its original name.
        for (int i = 0; i < m_cellsContainer.childCount; i++)
        {
            Transform xTr = m_cellsContainer.GetChild(i);

            for (int j = 0; j < xTr.childCount; j++)
            {
                Transform tr = xTr.GetChild(j);

                string strName = convertCellName(tr.name);

                tr.name = strName;

                BoxCollider bCollider = tr.gameObject.AddComponent<BoxCollider>();
                bCollider.size = new Vector3(63f, 63f, 0.1f);


                cCellView cView = tr.gameObject.AddComponent<cCellView>();

                string[] values = tr.name.Split(',');
                int cx = int.Parse(values[0]);
                int cy = int.Parse(values[1]);

                cView.cell = m_cells[cx + cy * 9];

                // Dictionary.Add throws on a duplicate key, so two cells whose names convert to
                // the same coordinates stop the binding.
                m_cellsView.Add(tr.name, cView);
            }
        }
    }

    private cCellView getCenterCellForThisField(int x, int y)
    {
        int cx = x / 3 * 3 + 1;
        int cy = y / 3 * 3 + 1;

        return m_cellsView[cx + "," + cy];
    }







    /// <summary>
    /// Reads the first 81 characters in row-major order, each as one digit with 0 meaning empty; a
    /// shorter string or a non-digit character throws.
    /// </summary>
    private void createFromString(string numbers)
    {
        m_cells = new List<cCell>();
        for (int i = 0; i < 81; i++)
        {
            m_cells.Add(new cCell());
        }

        for (int y = 0; y < 9; y++)
        {
            for (int x = 0; x < 9; x++)
            {
                m_cells[x + y * 9].m_x = x;
                m_cells[x + y * 9].m_y = y;

                List<cCell> closeNumbers = new List<cCell>();
                cCell.getCellsInRaw(y, m_cells, closeNumbers);
                cCell.getCellsInColumn(x, m_cells, closeNumbers);
                cCell.getCellsInSquare(x, y, m_cells, closeNumbers);

                string digit = string.Empty + numbers[x + y * 9];
                m_cells[x + y * 9].m_number = int.Parse(digit);
            }
        }
    }
    
    
    
    
    
    /// <summary>
    /// Uses the same row-by-row random fill with cCell's static helpers; false means some cell ran
    /// out of candidates.
    /// </summary>
    bool generateSudoku() {
        
        m_cells = new List<cCell>();
        for (int i = 0; i < 81; i++) {
            m_cells.Add(new cCell ());
        }
        
        for (int y = 0; y < 9; y++) {
            for (int x = 0; x < 9; x++) {
                m_cells[x + y*9].m_x = x;
                m_cells[x + y*9].m_y = y;
                
                List<cCell> closeNumbers = new List<cCell> ();
                cCell.getCellsInRaw(y, m_cells, closeNumbers);
                cCell.getCellsInColumn(x, m_cells, closeNumbers);
                cCell.getCellsInSquare(x, y, m_cells, closeNumbers);
                
                List<int> values = cCell.getUniqueNumbersFor (closeNumbers);
                
                if (values.Count == 0) {
                    return false;
                }
                
                int index = Random.Range(0, values.Count);
                m_cells [x + y * 9].m_number = values [index];
                m_cells [x + y * 9].m_isFixed = true;
                m_cells [x + y * 9].m_isCorrect = true;
            }
        }
        
        return true;
    }


	/// <summary>
	/// Takes the second character of each '_'-separated part as a 1-based digit: the first gives a
	/// box number in row-major box order, and the second gives the position inside that box.
	/// Example: digits 5 and 8 give box 4 and slot 7, so the row is 3 + 7/3 = 5 and the column is 3
	/// + 7%3 = 4, returning "4,5".
	/// </summary>
	private string convertCellName(string original){
		string[] values = original.Split ('_');

		int x = int.Parse (string.Empty + values [0] [1]) - 1;
		int y = int.Parse (string.Empty + values [1] [1]) - 1;

		int cur_x = 0;
		int cur_y = 0;

		if (x == 0 || x == 1 || x == 2) {
			cur_y = y / 3;
		} else if (x == 3 || x == 4 || x == 5) {
			cur_y = 3 + y / 3;
		} else {
			cur_y = 6 + y / 3;
		}

		while(y>2){
			y-=3;
		}

		if (x == 0 || x == 3 || x == 6) {
			cur_x = 0 + y;
		} else if (x == 1 || x == 4 || x == 7) {
			cur_x = 3 + y;
		} else {
			cur_x = 6 + y;
		}

		return cur_x + "," + cur_y;
	}

}
