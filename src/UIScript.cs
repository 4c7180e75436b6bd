/*
 * Drives the in-match interface. Start finds the CoreGame, and the pause, win, loss and draw
 * panels copy its scores into their own text fields. Pausing sets timeScale and the listener
 * volume to 0 and resuming restores both. Winning adds 100 to the stored Cash. Replay and Home
 * restore the volume from the sound setting before loading a scene, and banner ads are shown or
 * removed along the way.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIScript : MonoBehaviour 
{
	private CoreGame coreGame;
	public Text Cash_Text;
	
	public GameObject PausePanel;
	public GameObject SuccesspanelPanel;
	public GameObject FailPanel;
	public GameObject DrawPanel;
	
	//Texts
	public Text Player_Score1;
	public Text Opponent_Score1;
	
	public Text Player_Score2;
	public Text Opponent_Score2;
	
	public Text Player_Score3;
	public Text Opponent_Score3;
	
	public Text Player_Score4;
	public Text Opponent_Score4;
	
	void Start()
	{
		Time.timeScale = 1;
		Cash_Text.text = PlayerPrefs.GetInt("Cash").ToString();
		coreGame = FindObjectOfType(typeof(CoreGame)) as CoreGame;

        AdsScript.ShowTopRightBanner();
	}
	
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.P)) 
		{
			// Pressing P adds 100 to the stored Cash and refreshes the label.
			PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 100);
			Cash_Text.text = PlayerPrefs.GetInt("Cash").ToString();
		}
	}
	
	public void Pause_Btn()
	{
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		// Freezing time stops the match, and the volume is muted along with it. Resume_Btn undoes
		// both.
		Time.timeScale = 0;
		Pause();
		AudioListener.volume = 0;

        AdsScript.ShowAdOnLevelCompleteOrPause();
        AdsScript.ShowBottomRightBanner();
	}
	
	public void Resume_Btn()
	{
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		Resume();
		AudioListener.volume = 1;
		Time.timeScale = 1;
		AdsScript.RemoveBottomRightBanner();
	}
	
	public void Pause()
	{
		PausePanel.SetActive(true);
		Player_Score1.text = coreGame.score_local.ToString ();
		Opponent_Score1.text = coreGame.score_visiting.ToString ();
	}

	public void Resume()
	{
		PausePanel.SetActive(false);
	}
	
	public void Fail()
	{
		FailPanel.SetActive(true);
		Player_Score2.text = coreGame.score_local.ToString();
		Opponent_Score2.text = coreGame.score_visiting.ToString();
        AdsScript.ShowAdOnLevelFail();
	}
	
	public void Success()
	{
		SuccesspanelPanel.SetActive(true);
		Player_Score3.text = coreGame.score_local.ToString();
		Opponent_Score3.text = coreGame.score_visiting.ToString();
		
		// Only a win adds cash, 100 each time: with 300 stored, the label shows 400.
		PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 100);
		Cash_Text.text = PlayerPrefs.GetInt("Cash").ToString();

        AdsScript.ShowAdOnLevelCompleteOrPause();
	}
	
	public void Draw()
	{
		DrawPanel.SetActive(true);
		Player_Score4.text = coreGame.score_local.ToString();
		Opponent_Score4.text = coreGame.score_visiting.ToString();
        AdsScript.ShowAdOnLevelFail();
	}
	
	public void Replay()
	{
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		// Pause muted the listener, so the volume is set again from the setting: 2 means muted and
		// any other value plays sound.
		AudioListener.volume = GameManager.Instance.Sounds == 2 ? 0 : 1;
		SceneManager.LoadScene( SceneManager.GetActiveScene().name );

        AdsScript.RemoveTopRightBanner();
        AdsScript.RemoveBottomRightBanner();
	}
	
	public void Home()
	{
		GameObject.Find("ButtonSound").GetComponent<AudioSource>().Play();
		AudioListener.volume = GameManager.Instance.Sounds == 2 ? 0 : 1;
		SceneManager.LoadScene("Splash");

        AdsScript.RemoveTopRightBanner();
        AdsScript.RemoveBottomRightBanner();
	}
}
