/*
 * Runs a spelling drill in which words and their example sentences come line-for-line from two
 * text assets, so a word and its sentence share an index. Spell speaks a word from Resources
 * audio, shows its picture and first-letter sprite, and reveals the sentence after the clip ends.
 * checkWord then compares the typed answer, moving to a new random word when it is right and
 * repeating the same word when it is wrong. refresh locks the input while an answer is checked,
 * and prepare unlocks it at the start of each Spell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using System;

public class ReadWords : MonoBehaviour
{

    public TextAsset wordAsset;
    public TextAsset sentenceAsset;

    public string[] spellingWords;
    public string[] sentences;
    public GameObject gameobject;
    public AudioClip audioclip;
    public AudioSource audiosource;

    public int currentWord;
    public InputField inputText;
    public Button submitbtn;
    public Image textImage;
    public Image letterImage;
    public string currentWordItem;
    public int totalWords;
    public Text sentencetext;
    public ArrayList playedWords;
    int num;


    void Start()
    {
        spellingWords = wordAsset.text.Split('\n');
        sentences = sentenceAsset.text.Split('\n');
        gameobject = GameObject.Find("BackgroundImage");
        // Word audio plays through an AudioSource added at runtime to the object named
        // BackgroundImage.
        audiosource = gameobject.AddComponent<AudioSource>();
        totalWords = spellingWords.Length;
        playedWords = new ArrayList();
        Spell(numbergen());


    }

    public int numbergen()
    {
        System.Random r = new System.Random();
        // Next excludes its upper bound, so with 10 lines this returns 0 to 8 and never picks the
        // last line.
        return r.Next(0, totalWords - 1);
    }

    void prepare()
    {
        sentencetext.text = string.Empty;
        inputText.readOnly = false;
        inputText.enabled = true;
        if (audiosource.isPlaying)
        {
            //stop the current audio
            audiosource.Stop();
        }

    }

    public void Spell(int wordItem)
    {
        prepare();

        currentWord = wordItem;
        currentWordItem = spellingWords[currentWord];

        Debug.Log("Spell " + currentWordItem + " of index " + currentWord);

        // Lines from a file with CRLF endings keep a trailing carriage return after splitting on
        // '\n'; removing it lets the word match resource names and the typed answer.
        if (currentWordItem.Contains("\r"))
        {
            currentWordItem = currentWordItem.TrimEnd('\r');
        }
        audioclip = (AudioClip)Resources.Load("Audio/" + currentWordItem, typeof(AudioClip));
        if (audioclip != null)
        {
            audiosource.PlayOneShot(audioclip);

            //character sprite

            Sprite sprite = Resources.Load<Sprite>("Picture/image/" + currentWordItem);
            if (sprite)
            {
                textImage.sprite = sprite;
                //first letter sprites
                char[] letter = currentWordItem.ToCharArray();


                Sprite sprite1 = Resources.Load<Sprite>("Picture/letter/" + letter[0]);
                if (sprite1)
                {
                    letterImage.sprite = sprite1;
                    // The sentence reveal starts only when the audio, the picture and the
                    // first-letter sprite are all found.
                    StartCoroutine(waitAudio());
                }


            }
            else
            {
                Debug.LogError("Sprite not found");
            }

        }
        else
        {
            Debug.Log(currentWordItem + " file not found");
        }


    }
    IEnumerator waitAudio()
    {
        // Waits for the clip's length so the sentence appears after the word has been spoken.
        yield return new WaitForSeconds(audioclip.length);
        sentencetext.text = sentences[currentWord];
        inputText.placeholder.GetComponent<Text>().text = "Ans:";
    }

    void refresh()
    {
        //stop the current audio
        if (audiosource.isPlaying)
        {
            audiosource.Stop();
        }
        inputText.placeholder.GetComponent<Text>().text = string.Empty;
        inputText.readOnly = true;
        inputText.enabled = false;


    }


    public void buttonpressed()
    {
        // While the word is still playing the answer is not checked; the Return key in Update
        // calls checkWord directly and has no such guard.
        if (audiosource.isPlaying)
        {
            sentencetext.text = "Task incompleted";
        }
        else
        {
            checkWord();
        }

    }

    public void checkWord()
    {
        if (inputText.text != string.Empty)   // Ask for input if no value exist
        {
            refresh();
            // The comparison is ordinal and ignores case, so "Apple" matches "apple".
            if (string.Equals(currentWordItem, inputText.text, StringComparison.OrdinalIgnoreCase))  //Get rid of the capital or lowercase check for answers
            {
                print("correct");
                inputText.text = string.Empty;

                if (Application.platform == RuntimePlatform.Android)
                {
                    Spell(numbergen());
                }
                else
                {
                    // Off Android the field is refocused so the next answer can be typed at once;
                    // the next word may be the same one, since numbergen does not consult
                    // playedWords.
                    inputText.ActivateInputField();
                    Spell(numbergen());
                }

            }
            else
            {
                print("wrong");
                audioclip = (AudioClip)Resources.Load("Audio/" + currentWordItem, typeof(AudioClip));
                if (audioclip != null)
                {
                    audiosource.PlayOneShot(audioclip);
                }
                else
                {
                    Debug.Log(currentWordItem + " file not found");
                }
                // Spell's prepare stops the clip just started above and Spell then plays the word
                // again; the wrong answer stays in the field.
                Spell(currentWord);
            }
        }
        else
        {
            inputText.placeholder.GetComponent<Text>().text = "Type answer here";
        }
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            checkWord();
        }

        else if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }

    }
}
