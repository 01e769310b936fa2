/*
 * Runs a self-contained Sudoku round. Start generates a random grid, blanks cells at random and
 * instantiates one "Cell" prefab per cell under m_gameField. Each frame, Update raycasts from the
 * mouse, lists the candidate digits of a hovered non-given cell in m_tipText, and lets keys 0 to 9
 * write into that cell. Entries are judged only against the digits around the cell, because the
 * generated digits are overwritten when cells are blanked. The victory window opens once every
 * cell is marked correct.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


//**************************************************************
// OnGameDone -> ReloadLevel
//**************************************************************

public class cGame : MonoBehaviour
{
	public GameObject m_gameField;
	public GameObject m_windowVictory;
	public Text m_tipText;

	private List<cCell> m_cells;



	void Start()
    {
		// Retries whole-grid generation. After 10001 failures it stops, and m_cells keeps the last
		// failed attempt, whose unfilled cells are 0 and not given.
		int fail = 0;
		while (generateSudoku () == false) {
			fail++;
			if(fail > 10000){
				break;
			}
		}

		Debug.Log (fail+" tries!");

		// Blanks fixed cells at random until 33 remain, i.e. 48 empties on a full grid; picks of
		// already blank cells are retried.
		int needEmptyValue = m_cells.FindAll(c => c.m_isFixed).Count;
		while (needEmptyValue > 33) {

			int index = Random.Range (0, m_cells.Count);
			if(m_cells[index].m_isFixed == false){
				continue;
			}

			m_cells[index].m_number = 0;
			m_cells[index].m_isFixed = false;
			m_cells[index].m_isCorrect = false;

			needEmptyValue--;
		}

		sudokuGrid (m_cells);
    }

	
	void Update () {
		// The tip is cleared every frame and rebuilt only while the pointer is over a non-given
		// cell, so it vanishes when the pointer leaves.
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);

		m_tipText.text = string.Empty;

		RaycastHit hit;
		if(Physics.Raycast(ray.origin,ray.direction, out hit)){
			
			cCellView cellView = hit.transform.GetComponent<cCellView>();
			
			if(cellView != null){
				if(cellView.cell.m_isFixed == false){
					
					List<cCell> closeNumbers = new List<cCell> ();
					getCellsInRaw (cellView.cell.m_y, m_cells, closeNumbers);
					getCellsInColumn (cellView.cell.m_x, m_cells, closeNumbers);
					getCellsInSquare (cellView.cell.m_x, cellView.cell.m_y, m_cells, closeNumbers);
					
					// The hovered cell's own digit is still in place here, so a filled cell's own
					// digit is left out of its tip.
					List<int> numbers = getUniqueNumbersFor (closeNumbers);
					
					
					m_tipText.text = "Tip:";
					
					foreach(int num in numbers){
						m_tipText.text += " " + num;
					}
				}
			}
		}




		// Only the first matching key in a frame is handled; 0 clears the hovered cell.
		if (Input.GetKeyDown (KeyCode.Alpha1)) {
			tmpCheckClickAndSetNumber(1);
		}else if (Input.GetKeyDown (KeyCode.Alpha2)) {
			tmpCheckClickAndSetNumber(2);
		}else if (Input.GetKeyDown (KeyCode.Alpha3)) {
			tmpCheckClickAndSetNumber(3);
		}else if (Input.GetKeyDown (KeyCode.Alpha4)) {
			tmpCheckClickAndSetNumber(4);
		}else if (Input.GetKeyDown (KeyCode.Alpha5)) {
			tmpCheckClickAndSetNumber(5);
		}else if (Input.GetKeyDown (KeyCode.Alpha6)) {
			tmpCheckClickAndSetNumber(6);
		}else if (Input.GetKeyDown (KeyCode.Alpha7)) {
			tmpCheckClickAndSetNumber(7);
		}else if (Input.GetKeyDown (KeyCode.Alpha8)) {
			tmpCheckClickAndSetNumber(8);
		}else if (Input.GetKeyDown (KeyCode.Alpha9)) {
			tmpCheckClickAndSetNumber(9);
		}else if (Input.GetKeyDown (KeyCode.Alpha0)) {
			tmpCheckClickAndSetNumber(0);
		}
	}
	
	
	
	
	private void tmpCheckClickAndSetNumber(int number) {
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		
		RaycastHit hit;
		if(Physics.Raycast(ray.origin,ray.direction, out hit)){
			
			cCellView cellView = hit.transform.GetComponent<cCellView>();
			
			if(cellView != null){
				setNumberToCell(cellView.cell, number);
			}
		}
	}
	
	private void setNumberToCell(cCell cell, int number)
	{
		if (cell.m_isFixed)
		{
			return;
		}

		// Clearing with 0 leaves the cell empty and incorrect; a digit counts as correct only when
		// it is among the cell's candidates.
		cell.m_isCorrect = false;
		
		if (number > 0)
		{
			string s = "cell (" + cell.m_x + ", " + cell.m_y + ") ";
			
			List<cCell> closeNumbers = new List<cCell> ();
			getCellsInRaw(cell.m_y, m_cells, closeNumbers);
			getCellsInColumn (cell.m_x, m_cells, closeNumbers);
			getCellsInSquare (cell.m_x, cell.m_y, m_cells, closeNumbers);
			
			// Candidates are computed with the cell emptied, before the new number is stored, so
			// the cell's old value does not exclude itself.
			cell.m_number = 0;
			List<int> numbersPossible = getUniqueNumbersFor(closeNumbers);
			
			s += "\nPossible numbers:";
			foreach (int num in numbersPossible)
			{
				s += " " + num;
				if (num == number)
				{
					cell.m_isCorrect = true;
				}
			}
			
			s = s + "\nSetup " + number + "; isCorrect = " + cell.m_isCorrect;
			Debug.Log(s);
			
			if (cell.m_isCorrect)
			{
				// The win check runs before the digit is stored, but the cell's flag is already
				// set, so the new entry counts. Given cells start correct, so only the filled
				// blanks decide the result.
				bool isGameOver = true;
				for (int i = 0; i < m_cells.Count;i++)
				{
					if (m_cells[i].m_isCorrect == false)
					{
						isGameOver = false;
						break;
					}
				}
				
				if (isGameOver)
				{
					m_windowVictory.SetActive(true);
				}
			}
		}
		
		cell.m_number = number;
	}
	
	/// <summary>
	/// Fills the grid row by row, giving each cell a random digit not yet used in its row, column
	/// or box. There is no backtracking: when a cell has no candidate, the attempt returns false
	/// and the caller starts again from a fresh list. Every filled cell is marked given and
	/// correct.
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
				getCellsInRaw (y, m_cells, closeNumbers);
				getCellsInColumn (x, m_cells, closeNumbers);
				getCellsInSquare (x, y, m_cells, closeNumbers);
				
				List<int> values = getUniqueNumbersFor (closeNumbers);
				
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
	/// These helpers append cells by row-major index x + y*9 into the caller's list; row, column
	/// and box overlap, so some cells appear more than once.
	/// </summary>
	private void getCellsInRaw(int y, List<cCell> all, List<cCell>cells){
		for (int x = 0; x < 9; x++)
		{
			cells.Add(all[x + y*9]);
		}
	}

	private void getCellsInColumn(int x, List<cCell> all, List<cCell>cells){
		for (int y = 0; y < 9; y++)
		{
			cells.Add(all[x + y*9]);
		}
	}

	private void getCellsInSquare(int x, int y, List<cCell> all, List<cCell>cells){
		int xStart = x / 3 * 3;
		int yStart = y / 3 * 3;
		for (int i = yStart; i < yStart + 3; i++)
		{
			for (int j = xStart; j < xStart + 3; j++)
			{
				int xx = j;
				int yy = i;
				cells.Add(all[xx + yy*9]);
			}
		}
	}

	/// <summary>
	/// Returns, in ascending order, the digits 1 to 9 held by none of the listed cells; an empty
	/// list yields all nine.
	/// </summary>
	private List<int> getUniqueNumbersFor(List<cCell> cells){
		List<int> values = new List<int>();
		

		for (int number = 1; number <= 9; number++)
		{
			if (isNumberNotAtList (number, cells))
			{
				values.Add(number);
			}
		}
		
		return values;
	}
	
	
	
	private bool isNumberNotAtList(int number, List<cCell> cells){
		foreach (cCell c in cells)
		{
			if (number == c.m_number)
			{
				return false;
			}
		}

		return true;
	}



	public void onGameDone(){
		Debug.Log ("GGGG");

		Application.LoadLevel(Application.loadedLevelName);
	}


	
	/// <summary>
	/// Lays out rows downward and columns rightward in steps of 0.65 * 1.5 = 0.975 units, adding
	/// 0.04875 after every third cell to separate the boxes. Column 3 therefore sits at 0.35 + 3 *
	/// 0.975 + 0.04875 = 3.32375.
	/// </summary>
	private void sudokuGrid(List<cCell> cells){
		float x = 0.35f;
		float y = 0f;
		
		float xStart = x;
		float yStart = y;
		
		float offset = 0.65f;
		
		float scale = 1.5f;
		
		int tmpSegX = 0;
		int tmpSegY = 0;
		for (int i = 0; i < 9; i++) {
			for (int j = 0; j < 9; j++) {
				
				// The "Cell" prefab needs the children that the cCellView setter and drawing look
				// up: "Filled", "Wrong", "Label_Num" and "Label_Hint".
				GameObject cell = Instantiate(Resources.Load("Cell")) as GameObject;
				SpriteRenderer sr = cell.AddComponent<SpriteRenderer>();
				
				BoxCollider bCollider = cell.AddComponent<BoxCollider>();
				bCollider.size = new Vector3(0.6f, 0.6f, 0.2f);
				
				cell.transform.SetParent(m_gameField.transform);
				cell.transform.localPosition = new Vector3(xStart,yStart,0f);
				cell.transform.localScale = new Vector3(scale, scale, scale);
				
				
				GameObject number = new GameObject();
				sr =number.AddComponent<SpriteRenderer>();
				sr.sortingOrder = 1;
				number.transform.SetParent(cell.transform);
				number.transform.localPosition = new Vector3(0f,0f,0f);
				number.transform.localScale = new Vector3(0.6f,0.6f,0.6f);
				number.name = "number";
				
				cCellView cellView = cell.AddComponent<cCellView>();
				// cells[j + 9*i] matches the generator's x + y*9 indexing, so j is the column and
				// i the row.
				cellView.cell = cells[j + 9*i];
				
				cell.name = "cell_"+cells[j + 9*i].m_x + "_" + cells[j + 9*i].m_y;
				
				xStart += offset * scale;
				tmpSegX++;
				if (tmpSegX == 3) {
					xStart += offset * scale * 0.05f;
					tmpSegX = 0;
				}
				
			}
			xStart = x;
			yStart -= offset * scale;
			tmpSegY++;
			if (tmpSegY == 3) {
				tmpSegY = 0;
				yStart -= offset * scale * 0.05f;
			}
		}
	}

}
