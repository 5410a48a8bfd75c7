/// <summary>
/// A level's cells, indexed [col, row]. Even rows use every column, odd rows one fewer.
/// </summary>
[System.Serializable]
public class BubbleGrid
{
	public int cols;
	public int rows;
	public Bubble[,] grid;

	/// <summary>
	/// Fills every cell of grid with a new Bubble holding None.
	/// </summary>
	public void ResetGrid()
	{
		for (int col = 0; col < cols; col++)
		{
			for (int row = 0; row < rows; row++)
			{
				grid[col, row] = new Bubble();
			}
		}
	}
}
