// Stand-in for 2D Toolkit (tk2d): the sprites and the text mesh with only the members the game
// calls. Nothing is drawn; colour, scale, clip rectangle and text are kept for whoever reads them.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dTiledSprite : tk2dBaseSprite { }

public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Vector3 scale = Vector3.one;

	/// <summary>
	/// Estimates the bounds from the string's length: each character is one unit wide and one high
	/// at scale 1.
	/// </summary>
	public Bounds GetEstimatedMeshBoundsForString(string pText)
	{
		return new Bounds(Vector3.zero, new Vector3(pText.Length * scale.x, scale.y, 0));
	}
}
