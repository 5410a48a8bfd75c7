/*
 * Aims and fires the player's bubble and manages the pair of current and next bubbles. Mouse input
 * (test-level mode) or first-touch input becomes an angle clamped to 15–165 degrees. The angle
 * rotates the shooter and redraws a dotted guide that can bounce once off the left or right wall
 * line. Releasing inside the touch area gives the current bubble a MovingBubble velocity and sets
 * WAIT. Swap and refill tweens restore SHOOT when they finish. Bubble types come from the level's
 * scripted color list first, then at random from the types on the grid.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class Shooter : MonoBehaviour {
	
	public static Shooter _instance;
	
	/// <summary>
	/// SHOOT accepts aiming and firing. WAIT blocks them until OnSwap, OnNext or
	/// MakeThisBubbleFromList sets SHOOT again.
	/// </summary>
	public ShooterState shooterState = ShooterState.SHOOT;
	
	[HideInInspector]
	public GameBubble currentBubble;
	[HideInInspector]
	public GameBubble nextBubble;
	
	private float _shootingAngle;
	/// <summary>
	/// Angles are measured in degrees from the +x axis and clamped to [15, 165], so every shot has
	/// an upward part.
	/// </summary>
	private float _shootingMinAngle = 15;
	
	public Transform nextPosition;
	public Transform nextEntryPosition;
	
	/// <summary>
	/// This duration is shared by the swap, the refill and the next-bubble slide-in tweens.
	/// </summary>
	private float _swapTime = 0.5f;
	
	/// <summary>
	/// A pool of 30 dots spawned once in Awake. DrawTrajectory repositions and toggles them instead
	/// of spawning new ones.
	/// </summary>
	public List<Transform> trajectoryPoints;
	/// <summary>
	/// The guide polyline: the shooter position, an optional wall hit and an end point.
	/// </summary>
	private List<Vector2> points;
	[HideInInspector]
	public int trajectoryLength;
	
	/// <summary>
	/// Shared by both Make methods, so the current and next bubbles use up the level's color list
	/// in order.
	/// </summary>
	private int _bubbleColorCounter;
	
	public GameObject hand;
	
	private bool mouseDown;
	
	/// <summary>
	/// Screen-space touch bounds, computed once in Awake from the area transforms and used by
	/// IsFingerInArea.
	/// </summary>
	private Vector3 touchMinY1;
	private Vector3 touchMinY2;
	private Vector3 touchMinX1;
	private Vector3 touchMinX2;
	
	public Transform touchAreaY1;
	public Transform touchAreaY2;
	public Transform touchAreaX1;
	public Transform touchAreaX2;
	
	public ParticleSystem boosterCreate;
	
	/// <summary>
	/// The last random type given to the next bubble, used to avoid repeating it.
	/// </summary>
	private BubbleType _lastNextColor;
	
	[HideInInspector]
	public Vector2 leftStart;
	[HideInInspector]
	public Vector2 leftEnd;
	[HideInInspector]
	public Vector2 rightStart;
	[HideInInspector]
	public Vector2 rightEnd;
	
	private float _swapInfoCounter = 2.5f;
	
	public List<BubbleType> bubbleTypesBegin;
	
	/*********************************************/
	
	public static Shooter Instance() {
		return _instance;	
	}
	
	public void SetTrajectory() {
		trajectoryLength = 7;
	}
	
	void Awake () {
		_instance = this;
		
		// Awake needs Camera.main and the "Trajectory" pool to exist, because it caches screen
		// positions and spawns dots here.
		trajectoryPoints = new List<Transform>();
		
		for (int n = 0; n < 30; n++) {
			Transform point = PoolManager.Pools["Trajectory"].Spawn("TrajectoryPoint", new Vector3(0, 0, -10), Quaternion.identity);
			trajectoryPoints.Add(point);
		}
		
		points = new List<Vector2>();
		
		touchMinY1 = Camera.main.WorldToScreenPoint(touchAreaY1.position);
		touchMinY2 = Camera.main.WorldToScreenPoint(touchAreaY2.position);
		
		touchMinX1 = Camera.main.WorldToScreenPoint(touchAreaX1.position);
		touchMinX2 = Camera.main.WorldToScreenPoint(touchAreaX2.position);
		
		trajectoryLength = 2;
		
		hand.SetActive(false);
		
		boosterCreate.Stop();
	}
	
	// Use this for initialization
	void Start () {
		// The current bubble takes the first list entry and the next bubble takes the second,
		// because each call advances _bubbleColorCounter.
		MakeThisBubbleFromList();
		MakeNextBubbleFromList();
		
		leftStart = GameGrid.Instance().gameObject.transform.position;
		leftEnd = leftStart - Vector2.up * 25;
			
		rightStart = leftStart + Vector2.right * GameGrid.Instance().boundRight;
		rightEnd = rightStart - Vector2.up * 25;
		
		// A snapshot of the bubble types on the grid when the level starts.
		bubbleTypesBegin = GameGrid.Instance().GetAllTypes();
		
		// On levels below 4 a hand sweeps the aim between 45 and 135 degrees over 3 seconds,
		// ping-pong. Each tween step runs Angle, which also redraws the guide.
		if (GameManager.Instance().currentLevel < 4) {
			hand.SetActive(true);
			LeanTween.value(hand, Angle, 45, 135, 3).setLoopPingPong().setEase(LeanTweenType.easeInOutSine);
		}
	}

	/// <summary>
	/// Sin(90-a) and Cos(90-a) equal cos a and sin a, so the hand sits 3 units out along the aim.
	/// At a = 45 it sits about (2.12, 2.12) from the shooter.
	/// </summary>
	private void Angle(float a) {
		_shootingAngle = a;
		CalculateTrajectory();
		
		Vector3 p = Vector3.zero;
		p.x = Mathf.Sin((-_shootingAngle + 90) * Mathf.Deg2Rad) * 3;
		p.y = Mathf.Cos((-_shootingAngle + 90) * Mathf.Deg2Rad) * 3;
		
		hand.transform.position = transform.position + p;
			
	}
	
	public void HideTrajectory (){
		for (int n = 0; n < trajectoryPoints.Count; n++) {
			trajectoryPoints[n].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Casts a 50-unit ray along the aim and intersects it with the infinite wall line on the side
	/// it points to. If the wall lies within trajectoryLength, the hit point and a mirrored
	/// remainder are added. For example, with length 7 and a wall hit at 4 units, 3 units continue
	/// after the bounce. Otherwise a straight segment of full length is added.
	/// </summary>
	private void CalculateTrajectory() {
		points.Clear();
		points.Add(transform.position);
		
		float xD = Mathf.Cos(_shootingAngle * Mathf.Deg2Rad);
		float yD = Mathf.Sin(_shootingAngle * Mathf.Deg2Rad);
		
		Vector2 direction = new Vector2(xD, yD);
		
		Vector2 orig = transform.position;
		Vector2 end = orig + new Vector2(xD, yD) * 50;
		
		Vector2 intersectionL = Misc.LineIntersectionPoint(orig, end, leftStart, leftEnd);
		
		// If xD is exactly 0, neither branch adds a point. Only the origin remains, so
		// DrawTrajectory draws no dots.
		if (xD < 0) {
			float lengthL = Vector2.Distance(orig, intersectionL);
			float lenghtLeft = trajectoryLength - lengthL;
			if (lenghtLeft > 0) {
				// Bouncing off a vertical wall flips the x direction and keeps y.
				Vector2 newEnd = intersectionL + new Vector2(-xD, yD).normalized * lenghtLeft;
				
				points.Add(intersectionL);
				points.Add(newEnd);
			} else {
				Vector2 newEnd = orig + direction.normalized * trajectoryLength;
				points.Add(newEnd);
			}
		} else {
			Vector2 intersectionR = Misc.LineIntersectionPoint(orig, end, rightStart, rightEnd);
			if (xD > 0) {
				float lengthR = Vector2.Distance(orig, intersectionR);
				float lenghtRight = trajectoryLength - lengthR;
				if (lenghtRight > 0) {
					Vector2 newEnd = intersectionR + new Vector2(-xD, yD).normalized * lenghtRight;
					
					points.Add(intersectionR);
					points.Add(newEnd);
				} else {
					Vector2 newEnd = orig + direction.normalized * trajectoryLength;
					points.Add(newEnd);
				}
			}
		}
		
		DrawTrajectory(points);
	}
	
	/// <summary>
	/// Places a dot every 0.5 units from each point toward the next, alternating 1/1.5 scale and
	/// full scale. The dot that overshoots a segment end is not counted: the next segment reuses
	/// its slot, shifted by the overshoot distance, so spacing continues across the bounce.
	/// </summary>
	private void DrawTrajectory(List<Vector2> pPoints) {
		
		for (int n = 0; n < trajectoryPoints.Count; n++) {
			trajectoryPoints[n].gameObject.SetActive(false);
		}
		
		int counter = 0;
		float additionalSize = 0.0f;
		
		for (int n = 0; n < pPoints.Count-1; n++) {
			float dist = Vector2.Distance(pPoints[n], pPoints[n+1]);
			Vector2 dir = pPoints[n] - pPoints[n+1];

			float add = 0.5f;
			float curAdd = 0;
			
			while (true) {
				trajectoryPoints[counter].gameObject.transform.position = pPoints[n] - dir.normalized * (curAdd + additionalSize);
				
				if (counter % 2 == 0) {
					trajectoryPoints[counter].localScale = Vector2.one/1.5f;
				} else {
					trajectoryPoints[counter].localScale = Vector2.one;
				}	
				
				// Returns before this dot is activated, so the colliding dot and every later one
				// stay hidden and the guide stops at the first bubble it meets.
				if (GameGrid.Instance().IsCollidingOthers(trajectoryPoints[counter].gameObject.transform.position)) return;
				
				trajectoryPoints[counter].gameObject.SetActive(true);
				
				
				curAdd += add;
				if (curAdd >= dist+add+0.1f) {
					additionalSize = Vector2.Distance(pPoints[n+1], trajectoryPoints[counter].gameObject.transform.position);
					break;
				}
				
				counter++;
			}
		}
	}
	
	public void MakeSpecial(BubbleType pBubbleType) {
		// Replaces the current bubble in place with a new bubble of the requested type at the
		// shooter, then plays the booster particles and sound.
		DestroyImmediate(currentBubble.gameObject);
		DestroyImmediate(currentBubble);	
		
		currentBubble = GameGrid.Instance().MakeNewBubble(pBubbleType, transform.position);
		boosterCreate.Play();
		MasterAudio.PlaySoundAndForget("Sparkles");
	}
	
	public void SwapBubbles() {
		// Only a regular bubble swaps, and only in SHOOT. WAIT lasts until OnSwap, so a shot
		// cannot start while the two bubbles are moving.
		if (shooterState == ShooterState.SHOOT &&
			currentBubble.bubbleType != BubbleType.AllColors && 
			currentBubble.bubbleType != BubbleType.AtomBomb &&
			currentBubble.bubbleType != BubbleType.LineBomb &&
			currentBubble.bubbleType != BubbleType.Bomb &&
			currentBubble.bubbleType != BubbleType.EatColors
			) 
		{
			shooterState = ShooterState.WAIT;
			
			LeanTween.move(currentBubble.gameObject, nextBubble.transform.position, _swapTime).setEase(LeanTweenType.easeOutSine).setOnComplete(OnSwap);
			LeanTween.move(nextBubble.gameObject, transform.position, _swapTime).setEase(LeanTweenType.easeOutSine);
		}
	}
	
	/// <summary>
	/// Promotes the next bubble to current and slides it to the shooter; OnNext restores SHOOT when
	/// it arrives. A fresh next bubble is created at once and slides in from the entry point.
	/// </summary>
	public void NewBubbles() {
		currentBubble = nextBubble;

		LeanTween.move(currentBubble.gameObject, transform.position, _swapTime).setEase(LeanTweenType.easeOutSine).setOnComplete(OnNext);
		
		MakeNextBubbleFromList();
	}
	
	private void OnSwap() {
		GameBubble _temp = currentBubble;
		
		currentBubble = nextBubble;
		nextBubble = _temp;
		
		shooterState = ShooterState.SHOOT;
	}
	
	private void OnNext() {
		shooterState = ShooterState.SHOOT;
	}
	
	/// <summary>
	/// Uses the level's scripted colors while any remain, then picks at random from the types on
	/// the grid. An empty grid falls back to Red.
	/// </summary>
	public void MakeThisBubbleFromList() {
		if (LevelManager.Instance().currentLevel.bubbleColors.Length > 0 && _bubbleColorCounter < LevelManager.Instance().currentLevel.bubbleColors.Length) {
			currentBubble = GameGrid.Instance().MakeNewBubble((BubbleType)LevelManager.Instance().currentLevel.bubbleColors[_bubbleColorCounter++], transform.position);	
		} else {
			List<BubbleType> allTypes = GameGrid.Instance().GetAllTypes();
			
			if (allTypes.Count <= 0) allTypes.Add(BubbleType.Red);
			int rand = Random.Range(0, allTypes.Count);
			currentBubble = GameGrid.Instance().MakeNewBubble(allTypes[rand], transform.position);
		}
		
		shooterState = ShooterState.SHOOT;
	}
	
	public void MakeNextBubbleFromList() {
		if (LevelManager.Instance().currentLevel.bubbleColors.Length > 0 && _bubbleColorCounter < LevelManager.Instance().currentLevel.bubbleColors.Length) {
			nextBubble = GameGrid.Instance().MakeNewBubble((BubbleType)LevelManager.Instance().currentLevel.bubbleColors[_bubbleColorCounter++], nextEntryPosition.position);	
		} else {
			List<BubbleType> allTypes = GameGrid.Instance().GetAllTypes();
			
			if (allTypes.Count <= 0) allTypes.Add(BubbleType.Red);
			int rand = Random.Range(0, allTypes.Count);
			// Steps to the following type, wrapping to 0, when the random pick repeats the last
			// next color. With only one type the same color repeats anyway.
			if (allTypes[rand] == _lastNextColor) {
				rand++;	
				if (rand >= allTypes.Count) rand = 0;
			}
			_lastNextColor = allTypes[rand];
			nextBubble = GameGrid.Instance().MakeNewBubble(allTypes[rand], nextEntryPosition.position);
		}
		
		LeanTween.move(nextBubble.gameObject, nextPosition.position, _swapTime).setEase(LeanTweenType.easeOutSine);
	}
	
	/// <summary>
	/// In screen coordinates: anything below Y1 is rejected, between Y1 and Y2 only x within [X1,
	/// X2] is accepted, and above Y2 any x is accepted.
	/// </summary>
	private bool IsFingerInArea(Finger pFinger) {
		if (pFinger.y < touchMinY1.y) return false;
		
		if (pFinger.y < touchMinY2.y) {
			if (pFinger.x < touchMinX1.x || pFinger.x > touchMinX2.x) return false;
			
			return true;
		} else {
			return true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Input is read only when the shooter is ready, the level is playing and no popup is open.
		if (shooterState == ShooterState.SHOOT && LevelManager.Instance().levelState == LevelState.PLAY &&
			PopUpManager.Instance().currentPopUpState == PopUpState.NONE) {
			
			// In test-level mode the mouse stands in for touch. Pressing begins, holding re-aims
			// every frame, and releasing fires, or does nothing if the pointer is outside the
			// area.
			if (LevelManager.Instance().levelEditor.levelMode == LevelManager.LevelMode.TESTLEVEL) {
				if (Input.GetMouseButtonDown(0)) {
					mouseDown = true;
					Finger newFinger = new Finger();
					newFinger.x = Input.mousePosition.x;
					newFinger.y = Input.mousePosition.y;
					HandleTouchBegan(newFinger);
				}
			
				if (mouseDown) {
					Finger newFinger = new Finger();
					newFinger.x = Input.mousePosition.x;
					newFinger.y = Input.mousePosition.y;
					HandleTouchMoved(newFinger);
				}
			
				if (Input.GetMouseButtonUp(0)) {
					mouseDown = false;
					Finger newFinger = new Finger();
					newFinger.x = Input.mousePosition.x;
					newFinger.y = Input.mousePosition.y;
					
					if (!IsFingerInArea(newFinger)) {
						HandleTouchCanceled(newFinger);	
					} else {
						HandleTouchEnded(newFinger);	
					}
				}
			} else {
				// Only the first touch is read. A touch outside the area skips phase handling, so
				// lifting it there never fires.
				if (Input.touchCount > 0) {
					Touch curTouch = Input.GetTouch(0);	
					Finger newFinger = new Finger();
					newFinger.x = curTouch.position.x;
					newFinger.y = curTouch.position.y;
					
					if (!IsFingerInArea(newFinger)) {
						HandleTouchCanceled(newFinger);
						return;
					}

					if (curTouch.phase == TouchPhase.Began) {
						HandleTouchBegan(newFinger);
					}
					
					if (curTouch.phase == TouchPhase.Moved) {
						HandleTouchMoved(newFinger);
					}
					
					if (curTouch.phase == TouchPhase.Ended) {
						HandleTouchEnded(newFinger);
					}
					
					if (curTouch.phase == TouchPhase.Canceled) {
						HandleTouchCanceled(newFinger);
					}
				}
			}
		}
	}
	
	public void HandleTouchBegan(Finger f) {
		// Aims at once on touch-down, then stops and hides the tutorial hand.
		HandleTouchMoved(f);
		
		LeanTween.cancel(hand);
		if (hand.activeSelf) hand.SetActive(false);
	}
	
	public void HandleTouchMoved (Finger f) {
		Vector3 pos = Camera.main.ScreenToWorldPoint(new Vector3(f.x, f.y));
		
		Vector3 shooterPosition = transform.position;
		// Atan2 gives the angle from the +x axis: a touch straight above the shooter gives 90, and
		// one down-left gives an angle below -90 that clamps to 15.
		_shootingAngle = Mathf.Rad2Deg * Mathf.Atan2(pos.y - shooterPosition.y, pos.x - shooterPosition.x);
		
		if (_shootingAngle < _shootingMinAngle) _shootingAngle = _shootingMinAngle;
		if (_shootingAngle > 180 - _shootingMinAngle) _shootingAngle = 180 - _shootingMinAngle;
		
		// Subtracting 90 makes straight up (90) a zero rotation.
		transform.rotation = Quaternion.Euler(0, 0, (_shootingAngle-90));
		
		if (shooterState == ShooterState.SHOOT) {
			CalculateTrajectory();
		}
	}
	
	public void HandleTouchCanceled (Finger f) {
	}
	
	public void HandleTouchEnded (Finger f) {
		// Setting WAIT before firing blocks further input until a new bubble sets SHOOT.
		_swapInfoCounter = 0;
		
		shooterState = ShooterState.WAIT;
		StartFire();
	}
	
	private void StartFire() {
		// Re-clamps the angle, because Angle from the tutorial tween can also set it.
		if (_shootingAngle < _shootingMinAngle) _shootingAngle = _shootingMinAngle;
		if (_shootingAngle > 180 - _shootingMinAngle) _shootingAngle = 180 - _shootingMinAngle;
		
		float xD = Mathf.Cos(_shootingAngle * Mathf.Deg2Rad);
		float yD = Mathf.Sin(_shootingAngle * Mathf.Deg2Rad);
		
		// Reuses an existing MovingBubble, or adds one the first time this bubble is fired.
		MovingBubble mBubble = currentBubble.gameObject.GetComponent<MovingBubble>();
		if (mBubble == null) mBubble = currentBubble.gameObject.AddComponent<MovingBubble>();
		
		mBubble.SetVelocity(new Vector2(xD, yD));
		
		// Only the horizontal part of the aim direction is passed on.
		CController.Instance().MakeJump(new Vector3(xD, 0, 0));
		
		if (currentBubble.bubbleType != BubbleType.AllColors && 
			currentBubble.bubbleType != BubbleType.LineBomb && 
			currentBubble.bubbleType != BubbleType.EatColors && 
			currentBubble.bubbleType != BubbleType.Bomb && 
			currentBubble.bubbleType != BubbleType.AtomBomb && 
			currentBubble.bubbleType != BubbleType.LineBomb) {
			// Only regular bubbles use up a shot from bubblesLeft; special bubbles are free.
			LevelManager.Instance().bubblesLeft--;
		}
	}
}
