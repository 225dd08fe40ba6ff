/*
 * Plays one-shot clips, each on a new GameObject with its own AudioSource that is destroyed 0.1 s
 * after the clip's length. Every source is kept in a list so stop() can silence the ones still
 * playing. Start registers the component in Global.soundEffectManager, and playClick plays the
 * click sound only while UserInfo.isSoundEffectOn is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEffectManager : MonoBehaviour {
	public AudioClip clickSound;
	List<AudioSource> audioGroup=new List<AudioSource>();
	
	private void Start(){
		Global.soundEffectManager=this;
	}

    public void playAndDestroy(AudioClip clip,bool stopOther )
    {
        if (stopOther)
        {
            stop();
        }
        GameObject go = new GameObject();
        go.transform.position=Vector3.zero;
        AudioSource source = go.AddComponent<AudioSource>();
        audioGroup.Add(source);
        source.clip = clip;
        source.Play();
        Destroy(source.gameObject, clip.length + 0.1f);
    }
    public void stop()
    {
        // The list keeps sources after their objects are destroyed. Destroyed Unity objects
        // compare equal to null, and the null check skips them.
        foreach (AudioSource source in audioGroup)
        {
            if (source != null && source.isPlaying) 
                source.Stop();
        }
    }

	public void playClick(){
		if(UserInfo.isSoundEffectOn){
			playAndDestroy(clickSound,false);
		}
		
	}
}
