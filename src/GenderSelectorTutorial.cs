/*
 * Shows the character object that matches the game manager's character number when the scene
 * starts: 1 enables boy and hides girl, 2 does the reverse, and any other value leaves both
 * unchanged.
 */
using UnityEngine;

public class GenderSelectorTutorial : MonoBehaviour
{
    public GameObject boy;
    public GameObject girl;
    
    // Use this for initialization
    void Start ()
    {
        if (GameManager.Instance().characterNumber == 1)
        {
            boy.SetActive(true);
            girl.SetActive(false);
        }
        if (GameManager.Instance().characterNumber == 2)
        {
            boy.SetActive(false);
            girl.SetActive(true);
        }
    }
	

    // Update is called once per frame
    void Update ()
    {
		
    }
    
    

}
