using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Cloud.Analytics;

/// <summary>
/// Drives one game scene: builds cells under the chosen board, reads its groups, then either
/// restores a saved game or generates a new puzzle. With no groups file it switches to the
/// group-editing mode instead.
/// </summary>
public class cGameManager2 : MonoBehaviour
{
	public Transform m_gameWindow;
	public GameObject m_phone;
	public GameObject m_victoryWindow;
	public GameObject m_exitWindow;
	public GameObject[] m_closeWhenOpenExitWindow;
	public GameObject m_exitButton;
	public AudioClip[] m_victorySounds;
	
	public List<cCellView2> m_cells;
	private List<cCellsGroup> m_groups;
	private cCellView2 m_selectedCell;
	private cGroupCreator m_groupCreator = null;
	
	private bool m_isGameDone = false;
		
	public static bool m_isNeedHideOrShowTips = false;
	
	#region Funcs
	
	void Start()
	{
		// init only runs once per process, so calling it here also covers starting straight from
		// this scene.
		cGlobal.init();//если не вызывать данный метод в данной сцене, то это вызовит
						//периодичные ошибки
		
		GameObject.Find("Back1").GetComponent<UISprite>().spriteName = "Back" + cGlobal.m_backIndex;
		// Resets the shared blur counter so a count left by the previous scene does not carry
		// over.
		cButtonExtended.m_numTimesBlurActivated = 0;
		m_exitWindow.SetActive(false);
		
		m_groups = new List<cCellsGroup>();
		
		//continueGame
		bool loadGame = false;
		string loadedCellsNumbers = string.Empty;
		string loadedCellsFixed = string.Empty;
		
		// "ContinueGame" is a marker set by the main menu, not a board name; it is replaced by the
		// name read from the save.
		if (cGlobal.m_puzzleName == "ContinueGame")
		{
			if ( cGlobal.isHaveGameToContinue() == true )
			{
				string[] loadData = cGlobal.loadGame();
				
				//первая строка данных - это название файла с головоломкой, сложность и время
				//данное время запишем к секундомеру
				
				cGlobal.m_puzzleName = loadData[0].Split(new char[] {','})[0];
				// The first save line is "name,difficulty,time", for example "Classic,2,135.5"; a
				// malformed line throws here.
				cGlobal.m_difficulty = Int32.Parse(loadData[0].Split(new char[] {','})[1]);
				GameObject.Find("WinTimer").GetComponent<cTimer>().setTime(
					Single.Parse(loadData[0].Split(new char[] {','})[2]));
				
				//теперь вторая и третья строчки - это цифры и фиксированные клетки 
				loadedCellsNumbers = loadData[1];
				// Lines two and three hold one comma-separated value per cell, in the same order
				// m_cells is built below.
				loadedCellsFixed = loadData[2];
				
				loadGame = true;
			}	
		}
		
		// The board object must be a child of m_gameWindow named exactly like the puzzle, or this
		// throws.
		GameObject go = m_gameWindow.FindChild(cGlobal.m_puzzleName).gameObject;
		
		go.SetActive(true);
		GameObject cellPrefab = Resources.Load("Cell") as GameObject;
		m_cells = new List<cCellView2>();
		// Cell order is child, then "Cells", then row, then cell; the save file and the groups
		// file both rely on this exact order staying stable.
		for (int i = 0; i < go.transform.childCount; i++)
		{
			Transform child = go.transform.GetChild(i);
			Transform cells = child.FindChild("Cells");
			for (int j = 0; j < cells.childCount; j++)
			{
				Transform l = cells.GetChild(j);
				// This group is filled but never added to m_groups; the real groups come from the
				// groups file.
				cCellsGroup cellsGroup = new cCellsGroup();
				for (int k = 0; k < l.childCount; k++)
				{
					Transform c = l.GetChild(k);
					GameObject cellGo = Instantiate(cellPrefab) as GameObject;
					cellGo.transform.parent = c;
					cellGo.transform.localPosition = Vector3.zero;
					cellGo.transform.localScale = Vector3.one;
					// The cell index is used as both the name and the button value, so onCell can
					// look it up in m_cells.
					cellGo.name = string.Empty + m_cells.Count;
					cButton cb = cellGo.AddComponent<cButton>();
					cb.m_functionName = "onCell";
					cb.m_value = string.Empty + m_cells.Count;
					cb.m_target = gameObject;
					cCellView2 cellView = cellGo.AddComponent<cCellView2>();
					cellView.setNumber(0); //это будет сбрасываться в initGame() точно после начальной генерации пазла
					m_cells.Add(cellView);
					cellsGroup.m_cells.Add(cellView);
				}
			}
		}
		
		TextAsset groupsAsset = Resources.Load("groups/" + cGlobal.m_puzzleName + "_groups") as TextAsset;
		if (groupsAsset != null)
		{
			m_groupCreator = null;
			cQuad quad = new cQuad();
			List<cQuad> quads = new List<cQuad>();
			// The groups file is read in blocks of ten non-empty lines: one quad name followed by
			// nine rows.
			string[] sLines = groupsAsset.text.Split(new char[] { '\n' });
			int lineCount = 0;
			foreach (string l in sLines)
			{
				if (l == string.Empty)
				{
					continue;
				}
				if (lineCount == 0)
				{
					quad = new cQuad();
					quad.name = l;
				}
				else if (lineCount >= 1 && lineCount <= 9)
				{
					quad.addRow(l, lineCount - 1);
				}
				lineCount++;
				// After the tenth line of a block the quad creates its groups, so a trailing
				// partial block is ignored.
				if (lineCount == 10)
				{
					lineCount = 0;
					quad.createGroups(m_groups, m_cells);
					quads.Add(quad);
				}
			}
			
			
			if (loadGame == true)
			{
				continueGame(loadedCellsNumbers, loadedCellsFixed);
			}
			else
			{
				initGame(quads);
			}
		}
		else
		{
			// With no groups file, cell clicks feed the group creator and Update skips normal
			// play.
			m_groupCreator = new cGroupCreator();
		}
		
		//заставим пустать файл сохранения
		cGlobal.clearSaveGameFile();
	}
	
