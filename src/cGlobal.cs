/*
 * Holds game-wide settings and choices as static fields, and handles both the settings file and
 * the continue-game save file. cIntro, cMainMenu and cGameManager2 each call init, which runs its
 * body only once per process: it loads data.xml, applies the volume and creates the analytics,
 * screenshot and music objects. The menu sets m_puzzleName and m_difficulty, and the game scene
 * reads them. Settings reach disk only through shutdown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO; 
using System.Xml;
using UnityEngine.Cloud.Analytics;

public class cGlobal
{
	public static bool m_isShowHints = false;
	private static string m_urlMacVersion = "http://www.publisher.example/stats/mac/lucky-sudoku.html";
	private static bool m_isMacVersion = false;
	public static bool m_isNeedOpenURLWhenExit = false;
	
	public static int m_backIndex = 1;
	public static float m_gameVolume = 1f;
	public static float m_musicVolume = 1f;
	
	/// <summary>
	/// Must name a child of the game window and a key of m_phoneShifts. ContinueGame is the marker
	/// that makes cGameManager2 read the save file instead of generating a puzzle.
	/// </summary>
	public static string m_puzzleName = "Cross";
	/// <summary>
	/// cGameManager2.initGame derives the cleared cells from this value. Difficulty 0 gives pfree
	/// 0.44, so a board of 81 cells has int(81*0.56)=45 cells emptied; difficulty 2 gives 0.30 and
	/// 56 cells.
	/// </summary>
	public static int m_difficulty = 0; //зависит от вероятности оставления ячеек пустыми.
										//выше сложность - няже вероятность. 0=easy.
	public static Dictionary<string, Vector3> m_phoneShifts;
	
	private static bool m_isInit = false;
	
	private static string m_saveGameFilename = "continue.txt";
	

	public static void init()
	{
		if (m_isInit)
			return;
		m_isInit = true;
		
		load();
		
		//настройки
		AudioListener.volume = m_gameVolume;
		
		//эта штуковина будет жить в каждой сцене, чтобы считать прошедшее с начала
		//сессии время; начало сессии - заход в Intro
		GameObject go = new GameObject();
		go.name = "Unity Analytics";
		go.AddComponent<UnityAnalyticsIntegration>();

		GameObject iGo = new GameObject();
		iGo.name = "Screenshot Maker";
		iGo.AddComponent<cScreenshotMaker>();
		
		// The music manager marks itself DontDestroyOnLoad, so this single instance keeps playing
		// across scene loads.
		GameObject musicManager = GameObject.Instantiate(Resources.Load("MusicManager") as GameObject) as GameObject;
		musicManager.name = "Music Manager";
		
		// Offset from the selected cell to where cGameManager2 places the number pad. A puzzle
		// name missing here makes that lookup throw KeyNotFoundException.
		m_phoneShifts = new Dictionary<string, Vector3>();
		m_phoneShifts["Classic"] = new Vector3(0.24f, -0.04f, 0f);
		m_phoneShifts["Samurai"] = new Vector3(0.2f, -0.04f, 0f);
		m_phoneShifts["Flower"] = new Vector3(0.2f, -0.04f, 0f);
		m_phoneShifts["Double"] = new Vector3(0.21f, -0.04f, 0f);
		m_phoneShifts["Tripple"] = new Vector3(0.2f, -0.04f, 0f);
		m_phoneShifts["Trio"] = new Vector3(0.21f, -0.04f, 0f);
		m_phoneShifts["Sohei"] = new Vector3(0.2f, -0.04f, 0f);
		m_phoneShifts["WindMill"] = new Vector3(0.2f, -0.04f, 0f);
		m_phoneShifts["Cross"] = new Vector3(0.2f, -0.04f, 0f);
	}
	
	public static void shutdown()
	{
		if (m_isMacVersion)
		{
			Application.OpenURL(m_urlMacVersion);
		}
		save();
	}
	
	private static void save()
	{
		string path = Application.persistentDataPath + "/data.xml";
		// Overwrites data.xml every time. Booleans are written as True or False, which bool.Parse
		// in load accepts.
		StreamWriter fistream = new StreamWriter(path);
		fistream.WriteLine("<?xml version='1.0' encoding='windows-1251' ?>");
		fistream.WriteLine("<data>");
		
		fistream.WriteLine("\t<volume>" + m_gameVolume + "</volume>");
		fistream.WriteLine("\t<music-volume>" + m_musicVolume + "</music-volume>");
		fistream.WriteLine("\t<background>" + m_backIndex + "</background>");
		fistream.WriteLine("\t<hints>" + m_isShowHints + "</hints>");
		
		fistream.WriteLine("</data>");
		fistream.Close();
		Debug.Log("save to " + path);
	}

	
	private static void load()
	{
		string path = Application.persistentDataPath + "/data.xml";
		StreamReader fistream = null;
		try {
			// If the file is missing or can't be opened, the defaults are restored and parsing is
			// skipped.
			fistream = new StreamReader(path);
		} catch {
			m_gameVolume = m_musicVolume = 1f;
			m_backIndex = 1;
			m_isShowHints = false;
			return;
		}
		
		string dataString = fistream.ReadToEnd();
		fistream.Close();
		

		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.LoadXml(dataString);
		
		XmlNodeList data= xmlDoc.GetElementsByTagName("data");
		// Only children of the first data element are read. Unknown tags are ignored, and a
		// missing tag leaves the current static value.
		for (int i = 0; i < data[0].ChildNodes.Count; i++)
		{
			XmlNode xn = data[0].ChildNodes[i];
			if (xn.Name == "volume")
			{
				m_gameVolume = float.Parse(xn.InnerText);
			}
			else if (xn.Name == "music-volume")
			{
				m_musicVolume = float.Parse(xn.InnerText);
			}
			else if (xn.Name == "background")
			{
				m_backIndex = Int32.Parse(xn.InnerText);
			}
			else if (xn.Name == "hints")
			{
				m_isShowHints = bool.Parse(xn.InnerText);
			}
		}
	}

	
	public static void saveGame(string gameName, int difficulty, float time, List<cCellView2> cells)
	{
		//запишем в файл сейв информауию, получаем номер цифры, созданой в каждой яйчейке; и
		// является ли ячейка фиксированно
		
		string path = Application.persistentDataPath + "/" + m_saveGameFilename;
		StreamWriter fistream = new StreamWriter(path);
		
		// First line: puzzle name, difficulty and timer seconds, which cGameManager2.Start splits
		// back in that order.
		fistream.WriteLine(gameName + "," + difficulty + "," + time);
		
		string cellNumbers = string.Empty;
		string cellIsFixed = string.Empty;
		
		// The next two lines hold each cell's number and fixed flag in m_cells order, so
		// continueGame pairs them by index. For example, a fixed 5 and an empty cell give 5,0 and
		// True,False.
		foreach ( cCellView2 cv in cells )
		{
			if (cellNumbers != string.Empty) cellNumbers += ",";
			if (cellIsFixed != string.Empty) cellIsFixed += ",";
			
			cellNumbers += string.Empty + cv.number;
			cellIsFixed += string.Empty + cv.isFixed;
		}
		
		fistream.WriteLine(cellNumbers);
		fistream.WriteLine(cellIsFixed);
		
		fistream.Close();
	}
	
	//возвращается строка цельным куском, необходимо этот кусок разделить на несколько,
	//чтобы получить отдельную информацию о каждой из строчек
	public static string[] loadGame()
	{
		string path = Application.persistentDataPath + "/" + m_saveGameFilename;
		StreamReader fistream = null;
		try {
			fistream = new StreamReader(path);
		} catch {
			return new string[] {string.Empty};
		}
		
		string saveData = fistream.ReadToEnd();
		fistream.Close();
		
		// Three WriteLine calls split on newline give four pieces, the last one empty. A missing
		// file gives one empty string instead.
		string[] saveDataSpplitted = saveData.Split(new char[] { '\n' });
			
		return saveDataSpplitted;
	}
	
	public static void clearSaveGameFile()
	{
		string path = Application.persistentDataPath + "/" + m_saveGameFilename;
		StreamWriter fostream = new StreamWriter(path);
		
		// The None marker makes isHaveGameToContinue report no game while the file still exists.
		fostream.WriteLine("None");
		
		fostream.Close();		
	}
	
	//проверяем есть ли сохраненная игра
	public static bool isHaveGameToContinue()
	{
		string path = Application.persistentDataPath + "/" + m_saveGameFilename;
		StreamReader fistream = null;
		try {
			fistream = new StreamReader(path);
		} catch {
			return false; //если вообще нет файла, то продолжать нечего
		}
		
		string saveData = fistream.ReadToEnd();
		fistream.Close();
		
		string[] saveDataSpplitted = saveData.Split(new char[] { '\n' });
		if (saveDataSpplitted[0] == string.Empty || saveDataSpplitted[0] == "None" 
			|| saveDataSpplitted.Length < 3)
		{
			return false; //значит игра не была создана, пустой файл
		}
		
		return true;
	}
}
