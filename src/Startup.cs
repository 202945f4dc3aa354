/*
 * Shows the start screen: a stage label, a target derived from the stored Timer, continue,
 * new-game and quit buttons, and a timer dropdown drawn by List. Start caches the high score,
 * level, level-end score and target from PlayerPrefs. Continue and new game write the values the
 * "Main" scene starts from, then load it. Quitting, by button or Escape, wipes PlayerPrefs but
 * first writes back the four cached values.
 */
using UnityEngine;

public class Startup : MonoBehaviour {
	
	public GUIStyle startgameStyle;
	public GUIStyle quitStyle;
	public GUIStyle textStyle;
	public GUIStyle blackStyle;
	public GUIStyle continueStyle;
	int incFactor = 20;
	public int shieldLevel;
	public int bombLevel;
	public int bonusLevelInterval;
	public Texture2D background;
	int level;
	int target = 0;
	int levelEndScore = 0;
	int thighScore;
	int buttonHeight;
	int buttonWidth;
	public int Select_timer;
	public bool isClicked = false;
	private bool showList = false;
	private int listEntry = 1;
	private GUIContent[] list;
	public GUIStyle listStyle;
	private bool picked = false;
	public static int listEntrySelected;

	public GUIContent[] listColours;
	public int dropdownListHash = "DropdownList".GetHashCode();
	public static int defaultEntryNumber = 0;
	
	void Start()
	{
		thighScore = PlayerPrefs.GetInt("HighScore",0);
		buttonHeight = Screen.height / 12;
		// Buttons scale with screen height: at 720 pixels the height is 60 and the width is 60 ×
		// 3.54, truncated to 212.
		buttonWidth = (int)(buttonHeight* 3.54f);
		level = PlayerPrefs.GetInt("Level",1);
		levelEndScore = PlayerPrefs.GetInt("LevelEndScore",0);
		
		// Read without a default, so a missing Target gives 0.
		target = PlayerPrefs.GetInt("Target");
	}
	
	void Update()
	{
		if(Input.GetKey(KeyCode.Escape))
		{
			print ("Quit");
			// Timer, Score and the unlock flags are removed; only the four values cached in Start
			// are written back.
			PlayerPrefs.DeleteAll();
				PlayerPrefs.SetInt("Level",level);
			    PlayerPrefs.SetInt("LevelEndScore",levelEndScore);
			    PlayerPrefs.SetInt("HighScore",thighScore);
			    PlayerPrefs.SetInt("Target",target);
				Application.Quit();
		}
	}
	
