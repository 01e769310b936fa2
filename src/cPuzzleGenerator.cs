/*
 * Builds a solved number layout for one of several grid variants and writes it straight into the
 * shared cell list of the game manager. Each variant fills one source grid from the manager's
 * standard layout, scrambles it, then copies chosen 3x3 boxes from it into the other grids at
 * fixed positions. Where a grid is later used as a copy source, it is always filled before it is
 * read. Last, the copied grids get random band swaps and row or column swaps, limited to listed
 * bands so that the remaining bands keep the copied content.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class cPuzzleGenerator{

	public cPuzzleGenerator(){

	}

	/// <summary>
	/// Dispatches on an exact, case-sensitive match of gameName, so at most one branch runs and an
	/// unknown name leaves the cells untouched. The quads list must hold enough grids for the
	/// chosen variant, since each generator indexes fixed positions.
	/// </summary>
	public void generatePuzzle(cGameManager2 gameManager, string gameName, List<cQuad> quads){
		if(gameName == "Classic"){
			genClassic(gameManager, quads);
		}
		if(gameName == "Samurai"){
			genSamurai(gameManager, quads);
		}
		if(gameName == "Flower"){
			genFlower(gameManager, quads);
		}
		if(gameName == "Double"){
			genDouble(gameManager, quads);
		}
		if(gameName == "Tripple"){
			genTripple(gameManager, quads);
		}
		if(gameName == "Trio"){
			genTrio(gameManager, quads);
		}
		if(gameName == "Sohei"){
			genSohei(gameManager, quads);
		}
		if(gameName == "WindMill"){
			genWindmill(gameManager, quads);
		}
		if(gameName == "Cross"){
			genCross(gameManager, quads);
		}
	}

	/// <summary>
	/// Single-grid variant: quads[0] is filled and scrambled, and no boxes are copied.
	/// </summary>
	private void genClassic(cGameManager2 gameManager, List<cQuad> quads){
		int[] standarad = gameManager.getStandartSudoku();

		// fill quad 1 with cells numbers
		for(int i = 0; i < 81; i++){
			// Only cells still at 0 are filled; a cell already holding a number keeps it.
			if(gameManager.m_cells[quads[0].getCell(i)].number == 0){
				gameManager.m_cells[quads[0].getCell(i)].number = standarad[i];
			}
		}

		quads[0].shuffle(gameManager.m_cells);
	}

	/// <summary>
	/// quads[4] is the source; each of quads[0] to quads[3] receives six of its boxes.
	/// </summary>
	private void genCross(cGameManager2 gameManager, List<cQuad> quads){
		List<cCellView2> cells = gameManager.m_cells;
		int[] standarad = gameManager.getStandartSudoku();
		cQuad last = quads[4];

		// fill last quad with cells numbers
		for(int i = 0; i < 81; i++){
			if(cells[last.getCell(i)].number == 0){
				cells[last.getCell(i)].number = standarad[i];
			}
		}

		last.shuffle(cells);


		// copySquads takes column band then row band, so this puts the source box at column band
		// 1, row band 0 into column band 0, row band 0 of quads[0].
		cQuad.copySquads(last, quads[0], 1, 0, 0, 0, cells);
		cQuad.copySquads(last, quads[0], 1, 1, 0, 1, cells);
		cQuad.copySquads(last, quads[0], 1, 2, 0, 2, cells);
		cQuad.copySquads(last, quads[0], 2, 0, 1, 0, cells);
		cQuad.copySquads(last, quads[0], 2, 1, 1, 1, cells);
		cQuad.copySquads(last, quads[0], 2, 2, 1, 2, cells);

		cQuad.copySquads(last, quads[2], 0, 0, 1, 0, cells);
		cQuad.copySquads(last, quads[2], 0, 1, 1, 1, cells);
		cQuad.copySquads(last, quads[2], 0, 2, 1, 2, cells);
		cQuad.copySquads(last, quads[2], 1, 0, 2, 0, cells);
		cQuad.copySquads(last, quads[2], 1, 1, 2, 1, cells);
		cQuad.copySquads(last, quads[2], 1, 2, 2, 2, cells);

		// Copies the source's middle and bottom row bands into quads[1]'s top and middle row
		// bands, column band by column band.
		cQuad.copySquads(last, quads[1], 0, 1, 0, 0, cells);
		cQuad.copySquads(last, quads[1], 1, 1, 1, 0, cells);
		cQuad.copySquads(last, quads[1], 2, 1, 2, 0, cells);
		cQuad.copySquads(last, quads[1], 0, 2, 0, 1, cells);
		cQuad.copySquads(last, quads[1], 1, 2, 1, 1, cells);
		cQuad.copySquads(last, quads[1], 2, 2, 2, 1, cells);

		cQuad.copySquads(last, quads[3], 0, 0, 0, 1, cells);
		cQuad.copySquads(last, quads[3], 1, 0, 1, 1, cells);
		cQuad.copySquads(last, quads[3], 2, 0, 2, 1, cells);
		cQuad.copySquads(last, quads[3], 0, 1, 0, 2, cells);
		cQuad.copySquads(last, quads[3], 1, 1, 1, 2, cells);
		cQuad.copySquads(last, quads[3], 2, 1, 2, 2, cells);

		int rndCounter;
		// Range(0, 100) < 50 matches 50 of the 100 integer results, so each band swap happens half
		// the time.
		if(UnityEngine.Random.Range(0, 100) < 50) quads[1].swapBigRaws(0, 1, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[3].swapBigRaws(1, 2, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[0].swapBigColls(0, 1, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[2].swapBigColls(1, 2, cells);

		// Integer Range excludes the upper bound, so this gives 5 to 19 rounds.
		rndCounter = UnityEngine.Random.Range(5, 20);
		for(int i = 0; i < rndCounter; i++){
			// quads[0] only swaps columns inside column bands 0 and 1, and quads[2] inside bands 1
			// and 2, so quads[0]'s band 2 and quads[2]'s band 0 keep their copied columns.
			quads[0].shuffleRowsOrCols(new int[]{0, 1}, false, cells);
			quads[2].shuffleRowsOrCols(new int[]{1, 2}, false, cells);

			// Rows here, not columns: quads[1] leaves row band 2 alone and quads[3] leaves row
			// band 0 alone.
			quads[1].shuffleRowsOrCols(new int[]{0, 1}, true, cells);
			quads[3].shuffleRowsOrCols(new int[]{1, 2}, true, cells);
		}
	}

	/// <summary>
	/// quads[4] is the source and is not changed again after its own scramble.
	/// </summary>
	private void genWindmill(cGameManager2 gameManager, List<cQuad> quads){
		List<cCellView2> cells = gameManager.m_cells;
		int[] standarad = gameManager.getStandartSudoku();
		cQuad last = quads[4];

		// fill last quad with cells numbers
		for(int i = 0; i < 81; i++){
			if(cells[last.getCell(i)].number == 0){
				cells[last.getCell(i)].number = standarad[i];
			}
		}

		last.shuffle(cells);


		// quads[2] and quads[3] are filled from the source before being used as sources below, so
		// their boxes must be written first.
		cQuad.copySquads(last, quads[0], 2, 0, 0, 2, cells);

		cQuad.copySquads(last, quads[2], 0, 2, 2, 0, cells);
		cQuad.copySquads(last, quads[2], 0, 0, 2, 1, cells);
		cQuad.copySquads(last, quads[2], 0, 1, 2, 2, cells);
		cQuad.copySquads(last, quads[2], 1, 0, 0, 1, cells);
		cQuad.copySquads(last, quads[2], 2, 0, 1, 1, cells);
		cQuad.copySquads(last, quads[2], 1, 1, 0, 2, cells);
		cQuad.copySquads(last, quads[2], 2, 1, 1, 2, cells);

		cQuad.copySquads(last, quads[3], 1, 1, 0, 0, cells);
		cQuad.copySquads(last, quads[3], 2, 1, 1, 0, cells);
		cQuad.copySquads(last, quads[3], 1, 2, 0, 1, cells);
		cQuad.copySquads(last, quads[3], 2, 2, 1, 1, cells);
		cQuad.copySquads(last, quads[3], 1, 0, 0, 2, cells);
		cQuad.copySquads(last, quads[3], 2, 0, 1, 2, cells);
		cQuad.copySquads(last, quads[3], 0, 0, 2, 2, cells);

		// Reads boxes of quads[3] written just above, so these lines must stay after the quads[3]
		// block.
		cQuad.copySquads(quads[3], quads[0], 1, 0, 0, 0, cells);
		cQuad.copySquads(quads[3], quads[0], 2, 0, 1, 0, cells);
		cQuad.copySquads(quads[3], quads[0], 1, 1, 0, 1, cells);
		cQuad.copySquads(quads[3], quads[0], 2, 1, 1, 1, cells);

		cQuad.copySquads(last, quads[0], 1, 1, 2, 0, cells);
		cQuad.copySquads(last, quads[0], 1, 2, 2, 1, cells);

		cQuad.copySquads(last, quads[1], 2, 2, 0, 0, cells);

		// Copies quads[2]'s top and bottom row bands into quads[1]'s middle and bottom row bands;
		// quads[2] must already be filled.
		cQuad.copySquads(quads[2], quads[1], 0, 0, 1, 0, cells);
		cQuad.copySquads(quads[2], quads[1], 0, 1, 1, 1, cells);
		cQuad.copySquads(quads[2], quads[1], 0, 2, 1, 2, cells);
		cQuad.copySquads(quads[2], quads[1], 2, 0, 2, 0, cells);
		cQuad.copySquads(quads[2], quads[1], 2, 1, 2, 1, cells);
		cQuad.copySquads(quads[2], quads[1], 2, 2, 2, 2, cells);



		// 1 to 4 rounds, each a single swap inside one band per grid: rows for quads[0] and
		// quads[2], columns for quads[1] and quads[3].
		int rndCounter = UnityEngine.Random.Range(1, 5);
		for(int i = 0; i < rndCounter; i++){
			quads[0].shuffleRowsOrCols(new int[]{0}, true, cells);
			quads[2].shuffleRowsOrCols(new int[]{2}, true, cells);

			quads[1].shuffleRowsOrCols(new int[]{2}, false, cells);
			quads[3].shuffleRowsOrCols(new int[]{0}, false, cells);
		}
	}

	/// <summary>
	/// quads[1] is the source; quads[3] first becomes a full copy of it, then both feed quads[0]
	/// and quads[2].
	/// </summary>
	private void genSohei(cGameManager2 gameManager, List<cQuad> quads){
		List<cCellView2> cells = gameManager.m_cells;
		int[] standarad = gameManager.getStandartSudoku();
		cQuad last = quads[1];

		// fill last quad with cells numbers
		for(int i = 0; i < 81; i++){
			if(cells[last.getCell(i)].number == 0){
				cells[last.getCell(i)].number = standarad[i];
			}
		}

		last.shuffle(cells);

		// All nine boxes are copied to the same positions, so quads[3] starts identical to
		// quads[1].
		cQuad.copySquads(quads[1], quads[3], 0, 0, 0, 0, cells);
		cQuad.copySquads(quads[1], quads[3], 1, 0, 1, 0, cells);
		cQuad.copySquads(quads[1], quads[3], 2, 0, 2, 0, cells);
		cQuad.copySquads(quads[1], quads[3], 0, 1, 0, 1, cells);
		cQuad.copySquads(quads[1], quads[3], 1, 1, 1, 1, cells);
		cQuad.copySquads(quads[1], quads[3], 2, 1, 2, 1, cells);
		cQuad.copySquads(quads[1], quads[3], 0, 2, 0, 2, cells);
		cQuad.copySquads(quads[1], quads[3], 1, 2, 1, 2, cells);
		cQuad.copySquads(quads[1], quads[3], 2, 2, 2, 2, cells);

		cQuad.copySquads(quads[1], quads[0], 1, 2, 0, 0, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 2, 1, 0, cells);

		// Uses quads[3] as a source, which only works because it was filled just above.
		cQuad.copySquads(quads[3], quads[0], 1, 0, 0, 2, cells);
		cQuad.copySquads(quads[3], quads[0], 2, 0, 1, 2, cells);

		cQuad.copySquads(quads[1], quads[2], 0, 2, 1, 0, cells);
		cQuad.copySquads(quads[1], quads[2], 1, 2, 2, 0, cells);

		cQuad.copySquads(quads[3], quads[2], 0, 0, 1, 2, cells);
		cQuad.copySquads(quads[3], quads[2], 1, 0, 2, 2, cells);

		cQuad.copySquads(quads[1], quads[0], 0, 1, 2, 1, cells);
		cQuad.copySquads(quads[1], quads[2], 2, 1, 0, 1, cells);

		cQuad.copySquads(quads[1], quads[0], 1, 1, 0, 1, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 1, 1, 1, cells);

		cQuad.copySquads(quads[1], quads[2], 0, 1, 1, 1, cells);
		cQuad.copySquads(quads[1], quads[2], 1, 1, 2, 1, cells);

		// Band swaps run after every copy, so quads[1] and quads[3] start to differ only from here
		// on.
		if(UnityEngine.Random.Range(0, 100) < 50) quads[1].swapBigRaws(0, 1, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[3].swapBigRaws(1, 2, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[0].swapBigColls(0, 1, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[2].swapBigColls(1, 2, cells);

		int rndCounter = UnityEngine.Random.Range(5, 20);
		for(int i = 0; i < rndCounter; i++){
			quads[0].shuffleRowsOrCols(new int[]{0, 1}, false, cells);
			quads[2].shuffleRowsOrCols(new int[]{1, 2}, false, cells);

			quads[1].shuffleRowsOrCols(new int[]{0, 1}, true, cells);
			quads[3].shuffleRowsOrCols(new int[]{1, 2}, true, cells);
		}
	}

	/// <summary>
	/// quads[1] is the source; quads[0] receives seven of its boxes and quads[2] four.
	/// </summary>
	private void genTrio(cGameManager2 gameManager, List<cQuad> quads){
		List<cCellView2> cells = gameManager.m_cells;
		int[] standarad = gameManager.getStandartSudoku();
		cQuad last = quads[1];

		// fill last quad with cells numbers
		for(int i = 0; i < 81; i++){
			if(cells[last.getCell(i)].number == 0){
				cells[last.getCell(i)].number = standarad[i];
			}
		}

		last.shuffle(cells);

		cQuad.copySquads(quads[1], quads[0], 0, 0, 1, 1, cells);
		cQuad.copySquads(quads[1], quads[0], 0, 1, 1, 2, cells);
		cQuad.copySquads(quads[1], quads[0], 1, 0, 2, 1, cells);
		cQuad.copySquads(quads[1], quads[0], 1, 1, 2, 2, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 0, 0, 1, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 1, 0, 2, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 2, 0, 0, cells);

		cQuad.copySquads(quads[1], quads[2], 0, 1, 2, 0, cells);
		cQuad.copySquads(quads[1], quads[2], 0, 2, 2, 1, cells);
		cQuad.copySquads(quads[1], quads[2], 2, 0, 1, 2, cells);
		cQuad.copySquads(quads[1], quads[2], 0, 0, 2, 2, cells);

		// 2 to 6 rounds; quads[0] swaps columns in band 0, quads[1] rows in band 0, quads[2]
		// columns in band 2.
		int rndCounter = UnityEngine.Random.Range(2, 7);
		for(int i = 0; i < rndCounter; i++){
			quads[0].shuffleRowsOrCols(new int[]{0}, false, cells);
			quads[1].shuffleRowsOrCols(new int[]{0}, true, cells);
			quads[2].shuffleRowsOrCols(new int[]{2}, false, cells);
		}
	}

	/// <summary>
	/// quads[1] is the source; quads[0] and quads[2] each receive seven boxes from it.
	/// </summary>
	private void genTripple(cGameManager2 gameManager, List<cQuad> quads){
		List<cCellView2> cells = gameManager.m_cells;
		int[] standarad = gameManager.getStandartSudoku();
		cQuad last = quads[1];

		// fill last quad with cells numbers
		for(int i = 0; i < 81; i++){
			if(cells[last.getCell(i)].number == 0){
				cells[last.getCell(i)].number = standarad[i];
			}
		}
		last.shuffle(cells);

		cQuad.copySquads(quads[1], quads[0], 0, 1, 1, 0, cells);
		cQuad.copySquads(quads[1], quads[0], 1, 1, 2, 0, cells);
		cQuad.copySquads(quads[1], quads[0], 0, 2, 1, 1, cells);
		cQuad.copySquads(quads[1], quads[0], 1, 2, 2, 1, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 1, 0, 0, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 2, 0, 1, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 0, 0, 2, cells);

		cQuad.copySquads(quads[1], quads[2], 1, 0, 0, 1, cells);
		cQuad.copySquads(quads[1], quads[2], 2, 0, 1, 1, cells);
		cQuad.copySquads(quads[1], quads[2], 1, 1, 0, 2, cells);
		cQuad.copySquads(quads[1], quads[2], 2, 1, 1, 2, cells);
		cQuad.copySquads(quads[1], quads[2], 0, 0, 2, 1, cells);
		cQuad.copySquads(quads[1], quads[2], 0, 1, 2, 2, cells);
		cQuad.copySquads(quads[1], quads[2], 0, 2, 2, 0, cells);

		// Only row bands are swapped, each with a 50 in 100 chance, on the two copied grids.
		if(UnityEngine.Random.Range(0, 100) < 50) quads[0].swapBigRaws(0, 1, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[2].swapBigRaws(1, 2, cells);

		int rndCounter = UnityEngine.Random.Range(5, 20);

		// Each of 5 to 19 rounds makes one row swap in two permitted bands and one column swap in
		// one band per grid.
		for(int i = 0; i < rndCounter; i++){
			quads[0].shuffleRowsOrCols(new int[]{0, 1}, true, cells);
			quads[0].shuffleRowsOrCols(new int[]{0}, false, cells);

			quads[2].shuffleRowsOrCols(new int[]{1, 2}, true, cells);
			quads[2].shuffleRowsOrCols(new int[]{2}, false, cells);
		}
	}

	/// <summary>
	/// quads[1] is the source; quads[0] receives eight boxes, and its box at column band 2, row
	/// band 2 is not written here.
	/// </summary>
	private void genDouble(cGameManager2 gameManager, List<cQuad> quads){
		List<cCellView2> cells = gameManager.m_cells;
		int[] standarad = gameManager.getStandartSudoku();
		cQuad last = quads[1];

		// fill last quad with cells numbers
		for(int i = 0; i < 81; i++){
			if(cells[last.getCell(i)].number == 0){
				cells[last.getCell(i)].number = standarad[i];
			}
		}

		last.shuffle(cells);

		cQuad.copySquads(quads[1], quads[0], 1, 1, 0, 0, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 1, 1, 0, cells);
		cQuad.copySquads(quads[1], quads[0], 1, 2, 0, 1, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 2, 1, 1, cells);
		cQuad.copySquads(quads[1], quads[0], 0, 1, 2, 0, cells);
		cQuad.copySquads(quads[1], quads[0], 0, 2, 2, 1, cells);
		cQuad.copySquads(quads[1], quads[0], 1, 0, 0, 2, cells);
		cQuad.copySquads(quads[1], quads[0], 2, 0, 1, 2, cells);

		// Both grids get column and row band swaps, quads[0] on bands 0 and 1, quads[1] on bands 1
		// and 2.
		if(UnityEngine.Random.Range(0, 100) < 50) quads[0].swapBigColls(0, 1, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[0].swapBigRaws(0, 1, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[1].swapBigColls(1, 2, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[1].swapBigRaws(1, 2, cells);


		int rndCounter = UnityEngine.Random.Range(5, 20);

		for(int i = 0; i < rndCounter; i++){
			quads[0].shuffleRowsOrCols(new int[]{0, 1}, true, cells);
			quads[0].shuffleRowsOrCols(new int[]{0, 1}, false, cells);

			quads[1].shuffleRowsOrCols(new int[]{1, 2}, true, cells);
			quads[1].shuffleRowsOrCols(new int[]{1, 2}, false, cells);
		}
	}

	/// <summary>
	/// quads[2] is the source; quads[3] gets six boxes, then quads[0] and quads[1] get three each.
	/// </summary>
	private void genFlower(cGameManager2 gameManager, List<cQuad> quads){
		List<cCellView2> cells = gameManager.m_cells;
		int[] standarad = gameManager.getStandartSudoku();
		cQuad last = quads[2];

		// fill last quad with cells numbers
		for(int i = 0; i < 81; i++){
			if(cells[last.getCell(i)].number == 0){
				cells[last.getCell(i)].number = standarad[i];
			}
		}
		last.shuffle(cells);

		cQuad.copySquads(quads[2], quads[3], 0, 0, 0, 1, cells);
		cQuad.copySquads(quads[2], quads[3], 0, 1, 0, 2, cells);
		cQuad.copySquads(quads[2], quads[3], 1, 0, 1, 1, cells);
		cQuad.copySquads(quads[2], quads[3], 1, 1, 1, 2, cells);
		cQuad.copySquads(quads[2], quads[3], 2, 0, 2, 1, cells);
		cQuad.copySquads(quads[2], quads[3], 2, 1, 2, 2, cells);

		// quads[0]'s column band 0 is assembled from two boxes of quads[2] and, below, one box of
		// quads[3].
		cQuad.copySquads(quads[2], quads[0], 2, 1, 0, 0, cells);
		cQuad.copySquads(quads[2], quads[0], 2, 2, 0, 1, cells);

		// Depends on quads[3] having been filled above.
		cQuad.copySquads(quads[3], quads[0], 2, 1, 0, 2, cells);

		cQuad.copySquads(quads[2], quads[1], 0, 1, 2, 0, cells);
		cQuad.copySquads(quads[2], quads[1], 0, 2, 2, 1, cells);

		cQuad.copySquads(quads[3], quads[1], 0, 1, 2, 2, cells);

		// Range(1, 2) on integers can only return 1, so the loop body runs exactly once.
		int rndCounter = UnityEngine.Random.Range(1, 2);
		for(int i = 0; i < rndCounter; i++){
			quads[0].shuffleRowsOrCols(new int[]{0}, false, cells);
			quads[1].shuffleRowsOrCols(new int[]{2}, false, cells);

			quads[2].shuffleRowsOrCols(new int[]{0}, true, cells);
			quads[3].shuffleRowsOrCols(new int[]{2}, true, cells);
		}
	}

	/// <summary>
	/// The last grid in the list is the source, whatever the list length; quads[0] to quads[3] each
	/// receive eight of its boxes.
	/// </summary>
	private void genSamurai(cGameManager2 gameManager, List<cQuad> quads){
		List<cCellView2> cells = gameManager.m_cells;
		int[] standarad = gameManager.getStandartSudoku();
		cQuad last = quads[quads.Count - 1];

		// fill last quad with cells numbers
		for(int i = 0; i < 81; i++){
			if(cells[last.getCell(i)].number == 0){
				cells[last.getCell(i)].number = standarad[i];
			}
		}

		last.shuffle(cells);

		// First pass: four boxes per outer grid. The second pass below adds four more, leaving
		// each outer grid one box short of full.
		cQuad.copySquads(last, quads[0], 0, 1, 2, 0, cells);
		cQuad.copySquads(last, quads[0], 0, 2, 2, 1, cells);
		cQuad.copySquads(last, quads[0], 1, 0, 0, 2, cells);
		cQuad.copySquads(last, quads[0], 2, 0, 1, 2, cells);

		cQuad.copySquads(last, quads[1], 0, 0, 2, 1, cells);
		cQuad.copySquads(last, quads[1], 0, 1, 2, 2, cells);
		cQuad.copySquads(last, quads[1], 1, 2, 0, 0, cells);
		cQuad.copySquads(last, quads[1], 2, 2, 1, 0, cells);

		cQuad.copySquads(last, quads[2], 2, 1, 0, 0, cells);
		cQuad.copySquads(last, quads[2], 2, 2, 0, 1, cells);
		cQuad.copySquads(last, quads[2], 0, 0, 1, 2, cells);
		cQuad.copySquads(last, quads[2], 1, 0, 2, 2, cells);

		cQuad.copySquads(last, quads[3], 2, 0, 0, 1, cells);
		cQuad.copySquads(last, quads[3], 2, 1, 0, 2, cells);
		cQuad.copySquads(last, quads[3], 0, 2, 1, 0, cells);
		cQuad.copySquads(last, quads[3], 1, 2, 2, 0, cells);



		cQuad.copySquads(last, quads[0], 1, 1, 0, 0, cells);
		cQuad.copySquads(last, quads[0], 2, 1, 1, 0, cells);
		cQuad.copySquads(last, quads[0], 1, 2, 0, 1, cells);
		cQuad.copySquads(last, quads[0], 2, 2, 1, 1, cells);

		cQuad.copySquads(last, quads[1], 1, 0, 0, 1, cells);
		cQuad.copySquads(last, quads[1], 2, 0, 1, 1, cells);
		cQuad.copySquads(last, quads[1], 1, 1, 0, 2, cells);
		cQuad.copySquads(last, quads[1], 2, 1, 1, 2, cells);

		cQuad.copySquads(last, quads[2], 0, 1, 1, 0, cells);
		cQuad.copySquads(last, quads[2], 1, 1, 2, 0, cells);
		cQuad.copySquads(last, quads[2], 0, 2, 1, 1, cells);
		cQuad.copySquads(last, quads[2], 1, 2, 2, 1, cells);

		cQuad.copySquads(last, quads[3], 0, 0, 1, 1, cells);
		cQuad.copySquads(last, quads[3], 1, 0, 2, 1, cells);
		cQuad.copySquads(last, quads[3], 0, 1, 1, 2, cells);
		cQuad.copySquads(last, quads[3], 1, 1, 2, 2, cells);

		// Each outer grid gets its own pair of 50 in 100 band swaps, on the bands listed for it.
		if(UnityEngine.Random.Range(0, 100) < 50) quads[0].swapBigColls(0, 1, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[0].swapBigRaws(0, 1, cells);

		if(UnityEngine.Random.Range(0, 100) < 50) quads[1].swapBigColls(0, 1, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[1].swapBigRaws(1, 2, cells);

		if(UnityEngine.Random.Range(0, 100) < 50) quads[2].swapBigColls(1, 2, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[2].swapBigRaws(0, 1, cells);

		if(UnityEngine.Random.Range(0, 100) < 50) quads[3].swapBigColls(1, 2, cells);
		if(UnityEngine.Random.Range(0, 100) < 50) quads[3].swapBigRaws(1, 2, cells);

		// 5 to 19 rounds, each giving every outer grid one row swap and one column swap inside its
		// permitted bands.
		int rndCounter = UnityEngine.Random.Range(5, 20);
		for(int i = 0; i < rndCounter; i++){
			quads[0].shuffleRowsOrCols(new int[]{0, 1}, true, cells);
			quads[0].shuffleRowsOrCols(new int[]{0, 1}, false, cells);

			quads[1].shuffleRowsOrCols(new int[]{1, 2}, true, cells);
			quads[1].shuffleRowsOrCols(new int[]{0, 1}, false, cells);

			quads[2].shuffleRowsOrCols(new int[]{0, 1}, true, cells);
			quads[2].shuffleRowsOrCols(new int[]{1, 2}, false, cells);

			quads[3].shuffleRowsOrCols(new int[]{1, 2}, true, cells);
			quads[3].shuffleRowsOrCols(new int[]{1, 2}, false, cells);
		}
	}
}