	void Update()
	{
		// In group-editing mode none of the gameplay input below is processed.
		if (m_groupCreator != null)
		{
			m_groupCreator.update();
			return;
		}
		
		if (m_isGameDone == false && m_exitWindow.activeInHierarchy == false 
			&& Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape first closes the number pad if it is open; otherwise it acts like the menu
			// button.
			if (m_phone.activeInHierarchy == true)
			{
				unselectCell();
			}
			else
			{
				m_exitButton.GetComponent<cButtonExtended>().OnClick();
			}
		}
		
		// Holding Space and J and then pressing W wins the game at once.
		if (Input.GetKey(KeyCode.Space) && 
		    Input.GetKey(KeyCode.J) && 
		    Input.GetKeyDown(KeyCode.W) && 
		   !m_isGameDone)
		{
			victory();
		}
		
		//если нужно продемонстрировать, для каждой ячейки нужно опять
		//подсчитавать оставшиеся возможные числа решения, чтобы сделать
		//локальный автопомощник, то делается это здесь
		if (m_isNeedHideOrShowTips == true)
		{
			m_isNeedHideOrShowTips = false;
			foreach (cCellView2 cv in m_cells)
			{
				cv.showHint();
			}
		}
	}
	
	private void selectCell(cCellView2 cv)
	{
		unselectCell ();
		highLightCellGroups (cv);
		m_phone.SetActive (true);
		// Every puzzle name reaching this point needs an entry in m_phoneShifts, or the lookup
		// throws.
		m_phone.transform.position = cv.transform.position + cGlobal.m_phoneShifts[cGlobal.m_puzzleName];
		m_selectedCell = cv;
	}
	
	private void unselectCell()
	{
		if (m_selectedCell == null )
		{
			return;
		}
		turnOffHighlights ();
		m_phone.SetActive (false);
		m_selectedCell = null;
	}
	
