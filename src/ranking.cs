/*
 * Keeps the saved game data in static fields of SaveData: a ten-entry high-score list, ten
 * achievement flags, and audio, language and controller settings. Load reads them from PlayerPrefs
 * and falls back to the Init defaults when the stored version differs or reading throws. Save
 * writes them back under fixed keys. AddHiscore inserts a result, sorts with
 * RankingDataItem.Compare, trims to ten, records the rank and saves, which also stores achievement
 * flags set during play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slots of SaveData.AchivementFlag; slot 9 is set when all nine are.
/// </summary>
public enum ACHIVEMENTFLAG { HEIGHT30, HEIGHT100, HEIGHT300, HEIGHT500, HEIGHT1000, SPEEDSTAR, STRAGET10, STRAGET100, TOPSTAR }

/// <summary>
/// One high-score entry: name, score, height reached and stars destroyed.
/// </summary>
public class RankingDataItem{
	public RankingDataItem(string name, int hiscore, int height, int starGetCount = 0){
		this.Name = name;
		this.Hiscore = hiscore;
		this.Height = height;
		this.StarGetCount = starGetCount;
	}
	
	/// <summary>
	/// Orders entries by descending Hiscore for List.Sort, so a higher score gets a lower index.
	/// Equal scores and objects of other types compare as 0, and a null argument gives -1 unless
	/// both are null.
	/// </summary>
	public static int Compare(System.Object a, System.Object b) {
		if (a == null && b == null){
			return 0;
		}
		if (a == null){
			return -1;
		}
		if (b == null){
			return -1;
		}
		
		if (!(a is RankingDataItem) || !(b is RankingDataItem)) {
			return 0;
		}
		
		if (((RankingDataItem)a).Hiscore < ((RankingDataItem)b).Hiscore ) {
			return 1;
		}else if (((RankingDataItem)a).Hiscore > ((RankingDataItem)b).Hiscore ) {
			return -1;
		}
		
		return 0;
	}
	
	public string Name;
	public int Hiscore;
	public int Height;
	public int StarGetCount;
}

public class SaveData {
	private static bool DebugLog = false;
	
	// save key name
	private const string KEY_VERSION = "VERSION";
	/// <summary>
	/// Load treats any other stored version as unusable; on a first run the key is missing,
	/// GetFloat returns 0, and the defaults are used.
	/// </summary>
	private const float  VAL_VERSION = 1.0f;

	// Internal
	public static float Version;
	/// <summary>
	/// Set by Load, or to "non" by Init; Save writes the current time to PlayerPrefs but does not
	/// update this field.
	/// </summary>
	public static string SaveDate;

	// Game save items
	public static List<RankingDataItem> RankingData = new List<RankingDataItem>();
	public static bool[] AchivementFlag = new bool[10];
	public static float BGMVolume = 1;
	public static float SEVolume = 1;
	public static int Langeuge = 0;

	public static int ControllerType = 0;
	public static float ControllerVX = 1;
	public static bool ControllerLPF = true;
	public static bool PaymentCM = false;

	/// <summary>
	/// After AddHiscore, this holds the zero-based place of the new entry.
	/// </summary>
	public static int HiscoreRanking = -1; // RankingOut = -1
	
	/// <summary>
	/// Restores defaults in memory only and writes nothing until Save. The seeded entries are
	/// already in descending order and number ten, as Save and AddHiscore expect.
	/// </summary>
	public static void Init(){
		if ( DebugLog ){
			Debug.Log("--- SaveData.Init");
		}
		
		// add necessary values first
		Version = VAL_VERSION;
		SaveDate = "non";
		
		// Default parameter set
		BGMVolume = 1;
		SEVolume = 1;
		ControllerType = 0;
		ControllerVX = 1;
		ControllerLPF = true;
		Langeuge = 0;
		
		RankingData.Clear();
		RankingData.Add(new RankingDataItem("Player1",100000,1000,0));
		RankingData.Add(new RankingDataItem("Player2",50000,750,0));
		RankingData.Add(new RankingDataItem("Player3",30000,500,0));
		RankingData.Add(new RankingDataItem("Player4",10000,400,0));
		RankingData.Add(new RankingDataItem("Player5",5000,350,0));
		RankingData.Add(new RankingDataItem("Player6",3000,300,0));
		RankingData.Add(new RankingDataItem("Player7",2000,200,0));
		RankingData.Add(new RankingDataItem("Player8",1000,150,0));
		RankingData.Add(new RankingDataItem("Player9",500,100,0));
		RankingData.Add(new RankingDataItem("Player10",100,50,0));
		
		for (int i=0; i<AchivementFlag.Length; i++) {
			AchivementFlag[i] = false;
		}
	}

	/// <summary>
	/// Sets one flag, then recomputes slot 9 as true only when slots 0 to 8 are all set; TOPSTAR is
	/// slot 8, so every enum value counts. The change stays in memory until the next Save.
	/// </summary>
	public static void SetAchivementFlag(ACHIVEMENTFLAG index) {
		AchivementFlag[(int)index] = true;
		
		// achivement complete
		AchivementFlag[9] = true;
		for (int i=0; i<9; i++) {
			if (!AchivementFlag[i]){
				AchivementFlag[9] = false;
			}
		}
	}
	
	/// <summary>
	/// Reads RankingData entries 0 to 9, so the list must hold at least ten; any exception is
	/// logged and false is returned.
	/// </summary>
	public static bool Save()
	{
		if ( DebugLog ){
			Debug.Log("--- SaveData.Save");
		}

		try {
			// Version Save
			PlayerPrefs.SetFloat(KEY_VERSION, SaveData.Version);
			// SaveDate Save
			PlayerPrefs.SetString("SaveDate", System.DateTime.Now.ToString("G"));

			// Ranking data Save
			for (int i=0;i<10;i++) {
				zFoxDataPackString dps = new zFoxDataPackString ();
				dps.Add("name",SaveData.RankingData[i].Name);
				dps.Add("score",SaveData.RankingData[i].Hiscore);
				dps.Add("height",SaveData.RankingData[i].Height);
				dps.Add("destroyStar",SaveData.RankingData[i].StarGetCount);
				// Each entry is packed into one string stored under Hiscore0 to Hiscore9.
				PlayerPrefs.SetString(string.Format("Hiscore{0}",i),dps.EncodeDataPackString());
			}
			
			// Achivement data Save
			for (int i=0;i<10;i++) {
				PlayerPrefs.SetInt(string.Format("AchivementFlag{0}",i), (AchivementFlag[i])? 1: 0);
			}
			
			// Parameter Save
			PlayerPrefs.SetFloat("BGMVolume",BGMVolume );
			PlayerPrefs.SetFloat("SEVolume",SEVolume );
			PlayerPrefs.SetInt("ControllerType",ControllerType );
			PlayerPrefs.SetFloat("ControllerVX",ControllerVX );
			PlayerPrefs.SetInt("ControllerLPF",(ControllerLPF)? 1 : 0 );
			PlayerPrefs.SetInt("Langeuge",Langeuge );
			
			PlayerPrefs.Save();
		} catch (Exception e) {
			Debug.Log("--- SaveData.Save >> Save Error ");
			Debug.Log(e);
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false and restores the Init defaults when the version differs or any read throws;
	/// Init does not save, so the stored data stays as it was until the next Save.
	/// </summary>
	public static bool Load()
	{
		if ( DebugLog ){
			Debug.Log("--- SaveData.Load");
		}
		
		try {
			Version = PlayerPrefs.GetFloat(KEY_VERSION);
			if ( Version != VAL_VERSION ){
				Debug.Log(string.Format("--- SaveData.Load >> Version Error {0}", Version));
				Init();
				return false;
			}

			// Load SaveDate
			SaveDate = PlayerPrefs.GetString("SaveDate");
			if ( DebugLog ){
				Debug.Log(string.Format("--- SaveData.Version {0} : {1}",  Version, SaveDate));
			}

			// Ranking data Load
			RankingData.Clear();
			for (int i=0;i<10;i++) {
				zFoxDataPackString dps = new zFoxDataPackString ();
				dps.DecodeDataPackString(PlayerPrefs.GetString(string.Format("Hiscore{0}",i)));
				string name         = dps.GetData("name") as string;
				// A value that cannot be cast to int throws here and leads to the reset below.
				int sc              = (int) dps.GetData("score");
				int he              = (int) dps.GetData("height");
				int st              = (int) dps.GetData("destroyStar");
				RankingData.Add(new RankingDataItem(name,sc,he,st));
			}
			
			// Achivement data Load
			for (int i=0;i<10;i++) {
				AchivementFlag[i] = (PlayerPrefs.GetInt(string.Format("AchivementFlag{0}",i)) > 0)? true : false;
			}
			
			// Parameter Load
			BGMVolume = PlayerPrefs.GetFloat("BGMVolume");
			SEVolume = PlayerPrefs.GetFloat("SEVolume");
			ControllerType = PlayerPrefs.GetInt("ControllerType");
			ControllerVX = PlayerPrefs.GetFloat("ControllerVX");
			// Only a stored 1 counts as enabled.
			ControllerLPF = (PlayerPrefs.GetInt("ControllerLPF") == 1 )? true : false;
			Langeuge = PlayerPrefs.GetInt("Langeuge");
		
		} catch (Exception e) {
			Debug.Log("--- SaveData.Load >> Load Error ");
			Debug.Log(e);
			Init();
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// Deletes every PlayerPrefs key, not only these ones, then writes the defaults back.
	/// </summary>
	public static void ClearAndReset(){
		if ( DebugLog ){
			Debug.Log("--- SaveData.ClearAndReset");
		}

		PlayerPrefs.DeleteAll();
		Init();
		Save();
	}

	/// <summary>
	/// Expects ten entries, so that after adding one the eleventh and lowest is dropped. With the
	/// default list, a score of 2500 sorts between 3000 and 2000, lands at index 6, and the 100
	/// entry is removed.
	/// </summary>
	public static int AddHiscore(string name, int hiscore, int height, int starGetCount) {
		if ( DebugLog ){
			Debug.Log("--- SaveData.AddHiscore");
		}

		RankingDataItem rdi = new RankingDataItem(name,hiscore,height,starGetCount);
		
		RankingData.Add(rdi);
		RankingData.Sort(RankingDataItem.Compare);
		RankingData.Remove(RankingData[10]);
				
		// Matches by reference and gives -1 when the new entry was the one dropped; only index 0
		// sets TOPSTAR.
		HiscoreRanking = RankingData.FindIndex(delegate(RankingDataItem a){ return a == rdi; });
		
		if (HiscoreRanking == 0){
			SetAchivementFlag(ACHIVEMENTFLAG.TOPSTAR);
		}
		
		Save();
		
		return HiscoreRanking;
	}
}
