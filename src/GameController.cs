/*
 * Runs one round of a bottle-throwing game: it reads level, timer, target, score and power-up
 * flags from PlayerPrefs, sets up a row of bottle planes with random textures, and spawns a
 * throwable Player object. Update turns a downward mouse or touch drag that began on the spawned
 * player into an impulse through DoInput, which flags LateUpdate to spawn the next player. GotHit,
 * ContinueHit and MissHit are public entry points that change bottle state and the combo
 * multiplier. OnGUI draws the score, target, level and countdown, fires timeUP once the countdown
 * drops below zero, and handles the pause menu; pause state is shared through ispause and
 * Time.timeScale.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GameController : MonoBehaviour
{
	public Texture2D[] Bottels;
	public Texture2D[] BrokenBottels;
	public Texture PasueBG;
	public Texture2D BlackBoard;
	public GameObject BrokeAnimation;
	public GameObject Player;
	public GameObject[] BottlePlane;
	private GameObject CurrentPlayer;
	public GameObject shield;
	public GameObject stars;
	public GameObject bombObj;
	public GameObject TimeupObj;
	public GameObject Toop;
	public bool[] BootleHits;
	public bool ForceAdded;
	private bool touched;
	public bool ispause;
	public bool gameStart;
	private bool istimeup;
	private bool isShield;
	private bool isBomb;
	private bool isBonus;
	public bool test;
	private int HitCount;
	private int[] BootlePattern;
	public int maxBottle;
	public int IncrementScore;
	public int level;
	public int timelimit;
	private int timeLeft;
	private int iScore;
	private int buttonHeight;
	private int buttonWidth;
	private float shieldInterval;
	private float lastShieldTime;
	private float BombInterval;
	private float lastBombTime;
	public float endTime;
	private float fScore;
	public float pauseTime;
	public float timer;
	public GUISkin myskin;
	public GUIStyle resumeStyle;
	public GUIStyle quitStyle;
	public GUIStyle leftblueStyle;
	public GUIStyle rightblueStyle;
	public GUIStyle leftblackStyle;
	public GUIStyle rightblackStyle;
	private Vector3 touchStart;
	private Vector3 touchEnd;
	public Vector3 laser_origin;
	public Vector3 p1;
	public Vector3 p2;
	public Vector3 v;
	public Vector3 swap_position;
	public AudioClip timeAudio;
	public AudioClip starSound;
	public Transform SpwanPoint;
	public Transform timeupPos;
	private RaycastHit hit;
	public Material[] BrokenBottelsAnimation;
	
	
	public GameController()
	{
		// Default aim origin; Update replaces it with the spawn point's position whenever the
		// mouse ray points roughly straight ahead.
		laser_origin = new Vector3(0, 0, 3);
	}
	
	public virtual void Awake()
	{
		// GetInt returns 0 when the key is absent, so this runs on a fresh install or after a
		// wipe. It clears every key but carries LevelEndScore and HighScore across, then writes
		// level 1 defaults.
		if (PlayerPrefs.GetInt("Level") == 0)
		{
			int LevelEndScore = PlayerPrefs.GetInt("LevelEndScore", 0);
			int HighScore = PlayerPrefs.GetInt("HighScore", 0);
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("LevelEndScore", LevelEndScore);
			PlayerPrefs.SetInt("HighScore", HighScore);
			PlayerPrefs.SetInt("Level", 1);
			PlayerPrefs.SetInt("Target", 60);
			PlayerPrefs.SetInt("Timer", 90);
			PlayerPrefs.SetInt("Score", 0);
		}
	}
	
	public virtual void Start()
	{
		swap_position = GameObject.Find("SpwanPoint").transform.position;
		IncrementScore = 1;
		fScore = PlayerPrefs.GetInt("Score");
		print("fScore: " + fScore);
		iScore = Mathf.FloorToInt(fScore);
		
		// Target is derived from Timer: 60 gives 55, 90 gives 60, 120 gives 70, 150 gives 80. Any
		// other Timer value leaves the stored Target as it is. The same table appears again below
		// and in the pause menu, so a change must be made in all three places.
		if (PlayerPrefs.GetInt("Level") == 1)
		{
			if (PlayerPrefs.GetInt("Timer") == 60)
			{
				PlayerPrefs.SetInt("Target", 55);
			}
			else
			{
				if (PlayerPrefs.GetInt("Timer") == 90)
				{
					PlayerPrefs.SetInt("Target", 60);
				}
				else
				{
					if (PlayerPrefs.GetInt("Timer") == 120)
					{
						PlayerPrefs.SetInt("Target", 70);
					}
					else
					{
						if (PlayerPrefs.GetInt("Timer") == 150)
						{
							PlayerPrefs.SetInt("Target", 80);
						}
					}
				}
			}
		}
		else
		{
			// Past level 1, progress is kept unless the round was entered from the main menu,
			// which restarts at level 1 with score 0.
			if (Menu.fromMainMenu)
			{
				PlayerPrefs.SetInt("Level", 1);
				
				if (PlayerPrefs.GetInt("Timer") == 60)
				{
					PlayerPrefs.SetInt("Target", 55);
				}
				else
				{
					if (PlayerPrefs.GetInt("Timer") == 90)
					{
						PlayerPrefs.SetInt("Target", 60);
					}
					else
					{
						if (PlayerPrefs.GetInt("Timer") == 120)
						{
							PlayerPrefs.SetInt("Target", 70);
						}
						else
						{
							if (PlayerPrefs.GetInt("Timer") == 150)
							{
								PlayerPrefs.SetInt("Target", 80);
							}
						}
					}
				}
				
				PlayerPrefs.SetInt("Score", 0);
			}
		}
		
		PlayerPrefs.Save();
		// Both arrays are sized by maxBottle, so BottlePlane must hold at least maxBottle entries,
		// each with a BottleColider component, or the loop below throws.
		BootlePattern = (new UnityScript.Lang.Array(maxBottle).ToBuiltin(typeof(int)) as int[]);
		BootleHits = (new UnityScript.Lang.Array(maxBottle).ToBuiltin(typeof(bool)) as bool[]);
		
		for (int i = 0; i < maxBottle; i++)
		{
			BootlePattern[i] = Random.Range(0, Bottels.Length);
			BootleHits[i] = false;
			BottlePlane[i].renderer.material.mainTexture = Bottels[BootlePattern[i]];
			(BottlePlane[i].GetComponent(typeof(BottleColider)) as BottleColider).isBroken = false;
		}
		
		Instantiate(Player, SpwanPoint.position, Quaternion.identity);
		PlayerPrefs.SetInt("IncrementScore", 1);
		
		if (PlayerPrefs.GetInt("isShield", 0) == 0)
		{
			isShield = false;
		}
		else
		{
			isShield = true;
			// Integer arithmetic: Random.Range(5, 10) yields 5 to 9, so at level 1 with a roll of
			// 7 the first shield comes after (60 - 8) / 2 = 26 seconds. Later shields use the 15
			// to 29 second interval set in Update.
			shieldInterval = (60 - (PlayerPrefs.GetInt("Level", 1) + Random.Range(5, 10))) / 2;
			lastShieldTime = Time.time;
			// Power-up flags are cleared as soon as they are read, so each purchase or award
			// applies to this round only.
			PlayerPrefs.SetInt("isShield", 0);
		}
		
		if (PlayerPrefs.GetInt("isBomb", 0) == 0)
		{
			isBomb = false;
		}
		else
		{
			isBomb = true;
			// Random.Range(3, 8) yields 3 to 7, so at level 1 with a roll of 3 the first bomb
			// comes after 54 seconds.
			BombInterval = 60 - (PlayerPrefs.GetInt("Level", 1) + Random.Range(3, 8));
			lastBombTime = Time.time;
			PlayerPrefs.SetInt("isBomb", 0);
		}
		
		if (PlayerPrefs.GetInt("isBonus", 0) == 0)
		{
			isBonus = false;
			timelimit = PlayerPrefs.GetInt("Timer");
			timeLeft = timelimit;
			timer = timelimit;
		}
		else
		{
			// A bonus round always lasts 30 seconds and switches off shields and bombs, whatever
			// flags were read above.
			timelimit = 30;
			timeLeft = timelimit;
			timer = timelimit;
			isBonus = true;
			isBomb = false;
			isShield = false;
			PlayerPrefs.SetInt("isBonus", 0);
		}
		
		buttonHeight = Screen.height / 12;
		// For a 720 pixel screen this gives 60 by 212 (60 * 3.54 = 212.4, truncated).
		buttonWidth = (int)(buttonHeight * 3.54f);
	}
	
	public virtual void saveGameState()
	{
		PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score", 0));
	}
	
	/// <summary>
	/// Setting istimeup first stops further throws and power-up spawns during the one-second wait
	/// before the scene changes. Run this through StartCoroutine, or it stops at the yield.
	/// </summary>
	public virtual IEnumerator BombHit()
	{
		istimeup = true;
		yield return new WaitForSeconds(1);
		Application.LoadLevel("BombHit");
	}
	
	public virtual void timeUP()
	{
		if (Menu.SoundCheck == true)
		{
			audio.PlayOneShot(timeAudio);
		}
		
		istimeup = true;
		saveGameState();
		// The time-up object is created, and then the Levels scene is requested in the same call.
		Instantiate(TimeupObj, timeupPos.position, Quaternion.identity);
		Application.LoadLevel("Levels");
	}
	
	public virtual void pauseGame()
	{
		ispause = true;
		// The pause start time is stored both in PlayerPrefs and in pauseTime. resumeGame and the
		// menu button read the PlayerPrefs copy.
		PlayerPrefs.SetFloat("pausetime", Time.realtimeSinceStartup);
		pauseTime = Time.realtimeSinceStartup;
		// With timeScale at 0, Update still runs. The countdown is held by the ispause check in
		// Update, not by the scale.
		Time.timeScale = 0;
	}
	
	public virtual void resumeGame()
	{
		// Shifts endTime forward by the paused span. For example, pausing at 40 s and resuming at
		// 55 s adds 15 s.
		endTime = endTime + Time.realtimeSinceStartup - PlayerPrefs.GetFloat("pausetime");
		ispause = false;
		Time.timeScale = 1;
	}
	
	public virtual void OnGUI()
	{
		GUI.DrawTexture(new Rect(Screen.width * 0, 80, Screen.width * 0.295f, Screen.height * 0.06f), BlackBoard);
		// Each label is drawn twice, black and then blue, in the same or a slightly offset rect,
		// which layers one style over the other.
		GUI.Label(new Rect(10, 90, 150, 30), "得分了: " + PlayerPrefs.GetInt("Score"), leftblackStyle);
		GUI.Label(new Rect(10, 90, 150, 30), "得分了: " + PlayerPrefs.GetInt("Score"), leftblueStyle);
		
		// Moves fScore 0.1 toward the saved score on every OnGUI call, so iScore catches up
		// gradually instead of jumping.
		if (fScore < PlayerPrefs.GetInt("Score", 0))
		{
			fScore = fScore + 0.1f;
			iScore = Mathf.FloorToInt(fScore);
		}
		
		string targetText = null;
		
		if (PlayerPrefs.GetInt("Level") == 1)
		{
			targetText = (PlayerPrefs.GetInt("isBonus", 0) == 0) ? ("目标 : " + PlayerPrefs.GetInt("Target")) : "Bonus Stage";
		}
		else
		{
			targetText = (PlayerPrefs.GetInt("isBonus", 0) == 0) ? ("目标 : " + PlayerPrefs.GetInt("Target")) : "Bonus Stage";
		}
		
		GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0.94f, Screen.width * 0.305f, Screen.height * 0.06f), BlackBoard);
		GUI.Label(new Rect(10, Screen.height - 35, 150, 30), targetText, leftblackStyle);
		GUI.Label(new Rect(10, Screen.height - 38, 150, 30), targetText, leftblueStyle);
		GUI.DrawTexture(new Rect(Screen.width * 0.75f, Screen.height * 0.94f, Screen.width * 0.25f, Screen.height * 0.06f), BlackBoard);
		GUI.Label(new Rect(Screen.width - 120, Screen.height - 35, 150, 30), "水平 : " + PlayerPrefs.GetInt("Level", 1).ToString(), rightblackStyle);
		GUI.Label(new Rect(Screen.width - 120, Screen.height - 38, 150, 30), "水平 : " + PlayerPrefs.GetInt("Level", 1).ToString(), rightblueStyle);
		
		// timeLeft is the floor of timer, so 0.5 s remaining still shows 0. Only when timer passes
		// below zero does the floor reach -1 and end the round; istimeup keeps timeUP from firing
		// again.
		if ((timeLeft < 0) && (!istimeup))
		{
			istimeup = true;
			timeUP();
		}
		else
		{
			int showTime = (timeLeft <= 0) ? 0 : timeLeft;
			GUI.DrawTexture(new Rect(Screen.width * 0.75f, 80, Screen.width * 0.25f, Screen.height * 0.06f), BlackBoard);
			GUI.Label(new Rect(Screen.width - 120, 90, 200, 30), "计时器: " + showTime.ToString(), rightblackStyle);
			GUI.Label(new Rect(Screen.width - 120, 90, 200, 30), "计时器: " + showTime.ToString(), rightblueStyle);
		}
		
		if (ispause)
		{
			GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0, Screen.width * 1, Screen.height * 1), PasueBG);
			
			// All three pause buttons share one custom style with blank text and are distinguished
			// only by their rects. This one restarts at level 1 in the Main scene.
			if (GUI.Button(new Rect(Screen.width * 0.35f, Screen.height * 0.58f, Screen.width * 0.36f, Screen.height * 0.1f), " ", myskin.customStyles[4]))
			{
				PlayerPrefs.SetInt("Level", 1);
				
				if (PlayerPrefs.GetInt("Timer") == 60)
				{
					PlayerPrefs.SetInt("Target", 55);
				}
				else
				{
					if (PlayerPrefs.GetInt("Timer") == 90)
					{
						PlayerPrefs.SetInt("Target", 60);
					}
					else
					{
						if (PlayerPrefs.GetInt("Timer") == 120)
						{
							PlayerPrefs.SetInt("Target", 70);
						}
						else
						{
							if (PlayerPrefs.GetInt("Timer") == 150)
							{
								PlayerPrefs.SetInt("Target", 80);
							}
						}
					}
				}
				
				PlayerPrefs.SetInt("Score", 0);
				ispause = false;
				Menu.fromMainMenu = false;
				// timeScale must be restored before loading, since it stays at 0 across scene
				// loads otherwise.
				Time.timeScale = 1;
				Application.LoadLevel("Main");
			}
			
			if (GUI.Button(new Rect(Screen.width * 0.35f, Screen.height * 0.735f, Screen.width * 0.46f, Screen.height * 0.1f), " ", myskin.customStyles[4]))
			{
				endTime = endTime + Time.realtimeSinceStartup - PlayerPrefs.GetFloat("pausetime");
				ispause = false;
				Menu.fromMainMenu = false;
				PlayerPrefs.SetInt("Score", 0);
				Time.timeScale = 1;
				Application.LoadLevel("MainMenuChecking");
			}
			
			if (GUI.Button(new Rect(Screen.width * 0.35f, Screen.height * 0.435f, Screen.width * 0.39f, Screen.height * 0.1f), " ", myskin.customStyles[4]))
			{
				resumeGame();
			}
		}
	}
	
	public virtual void CreateShield()
	{
		int randomBottle = Random.Range(0, maxBottle);
		Vector3 position = BottlePlane[randomBottle].transform.position;
		// The shield appears at a random bottle's position. Update destroys it by its clone name
		// once five bottles are hit in a normal round.
		Instantiate(shield, position, Quaternion.Euler(0, 180, 180));
	}
	
	public virtual void CreateBomb()
	{
		int randomBottle = Random.Range(0, maxBottle);
		Vector3 position = BottlePlane[randomBottle].transform.position;
		// The bomb is placed one unit below and half a unit in front of the chosen bottle.
		position.y = position.y - 1;
		position.z = position.z - 0.5f;
		Instantiate(bombObj, position, Quaternion.Euler(90, 180, 0));
	}
	
	public virtual IEnumerator GotHit(int pos)
	{
		BootleHits[pos] = true;
		BottlePlane[pos].renderer.material.mainTexture = BrokenBottels[BootlePattern[pos]];
		// The prefab's material is set before Instantiate, so the spawned break animation matches
		// this bottle's pattern index.
		BrokeAnimation.renderer.material = BrokenBottelsAnimation[BootlePattern[pos]];
		HitCount++;
		Instantiate(BrokeAnimation, BottlePlane[pos].transform.position, Quaternion.identity);
		
		// In a bonus round the bottle is restored with a new random pattern after half a second.
		// HitCount keeps rising but never triggers the full-set refill, which is limited to normal
		// rounds.
		if (isBonus)
		{
			yield return new WaitForSeconds(0.5f);
			
			BootlePattern[pos] = Random.Range(0, Bottels.Length);
			BootleHits[pos] = false;
			BottlePlane[pos].renderer.material.mainTexture = Bottels[BootlePattern[pos]];
			(BottlePlane[pos].GetComponent(typeof(BottleColider)) as BottleColider).isBroken = false;
		}
	}
	
	public virtual void ContinueHit()
	{
		// Each consecutive hit raises the stored multiplier by one. For example, three hits in a
		// row after a reset give 4. MissHit brings it back to 1.
		PlayerPrefs.SetInt("IncrementScore", IncrementScore += 1);
	}
	
	public virtual void MissHit()
	{
		IncrementScore = 1;
		PlayerPrefs.SetInt("IncrementScore", IncrementScore);
	}
	
	public virtual void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			pauseGame();
		}
		
		// The countdown starts only after the first qualifying swipe sets gameStart in DoInput.
		if ((gameStart) && (!ispause))
		{
			timer -= Time.deltaTime;
			timeLeft = Mathf.FloorToInt(timer);
		}
		
		if ((Input.GetButtonDown("Fire1")) && (!ispause))
		{
			Ray clickRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			// A press only selects a throwable object if the ray hits an object with exactly this
			// clone name. touchStart is recorded on every press, though.
			if ((Physics.Raycast(clickRay, out hit, float.PositiveInfinity)) && (hit.collider.gameObject.name == "Player3(Clone)"))
			{
				CurrentPlayer = hit.collider.gameObject;
				touched = true;
			}
			
			touchStart = Input.mousePosition;
		}
		
		if ((Input.GetButtonUp("Fire1") && !istimeup) && !ispause)
		{
			touchEnd = Input.mousePosition;
			// Both points are projected just inside the near clip plane, so v is a small
			// world-space drag vector. Only a downward drag of more than 0.02 units counts as a
			// throw.
			touchStart.z = Camera.main.nearClipPlane - 0.1f;
			touchEnd.z = Camera.main.nearClipPlane - 0.08f;
			p1 = Camera.main.ScreenToWorldPoint(touchStart);
			p2 = Camera.main.ScreenToWorldPoint(touchEnd);
			v = p2 - p1;
			print("p1:" + p1);
			print("p2:" + p2);
			print("v.y" + v.y);
			
			if (v.y < -0.02f)
			{
				print("v.y condition" + v.y);
				DoInput();
			}
		}
		
		// Clearing the full row resets HitCount at once, so the refill coroutine starts only once
		// per set.
		if ((HitCount == maxBottle) && (!isBonus))
		{
			HitCount = 0;
			StartCoroutine(AllNewBottle());
		}
		
		if ((HitCount == 5) && (!isBonus))
		{
			GameObject spawnedShield = GameObject.Find("Shield(Clone)");
			
			if (spawnedShield != null)
			{
				Destroy(spawnedShield);
			}
		}
		
		// Written as a negated comparison: this fires when more than shieldInterval seconds have
		// passed since the last shield.
		if (isShield && (!(Time.time - lastShieldTime <= shieldInterval) && !istimeup))
		{
			shieldInterval = Random.Range(15, 30);
			CreateShield();
			lastShieldTime = Time.time;
		}
		
		if (isBomb && (!(Time.time - lastBombTime <= BombInterval) && !istimeup))
		{
			BombInterval = Random.Range(15, 30);
			CreateBomb();
			lastBombTime = Time.time;
		}
		
		// Recomputes the drag each frame from the current pointer so aiming follows the cursor
		// between press and release.
		touchEnd = Input.mousePosition;
		touchStart.z = Camera.main.nearClipPlane - 0.1f;
		touchEnd.z = Camera.main.nearClipPlane - 0.08f;
		p1 = Camera.main.ScreenToWorldPoint(touchStart);
		p2 = Camera.main.ScreenToWorldPoint(touchEnd);
		v = p2 - p1;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// The ray is flattened to the horizontal plane and mirrored in x. Ray normalizes its
		// direction on assignment, so the second read gets the unit vector.
		Vector3 direction = ray.direction;
		direction.y = 0;
		ray.direction = direction;
		direction = ray.direction;
		direction.x = -direction.x;
		ray.direction = direction;
		
		if ((ray.direction.x > -0.6f) && (ray.direction.x < 0.6f))
		{
			laser_origin = GameObject.Find("SpwanPoint").transform.position;
			Debug.DrawRay(laser_origin, ray.direction * 10, Color.red);
		}
		
		// The selected player and Toop turn to face where the flattened ray hits, as long as a
		// player has been selected.
		if ((CurrentPlayer != null) && Physics.Raycast(ray, out hit, float.PositiveInfinity))
		{
			Toop.transform.LookAt(hit.point);
			CurrentPlayer.transform.LookAt(hit.point);
		}
	}
	
	public virtual IEnumerator AllNewBottle()
	{
		// The star effect always spawns at BottlePlane[2], so at least three planes are expected.
		Instantiate(stars, BottlePlane[2].transform.position, Quaternion.identity);
		if (Menu.SoundCheck == true)
		{
			audio.PlayOneShot(starSound);
		}
		
		// After a one-second pause, every bottle gets a new random pattern and is marked unbroken
		// again.
		yield return new WaitForSeconds(1);
		
		for (int i = 0; i < maxBottle; i++)
		{
			BootlePattern[i] = Random.Range(0, Bottels.Length);
			BootleHits[i] = false;
			BottlePlane[i].renderer.material.mainTexture = Bottels[BootlePattern[i]];
			(BottlePlane[i].GetComponent(typeof(BottleColider)) as BottleColider).isBroken = false;
		}
	}
	
	public virtual void DoInput()
	{
		// touched is cleared first so a single selection yields only one throw.
		if (touched)
		{
			touched = false;
			touchStart.z = Camera.main.nearClipPlane - 0.1f;
			touchEnd.z = Camera.main.nearClipPlane - 0.08f;
			Vector3 p1 = Camera.main.ScreenToWorldPoint(touchStart);
			Vector3 p2 = Camera.main.ScreenToWorldPoint(touchEnd);
			Vector3 v = p2 - p1;
			// The drag becomes a horizontal aim: vertical movement is dropped, forward z is fixed
			// at 0.2, and x is mirrored. Scaled by 50, this gives a forward impulse of 10 plus the
			// sideways component.
			v.y = 0;
			v.z = 0.2f;
			v.x = -v.x;
			print(v.x);
			CurrentPlayer.rigidbody.AddForce(v * 50, ForceMode.Impulse);
			CurrentPlayer.rigidbody.AddTorque(10000, 0, 0);
			CreatePlayer();
		}
		
		// The first throw, or the first qualifying swipe without a selection, starts the countdown
		// and sets endTime to now plus the time limit.
		if (!gameStart)
		{
			gameStart = true;
			endTime = Time.realtimeSinceStartup + timelimit;
		}
	}
	
	public virtual void CreatePlayer()
	{
		// Only sets a flag. The replacement player is spawned in LateUpdate, after this frame's
		// impulse has been applied to the thrown one.
		ForceAdded = true;
	}
	
	public virtual void LateUpdate()
	{
		// While paused, the pending spawn waits, and it happens on the first LateUpdate after
		// resuming.
		if (ForceAdded && !ispause)
		{
			ForceAdded = false;
			Instantiate(Player, SpwanPoint.position, Quaternion.identity);
		}
	}
}