	private void victory()
	{
		m_victoryWindow.SetActive(true);
		GameObject.Find("WinTimer").GetComponent<cTimer>().m_isPaused = true;
		//надпись с таймером
		string timeString = GameObject.Find("WinTimer").GetComponent<cTimer>().getTimeString();
		m_victoryWindow.transform.FindChild("Win").FindChild("Time").FindChild("Timer").GetComponent<UILabel>().text = timeString;
		//и надпись "верно"
		int randomWord = UnityEngine.Random.Range(1, 4);
		m_victoryWindow.transform.FindChild("tittle").FindChild("t_vin" + randomWord).gameObject.SetActive(true);
		//играем звук
		foreach (AudioClip ac in m_victorySounds)
		{
			AudioSource.PlayClipAtPoint(ac, Vector3.zero);
		}
		
		// Once set, Escape, the win keys and saveGame all do nothing.
		m_isGameDone = true;
	}
	#endregion
	
	#region Callbacks
	
	private void onCell(string value)
	{
		int n = Int32.Parse(value);
		cCellView2 cv = m_cells[n];
		if (m_groupCreator != null)
		{
			m_groupCreator.addCellToCurrentGroup(cv);
			return;
		}
		selectCell(cv);
	}
	
	private void onPhone(string value)
	{
		if (value == "-1")
		{
			unselectCell();
			return;
		}
		// The pad sends "-1" for close; any other value is the digit to place.
		m_selectedCell.number = Int32.Parse(value);
		
		// The puzzle counts as solved only when every cell is non-empty and conflicts with
		// nothing, because empty cells leave isFree false.
		bool puzzleSolved = true; //если все клетки сейчас имеют цифры, которые не нарушают
								  //ни что, то загадка решена
		foreach (cCellView2 cv in m_cells)
		{
			//посмотрим каких цифр легально не хватает каждой ячейке
			int num = cv.number;
			// Each cell is cleared before its groups are scanned so its own digit is not counted
			// against itself, and setNumber puts it back.
			cv.number = 0; //обязательно ее отменим, иначе она будет нарушать итог
			bool[] possibleNumbers = getPossibleNumbersBools(cv);
			
			bool isFree = false; //если цифра была 0, то ячейка пустая, и выделять ее не нужно
			if (num > 0)
			{
				isFree = possibleNumbers[num - 1];
			}
			
			cv.setNumber(num, isFree);
			
			if (isFree == false)
			{
				puzzleSolved = false;
			}
			
			//посчитаем и вернем количество оставшихся возможных цифр
			cv.m_possibleNumbers = getPossibleNumbers(cv);
			cv.showHint();
		}
		
		if (puzzleSolved == true)
		{
			victory();
		}
		
		unselectCell();
	}
	#endregion
	private void continueGame(string loadedCellsNumbers, string loadedCellsFixed)
	{
		string[] numbersSplitted = loadedCellsNumbers.Split(new char[] {','});
		string[] fixedSplitted = loadedCellsFixed.Split(new char[] {','});
		
		for (int i = 0; i < m_cells.Count; i++)
		{
			m_cells[i].number = Int32.Parse(numbersSplitted[i]);
		}
		
		//нам за один раз не удастся проставить числа в ячейки, ведь свободность
		//ячейки определяет продолжительность правил, и, если испльзовать
		//цикл только что использованный, то это слымется запасать 
		foreach ( cCellView2 cv in m_cells ) 
		{
			int num = cv.number;
			cv.number = 0; //обязательно ее отменим, иначе она будет нарушать итог
			bool[] possibleNumbers = getPossibleNumbersBools(cv);
			
			bool isFree = false; //если цифра была 0, то ячейка пустая, и выделять ее не нужно
			if (num > 0)
			{
				isFree = possibleNumbers[num - 1];
			}
			cv.setNumber(num, isFree);
		}
		
		//теперь проставим фиксированность ячейкам, а также подскажем
		for (int i = 0; i < m_cells.Count; i++)
		{
			// Fixed flags and hints are applied last, after every number is in place.
			m_cells[i].fixCell(Boolean.Parse(fixedSplitted[i]));
			m_cells[i].m_possibleNumbers = getPossibleNumbers(m_cells[i]);
			m_cells[i].showHint();
		}
		
		Debug.Log("Continue game " + cGlobal.m_puzzleName + 
			" Difficulty: " + cGlobal.m_difficulty);
	}
	
