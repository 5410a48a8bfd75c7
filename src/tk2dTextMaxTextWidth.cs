/*
 * Rescales a tk2dTextMesh so its text fits maxWidth, at Start, while its gizmos are drawn for the
 * selected object, and whenever update is ticked.
 */
using UnityEngine;

[ExecuteInEditMode]
public class tk2dTextMaxTextWidth : MonoBehaviour {

	tk2dTextMesh text;

	public bool update;
	public float maxWidth = 1;
	public float maxScale = 1;
	// Use this for initialization
	void Awake () 
	{
		text = GetComponent<tk2dTextMesh>();
	}

	void Start()
	{
		UpdateWidth();
		Debug.Log(I2.Loc.LocalizationManager.CurrentLanguage);
	}

	public void UpdateWidth()
	{
		float estimatedWidth = text.GetEstimatedMeshBoundsForString(text.text).extents.x;

		Vector3 scale = text.scale;
		
		// This is the ratio of the estimated half-width to maxWidth; for example, extents 2,
		// maxWidth 1 and scale 1 give 0.5 before the clamp to 0.1..maxScale.
		float coeff = estimatedWidth/maxWidth;
		scale.x = text.scale.x/coeff;
		scale.y = text.scale.y/coeff;
		scale.x = Mathf.Clamp(scale.x,0.1f,maxScale);

		// y takes the clamped x value, so the scaling stays uniform.
		scale.y = Mathf.Clamp(scale.x,0.1f,maxScale);
		text.scale = scale;
	}

	void OnDrawGizmosSelected () 
	{
		UpdateWidth();
	}

	void Update () 
	{
		if(update)
		{
			update = false;
			UpdateWidth();
		}
	}
}
