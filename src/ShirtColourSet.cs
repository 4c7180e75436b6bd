/*
 * Each frame reads the sprite on the Image of Canvas_Button and gives the shirt renderer the
 * material of the matching country. The sprite fields and the material fields are paired by
 * country. A sprite that matches none of them keeps the last material.
 */
using UnityEngine;

public class ShirtColourSet : MonoBehaviour 
{
	public GameObject Canvas_Button;
	
	//Image Sprite
	public Sprite I_Argentina;
	public Sprite I_Brazil;
	public Sprite I_Spain;
	public Sprite I_England;
	public Sprite I_Italy;
	public Sprite I_Germany;
	public Sprite I_France;
	public Sprite I_EEUU;
		
	/// <summary>
	/// Cached in Start, which must run before Update uses it.
	/// </summary>
	Renderer shirtRenderer;
	
	
	public Material Argentina;
	public Material Brazil;
	public Material Spain;
	public Material England;
	public Material Italy;
	public Material Germany;
	public Material France;
	public Material EEUU;
	
	void Start () 
	{
		shirtRenderer = gameObject.GetComponent<Renderer>();
	}
	
	void Update () 
	{
		if(Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_Argentina)
		{
			shirtRenderer.material = Argentina;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_Brazil)
		{
			shirtRenderer.material = Brazil;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_Spain)
		{
			shirtRenderer.material = Spain;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_England)
		{
			shirtRenderer.material = England;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_Italy)
		{
			shirtRenderer.material = Italy;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_Germany)
		{
			shirtRenderer.material = Germany;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_France)
		{
			shirtRenderer.material = France;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_EEUU)
		{
			shirtRenderer.material = EEUU;
		}
	}
}