	#region Game Creation
	
	private void initGame(List<cQuad> quads)
	{
		int nTries = 0;
		// The loop stops after the first retry, and generatePuzzle always returns true anyway.
		while (generatePuzzle(quads) == false)
		{
			nTries++;
			if (nTries > 0)
			{
				break;
			}
		}
		
		Debug.Log(nTries + " tries!");
		// Difficulty 0 gives pfree 0.44, so 56% of cells are cleared; difficulty 2 gives 0.30, so
		// 70% are cleared.
		float pfree = 0.44f - 7f*cGlobal.m_difficulty / 100f;
		
		int nFree = (int)(m_cells.Count * (1f - pfree));
		Debug.Log("Difficulty: " + cGlobal.m_difficulty + "; Free " + pfree * 100f + "% or " + nFree +  " cells");
		while (nFree > 0)
		{
			int index = UnityEngine.Random.Range(0, m_cells.Count);
			// This redraws until it finds a filled cell, so nFree must not exceed the number of
			// filled cells or it never ends.
			while (m_cells[index].number == 0)
			{
				index = UnityEngine.Random.Range(0, m_cells.Count);
			}
			
			//еще раз напомню, методы сбрасывает только 1 ячейкуб которую вы передаете,
			//чтобы не трогая остальные таким образом случайно освободить одну ячейку
			
			m_cells[index].setNumber(0);
			m_cells[index].fixCell(false);
			nFree--;
		}
		
		//пересчитаем все доступные цифры для каждой ячейку
		foreach (cCellView2 _cv in m_cells )
		{
			if (_cv.number != 0)
			{
				// Only cells still holding a digit after clearing become fixed givens.
				_cv.fixCell(true); //тут при начальной генерации мы фиксируем.
			}
			_cv.m_possibleNumbers = getPossibleNumbers(_cv);
			_cv.showHint();
		}
	}
	
	/// <summary>
	/// Fills every cell through the generator, then marks conflicts the same way onPhone does.
	/// </summary>
	private bool generatePuzzle(List<cQuad> quads)
	{
		new cPuzzleGenerator().generatePuzzle(this, cGlobal.m_puzzleName, quads);
		
		//крайне важно в конце данной функции сбросить нумерацию всех ячеек, затем
		//шаг за шагом проставлять узнанные числа по одному. То есть стандартный скрабл
		
		foreach (cCellView2 cv in m_cells)
		{
			//посмотрим каких цифр легально не хватает каждой ячейке
			int num = cv.number;
			cv.number = 0; //обязательно ее отменим, иначе она будет нарушать итог
			bool[] possibleNumbers = getPossibleNumbersBools(cv);
			
			bool isFree = false; //если цифра была 0, то ячейка пустая, и выделять ее не нужно
			if (num > 0)
			{
				isFree = possibleNumbers[num - 1];
			}
			
			cv.setNumber(num, isFree);
		}
		
		
		return true;
	}
	
	
	#endregion
	
	/// <summary>
	/// The rows shift by 3, 3, 1 and so on, so every row, column and 3x3 box holds 1 to 9.
	/// </summary>
	public int[] getStandartSudoku()//задаем классическое судоку
	{
		int[] x =
		{1,2,3,4,5,6,7,8,9,
		 4,5,6,7,8,9,1,2,3,
		 7,8,9,1,2,3,4,5,6,

		 2,3,4,5,6,7,8,9,1,
		 5,6,7,8,9,1,2,3,4,
		 8,9,1,2,3,4,5,6,7,

		 3,4,5,6,7,8,9,1,2,
		 6,7,8,9,1,2,3,4,5,
		 9,1,2,3,4,5,6,7,8
		};
		
		return x;
	}

