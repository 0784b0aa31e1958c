/*
 * Publishes the accelerometer reading in lowPassValue, either raw or low-pass filtered. Filtering
 * moves a running value part of the way toward each new sample, then scales it by mulV and clamps
 * each axis to -1 to 1.
 */
using UnityEngine; using System.Collections;

/**
  * 加速度センサの値取得値のローパスフィルタ。
  */
public class zFoxInputAccelatorLPF : MonoBehaviour {

	public bool LowPassFilter = false;
	
    public Vector3 mulV = Vector3.one;					// 全体調整用

	public float AccelerometerUpdateInterval = 1.0f / 60.0f;	// loop毎のセンサーの更新間隔
	public float LowPassKernelWidthInSeconds = 1.0f;			// 任意の指定秒でセンサを追従させる

	[System.NonSerialized]
	public Vector3 lowPassValue = Vector3.zero;

	private Vector3 lowPassValueDirect;
	private float LowPassFilterFactor;

	// Use this for initialization
	void Start () {
		// 1/60 divided by 1 is about 0.0167, so each frame moves about 1.7% of the way to the new
		// sample.
		LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelWidthInSeconds;
		lowPassValue = Input.acceleration;
		lowPassValueDirect = lowPassValue;
	}
	
	// Update is called once per frame
	void Update () {
		if ( LowPassFilter ) {
			float x = Mathf.Lerp( lowPassValueDirect.x, Input.acceleration.x, LowPassFilterFactor );
			float y = Mathf.Lerp( lowPassValueDirect.y, Input.acceleration.y, LowPassFilterFactor );
			float z = Mathf.Lerp( lowPassValueDirect.z, Input.acceleration.z, LowPassFilterFactor );
			// The unscaled value is kept so that scaling and clamping never feed back into the
			// filter.
			lowPassValueDirect = new Vector3( x, y, z );
			
			x *= mulV.x;
			y *= mulV.y;
			z *= mulV.z;
			if ( x > 1f ) x = 1f;
			if ( y > 1f ) y = 1f;
			if ( z > 1f ) z = 1f;
			if ( x < -1f ) x = -1f;
			if ( y < -1f ) y = -1f;
			if ( z < -1f ) z = -1f;
			lowPassValue = new Vector3( x, y, z );
		} else {
			// The raw reading skips mulV and the clamp. The filter state also stops updating, so
			// turning filtering back on resumes from an old value.
			lowPassValue = Input.acceleration;
		}
	}
}
