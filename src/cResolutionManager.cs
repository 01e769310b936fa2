using UnityEngine;
using System;

/// <summary>
/// Scrolls through the screen's resolutions, starting at the entry for the current screen size
/// and stopping at the list's ends.
/// </summary>
public class cResolutionManager
{
	private Resolution[] m_resolutions;
	private int m_start;
	private int m_current;

	public cResolutionManager(int width, int height, Resolution[] resolutions)
	{
		m_resolutions = resolutions;
		m_start = Math.Max(0, Array.FindIndex(resolutions, r => r.width == width && r.height == height));
		m_current = m_start;
	}

	public void scroll(int n)
	{
		m_current = Math.Clamp(m_current + n, 0, m_resolutions.Length - 1);
	}

	public bool isChanged()
	{
		return m_current != m_start;
	}

	public Resolution getCurrent()
	{
		return m_resolutions[m_current];
	}

	public string getCurrentAsString()
	{
		return getCurrent().width + " x " + getCurrent().height;
	}
}
