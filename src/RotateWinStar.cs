using UnityEngine;

public class RotateWinStar : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins clockwise around the world z axis at 0.3 per second, framerate independent.
		transform.RotateAround(Vector3.forward, - Time.deltaTime * 0.3f);
	}
}