	void OnGUI()
	{
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),background);

		
		// Controls inside the group use coordinates relative to its corner. This centres a
		// buttonWidth-wide column and starts it at height / 5.5 + 40, about 171 pixels on a
		// 720-pixel screen.
		GUI.BeginGroup(new Rect(Screen.width /2 - buttonWidth/2, (Screen.height/5.5f) + 40, buttonWidth, Screen.height - (Screen.height/5.5f)));


		GUI.Label(new Rect(0,0,buttonWidth,40), "Stage 1",blackStyle);
		// Drawn over the first label, 3 pixels lower, in another style.
		GUI.Label(new Rect(0,3,buttonWidth,40), "Stage 1",textStyle);

		int timer = PlayerPrefs.GetInt("Timer");

		// Uses the same Timer-to-Target pairs as set_target; any other Timer, including 0 when
		// unset, shows no target line.
		switch(timer)	{
		case 50:
			GUI.Label(new Rect(0,40,buttonWidth,40), "Target : 50",blackStyle);
			GUI.Label(new Rect(0,43,buttonWidth,40), "Target : 50",textStyle);
					break;

		case 60:
			GUI.Label(new Rect(0,40,buttonWidth,40), "Target : 55",blackStyle);
			GUI.Label(new Rect(0,43,buttonWidth,40), "Target : 55",textStyle);
				 	break;
		
		case 90:
			GUI.Label(new Rect(0,40,buttonWidth,40), "Target : 60",blackStyle);
			GUI.Label(new Rect(0,43,buttonWidth,40), "Target : 60",textStyle);
				 	break;

		case 120:
			GUI.Label(new Rect(0,40,buttonWidth,40), "Target : 70",blackStyle);
			GUI.Label(new Rect(0,43,buttonWidth,40), "Target : 70",textStyle);
				 	break;

		case 150:
			GUI.Label(new Rect(0,40,buttonWidth,40), "Target : 80",blackStyle);
			GUI.Label(new Rect(0,43,buttonWidth,40), "Target : 80",textStyle);
				 	break;

		default:
				 	break;
				}

		// Continue appears only when a positive level-end score is saved; the new-game button sits
		// at the same place in both branches.
		if(levelEndScore > 0)
				{
					if(GUI.Button(new Rect(0,80,buttonWidth,buttonHeight),"",continueStyle))
					{
						// This branch only sets unlock flags: shield and bomb from their threshold
						// levels on, and bonus when the level is a positive multiple of
						// bonusLevelInterval, such as level 10 with interval 5. The interval must
						// be nonzero, or the modulo throws.
						if(level >= shieldLevel)
						PlayerPrefs.SetInt("isShield",1);
						if(level >= bombLevel)
						PlayerPrefs.SetInt("isBomb",1);
						if (((level>0) && (level % bonusLevelInterval) == 0))
						PlayerPrefs.SetInt("isBonus",1);	
				    	PlayerPrefs.SetInt("Target",target);
						// Resumes from the saved level-end score instead of zero.
						PlayerPrefs.SetInt("Score",levelEndScore);
						Application.LoadLevel("Main");
					}
					if(GUI.Button(new Rect(0,buttonHeight+95,buttonWidth,buttonHeight),"",startgameStyle))
					{
					  	// set_target makes Target match the stored Timer, and TimeLimit copies
					  	// that Timer; then score, level-end score and unlock flags are cleared and
					  	// level restarts at 1.
					  	set_target();
						PlayerPrefs.SetInt("Score",0);
						PlayerPrefs.SetInt("Level",1);
						PlayerPrefs.SetInt("LevelEndScore",0);
						PlayerPrefs.SetInt("Target",PlayerPrefs.GetInt("Target")); 
						PlayerPrefs.SetInt("TimeLimit",PlayerPrefs.GetInt("Timer"));
						PlayerPrefs.SetInt("isBomb",0);
						PlayerPrefs.SetInt("isShield",0);
						PlayerPrefs.SetInt("isBonus",0);
	    				Application.LoadLevel("Main");
					}
				}
		else
		{
			if(GUI.Button(new Rect(0,buttonHeight+95,buttonWidth,buttonHeight),"",startgameStyle))
			{
				set_target();
				PlayerPrefs.SetInt("Score",0);
				PlayerPrefs.SetInt("Level",1);
				PlayerPrefs.SetInt("LevelEndScore",0);
				PlayerPrefs.SetInt("Target",PlayerPrefs.GetInt("Target"));
				PlayerPrefs.SetInt("TimeLimit",PlayerPrefs.GetInt("Timer"));
				PlayerPrefs.SetInt("isBomb",0);
				PlayerPrefs.SetInt("isShield",0);
				PlayerPrefs.SetInt("isBonus",0);
			    Application.LoadLevel("Main");
			}
		}
		if(GUI.Button(new Rect(0,2*buttonHeight+110,buttonWidth,buttonHeight),"",quitStyle))
   		{			
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetInt("Level",level);
			    PlayerPrefs.SetInt("LevelEndScore",levelEndScore);
			    PlayerPrefs.SetInt("HighScore",thighScore);
			    PlayerPrefs.SetInt("Target",target);
				Application.Quit();
   		}
		
		GUI.EndGroup();


		// Drawn after EndGroup, so this Rect is in screen coordinates; "button" and "box" convert
		// to the current skin's styles of those names.
		List(new Rect(Screen.width * 0.4f, Screen.height * 0.7f,Screen.width * 0.2f, Screen.height * 0.07f), showList, listEntry, new GUIContent(listColours[listEntrySelected].text), listColours, "button", "box", listStyle );


	}
	/// <summary>
	/// Maps Timer to Target as 50 to 50, 60 to 55, 90 to 60, 120 to 70 and 150 to 80; any other
	/// value leaves Target as stored.
	/// </summary>
	public void set_target(){
		int value = PlayerPrefs.GetInt("Timer");
			if(value == 50)
			PlayerPrefs.SetInt("Target", 50);	
			else if(value == 60)
			PlayerPrefs.SetInt("Target", 55);	
			else if(value == 90)
			PlayerPrefs.SetInt("Target", 60);	
			else if(value == 120)
			PlayerPrefs.SetInt("Target", 70);	
			else if(value == 150)
			PlayerPrefs.SetInt("Target", 80);	
	}

	/// <summary>
	/// Works like Menu.List, except the list opens 40 pixels below the label and its five indexes
	/// write only Timer and Target. Index 0 gives 50 and 50, and index 4 gives 150 and 80.
	/// </summary>
	public void List (Rect position, bool expandList, int listEntry, GUIContent defaultListEntry, GUIContent[] listToUse, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle listStyle ) {
		int controlID = GUIUtility.GetControlID(dropdownListHash, FocusType.Passive);
 
		if (Event.current.GetTypeForControl(controlID) == EventType.MouseDown && position.Contains(Event.current.mousePosition)) {
			GUIUtility.hotControl = controlID;
			showList = !showList;
		}
 
		if (Event.current.GetTypeForControl(controlID) == EventType.MouseDown && !position.Contains(Event.current.mousePosition)) {
			GUIUtility.hotControl = controlID;
		}
 
		GUI.Label(position, defaultListEntry,buttonStyle);
		
 
		if (expandList) {
			Rect listPos = new Rect(position.x, position.y + 40, position.width, listStyle.CalcHeight(listToUse[0],1.0f) * listToUse.Length);
			
			GUI.Box(listPos, string.Empty, boxStyle);
 
			GUI.changed = false;
			listEntrySelected = GUI.SelectionGrid(listPos, listEntrySelected, listToUse, 1,listStyle);
			listEntry = listEntrySelected;
			if (GUI.changed)
			switch (listEntry) 
				{
				case 0:
				PlayerPrefs.SetInt("Timer", 50);
				PlayerPrefs.SetInt("Target", 50);	
				break;
				case 1: 
				PlayerPrefs.SetInt("Timer", 60);
				PlayerPrefs.SetInt("Target", 55);	
				break;
				case 2:
				PlayerPrefs.SetInt("Timer", 90);
				PlayerPrefs.SetInt("Target", 60);	
				break;
				case 3:
				PlayerPrefs.SetInt("Timer", 120);
				PlayerPrefs.SetInt("Target", 70);	
				break;
				case 4:
				PlayerPrefs.SetInt("Timer", 150);
				PlayerPrefs.SetInt("Target", 80);	
				break;
				}

			
			//list has been clicked, close it
			if (listEntrySelected != defaultEntryNumber && !position.Contains(Event.current.mousePosition)) {
				// The list closes and the pick becomes the default only when it differs from
				// defaultEntryNumber and the mouse is off the label.
				GUIUtility.hotControl = controlID;
				showList = !showList;
				defaultEntryNumber = listEntrySelected;
			}
		}
    }

   	public void Main() {
	 // OnGUI indexes this array by listEntrySelected, and List's switch maps each index to a Timer
	 // value.
	 listColours = new GUIContent[5];
     listColours[0] = new GUIContent("Select Timer");
     listColours[1] = new GUIContent("60");
     listColours[2] = new GUIContent("90");
     listColours[3] = new GUIContent("120");
     listColours[4] = new GUIContent("150");

	}
}
