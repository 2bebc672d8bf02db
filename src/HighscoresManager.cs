/*
 * Keeps one best score for each combination of mode, difficulty and map, in a list held by one
 * persistent HighScoresManager. BinaryFormatter writes the list to highscores.dat under
 * Documents/My Games/Aim Hero. At start it is read back through a binder that admits only the
 * score types. When the file is missing, a fresh list is built from GameManager.modeMaps, filled
 * from any matching PlayerPrefs values and saved at once.
 */
using UnityEngine;
using System;
using System.Linq;

using System.Collections.Generic;

using System.Security.Cryptography;

using System.IO;
using System.Security;

using System.Runtime.Serialization;

using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// One record; mode, difficulty and map together form the lookup key used by every query below.
/// </summary>
[Serializable]
public class Highscore {
	public int difficulty;
	public float score;
	public GameMode mode = GameMode.classic;
	public string map = string.Empty;
}
public class HighScoresManager : MonoBehaviour {
	public static HighScoresManager instance;
	
	private List<Highscore> scores;
	
	/// <summary>
	/// ResetHighscores reads GameManager.getInstance, which GameManager assigns in its Awake.
	/// </summary>
	private void Start() {
		if(instance == null) {
			DontDestroyOnLoad(this.gameObject);
			instance = this;
		
		} else {
			DestroyImmediate(this.gameObject);
		}

		LoadScores();
	}

	/// <summary>
	/// Returns 0 when no entry matches, the same value a freshly built entry holds.
	/// </summary>
	public float GetHighscore(GameMode _mode, int _difficulty, string _map) {
		print(_mode + " " + _difficulty + " " + _map);
		if(scores.Exists(t => t.mode == _mode && t.difficulty == _difficulty && t.map == _map)) {
			print("asdasd");
			return scores.First(t => t.mode == _mode && t.difficulty == _difficulty && t.map == _map).score;
		}

		print("asdad");
		return 0.0f;
	}
	public void SetScore(GameMode _mode, int _difficulty, string _map, float _score) {

		// A key not yet in the list, such as difficulty 3, which ResetHighscores never creates, is
		// added and saved at once.
		if(!scores.Exists(t => t.mode == _mode && t.difficulty == _difficulty && t.map == _map)) {
		
			scores.Add(new Highscore { 
				mode = _mode, 
				difficulty = _difficulty, 
				map = _map,
				score = _score
			});
			SaveScores();
			return;
		}
		
		// An existing entry changes only on a strictly higher score: with 250 stored, 240 is
		// ignored and 260 is saved.
		if(scores.Find(t => t.mode == _mode && t.difficulty == _difficulty && t.map == _map).score < _score) {
			scores.Find(t => t.mode == _mode && t.difficulty == _difficulty && t.map == _map).score = _score;
			SaveScores();
		}
	}

