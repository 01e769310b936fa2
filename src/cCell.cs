/*
 * Holds one Sudoku cell: coordinates, a digit with 0 meaning empty, given and correctness flags,
 * and candidate digits. Static helpers read a row-major 81-cell list at index x + y*9.
 * calcPossibleNumbers gathers the cell's row, column and 3x3 box and keeps each digit 1 to 9 that
 * appears in none of them.
 */
using UnityEngine;
using System.Collections.Generic;


public class cCell
{
	public int m_x;
	public int m_y;
	public int m_number;
	public bool m_isFixed;
	public bool m_isCorrect;

	public List<int> m_possibleNumbers = new List<int>();



	public void calcPossibleNumbers(List<cCell> allCells){
		if (m_isFixed) {
			return;
		}

		// The cell itself appears in all three groups, so any non-zero digit it holds is excluded
		// from its own candidates; duplicate entries do not affect the membership test.
		List<cCell> closeNumbers = new List<cCell> ();
		getCellsInRaw (m_y, allCells, closeNumbers);
		getCellsInColumn (m_x, allCells, closeNumbers);
		getCellsInSquare (m_x, m_y, allCells, closeNumbers);
		
		m_possibleNumbers = getUniqueNumbersFor (closeNumbers);
	}

    public static void getCellsInRaw(int y, List<cCell> all, List<cCell> cells)
    {
        for (int x = 0; x < 9; x++)
        {
            cells.Add(all[x + y * 9]);
        }
    }

    public static void getCellsInColumn(int x, List<cCell> all, List<cCell> cells)
    {
        for (int y = 0; y < 9; y++)
        {
            cells.Add(all[x + y * 9]);
        }
    }

    public static void getCellsInSquare(int x, int y, List<cCell> all, List<cCell> cells)
    {
        // Integer division rounds down to the box origin: x=4, y=7 gives start (3, 6), so indices
        // 57-59, 66-68 and 75-77 are added.
        int xStart = x / 3 * 3;
        int yStart = y / 3 * 3;
        for (int i = yStart; i < yStart + 3; i++)
        {
            for (int j = xStart; j < xStart + 3; j++)
            {
                int xx = j;
                int yy = i;
                cells.Add(all[xx + yy * 9]);
            }
        }
    }

	public static List<int> getUniqueNumbersFor(List<cCell> cells){

		List<int> values = new List<int> ();

		
		for (int number = 1; number <= 9; number++)
		{
			if (isNumberNotAtList (number, cells))
			{
				values.Add(number);
			}
		}

		return values;
	}

	public static bool isNumberNotAtList(int number, List<cCell> cells){

		foreach (cCell c in cells)
		{
			if (number == c.m_number)
			{
				return false;
			}
		}

		return true;
	}
    
}
