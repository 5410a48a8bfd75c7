/// <summary>
/// A cell of the hex grid. Built as (row, col), while grids are indexed [col, row].
/// </summary>
[System.Serializable]
public class Index
{
	public int row;
	public int col;

	public Index(int pRow, int pCol)
	{
		row = pRow;
		col = pCol;
	}
}
