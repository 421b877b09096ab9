/*
 * Loads science quizzes from a JSON text asset into a dictionary keyed by each quiz's key. A story
 * and a list of questions make up each quiz, and each question has an answer and four options. The
 * asset is loaded when Quizzes is constructed, but getQuizzes must be called before getQuiz can
 * find anything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScienceQuiz
{
	[System.Serializable]
	public class LocalizationData
	{
		public SingleQuiz[] items;
	}

	[System.Serializable]
	public class SingleQuiz
	{
		public string key;
		public string story;
		public List<Questions> questions = new List<Questions>();
	}

	[System.Serializable]
	public class Questions
	{
		public string type;
		public string question;
		public string answer;
		public Options options = new Options();
	}

	[System.Serializable]
	public class Options
	{
		public string a;
		public string b;
		public string c;
		public string d;
	}

	public class Quizzes
	{
		public Dictionary<string,SingleQuiz> quizzes = new Dictionary<string, SingleQuiz>();

		/// <summary>
		/// Runs at construction, so the Resources asset must exist under this path before any
		/// Quizzes is created.
		/// </summary>
		public TextAsset file = Resources.Load("streamingAssets/scienceQuiz", typeof(TextAsset)) as TextAsset;

		//loads the data from the json file to Dictionary
		public void getQuizzes(){
			if (file != null)
			{
				string stringJson = file.ToString();
				LocalizationData loadedData = JsonUtility.FromJson<LocalizationData> (stringJson);
				for(int i = 0; i < loadedData.items.Length; i++){
					// Dictionary.Add throws on a repeated key, so every item key in the JSON must
					// be unique.
					quizzes.Add(loadedData.items[i].key, loadedData.items[i]);
					Debug.Log("loadedData.items[i].key: " + loadedData.items[i].key + "loadedData.items[i]" + loadedData.items[i]);
				}
				Debug.Log("loaded data size is " + quizzes.Count );
			}
			else
			{
				Debug.LogError("Cannot find Json file");
			}
		}

		/// <summary>
		/// Unknown keys give null rather than throwing, which lets callers test whether a level has
		/// a quiz.
		/// </summary>
		public SingleQuiz getQuiz(string key){
			if (quizzes.ContainsKey (key))
				return quizzes [key];
			else
				return null;
		}
	}
}