	private void SaveScores() {

		if(!Directory.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero")) {
			
			Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero");
			
		}
		
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create replaces any existing file, so every save rewrites the whole list.
		FileStream stream = File.Create(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/highscores.dat");
	
		HighScoresData data = new HighScoresData();
		data.scores = scores;
		
		bf.Serialize(stream, data);
		stream.Close();
	}

	private void LoadScores() {
		if(File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/highscores.dat")) {
		
			BinaryFormatter bf = new BinaryFormatter();
			// The binder must be set before Deserialize; any type outside its list throws
			// SerializationException out of LoadScores.
			bf.Binder = new HighScoresBinder();
			FileStream stream = File.Open(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/highscores.dat", FileMode.Open);
			
			HighScoresData data = (HighScoresData)bf.Deserialize(stream);
			stream.Close();
		
			scores = data.scores;
		
		} else {
			ResetHighscores();
		}
	}


	/// <summary>
	/// Deleting the file makes LoadScores rebuild the list through ResetHighscores, which copies
	/// matching PlayerPrefs values in again and writes a new file.
	/// </summary>
	public void RemoveStatistic() {
		if(File.Exists(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/highscores.dat")) {
			
			File.Delete(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero/highscores.dat");

			scores = new List<Highscore>();

			LoadScores();

		}
	}
	private void ResetHighscores() {
		scores = new List<Highscore>();
	
		// Creates a zero score for every scene of every mode at difficulties 0, 1 and 2; e.g. 2
		// modes with 3 scenes each give 18 entries.
		for(int i = 0; i < GameManager.getInstance.modeMaps.Count; i++) {
			for(int j = 0; j < GameManager.getInstance.modeMaps[i].scene_names.Count; j++) {
				for(int k = 0; k < 3; k++) {
					scores.Add(new Highscore { 
						mode = GameManager.getInstance.modeMaps[i].mode, 
						difficulty = k, 
						map = GameManager.getInstance.modeMaps[i].scene_names[j]
					});
				}
			}
		}

		// Each loop copies integer PlayerPrefs values, keyed by a fixed prefix plus the difficulty
		// digit, into the entry for one mode and map; each Find expects that map name to be among
		// the scene_names used above.
		for(int i = 0; i < 3; i++) {
			if(PlayerPrefs.HasKey("a_plant_simple1" + i.ToString()))
				scores.Find(t => t.mode == GameMode.simple && t.difficulty == i && t.map == "simple_a_plant").score = PlayerPrefs.GetInt("a_plant_simple1" + i.ToString());
		}
		for(int i = 0; i < 3; i++) {
			if(PlayerPrefs.HasKey("b_plant_simple1" + i.ToString()))
				scores.Find(t => t.mode == GameMode.simple && t.difficulty == i && t.map == "simple_b_plant").score = PlayerPrefs.GetInt("b_plant_simple1" + i.ToString());
		}
		for(int i = 0; i < 3; i++) {
			if(PlayerPrefs.HasKey("box_long_simple1" + i.ToString()))
				scores.Find(t => t.mode == GameMode.simple && t.difficulty == i && t.map == "simple_box_long").score = PlayerPrefs.GetInt("box_long_simple1" + i.ToString());
		}

		for(int i = 0; i < 3; i++) {
			if(PlayerPrefs.HasKey("hall_strafing2" + i.ToString()))
				scores.Find(t => t.mode == GameMode.strafing && t.difficulty == i && t.map == "strafing_hall").score = PlayerPrefs.GetInt("hall_strafing2" + i.ToString());
		}
		
		for(int i = 0; i < 3; i++) {
			if(PlayerPrefs.HasKey("b_plant_penta3" + i.ToString()))
				scores.Find(t => t.mode == GameMode.penta && t.difficulty == i && t.map == "penta_b_plant").score = PlayerPrefs.GetInt("b_plant_penta3" + i.ToString());
		}
		for(int i = 0; i < 3; i++) {
			if(PlayerPrefs.HasKey("a_plant_penta3" + i.ToString()))
				scores.Find(t => t.mode == GameMode.penta && t.difficulty == i && t.map == "penta_a_plant").score = PlayerPrefs.GetInt("a_plant_penta3" + i.ToString());
		}
		for(int i = 0; i < 3; i++) {
			if(PlayerPrefs.HasKey("box_long_penta3" + i.ToString()))
				scores.Find(t => t.mode == GameMode.penta && t.difficulty == i && t.map == "penta_box_long").score = PlayerPrefs.GetInt("box_long_penta3" + i.ToString());
		}
	
		for(int i = 0; i < 3; i++) {
			if(PlayerPrefs.HasKey("hall_reflex4" + i.ToString()))
				scores.Find(t => t.mode == GameMode.reflex && t.difficulty == i && t.map == "reflex_hall").score = PlayerPrefs.GetInt("hall_reflex4" + i.ToString());
		}

		for(int i = 0; i < 3; i++) {
			if(PlayerPrefs.HasKey("hall_classic5" + i.ToString()))
				scores.Find(t => t.mode == GameMode.classic && t.difficulty == i && t.map == "classic_hall").score = PlayerPrefs.GetInt("hall_classic5" + i.ToString());
		}
	
		for(int i = 0; i < 3; i++) {
			if(PlayerPrefs.HasKey("hall_fastaim6" + i.ToString()))
				scores.Find(t => t.mode == GameMode.fast_aim && t.difficulty == i && t.map == "fast_aim_hall").score = PlayerPrefs.GetInt("hall_fastaim6" + i.ToString());
		}	
		

		print("asdasda");
		// Saving here means a file exists on the next start, so this rebuild runs only when the
		// file is absent.
		SaveScores();
	}

}
[System.Serializable]
class HighScoresData {
	public List<Highscore> scores;
}

//Разрешает при загрузке только типы таблицы рекордов
sealed class HighScoresBinder : SerializationBinder {
	public override Type BindToType(string assemblyName, string typeName) {
		Type type = Type.GetType(typeName + ", " + assemblyName);

		// The name is resolved through Type.GetType and compared with the exact allowed types, so
		// generic lists of any other element type are refused.
		if(type == typeof(HighScoresData) || type == typeof(Highscore) || type == typeof(List<Highscore>) || type == typeof(Highscore[]) || type == typeof(GameMode))
			return type;

		throw new SerializationException("Unexpected type in highscores file: " + typeName);
	}
}
