/*
 * Shows the end-of-level screen. Start reads PlayerPrefs to decide whether the stage was cleared;
 * on a clear it saves the level-end and high scores, advances the level and computes the next
 * target. Start then sets power-up flags for the resulting level. OnGUI draws either the clear
 * screen, with a score count-up and continue or quit buttons, or the failed screen with retry and
 * quit. Those buttons write the prefs that the next scene reads.
 */
using UnityEngine;

[System.Serializable]
public class Levels : MonoBehaviour
{
	public Texture2D StageClearBG;
	
	public Texture2D StageFailedBG;
	
	public GUIStyle textStyle;
	
	public GUIStyle blackStyle;
	
	public GUIStyle restartStyle;
	
	public GUIStyle retryStyle;
	
	public GUIStyle nextStyle;
	
	public GUIStyle quitStyle;
	
	public GUISkin myskin;
	
	int level;
	
	int score;
	
	int lastLevelScore;
	
	public int shieldLevel;
	
	public int bombLevel;
	
	public int bonusLevelInterval;
	
	int incFactor = 5;
	
	int thighScore;
	
	int buttonHeight;
	
	int buttonWidth;
	
	/// <summary>
	/// Static so the target survives scene loads; Start reloads it from preferences.
	/// </summary>
	[System.NonSerialized]
	public static int target;
	
	int iScore;
	
	int timer;
	
	bool clear;
	
	float fScore;
	
	public virtual void Start()
	{
		score = PlayerPrefs.GetInt("Score");
		lastLevelScore = PlayerPrefs.GetInt("LevelEndScore");
		level = PlayerPrefs.GetInt("Level");
		target = PlayerPrefs.GetInt("Target");
		
		// A clear needs a score strictly above the target, so a score equal to the target counts
		// as failed.
		if (score > target)
		{
			clear = true;
			PlayerPrefs.SetInt("LevelEndScore", score);
			int highScore = PlayerPrefs.GetInt("HighScore", 0);
			if (score > highScore)
			{
				PlayerPrefs.SetInt("HighScore", score);
			}
			
			++level;
			// The target grows with the level: clearing level 2 with Target 30 and incFactor 5
			// gives level 3 and a target of 3 × (30 + 3 × 5) = 135.
			target = level * (PlayerPrefs.GetInt("Target") + level * this.incFactor);
			PlayerPrefs.SetInt("Target", target);
		}
		
		// These flags are only set to 1 here, never cleared, and they use the already-advanced
		// level when the stage was cleared.
		if (level >= this.shieldLevel)
		{
			PlayerPrefs.SetInt("isShield", 1);
		}
		
		if (level >= this.bombLevel)
		{
			PlayerPrefs.SetInt("isBomb", 1);
		}
		
		if (level % this.bonusLevelInterval == 0)
		{
			PlayerPrefs.SetInt("isBonus", 1);
		}
		
		thighScore = PlayerPrefs.GetInt("HighScore", 0);
		buttonHeight = (Screen.height / 12);
		buttonWidth = (int)(buttonHeight * 3.54f);
	}
	
	public virtual void OnGUI()
	{
		if (clear)
		{
			GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0, Screen.width * 1, Screen.height * 1), StageClearBG);
			// Counts the shown score up by 3 per OnGUI call and clamps it to the real score; for a
			// score of 10 it shows 3, 6, 9, then 10. OnGUI can run more than once per frame, so
			// the speed follows GUI events.
			if (!(fScore >= score))
			{
				fScore += 3;
				if (!(fScore <= score))
				{
					fScore = score;
				}
				
				iScore = Mathf.FloorToInt(fScore);
			}
			
			GUI.Label(new Rect(Screen.width * 0.32f, Screen.height * 0.3f, Screen.width * 0.3f, Screen.height * 0.2f), "你的分数 : "+iScore, myskin.customStyles[5]);
			GUI.Label(new Rect(Screen.width * 0.32f, Screen.height * 0.35f, Screen.width * 0.3f, Screen.height * 0.2f), "高分 : "+PlayerPrefs.GetInt("HighScore", 0), myskin.customStyles[5]);
			// The level > 0 check keeps level 0 from being labelled a bonus stage.
			if (level > 0 && level % bonusLevelInterval == 0)
			{
				GUI.Label(new Rect(Screen.width * 0.36f, Screen.height * 0.4f, Screen.width * 0.3f, Screen.height * 0.2f), "红利阶段", myskin.customStyles[5]);
			}
			else
			{
				GUI.Label(new Rect(Screen.width * 0.32f, Screen.height * 0.4f, Screen.width * 0.3f, Screen.height * 0.2f), "下一个目标 : "+target, myskin.customStyles[5]);
			}
			
			if (GUI.Button(new Rect(Screen.width * 0.3f, Screen.height * 0.59f, Screen.width * 0.4f, Screen.height * 0.08f), " ", myskin.customStyles[4]))
			{
				// Start already saved the new Target, but Level is stored only here, so the
				// advance takes effect only when continuing.
				PlayerPrefs.SetInt("Level", level);
				PlayerPrefs.SetInt("Target", target);
				Menu.fromMainMenu = false;
				Application.LoadLevel("main");
			}
			
			if (GUI.Button(new Rect(Screen.width * 0.25f, Screen.height * 0.78f, Screen.width * 0.54f, Screen.height * 0.08f), " ", myskin.customStyles[4]))
			{
				// Wipes all saved state and puts back only the high score captured in Start.
				PlayerPrefs.DeleteAll();
				Application.LoadLevel("MainMenuChecking");
				PlayerPrefs.SetInt("HighScore", thighScore);
			}
			
		}
		else
		{
			GUI.DrawTexture(new Rect(Screen.width * 0, Screen.height * 0, Screen.width * 1, Screen.height * 1), StageFailedBG);
			GUI.Label(new Rect(Screen.width * 0.4f, Screen.height * 0.3f, Screen.width * 0.2f, Screen.height * 0.1f), "得分了: "+score, myskin.customStyles[5]);
			if (GUI.Button(new Rect(Screen.width * 0.27f, Screen.height * 0.6f, Screen.width * 0.46f, Screen.height * 0.1f), " ", myskin.customStyles[4]))
			{
				// A retry on level 1 starts from zero, while later levels restore the score saved
				// when the previous level was cleared.
				if (PlayerPrefs.GetInt("Level") == 1)
				{
					PlayerPrefs.SetInt("Score", 0);
				}
				else
				{
					PlayerPrefs.SetInt("Score", lastLevelScore);
				}
				
				Application.LoadLevel("Main");
			}
			
			if (GUI.Button(new Rect(Screen.width * 0.258f, Screen.height * 0.78f, Screen.width * 0.62f, Screen.height * 0.1f), " ", myskin.customStyles[4]))
			{
				// Timer and the high score are kept across the wipe before returning to the first
				// scene in the build order.
				timer = PlayerPrefs.GetInt("Timer");
				PlayerPrefs.DeleteAll();
				PlayerPrefs.SetInt("Timer", timer);
				PlayerPrefs.SetInt("HighScore", thighScore);
				Application.LoadLevel(0);
			}
			
		}
		
	}
	
}
