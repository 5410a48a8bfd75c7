// The host: plays the Unity engine's part for the game's scripts, whose scenes are not written. It
// makes the level scene (1) and the menu scene (2) with the real components, wires their inspector
// fields, runs frames and feeds the player's hand from standard input. It decides no game rule.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;

public static class Host
{
	public const int LEVELSCENE = 1;
	public const int MENUSCENE = 2;
	/// <summary>
	/// The generator settings made once by Start and handed to every LevelManager that BuildLevel
	/// makes, so a later play command keeps the arguments given at start.
	/// </summary>
	private static LevelManager.LevelEditor editor;
	/// <summary>
	/// The last scene number given to Build. Show uses it to choose the menu report or the level
	/// report; any value but MENUSCENE means the level.
	/// </summary>
	private static int scene;

	public static void Main(string[] args)
	{
		// Resolves the Assets folder against the working directory, so the host must be started
		// from the folder that holds it.
		Application.dataPath = System.IO.Path.GetFullPath("Assets");
		Start(args);
		string line;
		// Each line is carried out in full, frames included, before the next line is read; input
		// ending stops the host.
		while ((line = Console.ReadLine()) != null)
			Command(line);
	}

	/// <summary>
	/// Sets what the inspector and the level map would (level=N, character=1|2, any LevelEditor field
	/// by its name), then opens the level scene.
	/// </summary>
	public static void Start(string[] args)
	{
		// Defaults are set before the arguments are read, so an argument overrides them:
		// density=0.5 replaces 0.8.
		editor = new LevelManager.LevelEditor();
		editor.entropy = 0.3f;
		editor.density = 0.8f;
		editor.bubbles = new int[] { 1, 2, 3, 4 };
		editor.toys = new int[0];
		foreach (string arg in args)
		{
			// Each argument must have the form name=value. Without a '=', pair has one entry and
			// reading pair[1] throws.
			string[] pair = arg.Split('=');
			// level and character go to the GameManager singleton, not to editor; every other name
			// must match a field of LevelEditor.
			if (pair[0] == "level")
				GameManager.Instance().currentLevel = int.Parse(pair[1]);
			else if (pair[0] == "character")
				GameManager.Instance().characterNumber = int.Parse(pair[1]);
			else
			{
				// GetField matches a public field by its exact, case-sensitive name. An unknown
				// name gives null, and the next line then fails.
				FieldInfo field = typeof(LevelManager.LevelEditor).GetField(pair[0]);
				// The value text and the field's type go to LevelLoader.Parse, and its result must
				// fit the field.
				field.SetValue(editor, LevelLoader.Parse(field.FieldType, pair[1]));
			}
		}
		// Build is set as the load hook before the first LoadLevel, so the level scene's objects
		// are made when it loads.
		Application.onLoadLevel = Build;
		Application.LoadLevel(LEVELSCENE);
		Application.RunFrame();
	}

	/// <summary>
	/// One line of the player's hand: touch X Y, key escape, focus off|on, click Component.Method,
	/// frames N, play N, show.
	/// </summary>
	public static void Command(string pLine)
	{
		// RemoveEmptyEntries drops extra spaces between words, and a blank line does nothing.
		string[] words = pLine.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return;
		switch (words[0])
		{
			case "touch":
				// Parsing with the invariant culture reads 1.5 the same under any locale.
				Vector2 point = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				// A tap takes two frames: scripts see Began in one frame and Ended in the next.
				Input.SetTouch(point, TouchPhase.Began);
				Application.RunFrame();
				Input.SetTouch(point, TouchPhase.Ended);
				Application.RunFrame();
				break;
			case "key":
				// Matching ignores case, so "key escape" finds KeyCode.Escape; an unknown key name
				// throws.
				Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
				Application.RunFrame();
				break;
			case "focus":
				// Any word but "on" turns focus off. No frame runs here, so scripts only see the
				// change at the next command that runs frames.
				Application.SetFocus(words[1] == "on");
				break;
			case "click":
				Click(words[1]);
				Application.RunFrame();
				break;
			case "frames":
				// A count of zero or less runs no frame.
				for (int n = int.Parse(words[1]); n > 0; n--)
					Application.RunFrame();
				break;
			case "play":
				// The level scene is loaded again through Build, so a new LevelManager gets the
				// same editor with the new level number.
				GameManager.Instance().currentLevel = int.Parse(words[1]);
				Application.LoadLevel(LEVELSCENE);
				Application.RunFrame();
				break;
			case "show":
				Show();
				break;
			default:
				// Known commands with missing words throw when they read words[1] or words[2].
				Console.WriteLine("unknown command: " + pLine);
				break;
		}
	}

