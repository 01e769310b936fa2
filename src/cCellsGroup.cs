/*
 * Holds a list of cell views and joins their object names with commas, giving an empty string when
 * the list is empty.
 */
using UnityEngine;
using System.Collections.Generic;


public class cCellsGroup {
	public List<cCellView2> m_cells = new List<cCellView2>();


	public string asString(){
		string s = string.Empty;
		foreach (cCellView2 c in m_cells) {
			if(s.Length != 0){
				s += ",";
			}
			s += c.name;
		}

		return s;
	}
}
