using System;
using UnityEngine;

public static class Misc {
	
	// Returns intersection point of two lines each defined by two points (line 1 defined by p1 and p2; line 2 defined by p3 and p4)
	// source: http://stackoverflow.com/questions/20677795/find-the-point-of-intersecting-lines
	private static float sq3 = 1.7321f;

	/// <summary>
	/// Lines are written as A*x + B*y = C and solved by Cramer's rule; parallel or coincident lines
	/// give delta 0 and return the zero vector, which callers cannot tell apart from a real hit at
	/// the origin.
	/// </summary>
	public static Vector2 LineIntersectionPoint(Vector2 ps1, Vector2 pe1, Vector2 ps2, Vector2 pe2) {
	    // Get A,B,C of first line - points : ps1 to pe1
	    float A1 = pe1.y-ps1.y;
	    float B1 = ps1.x-pe1.x;
	    float C1 = A1*ps1.x+B1*ps1.y;

	    // Get A,B,C of second line - points : ps2 to pe2
	    float A2 = pe2.y-ps2.y;
	    float B2 = ps2.x-pe2.x;
	    float C2 = A2*ps2.x+B2*ps2.y;

	    // Get delta and check if the lines are parallel
	    float delta = A1*B2 - A2*B1;
	    if(delta == 0) {
			return new Vector2();
	    }//if delta
	    
	    // now return the Vector2 intersection point
	    return new Vector2(
	        (B2*C1 - B1*C2)/delta,
	        (A1*C2 - A2*C1)/delta
	    );
	}
	
	public static Vector3 GetWorldPosition (float pX, float pY){
		Vector3 result;
		result = Camera.main.ScreenToWorldPoint(new Vector3(pX, pY));
		// Z is forced to 1 so the point sits on a fixed plane whatever depth the camera reports.
		result.z = 1;
		return result;
	}
	
	
	/// <summary>
	/// Even rows hold levelSize.col cells and odd rows one fewer, since odd rows are shifted half a
	/// bubble right; for 9 columns, even rows take 0..8 and odd rows 0..7.
	/// </summary>
	public static bool IsIndexValid(Index pIndex) {
		if (pIndex.row < 0) return false;
		
		if (pIndex.row % 2 == 0) {
			if (pIndex.col >= 0 && pIndex.col <= GameGrid.Instance().levelSize.col-1) 
				return true; 
			else return false;
		} else {
			if (pIndex.col >= 0 && pIndex.col <= GameGrid.Instance().levelSize.col-2) 
				return true; 
			else return false;
		}
	}
	
	/// <summary>
	/// Same rule as above but with the column count passed in instead of read from the grid.
	/// </summary>
	public static bool IsIndexValid(Index pIndex, int cols) {
		if (pIndex.row < 0) return false;
		
		if (pIndex.row % 2 == 0) {
			if (pIndex.col >= 0 && pIndex.col <= cols-1) 
				return true; 
			else return false;
		} else {
			if (pIndex.col >= 0 && pIndex.col <= cols-2) 
				return true; 
			else return false;
		}
	}
	
	public static Index PositionToIndex(Vector3 position) {
		float x = position.x;
		float y = position.y;
		
		int row; int col;
		
		// Row pitch here is sqrt(3) times bubbleSize, matching the y spacing in IndexToPosition;
		// 1.7321 stands in for sqrt(3).
		float s = sq3 * GameGrid.Instance().bubbleSize;
		
		// The y value is shifted down by one and a half row pitches before flooring, and row is
		// decremented afterwards, so the net offset is half a row and the boundary between rows
		// falls midway between row centres.
		y -= s;
		y -= s/2;	
		row = Mathf.FloorToInt(-y / s);
		
		if (row % 2 == 0) {
			col = Mathf.FloorToInt(x / (2 * GameGrid.Instance().bubbleSize)) - 1;
			// The row-- below makes this branch's rows odd and the other's even, and the col++ comes
			// after the clamps, so the final column is at most levelSize.col-2 on odd rows and
			// levelSize.col-1 on even rows.
			if (col > GameGrid.Instance().levelSize.col-3) col = GameGrid.Instance().levelSize.col-3;
		} else {
			col = Mathf.FloorToInt((x-GameGrid.Instance().bubbleSize)/(2 * GameGrid.Instance().bubbleSize));
			if (col > GameGrid.Instance().levelSize.col-2) col = GameGrid.Instance().levelSize.col-2;
		}
		
		
		row--;
		col++;
		
		// Negative results are clamped to 0, so positions above or left of the grid snap to the
		// first cell rather than producing an invalid index.
		if (col < 0) col = 0;
		if (row < 0) row = 0;
		
		Index result = new Index(row, col);
		return result;
	}
	
	public static bool IndexEqual(Index p1, Index p2) {
		if (p1.col == p2.col && p1.row == p2.row) {
			return true;	
		}
		
		return false;
	}
	
