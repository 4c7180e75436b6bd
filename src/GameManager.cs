public class GameManager
{
	static GameManager instance;

	public int Sounds;	//1 on, 2 off
	public int Mode;	//1 easy, 2 medium, 3 hard

	public static GameManager Instance
	{
		get
		{
			if (instance == null)
				instance = new GameManager();
			return instance;
		}
	}
}
