/*
 * Downloads a video from a fixed URL, saves it to a local file and then hands that file to
 * playback. Start caches the components and launches DownloadVideo, which writes progress into the
 * progress string and the loading label each frame and stops if the download fails. Otherwise it
 * writes the bytes to disk and only then starts loadAndPlay with the saved path. currentDeviceType
 * picks both the save folder and the playback branch, so the two stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RequireComponent makes Unity add an AudioSource next to this component, so the lookup in Start
/// finds one; the MeshRenderer has no such guarantee and may come back null.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class VideoPlayback : MonoBehaviour{

    public enum DeviceType
    {
        Editor,
        Android,
        IOS,
        Other
    }

    public DeviceType currentDeviceType;
    public MeshRenderer ren;    //renderer of gameobject
    public AudioSource aud; //audio of gameobject
    public Text loadingText;

    public WWW wwwData;
    public string filename;
    public string progress;

    public string url = "http://techslides.com/demos/sample-videos/small.ogv"; //we download the video from the internets

    /// <summary>
    /// Awake runs before Start, so the device type set here is already in place when DownloadVideo
    /// picks a save folder.
    /// </summary>
    public void Awake()
    {
        currentDeviceType = DeviceType.Android; //default android
    }

    private void Start()
    {
        aud = GetComponent<AudioSource>();
        ren = GetComponent<MeshRenderer>();
        StartCoroutine(DownloadVideo());
    }

    IEnumerator DownloadVideo()
    {
        WWW wwData = new WWW(url);	//get our video from the url
        while (!wwData.isDone) //first, we wait until wwData is done
        {
            progress = "downloaded " + (wwData.progress * 100).ToString() + "%...";
            loadingText.text = "loading " + (wwData.progress * 100).ToString() + "% done";
            yield return null; //wait while percent % gets bigger each frame	
        }
        if (!string.IsNullOrEmpty(wwData.error)) //a failed download is neither saved nor played
        {
            loadingText.text = wwData.error;
            wwData.Dispose();
            yield break;
        }
        string fullPath; //then, we save our video to a local file
        switch (currentDeviceType)  //playback is different on devices. Editor runs the app on a computer, Android is obvious, IOS means iphone and so on
        {
            case DeviceType.Editor:
                // DateTime.Now.Millisecond is 0 to 999, so a save at 12:00:00.347 gives a name
                // ending in "/video_347.ogv".
                fullPath = Application.streamingAssetsPath + "/video_" + System.DateTime.Now.Millisecond + ".ogv";
                break;
            case DeviceType.Android:
                fullPath = Application.persistentDataPath + "/video_" + System.DateTime.Now.Millisecond + ".ogv";    
                break;
            case DeviceType.IOS:
                fullPath = Application.dataPath + "/Raw/video_" + System.DateTime.Now.Millisecond + ".ogv";
                break;
            default:
                fullPath = Application.streamingAssetsPath + "/video_" + System.DateTime.Now.Millisecond + ".ogv";
                break;
        }
        // The file is written only after isDone and the error check, so it holds the whole
        // downloaded body.
        File.WriteAllBytes(fullPath, wwData.bytes); //write the bytes of the video WWW data class to a local actual file on phone
        // wwData must not be read after this Dispose; the path is all that is passed on.
        wwData.Dispose();
        progress = "downloaded, playing...";

        StartCoroutine(loadAndPlay(fullPath));  //once done, call loadAndPlay with file path for our new video, to play it
    }

    IEnumerator loadAndPlay(string path)
    {
        Debug.Log(path);    //print path once, and check if it is right if this doesnt work
        if (ren == null) //just in case renderer doesnt exist, find it
        {
            ren = GetComponent<MeshRenderer>();
        }
        if(aud == null) //same for audio source. Audio source not really used anymore
        {
            aud = GetComponent<AudioSource>();
        }
        switch (currentDeviceType)
        {
            case DeviceType.Editor:
                break;
            case DeviceType.Android:
                //On android, we can only use full screen movies
                Handheld.PlayFullScreenMovie("file://" + path, Color.black, FullScreenMovieControlMode.CancelOnInput);
                break;
            case DeviceType.IOS:
                
                break;
        }

        // Everything runs before the first yield, so the coroutine finishes in the frame it was
        // started.
        yield break;
    }

    public void videoEnd()
    {
        Debug.Log("end video");
    }
}
