/*
 * A 9x9 grid view that maps its positions to indexes in a shared cell list; it holds no numbers
 * itself. Its scramble steps (row, column, band and box swaps, transposition) change cell numbers
 * through these indexes. copySquads moves boxes between two such views, and createGroups turns
 * rows, columns and boxes into cell groups.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class cQuad {

	private string m_name = string.Empty;
	/// <summary>
	/// Position row * 9 + col maps to an index into the cells list; every move writes cells through
	/// this table.
	/// </summary>
	private int[] m_indexes = new int[81];

	public cQuad(){

	}

	/// <summary>
	/// Fills row index from comma-separated integers; row 2 writes m_indexes[18] to [26]. int.Parse
	/// throws on a non-numeric entry.
	/// </summary>
	public void addRow(string line, int index){
		string[] splitted = line.Split(new char[]{','});
		for(int i = 0; i < splitted.Length; i++){
			m_indexes[i + index * 9] = int.Parse(splitted[i]);
		}
	}

	public int getCell(int index){
		return m_indexes[index];
	}

	public List<int> getRow(int index){
		List<int> els = new List<int>();
		for(int i = 0; i < 9; i++){
			els.Add(m_indexes[i + index * 9]);
		}
		return els;
	}

	public List<int> getCol(int index){
		List<int> els = new List<int>();
		for(int i = 0; i < 9; i++){
			els.Add(m_indexes[index + i * 9]);
		}
		return els;
	}

	/// <summary>
	/// x selects the column band and y the row band; entries come back in row-major order, so box
	/// (1, 2) starts at position 57.
	/// </summary>
	public List<int> getSquare(int x, int y){
		List<int> res = new List<int>();

		int sx = x * 3;
		int sy = y * 3;
		for(int i = sy; i < sy + 3; i++){
			for(int j = sx; j < sx + 3; j++){
				res.Add(m_indexes[j + i * 9]);
			}
		}

		return res;
	}

	/// <summary>
	/// Runs 100 to 499 steps, each with a 40 in 100 chance of a row swap, a 40 in 100 chance of a
	/// column swap, and a transpose for results 80 to 99.
	/// </summary>
	public void shuffle(List<cCellView2> cells){
		int actionsCounter = UnityEngine.Random.Range(100, 500);

		for (int i = 0; i < actionsCounter; i++) {
			int rndChoise = UnityEngine.Random.Range(0,100);


			if(rndChoise < 40){
				shuffleRowsOrCols(new int[]{0, 1, 2}, true, cells);
			}else if(rndChoise >= 40 && rndChoise < 80){
				shuffleRowsOrCols(new int[]{0, 1, 2}, false, cells);
			}else{
				transpose(cells);
			}
		}
	}

	/// <summary>
	/// Copies all numbers out first, since swapping in place would overwrite values not yet read;
	/// position 1 (row 0, col 1) moves to 9.
	/// </summary>
	private void transpose(List<cCellView2> cells){
		int[] newIndexes = new int[81];

		for(int i = 0; i < 9; i++){
			for(int j = 0; j < 9; j++){
				int ind1 = j + i * 9;
				int ind2 = i + j * 9;

				newIndexes[ind2] = cells[m_indexes[ind1]].number;
			}
		}

		for(int i = 0; i < m_indexes.Length; i++){
			cells[m_indexes[i]].number = newIndexes[i];
		}
	}

	private void swapColls(int col1, int col2, List<cCellView2> cells){
		for(int i = 0; i < 9; i++){
			int inx1 = m_indexes[col1 + i * 9];
			int inx2 = m_indexes[col2 + i * 9];

			int tmp1 = cells[inx1].number;

			cells[inx1].number = cells[inx2].number;
			cells[inx2].number = tmp1;
		}
	}

	private void swapRows(int row1, int row2, List<cCellView2> cells){
		for(int i = 0; i < 9; i++){
			int inx1 = m_indexes[i + row1 * 9];
			int inx2 = m_indexes[i + row2 * 9];

			int tmp1 = cells[inx1].number;
			cells[inx1].number = cells[inx2].number;
			cells[inx2].number = tmp1;
		}
	}

	public void swapBigColls(int col1, int col2, List<cCellView2> cells){
		for(int i = 0; i < 3; i++){
			swapSquares(col1, i, col2, i, cells);
		}
	}

	public void swapBigRaws(int raw1, int raw2, List<cCellView2> cells){
		for(int i = 0; i < 3; i++){
			swapSquares(i, raw1, i, raw2, cells);
		}
	}

	public void shuffleRowsOrCols(int[] squares, bool isShuffleRaws, List<cCellView2> cells){
		int si = UnityEngine.Random.Range(0, squares.Length);

		int start = 0; int end = 3;

		if(squares[si] == 1){start = 3; end= 6;}
		if(squares[si] == 2){start = 6; end = 9; }

		int rndInd1 = UnityEngine.Random.Range(start, end);
		int rndInd2 = rndInd1;
		while (rndInd2 == rndInd1) {
			rndInd2 = UnityEngine.Random.Range (start, end);
		}

		if (isShuffleRaws) {
			swapRows (rndInd1, rndInd2, cells);
		} else {
			swapColls (rndInd1, rndInd2, cells);
		}
	}

	private void swapSquares(int x1, int y1, int x2, int y2, List<cCellView2> cells){
		List<int> sq1 = getSquare (x1, y1);
		List<int> sq2 = getSquare (x2, y2);

		for(int i = 0; i < sq1.Count; i++){
			int tmp1 = cells [sq1 [i]].number;
			cells [sq1[i]].number = cells [sq2 [i]].number;
			cells [sq2 [i]].number = tmp1;
		}
	}

	/// <summary>
	/// Copies numbers cell by cell, in matching row-major order, from the source box to the target
	/// box; the source is not changed.
	/// </summary>
	public static void copySquads(cQuad source, cQuad target, int xs, int ys, int xt, int yt, List<cCellView2> cells){
		List<int> sourceSq = source.getSquare (xs, ys);
		List<int> targetSq = target.getSquare (xt, yt);

		for(int i = 0; i < sourceSq.Count; i++){
			int si = sourceSq [i];
			int ti = targetSq [i];

			cells [ti].number = cells [si].number;
		}
	}

	/// <summary>
	/// Appends 27 groups to the list: nine rows, nine columns, then nine boxes, each holding the
	/// shared cell objects.
	/// </summary>
	public void createGroups(List<cCellsGroup> groups, List<cCellView2> cells){
		
		for(int i = 0; i < 9; i++){
			groups.Add(addCreateGroup (getRow (i), cells));
		}

		for(int i = 0; i < 9; i++){
			groups.Add(addCreateGroup (getCol (i), cells));
		}

		for(int i = 0; i < 3; i++){
			for(int j = 0; j < 3; j++){
				groups.Add(addCreateGroup (getSquare (i, j), cells));
			}
		}

		for(int i = 0; i < 9; i++){
			List<int> res = getRow (i);
		}
	}

	private string debugList(List<int> els){
		string res = string.Empty;

		foreach(int el in els){
			res += ","+ el;
		}

		return res;
	}

	private cCellsGroup addCreateGroup(List<int> els, List<cCellView2> cells){
		cCellsGroup grp = new cCellsGroup ();

		foreach(int el in els){
			grp.m_cells.Add (cells [el]);
		}

		return grp;
	}

	public string name{
		get{
			return m_name;
		}
		set{
			m_name = value;
		}
	}
}