	/// <summary>
	/// X spacing is two bubble sizes (one diameter) and odd rows are offset by one bubble size; row
	/// r sits at y = -sqrt(3) * bubbleSize * r, so row 2 with bubbleSize 0.5 lies at about -1.73.
	/// </summary>
	public static Vector3 IndexToPosition(Index idx) {
		float x;
		
		if (idx.row % 2 == 0) {
			x = 2*GameGrid.Instance().bubbleSize * (idx.col);
		} else {
			x = GameGrid.Instance().bubbleSize + 2*GameGrid.Instance().bubbleSize * idx.col;
		}
		
		float y = -Mathf.Sqrt(3) * GameGrid.Instance().bubbleSize * idx.row;
		
		return new Vector3(x, y, 0);
	}
	
	/************* Neighbours **********/
	
	public static Index[] GetNeighboursBig(Index current) {
		int r = current.row;
		int c = current.col;
		
		if (r % 2 == 0) {
			return new Index[] { new Index (r - 2, c), new Index(r + 2, c), new Index(r - 2, c - 1), 
								 new Index (r - 2, c + 1), new Index (r - 1, c - 2), new Index (r - 1, c + 1), 
								 new Index (r, c - 2), new Index (r, c + 2),
								 new Index (r + 1, c - 2), new Index (r + 1, c + 1), new Index (r + 2, c - 1), 
								 new Index (r + 2, c + 1) };
		} else {
			return new Index[] { new Index (r - 2, c), new Index(r + 2, c), new Index(r - 2, c - 1), 
								 new Index (r - 2, c + 1), new Index (r - 1, c - 1), new Index (r - 1, c + 2), 
								 new Index (r, c - 2), new Index (r, c + 2),
								 new Index (r + 1, c - 1), new Index (r + 1, c + 2), new Index (r + 2, c - 1), 
								 new Index (r + 2, c + 1) };
		}	
	}
	
	/// <summary>
	/// When the target row is even and the row step is odd, the column is bumped by one to account
	/// for the half-cell row offset; other cases add the offsets unchanged.
	/// </summary>
	public static Index GetNeighbour(Index current, int rowAdd, int colAdd) {
		int r = current.row + rowAdd;
		int c = current.col + colAdd;
		
		if (r % 2 == 0) {
			if (rowAdd % 2 == 0) {
			} else c++;
		}
		
		
		Index newIndex = new Index(r, c);
		
		return newIndex;
	}
	
	/// <summary>
	/// The six hex neighbours depend on row parity; indices may fall outside the grid and must be
	/// checked with IsIndexValid before use.
	/// </summary>
	public static Index[] GetNeighbours(Index current) {
		int r = current.row;
		int c = current.col;
		
		if (r % 2 == 0) {
			return new Index[] { new Index (r - 1, c - 1), new Index(r - 1, c), new Index(r, c - 1), 
								 new Index (r, c + 1), new Index (r + 1, c - 1), new Index (r + 1, c) };
		} else {
			return new Index[] { new Index (r - 1, c), new Index(r - 1, c + 1), new Index(r, c - 1), 
								 new Index (r, c + 1), new Index (r + 1, c), new Index (r + 1, c + 1) };
		}	
	}
	
	/// <summary>
	/// Only the upper two neighbours and the two same-row neighbours, with no lower ones.
	/// </summary>
	public static Index[] GetNeighboursTop(Index current) {
		int r = current.row;
		int c = current.col;
		
		if (r % 2 == 0) {
			return new Index[] { new Index (r - 1, c - 1), new Index(r - 1, c), new Index(r, c - 1), 
								 new Index (r, c + 1) };
		} else {
			return new Index[] { new Index (r - 1, c), new Index(r - 1, c + 1), new Index(r, c - 1), 
								 new Index (r, c + 1) };
		}	
	}
	
	
	/// <summary>
	/// Column count 9 is fixed here rather than read from the grid. Empty, Missing and Helper cells
	/// all count as vacant, as do cells below the last row; returns true for an empty index array.
	/// </summary>
	public static bool IsEmptyBubbleGrid(Index[] pIndex, BubbleGrid pGrid){
		bool result = true;
		for (int n = 0; n < pIndex.Length; n++){
			if (Misc.IsIndexValid(pIndex[n], 9) && pIndex[n].row < pGrid.rows){
				// The grid array is indexed column first, then row.
				if (pGrid.grid[pIndex[n].col, pIndex[n].row].bubbleType != BubbleType.Empty &&
					pGrid.grid[pIndex[n].col, pIndex[n].row].bubbleType != BubbleType.Missing &&
					pGrid.grid[pIndex[n].col, pIndex[n].row].bubbleType != BubbleType.Helper){
					result = false;
					return result;
				}
			}
		}
		return result;
	}
}
