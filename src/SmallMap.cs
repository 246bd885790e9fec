/*
 * Places the minimap markers: the player marker and the two poison rings. World x and z become the
 * marker's local x and y, each shifted by 200, so world (250, y, 180) shows at (50, -20).
 */
using UnityEngine;

public class SmallMap : MonoBehaviour {

    public GameObject player;
    public GameObject   smallRing;
    public GameObject   bigRing;

    private bool    isPoison = false;   //是否毒圈刷新

	// Use this for initialization
	void Start () {
	
	}

    public void SetRingDot(Vector3 sPos, Vector3 bPos, int sRadius, int bRadius)
    {
        // Each radius is used directly as the ring's x and y scale.
        smallRing.transform.localScale = new Vector3(sRadius, sRadius, 0);
        smallRing.transform.localPosition = new Vector3(sPos.x - 200f, sPos.z- 200f, 0);

        bigRing.transform.localScale = new Vector3(bRadius, bRadius, 0);
        bigRing.transform.localPosition = new Vector3(bPos.x - 200f, bPos.z - 200f, 0);

        // From now on, Update overwrites the big ring each frame with the live PoisonRingManager
        // position and scale; the small ring stays where it was set.
        isPoison = true;
    }
	
	// Update is called once per frame
	void Update () {
        if(GameMain.Instance.localPlayerActor != null) {
            player.transform.localPosition =  new Vector3(GameMain.Instance.localPlayerActor.transform.position.x - 200f, GameMain.Instance.localPlayerActor.transform.position.z - 200f, 0);
        }

        if (isPoison) {
            bigRing.transform.localPosition = new Vector3(PoisonRingManager.Instance.bPosSpr.transform.position.x - 200f, PoisonRingManager.Instance.bPosSpr.transform.position.z - 200f, 0);
            bigRing.transform.localScale = new Vector3(PoisonRingManager.Instance.CurScale, PoisonRingManager.Instance.CurScale, 0);
        }
	}
}
