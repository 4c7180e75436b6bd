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
		
	Renderer rand;
	
	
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
		rand = gameObject.GetComponent<Renderer>();
	}
	
	void Update () 
	{
		if(Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_Argentina)
		{
			rand.material = Argentina;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_Brazil)
		{
			rand.material = Brazil;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_Spain)
		{
			rand.material = Spain;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_England)
		{
			rand.material = England;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_Italy)
		{
			rand.material = Italy;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_Germany)
		{
			rand.material = Germany;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_France)
		{
			rand.material = France;
		}
		
		else if (Canvas_Button.GetComponent<UnityEngine.UI.Image>().sprite == I_EEUU)
		{
			rand.material = EEUU;
		}
	}
}
