using UnityEngine;

/// <summary>
/// Component attached to objects; its Start and Update callbacks currently do nothing.
/// </summary>
public class EenemyA1: MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
