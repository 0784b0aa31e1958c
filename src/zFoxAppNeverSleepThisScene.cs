/*
 * Marks the scene this object starts in as the one kept awake.
 */
using UnityEngine; using System.Collections;

public class zFoxAppNeverSleepThisScene : MonoBehaviour {
	// Use this for initialization
	void Start () {
		zFoxAppNeverSleep appNeverSleep = zFoxAppNeverSleep.GetInstance();
		appNeverSleep.SetNeverSleepScene();
	}
}
