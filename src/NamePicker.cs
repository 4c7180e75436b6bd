/*
 * Shows a country name in Name_text each frame, chosen by which of the eight country sprites the
 * Image on this object currently has. The text follows the sprite as it changes, and a sprite that
 * matches none of them leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class NamePicker : MonoBehaviour 
{
	// sprites
	public Sprite Argentina;
	public Sprite Brazil;
	public Sprite EEUU;
	public Sprite England;
	public Sprite France;
	public Sprite Germany;
	public Sprite Italy;
	public Sprite Spain;
	
	//text
	public Text Name_text;
	
	void Update () 
	{
		if (gameObject.GetComponent<Image>().sprite == Argentina)
		{
			Name_text.text = "Argentina";
		}
		
		else if (gameObject.GetComponent<Image>().sprite == Brazil)
		{
			Name_text.text = "Brazil";
		}
		
		else if (gameObject.GetComponent<Image>().sprite == EEUU)
		{
			Name_text.text = "EEUU";
		}
		
		else if (gameObject.GetComponent<Image>().sprite == England)
		{
			Name_text.text = "England";
		}
		
		else if (gameObject.GetComponent<Image>().sprite == France)
		{
			Name_text.text = "France";
		}
		
		else if (gameObject.GetComponent<Image>().sprite == Germany)
		{
			Name_text.text = "Germany";
		}
		
		else if (gameObject.GetComponent<Image>().sprite == Italy)
		{
			Name_text.text = "Italy";
		}
		
		else if (gameObject.GetComponent<Image>().sprite == Spain)
		{
			Name_text.text = "Spain";
		}
	}
}
