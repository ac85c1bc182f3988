/*
 * Holds shared static state: tag names, the mute flag, scene indices, and per-level stars and
 * scores persisted in PlayerPrefs. DataHandling seeds defaults on first run and loads saved values
 * into the static arrays once. On level completion it keeps the best star count and score per
 * level, recomputes the total and unlocks the following level. Stars use -1 for locked and 0 for
 * unlocked but not yet starred.
 */
using UnityEngine;

public static class Globals  {

	public static bool muted;

	public static class Tags
	{
		public static string GAME = "game";
		public static string CAR = "car";
		public static string TRAILER = "trailer";
		public static string MAIN_CAMERA = "MainCamera";
		public static string GUIDE = "guide";
		public static string HOOK = "hook";
		public static string CAR_SENSOR = "carsensor";
		public static string CAR_PARKING_SPOT = "truckparkspot";
		public static string TRAILER_SENSOR = "sensor";
		public static string TRAILER_PARKING_SPOT = "trailerparkspot";
	}

	public static class DataHandling
	{
	   public static void loadGameSaveData()
	   {
			// Data loads only once per run; later calls keep the in-memory arrays, which
			// saveLevelData updates alongside PlayerPrefs.
			if(Globals.isSaveDataLoaded)
			{
				return;
			}
			
			Globals.levelStars = new int[Globals.GL_NUM_LEVELS];
			Globals.levelScores = new int[Globals.GL_NUM_LEVELS];
			Globals.gameScore = PlayerPrefs.GetInt(Globals.GL_SCORE);
			for(int i =0; i < Globals.GL_NUM_LEVELS; i ++)
			{
				// Keys are a prefix plus a 1-based level number, while the array indices are
				// 0-based.
				Globals.levelStars[i] = PlayerPrefs.GetInt(Globals.GL_SAVE_LEVEL_PREFIX + (i+1));
				Globals.levelScores[i] = PlayerPrefs.GetInt (Globals.GL_SAVE_LEVEL_SCORE + (i+1));
			}
					
			Globals.isSaveDataLoaded = true;
	   }
		
				
			
	   public static void saveDefaultData(bool deleteSaveData)
	   {
			if (deleteSaveData) 
			{
				PlayerPrefs.DeleteAll ();
			}

			// The first-time flag reads 0 when unset, so defaults are written only once; passing
			// true clears all keys first so they are written again.
			if (PlayerPrefs.GetInt(Globals.GL_FIRST_TIME_PLAYER) == 0)
			{
				PlayerPrefs.SetInt(Globals.GL_SAVE_LEVEL_PREFIX + "1", 0);
				PlayerPrefs.SetInt(Globals.GL_SAVE_LEVEL_SCORE + "1", 0);
				// Level 1 is always written as unlocked, and later levels start at -1 when locking
				// is on.
				for(int i =1; i < Globals.GL_NUM_LEVELS; i ++)
				{
						if(Globals.GL_LOCK_LEVELS)
						{
							PlayerPrefs.SetInt (Globals.GL_SAVE_LEVEL_PREFIX + (i + 1), -1);
						} else
						{
							PlayerPrefs.SetInt (Globals.GL_SAVE_LEVEL_PREFIX + (i + 1), 0);							
						}
						
						PlayerPrefs.SetInt (Globals.GL_SAVE_LEVEL_SCORE + (i+1), 0);
				}
				
				PlayerPrefs.SetInt (Globals.GL_SCORE, 0);
				PlayerPrefs.SetInt (Globals.GL_FIRST_TIME_PLAYER, 1);
			}
	   }
		
		
		public static void saveLevelData(int level, int updatedProgress, int levelScore)
		{
			if(level < 1 || level > Globals.GL_NUM_LEVELS)
			{
				return;
			}

			Debug.Log ("Saving Level : " + level + " - " + updatedProgress);
			
				//save only if the new updated progress > saved progress
			if(Globals.levelStars == null || Globals.levelStars.Length == 0){
				PlayerPrefs.SetInt(Globals.GL_SAVE_LEVEL_PREFIX + level, updatedProgress);
				return;
			}

			// Stars and score are compared separately, so a replay can raise the score without
			// raising the stars, or the reverse.
			if(Globals.levelStars[level - 1] < updatedProgress)
			{
				PlayerPrefs.SetInt (Globals.GL_SAVE_LEVEL_PREFIX + level, updatedProgress);
				//update local data
				Globals.levelStars[level - 1] = updatedProgress;
			}
			if(Globals.levelScores[level -1] < levelScore)
			{
				PlayerPrefs.SetInt (Globals.GL_SAVE_LEVEL_SCORE + level, levelScore);
				Globals.levelScores[level - 1] = levelScore;
			}
			
			    saveTotalScore();
				unlockNextLevel(level+1);
				
		}
		
		private static void saveTotalScore()
		{	
				int totalScore = 0;
				
				for(int i = 0; i < Globals.GL_NUM_LEVELS; i ++)
				{
					totalScore += Globals.levelScores[i];
				}			
				Globals.gameScore = totalScore;				
				PlayerPrefs.SetInt (Globals.GL_SCORE, Globals.gameScore);
		}
		
		private static void unlockNextLevel(int levelToUnlock)
		{
			// Level numbers past the count are ignored; for example, finishing the last level
			// passes GL_NUM_LEVELS + 1 and nothing is unlocked.
			if(levelToUnlock < 1 || levelToUnlock > Globals.GL_NUM_LEVELS)
			{
				return;
			}
			
			//only unlock if locked == -1
			if(Globals.levelStars[levelToUnlock-1] < 0)
			{
				Debug.Log ("Unlocking Level");
				Globals.levelStars[levelToUnlock-1] = 0;
	   		    PlayerPrefs.SetInt (Globals.GL_SAVE_LEVEL_PREFIX + levelToUnlock, 0); 
			}
		}
	}
	
	private static readonly bool GL_LOCK_LEVELS = false;
	public static readonly int GL_MAIN_LEVEL = 0;
	public static readonly int GL_OFFSET_TO_LEVEL = 0;
	public static string GL_SCENE_PREFIX = "Level";
	public static string GL_LEVEL_SEL = "LevelSelection";
	
	public static int[] levelStars;
	public static int[] levelScores;
	public static int gameScore;
	public static bool isSaveDataLoaded;
	public static string GL_SAVE_LEVEL_PREFIX = "lvl";
	public static string GL_SAVE_LEVEL_SCORE = "scr";
	public static string GL_FIRST_TIME_PLAYER = "new";
	public static string GL_SCORE = "scr";
	
	public static readonly int GL_NUM_LEVELS = 1;
	public static int levelUnlocked = 1;
}
