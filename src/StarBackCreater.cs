using UnityEngine; using System.Collections;

public class StarBackCreater : MonoBehaviour {
	public GameObject goStarLine;
	public int starBackMax = 100;
	
	// Use this for initialization
	void Start () {
		for ( int i = 0; i < starBackMax; i++ ) {
			GameObject go = Instantiate( goStarLine ) as GameObject;
			// Parenting to the camera carries every streak along with it.
			go.transform.parent = GameObject.Find( "Main Camera" ).transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
}
