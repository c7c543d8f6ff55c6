using UnityEngine;

public class XCarObjectAI : MonoBehaviour {

	XCarObject car;
	SattributeTable tab;

	void Awake(){
		car = GetComponent<XCarObject> ();
		// The attribute table is looked up once per component, at Awake.
		tab = XStaticMgr.instance.GetSattributeTable ("bc1");
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// While the game is over or ending, nothing else runs this frame.
		if (game.isOverOrIng) {
			if (game.isOver == true) {
			}
			return;
		}
	}

	void OnDestroy(){

	}

	XGame game{ get { return XGame.instance; } }
}