	/// <summary>
	/// Index i stands for digit i+1. A cell in no group gets all true, and the cell's own digit
	/// also counts, so callers clear it first.
	/// </summary>
	public bool[] getPossibleNumbersBools(cCellView2 cv)
	{
		bool[] possibleNumbers = new bool[] {true, true, true, true, true, 
			true, true, true, true};
		
		//узнаем лежит ли этот элемент в первом-втором-третьем квадрате
		//узнаем к какой из колонок и строк он принадлежит
		
		List<cCellsGroup> groups = getCellGroups(cv);
		foreach (cCellsGroup cg in groups)
		{
			foreach (cCellView2 c in cg.m_cells)
			{
				int n = c.number;
				if (n != 0)
				{
					// Digits must be in the range 1 to 9 or this index goes out of range.
					possibleNumbers[n - 1] = false;
				}
			}
		}
		
		return possibleNumbers;
	}
	
	public List<int> getPossibleNumbers(cCellView2 cv)
	{
		bool[] possibleNumbers = getPossibleNumbersBools(cv);
		List<int> retVal = new List<int>();
		for (int i = 0; i < possibleNumbers.Length; i++)
		{
			if (possibleNumbers[i] == true)
			{
				retVal.Add(i + 1);
			}
		}
		return retVal;
	}
	
	private void turnOffHighlights()
	{
		foreach (cCellView2 cv in m_cells)
		{
			cv.highlight(false);
		}
	}
	
	private void highLightCellGroups(cCellView2 cv)
	{
		List<cCellsGroup> groups = getCellGroups(cv);
		foreach (cCellsGroup cg in groups)
		{
			foreach (cCellView2 c in cg.m_cells)
			{
				c.highlight(true);
			}
		}
	}
	
	private List<cCellsGroup> getCellGroups(cCellView2 cell)
	{
		List<cCellsGroup> retVal = new List<cCellsGroup>();
		// A cell can belong to several groups, for example a row, a column and a box, on
		// overlapping boards.
		foreach (cCellsGroup cg in m_groups)
		{
			foreach (cCellView2 cv in cg.m_cells)
			{
				if (cv == cell)
				{
					retVal.Add(cg);
					break;
				}
			}
		}
		return retVal;
	}

#region MENU BUTTON

	/// <summary>
	/// Restart does not save, and the save was already emptied when the game started, so the
	/// current progress is dropped.
	/// </summary>
	private void onRestart()
	{
		analyticSendTime();
		Application.LoadLevel("Game");
	}
	
	private void onMainMenu()
	{
		analyticSendTime();
		saveGame();
		Application.LoadLevel("MainMenu");
	}
	
	private void onExitYes()
	{
		analyticSendTime();
		
		saveGame();	
		
		cGlobal.shutdown();
		// Killing the process skips normal Unity shutdown, so all saving has to finish before this
		// line.
		System.Diagnostics.Process.GetCurrentProcess().Kill(); //чистый выход
		//для непонятья - Mac версия ведет на сайт выхода
	}
	
	private void onExitNo()
	{
		//эмулируем нажатие кнопки "меню" - откроем ее обратно
		m_exitButton.GetComponent<cButtonExtended>().OnClick();
		
		//закроет экранчик "закрыть игру"
		m_exitWindow.SetActive(false);
	}
	
	private void onExitGame()
	{
		m_exitWindow.SetActive(true);
	}

	private void saveGame()
	{
		// A finished game is not saved, so Continue stays hidden after a win.
		if (m_isGameDone == false)
		{
			//запишем в файл сейв информауию, получаем номер цифры, созданой в каждой яйчейке; и
			// является ли ячейка фиксированно
			cGlobal.saveGame(cGlobal.m_puzzleName, cGlobal.m_difficulty, 
				GameObject.Find("WinTimer").GetComponent<cTimer>().getTime(), m_cells);
		}
	}
	
	private void analyticSendTime()
	{
		Dictionary<string, object> ev = new Dictionary<string, object>();
		ev["time_in_seconds"] = (int)GameObject.Find("WinTimer").GetComponent<cTimer>().getTime();
		// The event name is the puzzle name, so each board type shows up as its own analytics
		// event.
		string eventName = cGlobal.m_puzzleName;
		Debug.Log("Event: " + eventName + " Param: " + ev["time_in_seconds"]);
		
		UnityAnalytics.CustomEvent(eventName, ev);
	}
#endregion
}
