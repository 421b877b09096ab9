/*
 * Plays a story as a list of messages typed out letter by letter, with a sound for each letter and
 * longer pauses after punctuation. readMessage loads the message at storyIterator, fades in its
 * picture if it has one, and starts the typing coroutine. That coroutine advances storyIterator
 * and calls readMessage again once each message's wait time has passed. After the last message,
 * the object's canvas group is hidden and the splash screen starts loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StoryNarrator : MonoBehaviour
{
	public float delay = 0.077f;
	public CanvasGroup canvasGroup;
	public Image messageImage;
	public Text messageText;
	public List<Message> messageList;

	public AudioSource textSound;

	public SplashScreen splash;


	public string text = string.Empty;

	private Message currentMessage;
	private int currentPosition = 0;

	private int storyIterator = 0;

	private void Start()
	{
		textSound = GetComponent<AudioSource>();
		readMessage();
	}

	public void readMessage()
	{
		// Ends the previous typing loop and image fade, so they cannot overlap the new message.
		StopAllCoroutines();
		messageText.text = string.Empty;
		// storyIterator must index into messageList; the typing coroutine checks the count before
		// it reads the next message.
		currentMessage = messageList[storyIterator];
		if (currentMessage.storyImage != null)
		{
			messageImage.sprite = currentMessage.storyImage;
			StartCoroutine(fadeCanvasInOut(canvasGroup, 0.75f));
		}
		text = currentMessage.message;

		messageText.color = currentMessage.textColor;
		StartCoroutine(introStoryRoutine(text));
	}

	IEnumerator introStoryRoutine(string text)
	{
		for (; ; )
		{
			Debug.Log("message length is "+ text.Length);
			if (text.Length == 0 && storyIterator + 1 < messageList.Count)
			{
				Debug.Log("zero length");
				currentPosition = 0;
				storyIterator += 1;

				// An empty message types nothing and only waits its waitTime before the next one; an
				// empty last message ends the story as a typed one does below.
				yield return new WaitForSeconds(currentMessage.waitTime);

				readMessage();
			}
			else if(text.Length > 0 && currentPosition < text.Length)
			{
				// currentPosition counts the letters already shown and goes back to 0 whenever a
				// message ends.
				char currentLetter = text[currentPosition++];
				messageText.text = messageText.text + currentLetter;

				// Restarting the clip for every letter gives one click per letter.
				textSound.Stop();
				textSound.Play();

				// Other letters get no extra pause, and every letter also waits delay at the
				// loop's end, so by default a comma waits 0.4 plus 0.077 seconds.
				switch (currentLetter.ToString())
				{
					case " ":
						yield return new WaitForSeconds(0.004f);
							break;
					case ",":
						yield return new WaitForSeconds(0.4f);
						break;
					case ".":
						yield return new WaitForSeconds(0.7f);
						break;
					case "!":
						yield return new WaitForSeconds(0.01f);
						break;
					case "?":
						yield return new WaitForSeconds(0.01f);
						break;
				}
			}
			else if (currentPosition >= text.Length)
			{
				Debug.Log("ender..");
				currentPosition = 0;
				storyIterator += 1;

				// currentMessage is still the finished message, so its own waitTime applies.
				yield return new WaitForSeconds(currentMessage.waitTime);
				// storyIterator has already moved on: with 3 messages, finishing index 2 makes it
				// 3, which ends the story.
				if (storyIterator >= messageList.Count)
				{
					//message end is reached

					CanvasGroup alphaGroup = gameObject.GetComponent<CanvasGroup>();

					// CanvasGroup alpha stays within 0 to 1, so one step of 1 takes it to 0; the
					// story then waits 2 seconds and loads the splash.
					float fadeTime = 1f;

					for (; ; )
					{
						if (alphaGroup.alpha >= 0f)

						{
							alphaGroup.alpha = alphaGroup.alpha - fadeTime;

							if (alphaGroup.alpha <= 0.1f)
							{
								yield return new WaitForSeconds(2f);
								Debug.Log("end reached");
								splash.startLoading();
								// Ends the typing coroutine, so no further message is read.
								yield break;
							}
						}
						yield return new WaitForSeconds(delay);
					}
				}
				readMessage();
			}
			yield return new WaitForSeconds(delay);
		}
	}

	IEnumerator fadeCanvasIn(CanvasGroup imageGroup, float fadeTime = 1f)
	{
		float updateTime = 0.015f;
		for (; ; )
		{
			if (imageGroup.alpha > 0f)

			{
				imageGroup.alpha = imageGroup.alpha - fadeTime;
			}
			yield return new WaitForSeconds(updateTime*fadeTime);
		}
	}

	IEnumerator fadeCanvasOut(CanvasGroup imageGroup, float fadeTime = 1f)
	{
		float updateTime = 0.015f;
		for (; ; )
		{
			if (imageGroup.alpha < 1f)

			{
				imageGroup.alpha = imageGroup.alpha + fadeTime;
			}
			yield return new WaitForSeconds(updateTime* fadeTime);
		}
	}

	IEnumerator fadeCanvasInOut(CanvasGroup imageGroup, float fadeTime = 0.5f)
	{
		float updateTime = 0.015f;
		bool fading = false;

		float messageLength = text.Length;
		// A zero length would make the ratio below 0 divided by 0.
		if (messageLength == 0) { messageLength = 10f; }
        imageGroup.alpha = 0f;
		for (; ; )
		{
			if (fading == false)
			{
				// For any nonzero length the ratio is 0.95, so each 0.015 second step adds 0.015 /
				// 0.75 * 0.95 = 0.019 at readMessage's fadeTime, about 53 steps to full.
				imageGroup.alpha += (updateTime / fadeTime) * ((messageLength * 0.95f) / messageLength);
				if (imageGroup.alpha >= 1)
				{
					imageGroup.alpha = 1f;
					fading = true;
					// Holds the image at full opacity for five times fadeTime, 3.75 seconds at
					// 0.75, before fading it out.
					yield return new WaitForSeconds(fadeTime * 5);
				}
			}
			else if(fading == true)
			{
				imageGroup.alpha -= (updateTime / fadeTime) * ((messageLength * 0.95f) / messageLength);
				if (imageGroup.alpha <= 0)
				{
					imageGroup.alpha = 0f;
					
					// Alpha stays at 0 until the next message with an image starts a new fade.
					yield break;
				}
			}
			yield return new WaitForSeconds(updateTime);
		}
	}

}
