/// <summary>
/// Ranking screen with no behaviour of its own.
/// </summary>
public class UIRank : UIBase
{

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
