/*
 * Runs the main menu: it turns sound on at start, arranges the banner ads, and each frame turns
 * GameManager.Instance.Sounds (1 on, 2 off) into the listener volume and which toggle button
 * shows. Escape quits.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour 
{
	string Bundle_Id;
	
	//GameObject
	public GameObject Sound_On_Btn;
	public GameObject Sound_Off_Btn;
	
	void Start () 
	{
		// Kept for building the store page link in Rate_Us.
		Bundle_Id = Application.bundleIdentifier;
		
		GameManager.Instance.Sounds = 1;
		
		AdsScript.RemoveCenterBanner();
		AdsScript.ShowBottomRightBanner();
		AdsScript.ShowTopRightBanner();
	}
	
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			Application.Quit ();
		}
		
		// Any value other than 1 or 2 leaves the volume and the buttons as they are.
		if (GameManager.Instance.Sounds == 1) 
		{
			AudioListener.volume = 1;
			Sound_On_Btn.SetActive(false);
			Sound_Off_Btn.SetActive(true);
		} 
		else if (GameManager.Instance.Sounds == 2) 
		{
			AudioListener.volume = 0f;
			Sound_On_Btn.SetActive(true);
			Sound_Off_Btn.SetActive(false);
		}
	}
	
	public void Rate_Us()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id="+Bundle_Id);
	}
	
	public void PrivacyBtn(string privacylink)
	{
		Application.OpenURL(privacylink);
	}
	
	public void SoundsOn()
	{
		GameManager.Instance.Sounds = 1;
	}
	
	public void SoundsOff()
	{
		GameManager.Instance.Sounds = 2;
	}
}
