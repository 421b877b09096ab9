/*
 * Reads the Resources text asset "streamingAssets/knowingGhana" as JSON into a list of places.
 * Each place has a name, an image file name and a description, and JsonUtility uses the
 * serializable classes as the layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class knowingGhanaQuiz
{
  [Serializable]
  public class LocalizationData
  {
    public SingleQuiz[] items;
  }

  [Serializable]
  public class SingleQuiz
  {
    public string place;
    public string image;
    public string description;
  }

  // load the data suing this
  public class Quizzes
  {
    public List<SingleQuiz> quizzes = new List<SingleQuiz>();
    public TextAsset file = Resources.Load("streamingAssets/knowingGhana", typeof(TextAsset)) as TextAsset;
    // find the file in the streaming assets

    public List<SingleQuiz> getQuizzes()
    {

      if (file != null)
      {
        string json = file.ToString();

        LocalizationData data = JsonUtility.FromJson<LocalizationData>(json);

        for (int i = 0; i < data.items.Length; i++)
        {
          // Items are added in file order, and that order becomes the step order on screen.
          // Calling getQuizzes again appends a second copy.
          quizzes.Add(data.items[i]);
        }
      }
      else
      {
        Debug.LogError("Cannot find Json file");
      }
      // Returns the field itself, which is empty when the file is missing.
      return quizzes;
    }
  }
}
