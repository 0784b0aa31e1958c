using UnityEngine; using System.Collections;

/**
  * 画面を指定の色で覆い、指定の秒数で消していく Script。シーンをまたいで残る。
  */
public class zFoxFadeFilter : MonoBehaviour {
	public static zFoxFadeFilter instance;

	// The colour covering the screen; its alpha is how covered the screen still is.
	[System.NonSerialized]
	public Color color = new Color( 0, 0, 0, 0 );

	float fadeTime;

	void Awake () {
		instance = this;
		DontDestroyOnLoad( gameObject );
	}

	public void FadeIn( Color color, float seconds ) {
		this.color = color;
		fadeTime = seconds;
	}

	void Update () {
		color.a = Mathf.Clamp01( color.a - Time.deltaTime / fadeTime );
	}
}
