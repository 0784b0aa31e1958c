/*
 * Draws one background star as a vertical line that stretches and drifts with the player's
 * vertical speed. Start gives it a random position, a random speed divisor and a random colour.
 * Update then moves it up or down with the camera's view, wrapping it by one view height so it
 * stays on screen.
 */
using UnityEngine; using System.Collections;

public class StarBack : MonoBehaviour {
	private Player pl;
	private LineRenderer lr;
	private Transform cameraTrasnform;
	private Transform thisTransform;
	
	private Vector3 starLength;
	private Vector3 vec3;
	private float vper;

	// カメラ画面の横幅(実機のサイズではない)
	private float screenViewWidth = 5f;
	// カメラ画面の縦幅(実機のサイズではない)
	private float screenViewHeight = 10f;
	

	// Use this for initialization
	void Start () {
		pl = GameObject.Find("Player").GetComponent<Player>();
		lr = GetComponent<LineRenderer>();
		cameraTrasnform = Camera.main.transform;
		thisTransform = transform;
		
		// 表示画面の高さを星のラインの移動限界にする
		starLength = new Vector3( 0, screenViewHeight, 0 );
		
		// The divisor is always negative, between -16 and -1, so the star moves against the
		// player's movVy. A larger magnitude gives a slower star.
		vper = -Random.Range( 1f, 16f );
		
		// 星のラインの位置をランダムに決定
		float startX = Random.Range( -screenViewWidth / 2, screenViewWidth / 2 );
		float startY = Random.Range( 0, screenViewHeight );
		transform.position = new Vector3( startX, startY, 0 );
		
		Color c1 = new Color( 0, 0, 0 );
		Color c2 = new Color( Random.Range( 0f, 1f ), Random.Range( 0f, 1f ), Random.Range( 0f, 1f ) );
		
		lr.material = new Material( Shader.Find( "Mobile/Particles/Additive" ) );
		lr.SetColors( c1, c2 );
		// Endpoint 1 is relative to endpoint 0, so the line starts as a dot until the first Update
		// gives it length.
		lr.SetPosition( 1, Vector3.zero );

	}
	
	// Update is called once per frame
	void Update () {
		// One value sets both the line's length and this frame's movement. Only y is ever
		// assigned, so x and z stay zero. For example, movVy 10 and vper -2 give 10 / -2 / 5 = -1
		// per frame.
		vec3.y = pl.movVy / vper / 5f;
		lr.SetPosition( 1, vec3 );
		
		// カメラから見て上方向に移動がオーバーしないように
		// 遊び場の高さの半分を超えた場合は、遊び場の高さだけマイナスする
		float heightInView = thisTransform.position.y - cameraTrasnform.position.y + screenViewHeight / 2;
		thisTransform.position += vec3;
		// heightInView is measured before this frame's move, so wrapping lags one frame.
		if ( heightInView < 0 ) {
			thisTransform.position += starLength;
		} else if ( heightInView > screenViewHeight ) {
			thisTransform.position -= starLength;
		}
	}
}
