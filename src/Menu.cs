/*
 * Draws the main menu every frame with Unity's immediate-mode GUI. Clicks lead to three places: a
 * settings overlay, a quit confirmation, and a play button that loads the "Main" scene. The
 * settings overlay opens from a button and closes on Escape in Update. It holds a sound toggle and
 * a timer dropdown drawn by List, whose picks write Timer, Target and related values into
 * PlayerPrefs. The static SoundCheck, which Shield reads, and fromMainMenu outlive this menu
 * across scene loads.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
public Texture MainMenuBG;
public Texture SettingBG;
public Texture QuitScreenBG;
public Texture settingLable;
public Texture QuitScreenImg;
public Texture SoundImgOn;
public Texture SoundImgOff;
public Texture SoundOnOffTxt;
public Texture SetTimerTxt;
public bool QuitCheck = false;
public bool isQuitCheck =false;
public bool SettingCheck = false;
public bool SoundButton = false;
public static bool SoundCheck = true;
public static int listEntrySelected;
public static int defaultEntryNumber = 0;
private bool showList = false;
private int listEntry = 1;
private GUIContent[] list;
public GUIStyle listStyle;
public GUISkin myskin;
private bool picked = false;

public GUIContent[] listColours;
public int dropdownListHash = "DropdownList".GetHashCode();
public static bool fromMainMenu = false;

void Start(){
	fromMainMenu = false;
	SoundButton = !SoundCheck;
}

void Update(){
	if(Input.GetKeyDown(KeyCode.Escape))
	SettingCheck = false;
}
void OnGUI(){

	// Rects are fractions of the screen, so a 0.3f width on an 800-pixel screen gives 240 pixels.
	GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0,Screen.width * 1,Screen.height * 1),MainMenuBG);
		if(QuitCheck == false){						
	if(GUI.Button(new Rect(Screen.width * 0, Screen.height * 0.65f,Screen.width * 0.3f,Screen.height * 0.095f)," ",myskin.customStyles[4])){
		SettingCheck = true;
	}

	if(SettingCheck == true){
					GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0,Screen.width * 1,Screen.height * 1),SettingBG);
					GUI.DrawTexture(new Rect(Screen.width * 0.16f,80,Screen.width * 0.7f,Screen.height * 0.1f),settingLable);
					GUI.DrawTexture(new Rect(Screen.width * 0.19f, Screen.height * 0.24f,Screen.width * 0.69f,Screen.height * 0.099f),SoundOnOffTxt);
					GUI.DrawTexture(new Rect(Screen.width * 0.21f, Screen.height * 0.55f,Screen.width * 0.57f,Screen.height * 0.08f),SetTimerTxt);
					// The label shows listColours[listEntrySelected], so listColours needs an
					// entry at that index before this runs.
					List(new Rect(Screen.width * 0.2f, Screen.height * 0.66f,Screen.width * 0.6f, Screen.height * 0.07f), showList, listEntry, new GUIContent(listColours[listEntrySelected].text), listColours, listStyle, listStyle, listStyle );
					if(SoundButton == true){
					if(GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.36f,Screen.width * 0.2f, Screen.height * 0.2f),SoundImgOn,myskin.customStyles[4]))
	            	SoundButton = false;
					SoundCheck = false;
							 }
					else if(SoundButton == false){
					if(GUI.Button(new Rect(Screen.width * 0.4f, Screen.height * 0.36f,Screen.width * 0.2f, Screen.height * 0.2f),SoundImgOff,myskin.customStyles[4]))
		           	SoundButton = true;
					SoundCheck = true;
					}
			// Returning here keeps the quit and play buttons from being drawn or clicked behind
			// the settings overlay.
			return;
								}
		}
	
	if(GUI.Button(new Rect(Screen.width * 0.75f, Screen.height * 0.65f,Screen.width * 0.2f,Screen.height * 0.1f)," ",myskin.customStyles[4]))
		QuitCheck = true;
	// While the quit overlay is up, the else below hides the play button; the overlay's right
	// button reloads scene index 0.
	if(QuitCheck == true){
					GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0,Screen.width * 1,Screen.height * 1),QuitScreenImg);	
					if(GUI.Button(new Rect(Screen.width * 0.07f, Screen.height * 0.75f,Screen.width * 0.3f,Screen.height * 0.1f)," ",myskin.customStyles[4])){
                    Application.Quit();
					isQuitCheck = false;
					}
					if(GUI.Button(new Rect(Screen.width * 0.7f, Screen.height * 0.75f,Screen.width * 0.3f,Screen.height * 0.1f)," ",myskin.customStyles[4])){
                    isQuitCheck = false;
					Application.LoadLevel(0);
					}
			}
	else if(GUI.Button(new Rect(Screen.width * 0.35f, Screen.height * 0.55f,Screen.width * 0.33f,Screen.height * 0.08f)," ",myskin.customStyles[4])){
	      // The value is static, so it survives the scene load, and Start clears it when this menu
	      // loads again.
	      fromMainMenu = true;
		  Application.LoadLevel("Main");
			}

}

/// <summary>
/// Draws a dropdown made of a label showing defaultListEntry and, when expandList is true, a
/// one-column SelectionGrid of listToUse. The pick goes into the static listEntrySelected and is
/// mapped to PlayerPrefs values. The open state lives in the showList field, which the caller
/// passes back in as expandList on the next frame.
/// </summary>
public void List (Rect position, bool expandList, int listEntry, GUIContent defaultListEntry, GUIContent[] listToUse, GUIStyle buttonStyle, GUIStyle boxStyle, GUIStyle mylist) {
		int controlID = GUIUtility.GetControlID(dropdownListHash, FocusType.Passive);
 
		// A mouse-down on the label toggles the list; a mouse-down elsewhere only claims
		// hotControl.
		if (Event.current.GetTypeForControl(controlID) == EventType.MouseDown && position.Contains(Event.current.mousePosition)) {
			GUIUtility.hotControl = controlID;
			showList = !showList;
					}
 
		if (Event.current.GetTypeForControl(controlID) == EventType.MouseDown && !position.Contains(Event.current.mousePosition)) {
			GUIUtility.hotControl = controlID;
					}
 
		GUI.Label(position, defaultListEntry,buttonStyle);
		
 
		if (expandList) {
			// The list sits 60 pixels below the label, one row tall per entry, so four 20-pixel
			// rows give 80.
			Rect listPos = new Rect(position.x, position.y + 60, position.width, mylist.CalcHeight(listToUse[0],1.0f) * listToUse.Length);
			
			GUI.Box(listPos, string.Empty, boxStyle);
 
			// GUI.changed is cleared first, so afterwards it reports only a pick made in this
			// SelectionGrid.
			GUI.changed = false;
			listEntrySelected = GUI.SelectionGrid(listPos, listEntrySelected, listToUse, 1,mylist);
			listEntry = listEntrySelected;

			if (GUI.changed)
			switch (listEntry) 
				{
				// Indexes 0 to 2 also clear Score and set Level to 1 when the stored Level is 0,
				// which GetInt also returns for a missing key.
				case 0: 
				PlayerPrefs.SetInt("Timer", 60);
				PlayerPrefs.SetInt("Target", 55);
				PlayerPrefs.SetInt("Score",0);
				if(PlayerPrefs.GetInt("Level") == 0)
				PlayerPrefs.SetInt("Level",1);	
				break;
				case 1:
				PlayerPrefs.SetInt("Timer", 90);
				PlayerPrefs.SetInt("Target", 60);
				PlayerPrefs.SetInt("Score",0);
				if(PlayerPrefs.GetInt("Level") == 0)
				PlayerPrefs.SetInt("Level",1);
				break;
				case 2:
				PlayerPrefs.SetInt("Timer", 120);
				PlayerPrefs.SetInt("Target", 70);
				PlayerPrefs.SetInt("Score",0);
				if(PlayerPrefs.GetInt("Level") == 0)
				PlayerPrefs.SetInt("Level",1);
				break;
				// Index 3 writes only Timer and Target; Score and Level stay as stored.
				case 3:
				PlayerPrefs.SetInt("Timer", 150);
				PlayerPrefs.SetInt("Target", 80);
				break;
				}

			//list has been clicked, close it
			if (listEntrySelected != defaultEntryNumber && !position.Contains(Event.current.mousePosition)) {
				// Reached only after a pick that differs from defaultEntryNumber, with the mouse
				// off the label, so re-picking the current entry leaves the list open.
				GUIUtility.hotControl = controlID;
				showList = !showList;
				defaultEntryNumber = listEntrySelected;
					}
			}
    }

	public void Main() {
	 // Order matches the cases in List, so index 1 shows "90 Sec" and writes Timer 90.
	 listColours = new GUIContent[4];
     listColours[0] = new GUIContent("60 Sec");
     listColours[1] = new GUIContent("90 Sec");
     listColours[2] = new GUIContent("120 Sec");
     listColours[3] = new GUIContent("150 Sec");

	}
}
