/*
 * Keeps the sound and shooting-mode settings in PlayerPrefs and shows them on the UI. Awake loads
 * the shot mode into the static autoShot. Start then restores the volume from "vol" (default 0.5)
 * and applies a saved mute, which silences the listener and locks the slider. MuteSound,
 * ChangeVolume and SetAutoShooting each change the live setting and save it at once.
 */
using UnityEngine;
using UnityEngine.UI;


public class Options : MonoBehaviour {
	
	public Sprite mute_on;
	public Sprite mute_off;
	public Image muteBtn;

	public Slider volume;


	public Image auto;
	public Image manual;

	public Sprite btn_on;
	public Sprite btn_off;


	/// <summary>
	/// Static, so every Options instance shares these values and they can be read through the
	/// class.
	/// </summary>
	public static bool isMuted;
	public static bool autoShot;


	void  Awake (){
		autoShot = PlayerPrefsX.GetBool("shotMode");
	}

	void  Start (){
		// The slider takes the saved volume before mute is applied, so it still shows that level
		// while muted.
		AudioListener.volume = PlayerPrefs.GetFloat("vol",0.5f);
		volume.value = AudioListener.volume;
		isMuted = PlayerPrefsX.GetBool("mute");
		if(isMuted)
		{
			muteBtn.sprite = mute_on;
			AudioListener.volume = 0f;
			volume.interactable =false;
		}
		
		SetAutoShooting(autoShot);
	}

	void Update()
	{

	}

	public void  MuteSound ()
	{
		// The branch tests the old state; the flip and save come after it.
		if (!isMuted)
		{
			muteBtn.sprite = mute_on;
			AudioListener.volume = 0f;
			volume.interactable =false;
		}
		else
		{
			muteBtn.sprite = mute_off;
			// Unmuting restores the slider value, which Start set to the saved "vol" value.
			AudioListener.volume = volume.value;
			volume.interactable = true;
		}
		isMuted = !isMuted;
		PlayerPrefsX.SetBool("mute",isMuted);
	}

	public void  ChangeVolume ()
	{
		// Saves under "vol", the key Start reads back.
		AudioListener.volume = volume.value;
		PlayerPrefs.SetFloat("vol",AudioListener.volume);
	}

	public void SetAutoShooting(bool shot)
	{
		if (shot)
		{
			auto.sprite =btn_on;
			manual.sprite = btn_off;
		}
		else
		{
			auto.sprite =btn_off;
			manual.sprite = btn_on;
		}
		autoShot = shot;

		PlayerPrefsX.SetBool("shotMode",autoShot);
	}

}
