/*
 * Authoring tool that cGameManager2 runs instead of play when a puzzle has no groups resource.
 * Clicked cells join the current group, Space closes that group, N makes the next clicked cell
 * name a new quad, and S writes the file.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class cGroupCreator
{
	private bool m_isStartNewQuad = false;
	private List<string> m_names = new List<string>();
	private List<cCellsGroup> m_groups = new List<cCellsGroup>();
	private cCellsGroup m_curGroup = new cCellsGroup();
	private int m_linesFilled = 0, m_colFilled = 0;
	
	public cGroupCreator()
	{
		
	}
	
	public void update()
	{
		if (Input.GetKeyDown(KeyCode.Space))
		{
			if (m_curGroup.m_cells.Count != 0)
			{
				m_groups.Add(m_curGroup);
			}

			foreach (cCellsGroup cg in m_groups)
			{
				foreach (cCellView2 cv in cg.m_cells)
				{
					cv.highlight(false);
				}
			}
			m_curGroup = new cCellsGroup();
		}
		else if (Input.GetKeyDown(KeyCode.N))
		{
			m_isStartNewQuad = true;
			m_linesFilled = 0;
			m_colFilled = 0;
		}
		else if (Input.GetKeyDown(KeyCode.S))
		{
			using StreamWriter outFile = new StreamWriter(cGlobal.m_puzzleName + "_groups.txt");
			int x = 0;
			// Before every ninth group the next recorded name is written, matching the
			// name-then-nine-rows blocks cGameManager2 parses. This needs one name per nine
			// groups, otherwise names[0] throws.
			List<string> names = new List<string>(m_names);
			foreach (cCellsGroup cg in m_groups)
			{
				if (x == 0)
				{
					outFile.WriteLine(names[0]);
					names.RemoveAt(0);
				}
				string ss = cg.asString();
				if (ss.Length != 0)
	 			{
					outFile.WriteLine(ss);
	 			}
				x++;
				if (x == 9)
				x = 0;
			}
			outFile.Close();
		}
	}
	
	public void addCellToCurrentGroup(cCellView2 cv)
	{
		if (m_isStartNewQuad)
		{
			m_isStartNewQuad = false;
			// The quad's name is taken from the clicked cell's fourth ancestor.
			m_names.Add(cv.transform.parent.parent.parent.parent.name);
			Debug.Log(cv.transform.parent.parent.parent.parent.name);
		}
		m_curGroup.m_cells.Add(cv);
		foreach (cCellView2 _cv in m_curGroup.m_cells)
		{
			_cv.highlight(true);
		}
	}
}
