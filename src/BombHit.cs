/*
 * Draws the screen shown after a bomb hit, reading the saved score, level-end score, high score
 * and target from PlayerPrefs in Start. OnGUI then offers retry, new game and quit buttons. Each
 * button rewrites PlayerPrefs before changing scene. Retry rolls the score back to the last
 * level-end score and re-sets the power-up flags for the current level. New game wipes everything
 * except the high score.
 */
using UnityEngine;

[System.Serializable]
public class BombHit : MonoBehaviour
{
	int score;
	
	public Texture2D background;
	
	public GUIStyle textStyle;
	
	public GUIStyle blackStyle;
	
	public int lastLevelScore;
	
	public GUIStyle restartStyle;
	
	public GUIStyle retryStyle;
	
	public GUIStyle quitStyle;
	
	public GUIStyle newgameStyle;
	
	int thighScore;
	
	int buttonHeight;
	
	int buttonWidth;
	
	int target;
	
	public virtual void Start()
	{
		lastLevelScore = PlayerPrefs.GetInt("LevelEndScore", 0);
		score = PlayerPrefs.GetInt("Score", 0);
		thighScore = PlayerPrefs.GetInt("HighScore", 0);
		target = PlayerPrefs.GetInt("Target", 0);
		// Button size scales with screen height: at 720 pixels high, the height is 60 and the
		// width is 212 (60 × 3.54 = 212.4, truncated).
		buttonHeight = (Screen.height / 12);
		buttonWidth = (int)(buttonHeight * 3.54f);
	}
	
	public virtual void OnGUI()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
		// The group is centred horizontally, and every rect inside it is relative to the group's
		// top-left corner.
		GUI.BeginGroup(new Rect((Screen.width / 2) - (buttonWidth / 2), (Screen.height / 5.5f) + 40, buttonWidth, (Screen.height - (Screen.height / 5.5f))));
		// Each label is drawn twice, first in the black style and then in the text style 3 pixels
		// lower on top, so the black copy reads as a shadow.
		GUI.Label(new Rect(0, 0, buttonWidth, 40), "繁荣 !!!", blackStyle);
		GUI.Label(new Rect(0, 3, buttonWidth, 40), "繁荣 !!!", textStyle);
		GUI.Label(new Rect(0, 40, buttonWidth, 40), "得分了 "+score, blackStyle);
		GUI.Label(new Rect(0, 43, buttonWidth, 40), "得分了 "+score, textStyle);
		int level = 0;
		// Buttons stack with 15-pixel gaps, their tops at 100, buttonHeight + 115 and 2 ×
		// buttonHeight + 130.
		if (GUI.Button(new Rect(0, 100, buttonWidth, buttonHeight), string.Empty, retryStyle))
		{
			// Restoring the level-end score discards whatever was earned in the failed attempt.
			PlayerPrefs.SetInt("Score", lastLevelScore);
			level = PlayerPrefs.GetInt("Level", 1);
			if (level >= this.shieldLevel)
			{
				PlayerPrefs.SetInt("isShield", 1);
			}
			
			if (level >= this.bombLevel)
			{
				PlayerPrefs.SetInt("isBomb", 1);
			}
			
			// A bonusLevelInterval of zero throws DivideByZeroException here when Retry is pressed.
			if (level % this.bonusLevelInterval == 0)
			{
				PlayerPrefs.SetInt("isBonus", 1);
			}
			
			Application.LoadLevel("Main");
		}
		
		if (GUI.Button(new Rect(0, buttonHeight + 115, buttonWidth, buttonHeight), string.Empty, newgameStyle))
		{
			// The high score was captured in Start, so it survives the wipe.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("HighScore", thighScore);
			Application.LoadLevel("Startup");
		}
		
		if (GUI.Button(new Rect(0, (2 * buttonHeight) + 130, buttonWidth, buttonHeight), string.Empty, quitStyle))
		{
			// Quit keeps only level, level end score, high score and target so the game can resume
			// at the same level; the time limit is not kept.
			int savedLevel = PlayerPrefs.GetInt("Level", 1);
			int levelEndScore = PlayerPrefs.GetInt("LevelEndScore", 0);
			PlayerPrefs.DeleteAll();
			PlayerPrefs.SetInt("Level", savedLevel);
			PlayerPrefs.SetInt("LevelEndScore", levelEndScore);
			PlayerPrefs.SetInt("HighScore", thighScore);
			PlayerPrefs.SetInt("Target", target);
			Application.Quit();
		}
		
		GUI.EndGroup();
	}
	
	public int shieldLevel;
	
	public int bombLevel;
	
	public int bonusLevelInterval;
	
}
