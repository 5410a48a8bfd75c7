/*
 * Builds a quad as wide as the main camera's view and height units tall, then colours its vertices
 * with a four-corner gradient. Segments chain through previousSegment: each one sits above the
 * previous segment by that segment's height and copies its top colours as its own bottom colours,
 * so the gradient carries on across the join. At play time both steps run in Awake, and in edit
 * mode they run once each time update is ticked. CalculateVertices must run before makeColors,
 * because makeColors reads the mesh's uvs.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VertexGradientMenu : MonoBehaviour
{
	public bool update;
	public Color rightTop = Color.white;
	public Color leftTop = Color.white;
	public Color rightBottom = Color.white;
	public Color leftBottom = Color.white;

	public float offsetX;
	public float offsetY;

	public float height = 2;
	public VertexGradientMenu previousSegment;

	void Awake ()
	{
		if(Application.isPlaying)
		{
			CalculateVertices();
			makeColors();
		}
	}
	void Start ()
	{

	}
	
	/// <summary>
	/// The x values come from the screen corners projected 10 units in front of the camera, and y
	/// is then replaced so the quad spans 0 to height.
	/// </summary>
	public void CalculateVertices()
	{
		if(previousSegment!=null)
		{
			transform.localPosition = previousSegment.gameObject.transform.localPosition + Vector3.up*previousSegment.height;
		}
		Vector3 topLeft = Camera.main.ScreenToWorldPoint(new Vector3(0,Screen.height,10));
		Vector3 topRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,Screen.height,10));
		
		Vector3 bottomLeft = Camera.main.ScreenToWorldPoint(new Vector3(0,0,10));
		Vector3 bottomRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,10));

		topLeft.y = height;
		topRight.y = height;
		bottomLeft.y = 0;
		bottomRight.y = 0;

		var mf = GetComponent<MeshFilter>();
		if (mf==null)
		{
			Debug.LogError("MeshFilter not found!");
			return;
		}
		mf.mesh = new Mesh();
		var mesh = mf.sharedMesh;
		if (mesh==null)
		{
			mf.mesh = new Mesh();
			mesh = mf.sharedMesh;
		}
		
		mesh.Clear();
		
		mesh.vertices = new Vector3[]{topLeft,topRight,bottomLeft,bottomRight};
		// Triangles 0,1,3 and 2,0,3 cover the quad, and the uvs follow the same corner order, with
		// bottomLeft at (0,0) and topRight at (1,1).
		mesh.triangles = new int[]{0,1,3,2,0,3};
		mesh.uv = new Vector2[]{new Vector2(0,1),new Vector2(1,1),new Vector2(0,0),new Vector2(1,0)};
		
		mesh.RecalculateNormals();
        mesh.RecalculateBounds();
		mesh.Optimize();
	}
	public void makeColors()
	{
		if(previousSegment!=null)
		{
			rightBottom = previousSegment.rightTop;
		}
		if(previousSegment!=null)
		{
			leftBottom = previousSegment.leftTop;
		}

		Mesh mesh;
		if (GetComponent<MeshFilter>()!=null)
		{
			if(Application.isPlaying)
			{
				mesh = GetComponent<MeshFilter>().sharedMesh;
			}
			else
			{
				mesh = GetComponent<MeshFilter>().sharedMesh;
			}
		}
		else
		{
			if(Application.isPlaying)
			{
				mesh = GetComponent<SkinnedMeshRenderer>().sharedMesh;
			}
			else
			{
				mesh = GetComponent<SkinnedMeshRenderer>().sharedMesh;
			}
		}
		Vector2[] uvs = mesh.uv;
		
		Vector3[] vertices = mesh.vertices;
		
		Color[] colors = new Color[uvs.Length];
		
		for (int i=0;i<uvs.Length;i++)
		{
			Color upColorLeft = Color.Lerp(leftBottom,rightTop,uvs[i].y);
			Color upColorRight = Color.Lerp(rightBottom,leftTop,uvs[i].y);

			Color downColorLeft = Color.Lerp(leftBottom,rightBottom,uvs[i].x);
			Color downColorRight = Color.Lerp(leftTop,rightTop,uvs[i].x);


			// With both offsets at 0 the result is midColor, a bilinear blend: uv (0,0) gives
			// leftBottom and (1,1) gives rightTop. Raising the offsets moves the weight toward the
			// horizontal blend, and Lerp clamps the factor to 0..1.
			Color midColor = Color.Lerp(downColorLeft,downColorRight, uvs[i].y);
			
			
			Color horizontal = Color.Lerp(upColorLeft,upColorRight, uvs[i].x);

			Color finalColor = Color.Lerp(midColor,horizontal, uvs[i].x*(offsetX)+uvs[i].y*(offsetY));
			
			colors[i] = finalColor;
		}
		
		mesh.colors = colors;
	}
	void Update ()
	{
		if(update && !Application.isPlaying)
		{
			CalculateVertices();
			makeColors();
			update = false;
		}
	}
}