	/// <summary>
	/// A button press: calls the public method on the scene's active component of that name.
	/// </summary>
	private static void Click(string pTarget)
	{
		// The target must be Component.Method, for example "click GUIManager.BoosterBomb", which
		// calls BoosterBomb on the GUI object.
		string[] parts = pTarget.Split('.');
		foreach (UnityEngine.Object component in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
		{
			// Components match by their short type name, and the first match is used.
			if (component.GetType().Name == parts[0])
			{
				// GetMethod finds only a public method, and Invoke passes no arguments, so the
				// method must take none.
				component.GetType().GetMethod(parts[1]).Invoke(component, null);
				return;
			}
		}
		Console.WriteLine("no active " + parts[0]);
	}

	private static void Show()
	{
		GameManager game = GameManager.Instance();
		if (scene == MENUSCENE)
		{
			// Takes the first selector found, so the menu scene must hold one. Both characters
			// shown print "boygirl"; neither shown prints nothing.
			GenderSelectorTutorial selector = (GenderSelectorTutorial)UnityEngine.Object.FindObjectsOfType(typeof(GenderSelectorTutorial))[0];
			Console.WriteLine("menu: diamonds " + MenuGUI.Instance().diamonds.text + ", hearts " + game.heart + ", character " + (selector.boy.activeSelf ? "boy" : "") +
				(selector.girl.activeSelf ? "girl" : "") + ", IosCheck " + (UnityEngine.Object.FindObjectsOfType(typeof(IosCheck)).Length > 0 ? "shown" : "hidden"));
			foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(VertexGradientMenu)))
			{
				Mesh mesh = ((VertexGradientMenu)found).GetComponent<MeshFilter>().mesh;
				Console.WriteLine(((Component)found).gameObject.name + ": " + mesh.vertices.Length + " vertices, colours" + string.Concat(Array.ConvertAll(mesh.colors, c => " (" + c.r + " " + c.g + " " + c.b + ")")));
			}
			foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(typeof(tk2dTextMaxTextWidth)))
			{
				tk2dTextMesh text = ((tk2dTextMaxTextWidth)found).GetComponent<tk2dTextMesh>();
				// The scale that tk2dTextMaxTextWidth left on the text, to two decimals.
				Console.WriteLine("\"" + text.text + "\" at scale " + text.scale.x.ToString("0.00", CultureInfo.InvariantCulture));
			}
			return;
		}
		LevelManager level = LevelManager.Instance();
		// A goal of 0 marks a level won by clearing its coloured bubbles, and currentGoal then
		// counts those still left; otherwise it counts toys freed out of goal.
		Console.WriteLine("state " + level.levelState + ", pop-up " + PopUpManager.Instance().currentPopUpState + ", moves " + level.bubblesLeft +
			", score " + level.score + (level.goal == 0 ? ", bubbles to clear " + level.currentGoal : ", toys freed " + level.currentGoal + "/" + level.goal) +
			", stars " + StarBar.Instance().shouldPercent.ToString("0.00", CultureInfo.InvariantCulture) + ", diamonds " + game.diamonds + ", hearts " + game.heart +
			", grid top " + GameGrid.Instance().transform.position.y.ToString("0.00", CultureInfo.InvariantCulture));
		if (PopUpManager.Instance().currentPopUpState != PopUpState.NONE)
		{
			string shown = "";
			// The pop-up is found at index state minus one, so the popUps array in BuildLevel must
			// keep PopUpState's order after NONE. GetComponentsInChildren includes the pop-up's
			// own transform, so its name comes first.
			foreach (Transform part in PopUpManager.Instance().popUps[(int)PopUpManager.Instance().currentPopUpState - 1].GetComponentsInChildren<Transform>())
			{
				tk2dTextMesh text = part.GetComponent<tk2dTextMesh>();
				shown += " " + (text != null ? "\"" + text.text + "\"" : part.gameObject.name);
			}
			Console.WriteLine("pop-up shows" + shown);
		}
		string slots = "";
		// Button index n is GUIManager's booster id n, so the printed numbers are the boosters on
		// offer.
		for (int n = 0; n < GUIManager.Instance().boosterButtons.Length; n++)
		{
			if (GUIManager.Instance().boosterButtons[n].activeSelf)
				slots += " " + n;
		}
		Console.WriteLine("booster slots" + slots + "; trajectory " + game.boosterTraj + ", all colours " + game.boosterAll + ", bomb " + game.boosterBomb +
			", atom bomb " + game.boosterAtom + ", line bomb " + game.boosterLine + ", eat colours " + game.boosterPack);
		// For a turn about z, 2·atan2(z, w) gives the angle in radians. Adding 90 after converting
		// to degrees makes an unturned shooter read 90, and a 30° turn read 120.
		Quaternion aim = Shooter.Instance().transform.rotation;
		string dots = "";
		foreach (Transform dot in Shooter.Instance().trajectoryPoints)
		{
			// Dots not yet drawn wait unseen at the camera's plane.
			if (dot.gameObject.activeSelf && dot.position.z > -10)
				dots += " " + (Vector2)dot.position;
		}
		Console.WriteLine("current " + Shooter.Instance().currentBubble.bubbleType + ", next " + Shooter.Instance().nextBubble.bubbleType +
			", aim " + Math.Round(2 * Math.Atan2(aim.z, aim.w) * 180 / Math.PI + 90) + ", trajectory" + dots);

		GameBubble[,] bubbles = GameGrid.Instance().bubbles;
		// Starts at the level's own row count and grows to take in a lower row that holds a
		// bubble, so the empty extra rows below stay unprinted.
		int rows = level.currentLevel.bubbleGrid.rows;
		for (int row = 0; row < bubbles.GetLength(1); row++)
		{
			// Odd rows are indented by half a four-character cell and hold one column fewer, as in
			// the hex layout of BubbleGrid.
			string line = row % 2 == 0 ? "" : "  ";
			for (int col = 0; col < bubbles.GetLength(0) - row % 2; col++)
			{
				// Each cell takes four characters: "   ." when free, otherwise the type number, so
				// Red prints "   1".
				line += bubbles[col, row] == null ? "   ." : ((int)bubbles[col, row].bubbleType).ToString().PadLeft(4);
				if (bubbles[col, row] != null)
					rows = Math.Max(rows, row + 1);
			}
			if (row < rows)
				Console.WriteLine(line);
		}
	}

	private static void Build(int pScene)
	{
		// Recorded before building, so Show reports the scene just made.
		scene = pScene;
		if (pScene == MENUSCENE)
			BuildMenu();
		else
			BuildLevel();
	}

	private static void BuildLevel()
	{
		// An orthographic size of 8 shows world y from -8 to 8. The z of -10 is the plane at which
		// Show treats trajectory dots as not yet drawn.
		Camera camera = Make<Camera>("Main Camera", null, 0, 0);
		camera.orthographicSize = 8;
		camera.transform.position = new Vector3(0, 0, -10);

		LevelData data = Make<LevelData>("LevelData", null, 0, 0);
		TextAsset wave;
		// Loads Level_1, Level_2 and so on until the first name that is missing, so a gap in the
		// numbering ends the list.
		while ((wave = (TextAsset)Resources.Load("Level_" + (data.Waves.Count + 1))) != null)
			data.Waves.Add(wave);

		Make<GameGrid>("GameGrid", null, 0, 0);

		Shooter shooter = Make<Shooter>("Shooter", null, 0, -6.5f);
		shooter.nextPosition = Thing("NextPosition", null, -2.5f, -7);
		shooter.nextEntryPosition = Thing("NextEntryPosition", null, -5, -7);
		shooter.touchAreaY1 = Thing("TouchAreaY1", null, 0, -7.5f);
		shooter.touchAreaY2 = Thing("TouchAreaY2", null, 0, -5.5f);
		shooter.touchAreaX1 = Thing("TouchAreaX1", null, -2, 0);
		shooter.touchAreaX2 = Thing("TouchAreaX2", null, 2, 0);
		// Thing sets the world position after parenting, so the hand sits at y -3.5 whatever the
		// shooter's place.
		shooter.hand = Thing("Hand", shooter, 0, -3.5f).gameObject;
		shooter.boosterCreate = Make<ParticleSystem>("BoosterCreate", shooter, 0, -6.5f);

		SwapNotification swap = Make<SwapNotification>("SwapArrow", null, -2.5f, -7);
		swap.arrow = swap.gameObject.AddComponent<tk2dSprite>();

		StarBar bar = Make<StarBar>("StarBar", null, -4, 7.5f);
		bar.stars = Make<tk2dClippedSprite>("Stars", bar, -4, 7.5f);
		bar.star1 = Make<tk2dSprite>("Star1", bar, -4.5f, 7.5f);
		bar.star2 = Make<tk2dSprite>("Star2", bar, -4, 7.5f);
		bar.star3 = Make<tk2dSprite>("Star3", bar, -3.5f, 7.5f);

		Limit limit = Make<Limit>("Limit", null, 0, -4.5f);
		limit.limit = limit.gameObject.AddComponent<tk2dTiledSprite>();

		GUIManager gui = Make<GUIManager>("GUI", null, 0, -7.5f);
		// Six buttons, one per booster id from 0 to 5, in the order GUIManager uses.
		gui.boosterButtons = new GameObject[6];
		for (int n = 0; n < 6; n++)
			gui.boosterButtons[n] = Thing("Booster" + n, gui, 1.5f + n * 0.6f, -7.5f).gameObject;

		PopUpManager popUps = Make<PopUpManager>("PopUps", null, 0, 0);
		PopUpLevelStart start = PopUp<PopUpLevelStart>(popUps);
		start.infos = new GameObject[5];
		for (int n = 0; n < 5; n++)
			start.infos[n] = Thing("Info" + (n + 1), start, 0, 0).gameObject;
		start.nextButton = Thing("Next", start, 1, -2).gameObject;
		start.startButton = Thing("Start", start, 1, -2).gameObject;
		start.levelText = Make<tk2dTextMesh>("LevelText", start, 0, 2);
		start.goalText = Make<tk2dTextMesh>("GoalText", start, 0, -1);
		start.gameObject.AddComponent<TkSpriteGroup>();
		Make<tk2dSprite>("Background", start, 0, 0);

		PopUpSuccess success = PopUp<PopUpSuccess>(popUps);
		success.star1 = Star("Star1", success, -1.5f, 0);
		success.star2 = Star("Star2", success, 0, 0.2f);
		success.star3 = Star("Star3", success, 1.5f, 0.4f);
		success.level = Make<tk2dTextMesh>("LevelText", success, 0, 2);
		success.won = Make<tk2dTextMesh>("WonText", success, 0, -1);
		success.bonus = Thing("Bonus", success, 0, -1).gameObject;
		// The bonus starts hidden.
		success.bonus.SetActive(false);
		Make<RotateWinStar>("WinStar", success, 0, 0.5f).gameObject.AddComponent<tk2dSprite>();
		PopUpFailMore failMore = PopUp<PopUpFailMore>(popUps);
		failMore.diamonds = Make<tk2dTextMesh>("Diamonds", failMore, 0, -1);

		// This order decides the index that Show reads for each PopUpState.
		popUps.popUps = new GameObject[] { start.gameObject, PopUp<PopUpPause>(popUps).gameObject, PopUp<PopUpQuit>(popUps).gameObject,
			success.gameObject, PopUp<PopUpFail>(popUps).gameObject, failMore.gameObject, PopUp<PopUpFailMoreAds>(popUps).gameObject };

		LevelManager manager = Make<LevelManager>("LevelManager", null, 0, 0);
		manager.levelEditor = editor;
		// characters[0] is the boy and characters[1] the girl; both stand at the same spot and
		// start hidden.
		manager.characters = new GameObject[] { Character(Make<CController>("Boy", null, 2.5f, -7)), Character(Make<CController>("Girl", null, 2.5f, -7)) };
	}

	private static void BuildMenu()
	{
		Camera camera = Make<Camera>("Main Camera", null, 0, 0);
		camera.orthographicSize = 8;
		camera.transform.position = new Vector3(0, 0, -10);
		Make<AdChecker>("AdChecker", null, 0, 0);
		MenuGUI gui = Make<MenuGUI>("MenuGUI", null, 0, 0);
		gui.diamonds = Make<tk2dTextMesh>("Diamonds", gui, 3, 7);
		Make<SmartIAPListener>("SmartIAPListener", null, 0, 0);
		Make<ChartboostAdListener>("ChartboostAdListener", null, 0, 0);
		Characters(Make<GenderSelectorTutorial>("GenderSelector", null, 0, -4));
		Make<IosCheck>("IosCheck", null, 0, 0);

		// Two gradient segments are stacked: the lower one spans y -8 to 0, and the upper one,
		// chained to it by previousSegment, spans 0 to 8 and has no colours of its own.
		VertexGradientMenu bottom = Make<VertexGradientMenu>("Gradient", null, 0, -8);
		bottom.gameObject.AddComponent<MeshFilter>();
		bottom.leftBottom = new Color(0, 0, 1, 1);
		bottom.rightTop = new Color(0, 1, 1, 1);
		bottom.height = 8;
		VertexGradientMenu top = Make<VertexGradientMenu>("Gradient2", null, 0, 0);
		top.gameObject.AddComponent<MeshFilter>();
		top.previousSegment = bottom;
		top.height = 8;

		tk2dTextMesh title = Make<tk2dTextMesh>("Title", null, 0, 5);
		title.text = "Pop every bubble to free the toys";
		// A width limit of 4 for the title; Show prints the scale this leads to.
		title.gameObject.AddComponent<tk2dTextMaxTextWidth>().maxWidth = 4;
	}

	private static Transform Thing(string pName, Component pParent, float pX, float pY)
	{
		GameObject thing = new GameObject(pName);
		// The parent is set first and the world position after it, so the parent's place adds no
		// offset; z is always 0.
		thing.transform.parent = pParent == null ? null : pParent.transform;
		thing.transform.position = new Vector3(pX, pY, 0);
		return thing.transform;
	}

	private static T Make<T>(string pName, Component pParent, float pX, float pY) where T : Component, new()
	{
		return Thing(pName, pParent, pX, pY).gameObject.AddComponent<T>();
	}

	/// <summary>
	/// A hidden pop-up under the PopUpManager, with its boy and girl when it shows the character.
	/// </summary>
	private static T PopUp<T>(PopUpManager pManager) where T : MonoBehaviour, new()
	{
		// Boy and girl objects are added only when the pop-up type has public fields of those
		// names; the pop-up then starts inactive.
		T popUp = Characters(Make<T>(typeof(T).Name, pManager, 0, 0));
		popUp.gameObject.SetActive(false);
		return popUp;
	}

	private static T Characters<T>(T pComponent) where T : Component
	{
		foreach (string name in new string[] { "boy", "girl" })
		{
			// GetField finds only a public field named exactly "boy" or "girl". Other types are
			// left as they are, and each new child is placed at the world origin.
			FieldInfo field = typeof(T).GetField(name);
			if (field != null)
				field.SetValue(pComponent, Thing(name, pComponent, 0, 0).gameObject);
		}
		return pComponent;
	}

	private static GameObject Star(string pName, Component pParent, float pX, float pDelay)
	{
		// Every star sits at y 0. The fourth parameter is only the delay of its StarAnimation, so
		// Star3 waits 0.4.
		tk2dSprite star = Make<tk2dSprite>(pName, pParent, pX, 0);
		star.gameObject.AddComponent<StarAnimation>().delay = pDelay;
		return star.gameObject;
	}

	/// <summary>
	/// A character waits hidden until LevelManager shows the chosen one.
	/// </summary>
	private static GameObject Character(CController pCharacter)
	{
		pCharacter.gameObject.SetActive(false);
		return pCharacter.gameObject;
	}
}
