/*
 * Sets Name_text once at Start to the country whose sprite is on this object's SpriteRenderer.
 * Sprite changes after Start are not reflected, and a sprite that matches none of the eight leaves
 * the text as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameSetter : MonoBehaviour 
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
	
	void Start () 
	{
		if (gameObject.GetComponent<SpriteRenderer>().sprite == Argentina)
		{
			Name_text.text = "Argentina";
		}
		
		else if (gameObject.GetComponent<SpriteRenderer>().sprite == Brazil)
		{
			Name_text.text = "Brazil";
		}
		
		else if (gameObject.GetComponent<SpriteRenderer>().sprite == EEUU)
		{
			Name_text.text = "EEUU";
		}
		
		else if (gameObject.GetComponent<SpriteRenderer>().sprite == England)
		{
			Name_text.text = "England";
		}
		
		else if (gameObject.GetComponent<SpriteRenderer>().sprite == France)
		{
			Name_text.text = "France";
		}
		
		else if (gameObject.GetComponent<SpriteRenderer>().sprite == Germany)
		{
			Name_text.text = "Germany";
		}
		
		else if (gameObject.GetComponent<SpriteRenderer>().sprite == Italy)
		{
			Name_text.text = "Italy";
		}
		
		else if (gameObject.GetComponent<SpriteRenderer>().sprite == Spain)
		{
			Name_text.text = "Spain";
		}
	}
}
