/*
 * Main menu that sets cGlobal.m_difficulty and m_puzzleName from button values, then loads the
 * Game scene, which reads them.
 */
using UnityEngine;
using System;
using System.Diagnostics; // для получения информации о процессе

public class cMainMenu : MonoBehaviour 
{
	public GameObject m_mainMenuWindow;
	public GameObject m_modesWindow;
	public GameObject m_exitWindow;
	
	void Start()
	{
		cGlobal.init();
		GameObject.Find("Back1").GetComponent<UISprite>().spriteName 
			= "Back" + cGlobal.m_backIndex;
		cButtonExtended.m_numTimesBlurActivated = 0;
		
		m_mainMenuWindow.SetActive(true);
		m_modesWindow.SetActive(false);
		m_exitWindow.SetActive(false);
		
		//показать кнопку продолжить
		m_mainMenuWindow.transform.FindChild("Top").FindChild("Butt_ContinueGame").
			gameObject.SetActive(cGlobal.isHaveGameToContinue());
	}
	
	private void onStartGame(string value)
	{
		// The ContinueGame name tells cGameManager2.Start to restore the save file instead of
		// generating a puzzle.
		if (value == "continue")
		{
			cGlobal.m_puzzleName = "ContinueGame";
			Application.LoadLevel("Game");
			return; //начинаем игру, это признак - пустое название файла
		}
		
		// Any other value must be an integer difficulty; the puzzle name is chosen afterwards in
		// the modes window.
		cGlobal.m_difficulty = Int32.Parse(value);
		
		m_mainMenuWindow.SetActive(false);
		m_modesWindow.SetActive(true);
	}
	
	private void onMode(string value)
	{
		cGlobal.m_puzzleName = value;
		Application.LoadLevel("Game");
	}
	
	private void onBackToMainMenu()
	{
		m_mainMenuWindow.SetActive(true);
		m_modesWindow.SetActive(false);
	}
		
	public void onExit()
	{
		m_exitWindow.SetActive(true);
	}
	
	private void onExitYes()
	{
		// shutdown saves the settings first, since nothing runs after Kill.
		cGlobal.shutdown();	
		
		System.Diagnostics.Process.GetCurrentProcess().Kill(); //чистый выход
	}
	
	private void onExitNo()
	{
		m_exitWindow.SetActive(false);
	}
}
