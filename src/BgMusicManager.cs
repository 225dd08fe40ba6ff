using UnityEngine;

/// <summary>
/// Persists across scene loads and registers itself in Global.bgMusicManager on Start, so nothing
/// can play through it before Start runs.
/// </summary>
public class BgMusicManager : MonoBehaviour {

    private AudioSource audio;
	// Use this for initialization
	void Start () {

        audio = gameObject.GetComponent<AudioSource>();

        DontDestroyOnLoad(gameObject);

        Global.bgMusicManager = this;
    }

    /// <summary>
    /// Plays the current clip only while UserInfo.isbgOn is set, like the clip overload.
    /// </summary>
    public void play()
    {
        if (UserInfo.isbgOn)
        {
            audio.Play();
            audio.loop = true;
        }
    }

    public void play(AudioClip clip, bool isloop)
    {
        if (UserInfo.isbgOn)
        {
            stop();
            audio.clip = clip;
            audio.loop = isloop;
            audio.Play();
        }
    }

    public bool isplaying()
    {
        return audio.isPlaying;
    }

    public void stop()
    {
        audio.Stop();
    }
}
