/*
 * Keeps per-stage star records and saves and loads them, together with gold, item counts and
 * reward counters, as a "GPv3" text of '?'-separated key!value tokens. ToStrings builds that text
 * and ToBytes encodes it. FromString parses it: the reserved keys 9981 to 9991 are written
 * straight into PlayerInfoManager and PlayerPrefs, and the other keys become stage records in a
 * new instance. MergeWith runs that parse on cloud bytes and replaces the local records with the
 * parsed ones.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;


public class GameProgress : MonoBehaviour {

	private static GameProgress instance = null;

	/// <summary>
	/// Looks up the scene's GameProgress on first access and caches it; this returns null while no
	/// such object exists.
	/// </summary>
	public static GameProgress getInstance
	{
		get{
			if(instance == null) {
				instance = FindObjectOfType(typeof(GameProgress)) as GameProgress;
			}
			return instance;
		}
	}

	/// <summary>
	/// Maps a GetStageKey value to its star count.
	/// </summary>
	private Dictionary<int,int> stageRecords= new Dictionary<int, int>(); 

	// Use this for initialization
	void Start () {

	}

	/// <summary>
	/// A stage with no record reads as 0 stars.
	/// </summary>
	public int GetData(int stageNum , int stepNum){
		int key = GetStageKey (stageNum, stepNum);
		if (stageRecords.ContainsKey(key)) {
			return stageRecords [key];
		} else {
			return 0;
		}
	}

	public byte[] ToBytes()
	{
        // Encoding.Default is platform dependent; MergeWith decodes with the same encoding.
        return Encoding.Default.GetBytes(this.ToStrings());
    }

	public void MergeWith(byte[] data){
		// クラウドのやつとローカルのやつをマージ
		GameProgress cloud = FromString(Encoding.Default.GetString (data));
		// Clearing first drops records that exist only locally, so afterwards the table holds
		// exactly the parsed cloud records.
		stageRecords.Clear ();
		// クラウドのデータが優先。ローカルが後から入っても上書きされる
		foreach (var pair in cloud.stageRecords) {
			stageRecords.Add (pair.Key, pair.Value);
		}
	}

	/// <summary>
	/// Inserts or overwrites the value, so a repeated key keeps only the latest value.
	/// </summary>
	public void InputData(int key , int star){
		if(stageRecords.ContainsKey(key)){
			stageRecords [key] = star;
		}else{
			stageRecords.Add (key, star);
		}
	}

	public string ToStrings()
	{	
		// Example: with record 101 = 3 and 50 gold, the text starts "GPv3?101!3?9981!50?9982!...";
		// the reserved keys always follow the stage records.
		string result = "GPv3";
		foreach (var pair in stageRecords) {
			result = string.Format("{0}?{1}!{2}",result,pair.Key,pair.Value);
		}

		//トータルお金
		result = string.Format("{0}?9981!{1}",result,PlayerInfoManager.getInstance.Gold);
		//特殊玉所持数
		result = string.Format("{0}?9982!{1}",result,PlayerInfoManager.getInstance.Item1Count);
		result = string.Format("{0}?9983!{1}",result,PlayerInfoManager.getInstance.Item2Count);
		result = string.Format("{0}?9984!{1}",result,PlayerInfoManager.getInstance.Item3Count);
		result = string.Format("{0}?9985!{1}",result,PlayerInfoManager.getInstance.Item4Count);

		result = string.Format("{0}?9989!{1}",result,PlayerPrefs.GetInt("DailyRewardNum"));
		result = string.Format("{0}?9990!{1}",result,PlayerPrefs.GetInt("StarReward"));
		result = string.Format("{0}?9991!{1}",result,PlayerPrefs.GetInt("StarRewardNum"));

		return result;
	}

	/// <summary>
	/// Built once on the first token that is parsed; it maps each reserved key string to a case in
	/// the switch below.
	/// </summary>
	static Dictionary<string, int> nameToTag;

	public static GameProgress FromString(String input)
	{
		GameProgress result = new GameProgress();

		if (input == null) {
			return result;
		}
		string[] tokens = input.Split ('?');
		if (tokens.Length <= 0) {
			return result;
		}
		// Text without the header is logged and yields an empty result.
		if (!tokens [0].StartsWith ("GPv3", StringComparison.Ordinal)) {
			Debug.LogError ("Failed to parse game progress from: " + input);
			return result;
		}
		if (tokens.Length <= 1) {
			return result;
		}
		for (int i = 1; i < tokens.Length; i++) {
			string[] kv = tokens [i].Split ('!');
			// A token without '!' is skipped.
			if (kv.Length < 2) {
				continue;
			}
			if (nameToTag == null) {
				nameToTag = new Dictionary<string, int> (8) {
					{ "9981", 0 },
					{ "9982", 1 },
					{ "9983", 2 },
					{ "9984", 3 },
					{ "9985", 4 },
					{ "9989", 5 },
					{ "9990", 6 },
					{ "9991", 7 },
				};
			}
			int type;
			// Reserved keys change player state right away and are not stored in the returned
			// records.
			if (nameToTag.TryGetValue (kv [0], out type)) {
				switch (type) {
				case 0: PlayerInfoManager.getInstance.ChangeGold (Convert.ToInt32 (kv [1]));break;
				case 1: PlayerInfoManager.getInstance.SetItemCount (DataMaster.ItemType.Hammer, Convert.ToInt32 (kv [1]));break;
				case 2: PlayerInfoManager.getInstance.SetItemCount (DataMaster.ItemType.Rainbow, Convert.ToInt32 (kv [1]));break;
				case 3: PlayerInfoManager.getInstance.SetItemCount (DataMaster.ItemType.Pallette, Convert.ToInt32 (kv [1]));break;
				case 4: PlayerInfoManager.getInstance.SetItemCount (DataMaster.ItemType.Bomb, Convert.ToInt32 (kv [1]));break;
				case 5: PlayerPrefs.SetInt("DailyRewardNum", Convert.ToInt32 (kv [1]));break;
				case 6: PlayerPrefs.SetInt("StarReward", Convert.ToInt32 (kv [1]));break;
				case 7: PlayerPrefs.SetInt("StarRewardNum", Convert.ToInt32 (kv [1]));break;
				}
				continue;
			}
			// Any other key is read as a stage key; Convert.ToInt32 throws FormatException on
			// non-numeric text, which ends the parse.
			result.InputData(Convert.ToInt32(kv[0]) , Convert.ToInt32(kv[1]));
		}

		// Persists the PlayerPrefs values that cases 5 to 7 set.
		PlayerPrefs.Save ();

		return result;
	}

	public int GetStageKey(int stageNum , int stepNum){
		// Joins the stage number with the step padded to two digits, e.g. stage 3 step 7 gives
		// "307" (307) and stage 12 step 5 gives 1205.
		return Convert.ToInt32(String.Format ("{0}{1:d2}",stageNum, stepNum));
	}

	public class StageRecord {
		private int star;

		public StageRecord(int star){
			this.Star = star;
		}

		public int Star {
			get {
				return this.star;
			} set {
				this.star = value;
			}
		}
	}
}
