/*
 * Serializable settings for one message: its text, wait time, color and image.
 */
using System;
using UnityEngine;

[Serializable]
public class Message {
    public string message = string.Empty;
    public float waitTime = 1f;
    public Color textColor = Color.white;
    public Sprite storyImage;
}
