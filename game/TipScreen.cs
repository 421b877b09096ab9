/*
 * Shows a tip panel and types a message into it one character at a time, then hides the panel a
 * few seconds after the last character. A single TipScreen instance is kept; openTipScreen picks a
 * random tip, playNarrative shows a given one, and both go through playInstruction, which restarts
 * the typing coroutine. The threat icon panel appears only for tips marked isNewThreat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Tip
{
    public string tag;
    public GameObject mascot;
    public Sprite threatIcon;
    public bool isNewThreat = true;

    [TextArea]
    public string message;
}

public class TipScreen : MonoBehaviour
{
    public static TipScreen instance;

    public List<Tip> tips;
    public GameObject threatParent;
    public GameObject tipScreen;
    public GameObject mascot;

    public Image imageUI;
    public Text messageText;
    public Coroutine sayTextRoutine;

    [Range(.00001f, .077f)]
    public float delay = .05f;

    void Awake()
    {
        // The first instance is kept and opens a random tip at once; later copies destroy their
        // GameObject and return before opening anything.
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        //  for ThreatInformation Scene
        openTipScreen();
    }

    void OnEnable()
    {
    }

    public void closeTipScreen()
    {
        tipScreen.SetActive(false);
    }

    public void openTipScreen()
    {
        tipScreen.SetActive(true);

        Tip randomTip = tips[Random.Range(0, tips.Count)];
        if (randomTip.isNewThreat)
        {
            threatParent.SetActive(true);
            imageUI.sprite = randomTip.threatIcon;
        }
        else
        {
            threatParent.SetActive(false);
        }

        playInstruction(randomTip.message);
    }

    public void playNarrative(Tip narrative)
    {
        tipScreen.SetActive(true);

        if (narrative.isNewThreat)
        {
            threatParent.SetActive(true);
            imageUI.sprite = narrative.threatIcon;
        }
        else
        {
            threatParent.SetActive(false);
        }

        playInstruction(narrative.message);
    }

    public void playInstruction(string instruText)
    {
        // Stopping the previous routine keeps two messages from being typed into the same Text at
        // once.
        if (sayTextRoutine != null)
            StopCoroutine(sayTextRoutine);

        messageText.text = string.Empty;
        sayTextRoutine = StartCoroutine(sayText(instruText));
    }

    IEnumerator sayText(string message)
    {
        int currentPosition = 0;

        // With an empty message nothing is appended and the loop only waits delay repeatedly,
        // leaving the panel open.
        while (true)
        {
            if (currentPosition < message.Length)
            {
                string newText =  message[currentPosition].ToString();
                messageText.text += newText;

                // Besides the per-character delay, a period adds .12 s and a comma .037 s; for
                // "Hi." with delay .05 the waits are .05, .05, .12, then 4 s before closing.
                if (newText == ".")          //slow down her speed if it will play a period in a syllabel
                {
                    yield return new WaitForSeconds(.12f);
                
                }
                else if(newText == ",")
                {
                    yield return new WaitForSeconds(.037f);   
                }

                currentPosition++;

                // close the tip screen once the text has finished playing
                if (currentPosition == message.Length)
                {
                    yield return new WaitForSeconds(4);     
                    closeTipScreen();
                    yield break;
                }
            }

            yield return new WaitForSeconds(delay);
        }
    }
}
