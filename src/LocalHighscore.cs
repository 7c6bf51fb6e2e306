/*
 * Keeps local top-ten score tables in PlayerPrefs, one all-time ("A") table and one daily ("D")
 * table per level, and renders the selected table into two SpriteText columns. On Awake it reads
 * the level list from a Resources text file, clears the daily tables when the day changes and
 * seeds the all-time tables with preset entries. The level list must be parsed first because every
 * other method indexes Levels or LevelsName. Each slot uses keys shaped like slot + "Score" +
 * level + mode, so slot 0 of level "X" in all-time mode is "0ScoreXA".
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LocalHighscore : MonoBehaviour
{
	public int HighScoreCount;

	public SpriteText ScoreField;
	public SpriteText NameField;
	public SpriteText TitleName;
	public SpriteText LaneSub;

	private string ModeDisplay;
	private int CurHighScore;

	private string[] Levels;
	private string[] LevelsName;

	public GameObject PrevBtn;
	public GameObject NextBtn;

	public LocalHighscore()
	{
		HighScoreCount = 10;
		ModeDisplay = "A";
	}

	public void Awake()
	{
		ParseData();
		ClearDayTable();
		ClearAllTimeTable();
	}

	/// <summary>
	/// Each line is expected as id:key=name,... and yields the id and the display name. For
	/// example, "L1:n=First Lane,x" gives Levels "L1" and LevelsName "First Lane". A line without
	/// ':' or '=' makes the indexing throw.
	/// </summary>
	public void ParseData()
	{
		string path = "Levels";
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		string textlevel = asset.text;
		string[] templevels = textlevel.Split("\n"[0]);
		int index = 0;

		Levels = new string[templevels.Length];
		LevelsName = new string[templevels.Length];
		for(index = 0; index < templevels.Length; index++)
		{
			string[] temp1 = templevels[index].Split(":"[0]);
			string[] temp2 = temp1[1].Split(","[0]);
			string[] temp3 = temp2[0].Split("="[0]);

			Levels[index] = temp1[0];
			LevelsName[index] = temp3[1];
		}
	}

	public void ClearDayTable()
	{
		// DayOfYear is stored as "CurrentDay", so the daily tables are wiped the first time the
		// game runs on a new day of the year.
		int curday = DateTime.Now.DayOfYear;

		if(!PlayerPrefs.HasKey("CurrentDay") || PlayerPrefs.GetInt("CurrentDay") != curday)
		{
			Debug.Log("Clearing daily score table");
			for(int i = 0; i < Levels.Length; i++)
			{
				string levelName = Levels[i] + "D";

				// This loop clears a fixed 10 slots, independent of HighScoreCount.
				for(int j = 0; j < 10; j++)
				{
					PlayerPrefs.SetInt(j + "Score" + levelName,0);
					PlayerPrefs.SetString(j + "ScoreName" + levelName,string.Empty);
				}
			}
			PlayerPrefs.SetInt("CurrentDay",curday);
		}
	}

	public void ClearAllTimeTable()
	{
		Debug.Log("Clearing all time score table");
		for(int i = 0; i < Levels.Length; i++)
		{
			string levelName = Levels[i] + "A";
			int j = 0;

			// These two levels track their seeding with a per-index flag ("DefautScoresSet" + i),
			// so they are seeded once on their own. All other levels share the single flag that is
			// written after the loop.
			if(Levels[i] == "06_Lotus_Lane" || Levels[i] == "07_Ice_Dragon")
			{
				if(!PlayerPrefs.HasKey("DefautScoresSet" + i) || PlayerPrefs.GetInt("DefautScoresSet" + i) != 1)
				{
					j = 0;
					for(; j < HighScoreCount; j++)
					{
						PlayerPrefs.SetInt(j + "Score" + levelName,GetPresetScore(j));
						PlayerPrefs.SetString(j + "ScoreName" + levelName,GetPreset(j));
					}
					PlayerPrefs.SetInt("DefautScoresSet" + i,1);
				}
			}
			else
			{
				if(!PlayerPrefs.HasKey("DefautScoresSet") || PlayerPrefs.GetInt("DefautScoresSet") != 1)
				{
					j = 0;
					for(; j < HighScoreCount; j++)
					{
						PlayerPrefs.SetInt(j + "Score" + levelName,GetPresetScore(j));
						PlayerPrefs.SetString(j + "ScoreName" + levelName,GetPreset(j));
					}
				}
			}
		}

		PlayerPrefs.SetInt("DefautScoresSet",1);
	}

	/// <summary>
	/// Inserts the score into a table kept in descending order by carrying a value down the slots.
	/// At each slot, if the stored score is lower than the carried one, the two swap and the
	/// displaced entry moves on down. The first empty slot takes the carried entry, and an empty
	/// entry with score 0 is carried after it. The method returns the slot where the new score
	/// landed, or -1 if it did not place. For example, with 100, 90, 80 stored, submitting 95
	/// leaves slot 0, takes slot 1 and returns 1. An equal score does not displace, so it lands
	/// below the existing one.
	/// </summary>
	public int SubmitScore(string name, int score, string table)
	{
		int tempScore = default(int);
		string tempName = null;
		int tempScore2=default(int);
		string tempName2=null;

		tempScore = score;
		tempName = name;

		int highestscore = -1;

		for(int i = 0; i < HighScoreCount; i++)
		{
			if(PlayerPrefs.HasKey(i + "Score" + table))
			{
				if(PlayerPrefs.GetInt(i + "Score" + table) < tempScore)
				{
					tempScore2 = PlayerPrefs.GetInt(i + "Score" + table);
					tempName2 = PlayerPrefs.GetString(i + "ScoreName" + table);
					PlayerPrefs.SetInt(i + "Score" + table,tempScore);
					PlayerPrefs.SetString(i + "ScoreName" + table,tempName);
					tempScore = tempScore2;
					tempName = tempName2;

					if(highestscore == -1)
						highestscore = i;
				}
			}
			else
			{
				PlayerPrefs.SetInt(i + "Score" + table,tempScore);
				PlayerPrefs.SetString(i + "ScoreName" + table,tempName);
				tempScore = 0;
				tempName = string.Empty;
			}
		}

		Debug.Log("Submit All Time Local Highscore: " + name + " " + score + " " + table + " hl:" + highestscore);

		return highestscore;
	}

	/// <summary>
	/// The index argument is overwritten, so the name comes from Random.Range(0, 9), which returns
	/// an int from 0 to 8.
	/// </summary>
	public string GetPreset(int index)
	{
		index = UnityEngine.Random.Range(0, 9);

		string indexText = index.ToString();
		if (indexText == "0")
		{
			return "Lebowski";
		}
		else if (indexText == "1")
		{
			return "Skunk";
		}
		else if (indexText == "2")
		{
			return "PinSmasher";
		}
		else if (indexText == "3")
		{
			return "RollerKid";
		}
		else if (indexText == "4")
		{
			return "Captain Gutter";
		}
		else if (indexText == "5")
		{
			return "Badman";
		}
		else if (indexText == "6")
		{
			return "Jonas";
		}
		else if (indexText == "7")
		{
			return "Helena";
		}
		else if (indexText == "8")
		{
			return "Otto";
		}
		else
		{
			return "Dude";
		}
	}

	/// <summary>
	/// Slots 0 to 8 map to 100 down to 20 in steps of 10, and any other index gives 10.
	/// </summary>
	public int GetPresetScore(int index)
	{
		string indexText = index.ToString();
		if (indexText == "0")
		{
			return 100;
		}
		else if (indexText == "1")
		{
			return 90;
		}
		else if (indexText == "2")
		{
			return 80;
		}
		else if (indexText == "3")
		{
			return 70;
		}
		else if (indexText == "4")
		{
			return 60;
		}
		else if (indexText == "5")
		{
			return 50;
		}
		else if (indexText == "6")
		{
			return 40;
		}
		else if (indexText == "7")
		{
			return 30;
		}
		else if (indexText == "8")
		{
			return 20;
		}
		else
		{
			return 10;
		}
	}

	public void BuildHighScore(SpriteText namefield, SpriteText scorefield)
	{
		string levelName = Levels[CurHighScore];
		string levelID = levelName + ModeDisplay;
		// Highlighted slots come from a comma-separated index list stored per mode. They apply
		// only when "ScoreHighlightsLevel" names the level on display, and indices outside
		// 0..HighScoreCount-1 are ignored.
		string highlight = PlayerPrefs.GetString("ScoreHighlights" + ModeDisplay);

		int[] HighLights = new int[HighScoreCount];
		if(levelName == PlayerPrefs.GetString("ScoreHighlightsLevel") && highlight != string.Empty)
		{
			string[] tmpID = highlight.Split(","[0]);
			for(int i = 0; i < tmpID.Length; i++)
			{
				if(!string.IsNullOrEmpty(tmpID[i]))
				{
					int id = UnityBuiltins.parseInt(tmpID[i]);
					print(highlight + " " + id);
					if(id >= 0 && id < HighScoreCount)	
						HighLights[id] = 1;
				}
			}
		}


		namefield.Text = string.Empty;
		scorefield.Text = string.Empty;

		// If slot 0 exists but has an empty name, the table has been cleared, so a single message
		// is shown instead of rows.
		if(PlayerPrefs.HasKey("0Score" + levelID) && PlayerPrefs.GetString("0ScoreName" + levelID) == string.Empty)
		{
			namefield.Text = "No scores today.";
		}
		else
		{
			for(int i = 0; i < HighScoreCount; i++)
			{
				if(PlayerPrefs.HasKey(i + "Score" + levelID)
					&& PlayerPrefs.GetString(i + "ScoreName" + levelID) != string.Empty)
				{
					if(HighLights[i] != 0)
					{
						// A Color is appended to each column's text before every row, yellow for
						// highlighted slots and white otherwise.
						namefield.Text = RuntimeServices.op_Addition(namefield.Text , Color.yellow);						scorefield.Text = RuntimeServices.op_Addition(scorefield.Text , Color.yellow);
					}
					else
					{
						namefield.Text = RuntimeServices.op_Addition(namefield.Text , Color.white);
						scorefield.Text = RuntimeServices.op_Addition(scorefield.Text , Color.white);
					}

					scorefield.Text = scorefield.Text + PlayerPrefs.GetInt(i + "Score" + levelID) + "\n";

					// Ranks 1 to 9 get three spaces after the dot and rank 10 onward gets one, so
					// the names line up.
					if(i >= 9)
						namefield.Text = namefield.Text + (i + 1) + ". " + PlayerPrefs.GetString(i + "ScoreName" + levelID) + "\n";
					else
						namefield.Text = namefield.Text + (i + 1) + ".   " + PlayerPrefs.GetString(i + "ScoreName" + levelID) + "\n";
				}	
			}
		}
	}

	/// <summary>
	/// If the table matches no level, CurHighScore keeps its previous value.
	/// </summary>
	public void SetCurrentTable(string table)
	{
		for(int i = 0; i < Levels.Length; i++)
		{
			if(table == Levels[i])
			{
				CurHighScore = i;
				break;
			}
		}
	}

	public void SetAllTimeMode()
	{
		ModeDisplay = "A";
		LaneSub.Text = "All-Time";
		UpdateScoreTable();
	}

	public void SetDailyMode()
	{
		ModeDisplay = "D";
		LaneSub.Text = "Today";
		UpdateScoreTable();
	}

	/// <summary>
	/// The Prev and Next buttons are hidden at the first and last tables, and both are shown in
	/// between.
	/// </summary>
	public void UpdateScoreTable()
	{
		Debug.Log("UpdateScoreTable");
		PlayerPrefs.SetString("Mode","Leaderboard");
		if(CurHighScore == 0)
		{
			PrevBtn.SetActiveRecursively(false);
			NextBtn.SetActiveRecursively(true);
		}
		else if(CurHighScore == Levels.Length-1)
		{
			NextBtn.SetActiveRecursively(false);
			PrevBtn.SetActiveRecursively(true);
		}
		else
		{
			NextBtn.SetActiveRecursively(true);
			PrevBtn.SetActiveRecursively(true);
		}

		TitleName.Text = LevelsName[CurHighScore];
		BuildHighScore(NameField,ScoreField);
	}

	public void NextHighScoreTable()
	{
		// The index is clamped, so calling this at the last table only redraws the table.
		if(CurHighScore < Levels.Length-1)
			CurHighScore++;
		UpdateScoreTable();
	}

	public void PrevHighScoreTable()
	{
		if(CurHighScore > 0)
			CurHighScore--;
		UpdateScoreTable();
	}
}
