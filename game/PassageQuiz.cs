/*
 * Loads the JSON text asset "streamingAssets/passage" from Resources and indexes its items by key,
 * so a scene can fetch one passage with its sections and multiple-choice questions. The nested
 * serializable classes give JsonUtility the layout of the JSON. A Quizzes object needs getQuizzes
 * to run before getQuiz can find anything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PassageQuiz
{

  [Serializable]
  public class LocalizationData
  {
    public SingleQuiz[] items;
  }

  [Serializable]
  public class SingleQuiz
  {
    public string key;
    public string name;
    public string read;
    public List<Passage> passage = new List<Passage>();
    public List<Questions> questions = new List<Questions>();
  }

  [Serializable]
  public class Passage
  {
    public string section;
    public string audio;
    public string background;
  }

  [Serializable]
  public class Questions
  {
    public string type;
    public string question;
    public string answer;
    public Options options = new Options();
  }

  [Serializable]
  public class Options
  {
    public string a;
    public string b;
    public string c;
    public string d;
  }

  public class Quizzes
  {
    public Dictionary<string, SingleQuiz> quizzes = new Dictionary<string, SingleQuiz>();
    /// <summary>
    /// Loaded when a Quizzes object is constructed. If the resource is absent this is null, and
    /// getQuizzes only logs an error.
    /// </summary>
    public TextAsset file = Resources.Load("streamingAssets/passage", typeof(TextAsset)) as TextAsset;

    public void getQuizzes()
    {

      if (file != null)
      {
        string json = file.ToString();

        LocalizationData data = JsonUtility.FromJson<LocalizationData>(json);

        for (int i = 0; i < data.items.Length; i++)
        {
          // Dictionary.Add throws on a repeated key, so if two items share a key, loading stops at
          // the second one.
          quizzes.Add(data.items[i].key, data.items[i]);
        }
      }
      else
      {
        Debug.LogError("Cannot find Json file");
      }
    }

    public SingleQuiz getQuiz(string key)
    {
      if (quizzes.ContainsKey(key))
      {
        return quizzes[key];
      }
      // An unknown key gives null, and so does any key before getQuizzes has filled the
      // dictionary.
      return null;
    }
  }
}
