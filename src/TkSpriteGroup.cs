using UnityEngine;

/// <summary>
/// Sets one alpha on every tk2dSprite under this object, for example to fade a whole group.
/// </summary>
public class TkSpriteGroup : MonoBehaviour {
	private tk2dSprite[] sprites;
	private Color tempColor;

	void Awake()
	{
		// Children are collected only once in Awake; sprites added later are not affected.
		sprites = GetComponentsInChildren<tk2dSprite>();
	}

	public void SetAlpha(float pAlpha)
	{
		for(int i = 0; i < sprites.Length; i++)
		{
			tempColor = sprites[i].color;
			tempColor.a = pAlpha;
			sprites[i].color = tempColor;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
