/*
 * Shows the level-success popup as a singleton: enabling it writes the level label and picks the
 * character sprite from GameManager. SetStars turns on and animates the earned stars and, with a
 * bonus, pays diamonds through SetWon, which adds to GameManager's total and then calls
 * SetDiamonds. Next shuts the level down and fades to scene 2.
 */
using UnityEngine;


public class PopUpSuccess : MySingleton<PopUpSuccess> 
{
	public GameObject boy;
	public GameObject girl;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;
	
	public tk2dTextMesh level;
	public tk2dTextMesh won;
	
	public GameObject bonus;

	void OnEnable()
	{
		level.text = "LEVEL " + GameManager.Instance().currentLevel;

		// A characterNumber other than 1 or 2 leaves both sprites as they were.
		if(GameManager.Instance().characterNumber == 1)
		{
			boy.SetActive(true);
			girl.SetActive(false);
		}


		if(GameManager.Instance().characterNumber == 2)
		{
            boy.SetActive(false);
			girl.SetActive(true);
		}
	}

    public void SetWon(int pWon)
    {
        // The bonus badge is only ever turned on here, never hidden, so a reused popup keeps it
        // showing.
        if (LevelManager.Instance().currentLevel.win > 0)
            bonus.SetActive(true);

        won.text = pWon.ToString();
        // The total is raised before SetDiamonds runs, so that call sees the new value; e.g. 40
        // diamonds and pWon 3 give 43.
        GameManager.Instance().diamonds += pWon;
        GameManager.Instance().SetDiamonds();
    }



	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Values outside 0..3 change nothing. With pBonus, each star pays 1 diamond.
    /// </summary>
    public void SetStars(int pNumber, bool pBonus)
    {
        // Zero hides every star, with no payout and no animation.
        if (pNumber == 0)
        {
            star1.SetActive(false);
            star2.SetActive(false);
            star3.SetActive(false);
        }

        if (pNumber == 1)
        {
            if (pBonus)
                SetWon(1);

            star1.SetActive(true);
            star2.SetActive(false);
            star3.SetActive(false);

            // Each star runs its own staggered entrance through its StarAnimation delay.
            star1.GetComponent<StarAnimation>().MakeAnimation();
        }

        if (pNumber == 2)
        {
            if (pBonus)
                SetWon(2);

            star1.SetActive(true);
            star2.SetActive(true);

            star3.SetActive(false);

            star1.GetComponent<StarAnimation>().MakeAnimation();
            star2.GetComponent<StarAnimation>().MakeAnimation();
        }

        if (pNumber == 3)
        {
            if (pBonus)
                SetWon(3);

            star1.SetActive(true);
            star2.SetActive(true);
            star3.SetActive(true);
             
            star1.GetComponent<StarAnimation>().MakeAnimation();
            star2.GetComponent<StarAnimation>().MakeAnimation();
            star3.GetComponent<StarAnimation>().MakeAnimation();
        }
    }

	public void Next()
	{
		LevelManager.Instance().ShutDownAll();
		// The level objects are shut down before the white fade starts loading scene index 2.
		CameraFade.LoadLevel(2, 0.25f, 0.25f, Color.white);
	}
}
