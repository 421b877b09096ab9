using UnityEngine;

/// <summary>
/// Singleton. A later copy destroys its own GameObject, so the first instance stays.
/// </summary>
public class AudioManager : MonoBehaviour
{
    //all SFX should pass through this code:
    //1. SFX values should be on the scene hierarchy. AudioManager._____ plays a public static void ____SFX.
    //2. Public static void ____SFX should not have arguments (because these are called by trigger boxes)
    //3. Make different types of SFX with different _______.SFX's and naming conventions (consider it "callback")

    //singleton architecture:
    public static AudioManager instance = null;

    public AudioSource soundtrack;
    public AudioSource buttonClick;
    public AudioSource turnSFX;
    public AudioSource jumpSFX;
    public AudioSource newHighscoreSFX;

    private bool mute = false;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// The flag is applied to all five sources. The new state is returned so callers can update a
    /// mute display.
    /// </summary>
    public bool toggleMute()
    {
        if (mute)
        {
            mute = false;
        }
        else
        {
            mute = true;
        }
        soundtrack.mute = mute;
        buttonClick.mute = mute;
        turnSFX.mute = mute;
        jumpSFX.mute = mute;
        newHighscoreSFX.mute = mute;
        return mute;
    }

    public void playSoundtrack()
    {
        // Sounds already playing are silenced through AudioSource.mute. This check also stops new
        // sounds from starting while muted.
        if (!instance.mute)
        {
            instance.soundtrack.Play();
        }
    }

    public void playButtonClick()
    {
        if (!instance.mute)
        {
            instance.buttonClick.Play();
        }
    }

    /// <summary>
    /// Static so trigger boxes can call it without a reference. instance must already be set by
    /// Awake.
    /// </summary>
    public static void playTurnSFX()
    {
        if (!instance.mute)
        {
            instance.turnSFX.Play();
        }
    }

    public static void playJumpSFX()
    {
        if (!instance.mute)
        {
            instance.jumpSFX.Play();
        }
    }

    public static void playNewHighscoreSFX()
    {
        if(!instance.mute)
        {
            instance.newHighscoreSFX.Play();
        }
    }

}
