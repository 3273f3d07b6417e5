using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Reads the score file with plain string handling and shows the ten highest entries in ScoreBoard.
/// </summary>
public class SaveScores : MonoBehaviour {

    List<KeyValuePair<float, string>> rankings = new List<KeyValuePair<float, string>>();
	public Text ScoreBoard;
	public string jsonFilePath = "Assets/data.json";
	
	public void GetScores()
	{
		LoadGameData(jsonFilePath);
	}

    private void LoadGameData(string filePath)
    {
		string newData = string.Empty;
		rankings = new List<KeyValuePair<float, string>>();
        // Does the file exist?
        if (File.Exists(filePath))
        {
			//cleaning the data, lol
			string gameData = File.ReadAllText(filePath);
			// Stripping braces, spaces, quotes and newlines reduces each record to
			// "name:Ann,score:12}". Spaces inside names are lost as well.
			gameData = gameData.Replace("{", string.Empty);
			gameData = gameData.Replace(" ", string.Empty);
			gameData = gameData.Replace("\"", string.Empty);
			gameData = gameData.Replace(System.Environment.NewLine, string.Empty);
			Debug.Log(gameData);
			
			//splitting it into listings of each name and score
			string[] listings = gameData.Split('}');
            
			//for each listing of a player name and score
			foreach (string entry in listings)
			{
				//only add the name and score if there is one
				if(entry.Length >3){
					string[] parts = entry.Split(',');
					string tempn =string.Empty;
					float temps = 0;
					string tempscore = string.Empty;
					
					//in the player and score listing, its seperated by commas, so divide that up aswell
					foreach (string part in parts)
					{				
						// This drops the empty piece created by the comma that AddScore puts
						// before each record.
						if(part.Length > 1)
						{
							string[] data = part.Split(':');
							if(data[0] == "name")
							{						
								tempn = data[1].TrimStart(':');
							}
							else if(data[0] == "score")
							{
								tempscore = data[1].TrimStart(':');
								// Scores must be whole numbers, because int.Parse throws
								// FormatException on text like "12.5".
								temps = int.Parse(tempscore);
							}
							
							// A pair is stored only once both a name and a non-zero score have
							// been read. Entries with score 0 are never listed.
							if(tempn != string.Empty && temps != 0)
							{
								rankings.Add(new KeyValuePair<float, string>(temps , tempn ));
								temps = 0;
								tempn = string.Empty;
							}
								//Kind of a mess, but the right conditions for this to add the player-score pair to the list
						}
					}
				}
            }
        }
        else
        //using this to to figure out if the file is there, and if it mixed up
        {
            Debug.LogError("Cannot load game data!");
        }
		
		// Highest score first.
		rankings = QuickSort(rankings);
		int count = 0;
		foreach (var pair in rankings)
			{
				count++;
				Debug.Log(string.Format("score: {0} , player: {1}", pair.Key, pair.Value));
				newData = newData + System.Environment.NewLine +pair.Value+" "+pair.Key;
				// Only the top ten are shown.
				if(count >=10)
					break;
			}
			ScoreBoard.text = newData;
    }
	
	
	
	// a handy quicksort function i made lol
	List<KeyValuePair<float, string>> QuickSort (List<KeyValuePair<float, string>> listToSort){
		//base case:
		if(listToSort.Capacity <= 1){
			return listToSort;
		}
		
		
		List<KeyValuePair<float, string>> greaterThanList = new List<KeyValuePair<float, string>>();
		List<KeyValuePair<float, string>> lessThanList = new List<KeyValuePair<float, string>>();
		Debug.Log(listToSort[0].Value);
		//Use a pivot point
		KeyValuePair<float, string> pivot = listToSort[0];
		listToSort.RemoveAt(0);
		foreach(KeyValuePair<float, string> entry in listToSort){
			if (entry.Key <= pivot.Key){
				lessThanList.Add(entry);
			}else if(entry.Key > pivot.Key){
				greaterThanList.Add(entry);
			}
		}
		
		List<KeyValuePair<float, string>> retList = new List<KeyValuePair<float, string>>();
		List<KeyValuePair<float, string>> addend = new List<KeyValuePair<float, string>>();
		
		
		if(greaterThanList.Capacity > 1){
			retList = QuickSort(greaterThanList);
		}
		
		if(lessThanList.Capacity > 1){
			addend = QuickSort(lessThanList);
		}
		retList.Add(pivot);
		retList.AddRange(addend);
		
		return retList;
	}
	
	
	
    public void AddScore(float score, string name)
    {
		string json = File.Exists(jsonFilePath) ? File.ReadAllText(jsonFilePath) : string.Empty;
		// Appends a comma and a new record to the existing text; a missing file is created.
		string entry = json + "," + System.Environment.NewLine +"{\"name\":\""+name+"\", \"score\":"+score+"}";
		File.WriteAllText(jsonFilePath, entry);
    }


}
