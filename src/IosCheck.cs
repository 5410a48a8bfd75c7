using UnityEngine;

public class IosCheck : MonoBehaviour {

	void Awake () 
	{
		// This object deactivates itself when it first wakes; no platform test happens here.
		gameObject.SetActive(false);
	}
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

}
