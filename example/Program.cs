/*
 * Plays the app from its opening scene through level 1's passage and comprehension quiz, printing
 * the scene name and visible texts after each step. Saves go to a fresh temporary folder, engine
 * log messages go to the console, and the scene builders are registered before the first scene
 * loads. Between steps it calls Host.Seconds or Host.Frames before reading the screen.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The app's opening as the engine runs it: the GameManager scene loads StartScenes, level 1 is
/// chosen on the menu, its passage is read to the end and its questions are answered.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // A new folder on each run, so no PlayerPrefs or saves from an earlier run carry over.
        Application.persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "example-" + Guid.NewGuid());
        Application.logMessageReceived += (message, stack, type) => Console.WriteLine("  log: " + message);
        // Must come before the first Open, or the opening scene would load without its objects.
        Scenes.Register();

        Console.WriteLine("== opening");
        Scenes.Open("Opening");
        Host.Seconds(1.5f);
        Console.WriteLine(Scenes.Screen());

        Console.WriteLine("== level 1 chosen on the menu");
        Console.WriteLine("level buttons usable: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<SetUnlocked>().Single().levelButtons.Select(b => b.name + " " + b.interactable)));
        GameManager.gameManager.loadLevel(1);
        Host.Seconds(1.5f);
        Console.WriteLine(Scenes.Screen());

        Console.WriteLine("== reading to the end");
        var reading = UnityEngine.Object.FindObjectsOfType<passageScript>().Single();
        // GameObject.Find matches only active objects, so this pages on until select_activity is
        // active.
        while (!GameObject.Find("select_activity"))
        {
            reading.nextPassSection();
            Host.Frames(1);
            Console.WriteLine(Scenes.Screen());
        }
        Console.WriteLine("activity choice shown: " + (bool)GameObject.Find("select_activity"));
        reading.loadComprehension();
        Host.Frames(5);

        Console.WriteLine("== questions");
        var quiz = UnityEngine.Object.FindObjectsOfType<questionScript>().Single();
        var answers = new PassageQuiz.Quizzes();
        answers.getQuizzes();
        foreach (PassageQuiz.Questions question in answers.getQuiz("Comprehension1").questions)
        {
            Host.Frames(1);
            Console.WriteLine(Scenes.Screen());
            quiz.checkAnswer(question.answer);
            Host.Frames(1);
            quiz.closePopups();
            quiz.nextQuestion();
        }
        Host.Seconds(5);
        Console.WriteLine(Scenes.Screen());
        // LastOrDefault gives match3_unlocked when both popups are active, and null when neither
        // is.
        string popup = new[] { "level_complete", "match3_unlocked" }.LastOrDefault(name => GameObject.Find(name));
        Console.WriteLine("popup shown: " + popup);
    }
}
