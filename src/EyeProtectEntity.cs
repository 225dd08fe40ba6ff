/*
 * Shows a looping eye-care voice prompt every 1800 seconds across scenes: Start schedules it and
 * hides the panel, and each showing schedules the next. When the user setting is on, the skip
 * button stays hidden until one play of the clip has elapsed.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 中途弹出的显示保护眼睛的语音
/// </summary>
public class EyeProtectEntity : MonoBehaviour {
	public Button skipBtn;
	public Button soundOnBtn;
	public Button soundOffBtn;
	public AudioClip audioClip;

	AudioSource audioSource;

	void Start () {
		DontDestroyOnLoad (gameObject);
		//开始计时
		Invoke ("showEyeProtect", 1800);//30分钟、

		audioSource = gameObject.GetComponent<AudioSource> ();
		audioSource.playOnAwake = false;

		gameObject.transform.position = Vector3.zero;

		// The on button is shown while sound plays; pressing it stops the audio and swaps to the
		// off button, and the off button does the reverse.
		soundOnBtn.onClick.AddListener (() => {
			soundOnBtn.gameObject.SetActive (false);
			soundOffBtn.gameObject.SetActive (true);
			audioSource.Stop ();
		});

		soundOffBtn.onClick.AddListener (() => {
			soundOffBtn.gameObject.SetActive (false);
			soundOnBtn.gameObject.SetActive (true);
			audioSource.Play ();
		});

		skipBtn.onClick.AddListener (() => {
			gameObject.SetActive (false);
			audioSource.Stop();
		});
		gameObject.SetActive (false);
	}

	//显示保护眼睛提示
	private void showEyeProtect(){
		gameObject.SetActive (true);
		audioSource.clip = audioClip;
		audioSource.loop = true;
		audioSource.Play ();
		if (UserInfo.isEyeProtectOn) {
			skipBtn.gameObject.SetActive (false);
			Invoke ("showSkip", audioClip.length);
		} else {
			skipBtn.gameObject.SetActive (true);
		}
		Invoke ("showEyeProtect", 1800);//30分钟
	}

	private void showSkip(){
		skipBtn.gameObject.SetActive (true);
	}
}
