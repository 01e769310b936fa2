/*
 * Options panel that copies cGlobal settings into its widgets on Start and writes widget changes
 * back to cGlobal. Changes are persisted only when cGlobal.shutdown runs.
 */
using UnityEngine;
using System;

public class cOptions : MonoBehaviour
{
	private cResolutionManager m_resManager = null;
	/// <summary>
	/// Each flag makes the first callback from its slider skip writing to cGlobal.
	/// </summary>
	private bool m_gameVolumeDontReact = true;
	private bool m_musicVolumeDontReact = true;
	
	void Start()
	{
		transform.FindChild("Theme").FindChild("Background").GetComponent<UISprite>().spriteName = 
			"Back" + cGlobal.m_backIndex;
		transform.FindChild("GameHints").FindChild("Checkbox").GetComponent<UICheckbox>().isChecked
			= cGlobal.m_isShowHints;
		transform.FindChild("Game Volume").FindChild("Slider").GetComponent<UISlider>().sliderValue = 
			cGlobal.m_gameVolume;
		transform.FindChild("Music Volume").FindChild("Slider").GetComponent<UISlider>().sliderValue = 
			cGlobal.m_musicVolume;
		
		m_resManager = new cResolutionManager(
			Screen.width, 
			Screen.height, 
			Screen.resolutions);
			
		transform.FindChild("Resolution").FindChild("Resolution").GetComponent<UILabel>().text =
			m_resManager.getCurrentAsString();
		
		transform.FindChild("FullScreen").FindChild("Checkbox").GetComponent<UICheckbox>().isChecked =
			Screen.fullScreen;
	}
	
	private void onChangeBack(string value)
	{
		int n = Int32.Parse(value);
		// Steps by the button value and clamps to 1..7. For example, index 7 with value 1 gives 8,
		// which is clamped to 7.
		cGlobal.m_backIndex += n;
		if (cGlobal.m_backIndex < 1)
		{
			cGlobal.m_backIndex = 1;
		}
		else if (cGlobal.m_backIndex > 7)
		{
			cGlobal.m_backIndex = 7;
		}
		
		transform.FindChild("Theme").FindChild("Background").GetComponent<UISprite>().spriteName = 
			"Back" + cGlobal.m_backIndex;
		
		// Also swaps the scene background, so the change shows at once.
		GameObject.Find("Back1").GetComponent<UISprite>().spriteName = 
			"Back" + cGlobal.m_backIndex;
	}
	
	private void onShowHints()
	{
		// Raising the static flags below makes cGameManager2's next Update call showHint on every
		// cell.
		cGlobal.m_isShowHints = transform.FindChild("GameHints").FindChild("Checkbox").GetComponent<UICheckbox>().isChecked;
		
		//закроем~откроем подсказки в игре
		cGameManager2.m_isNeedHideOrShowTips = true;
		cGameManager.m_isNeedHideOrShowTips = true;
	}
	
	private void onMusicVolume()
	{
		float f = transform.FindChild("Music Volume").FindChild("Slider").GetComponent<UISlider>().sliderValue;
		if (m_musicVolumeDontReact) //первый запуск ставит одно значение, получается и
									//исходя из него, в менеджере музыки происходит
									//перезапуск с нуля
		{
			m_musicVolumeDontReact = false;
			return;
		}
		cGlobal.m_musicVolume = f;
	}
	
	private void onGameVolume()
	{
		float f = transform.FindChild("Game Volume").FindChild("Slider").GetComponent<UISlider>().sliderValue;
		// The listener volume changes even on the skipped first callback; only the stored setting
		// waits.
		AudioListener.volume =  f;
		if (m_gameVolumeDontReact)
		{
			m_gameVolumeDontReact = false;
			return;
		}
		cGlobal.m_gameVolume = f;
	}
	
	private void onChangeResolutions(string value)
	{
		int n = Int32.Parse(value);
		// cResolutionManager keeps the chosen entry; nothing changes on screen until onApply.
		m_resManager.scroll(n);
		transform.FindChild("Resolution").FindChild("Resolution").GetComponent<UILabel>().text = 
			m_resManager.getCurrentAsString();
	}
	
	private void onApply()
	{
		bool isFullScreen = transform.FindChild("FullScreen").
			FindChild("Checkbox").GetComponent<UICheckbox>().isChecked;
		
		// Acts only if the resolution or fullscreen choice differs from the current one. The
		// screen is then cleared to black, and a cResolutionChanger added to Camera2 receives the
		// choice.
		if ( m_resManager.isChanged() || isFullScreen != Screen.fullScreen )
		{
			GL.Clear(true, true, new Color(0, 0, 0));
			cResolutionChanger rc = GameObject.Find("Camera2").
				AddComponent<cResolutionChanger>();
			rc.m_res = m_resManager.getCurrent();
			rc.m_isFullscreen = isFullScreen;
		}
	}
}
