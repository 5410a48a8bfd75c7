using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Reads a level in the text form LevelManager.PrintFile writes: one key=value line per Level field,
/// arrays comma separated, then one line per grid row of BubbleType numbers.
/// </summary>
public static class LevelLoader
{
	public static Level LoadLevel(string pName)
	{
		TextAsset asset = (TextAsset)Resources.Load(pName);
		Level level = new Level();
		List<string[]> rows = new List<string[]>();

		foreach (string line in asset.text.Split('\n'))
		{
			string text = line.Trim();
			int equals = text.IndexOf('=');
			if (equals > 0)
			{
				FieldInfo field = typeof(Level).GetField(text.Substring(0, equals));
				field.SetValue(level, Parse(field.FieldType, text.Substring(equals + 1)));
			}
			else if (text.Length > 0)
			{
				rows.Add(text.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			}
		}

		BubbleGrid grid = new BubbleGrid();
		grid.rows = rows.Count;
		grid.cols = rows[0].Length;
		grid.grid = new Bubble[grid.cols, grid.rows];
		grid.ResetGrid();
		for (int row = 0; row < grid.rows; row++)
		{
			for (int col = 0; col < grid.cols; col++)
			{
				grid.grid[col, row].bubbleType = (BubbleType)int.Parse(rows[row][col]);
			}
		}
		level.bubbleGrid = grid;

		return level;
	}

	/// <summary>
	/// Reads a value of a level or inspector field: numbers, bools, enum names and comma separated
	/// int arrays.
	/// </summary>
	public static object Parse(Type pType, string pValue)
	{
		if (pType == typeof(int[]))
			return Array.ConvertAll(pValue.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries), int.Parse);
		if (pType.IsEnum)
			return Enum.Parse(pType, pValue);
		return Convert.ChangeType(pValue, pType, CultureInfo.InvariantCulture);
	}
}
