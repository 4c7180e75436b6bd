/*
 * Runs the difficulty screen. Unlocks are stored in PlayerPrefs and bought with the stored Cash.
 * Picking a mode writes GameManager.Instance.Mode and shows the play button. Play then shows ads
 * over about four seconds before loading the match scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class ModeScript : MonoBehaviour 
{
	public Text Mode_text;
	public GameObject play_Btn;
	
	public Text Cash_Text;
	
	public GameObject Medium_Mode_Btn;
	public GameObject Med_Lock;
	public GameObject Hard_Mode_Btn;
	public GameObject Hard_Lock;

	public GameObject Loading;
		
	void Start () 
	{
		// Puts time back to normal, since UIScript's pause leaves timeScale at 0 and the waits in
		// waitfornewscene use scaled time.
		Time.timeScale = 1;
		play_Btn.SetActive (false);
		Mode_text.text = string.Empty;
		
		// Any stored count of 1 or more unlocks the mode. The Hard check below works the same way.
		if (PlayerPrefs.GetInt("Medium") >= 1)
		{
			Medium_Mode_Btn.GetComponent<Button>().interactable = true;
			Med_Lock.SetActive(false);
		}
		
		if (PlayerPrefs.GetInt("Hard") >= 1)
		{
			Hard_Mode_Btn.GetComponent<Button>().interactable = true;
			Hard_Lock.SetActive(false);
		}
		
		Cash_Text.text = PlayerPrefs.GetInt("Cash").ToString();

	    AdsScript.ShowTopRightBanner();

	}
	
	void Update () 
	{
		
	}
	
	public void Easy()
	{
		print("easy_mode");
		// The modes are numbered 1 easy, 2 medium and 3 hard.
		GameManager.Instance.Mode = 1;
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		Mode_text.text = "Easy Mode";
		play_Btn.SetActive (true);
	}
	
	public void Medium()
	{
		print("medium_mode");
		GameManager.Instance.Mode = 2;
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		Mode_text.text = "Medium Mode";
		play_Btn.SetActive (true);
	}
	
	public void Hard()
	{
		print("hard_mode");
		GameManager.Instance.Mode = 3;
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		Mode_text.text = "Hard Mode";
		play_Btn.SetActive (true);
	}
	
	public void Play()
	{
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		AdsScript.RemoveTopRightBanner();
		Loading.SetActive(true);
		StartCoroutine(waitfornewscene());
		
	}
	
	public void Back()
	{
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		SceneManager.LoadScene("MainMenu");
		AdsScript.RemoveTopRightBanner();
		AdsScript.ShowStartApp();
	}
	
	public void Purchase_Medium()
	{
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		
		// Medium costs 200. With 250 cash the mode unlocks and 50 is left. The counter is
		// increased, not set, so buying again raises it above 1.
		if (PlayerPrefs.GetInt("Cash") >= 200)
		{
			PlayerPrefs.SetInt("Medium", PlayerPrefs.GetInt("Medium") + 1);
			
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 200);
			Cash_Text.text = PlayerPrefs.GetInt("Cash").ToString();
			
			Medium_Mode_Btn.GetComponent<Button>().interactable = true;
			Med_Lock.SetActive(false);
		}
		else
		{
			// A failed purchase hides the play button, so a mode has to be picked again before
			// playing.
			Mode_text.text = "Insufficient Cash";
			play_Btn.SetActive (false);
		}
	}
	
	public void Purchase_Hard()
	{
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		
		// Hard costs 400 and follows the same steps as Purchase_Medium.
		if (PlayerPrefs.GetInt("Cash") >= 400)
		{
			PlayerPrefs.SetInt("Hard", PlayerPrefs.GetInt("Hard") + 1);
			
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") - 400);
			Cash_Text.text = PlayerPrefs.GetInt("Cash").ToString();
			
			Hard_Mode_Btn.GetComponent<Button>().interactable = true;
			Hard_Lock.SetActive(false);
		}
		else
		{
			Mode_text.text = "Insufficient Cash";
			play_Btn.SetActive (false);
		}
	}

    /// <summary>
    /// Shows the centre banner, waits 2 s, shows an interstitial, waits 2 s more, removes the
    /// banner and loads the match.
    /// </summary>
    IEnumerator waitfornewscene()
    {
        AdsScript.ShowCenterBanner();
        yield return new WaitForSeconds(2);
        AdsScript.ShowAdmob();
        yield return new WaitForSeconds(2);
        AdsScript.RemoveCenterBanner();
        SceneManager.LoadScene("Football_Match");
    }	
}
