/*
 * Keeps the device from sleeping only while the loaded scene matches neverSleepSceneName.
 * NeverSleepOn can only switch sleep prevention on. Leaving the marked scene runs NeverSleepOff,
 * which either restores the system setting at once or starts a timed delay that Update finishes.
 * Calling SetNeverSleepScene again during that delay cancels it. Pause, quit and destroy restore
 * the system setting straight away.
 */
using UnityEngine; using System.Collections;

/**
  * ディマーをOFFにしているか、スリープ抑止しているか、を管理する Script。
  * このScriptが入っているプレハブを作っておいて、最初のシーンに配置しておけば、この設定は有効になる。
  * ゲーム中にこの設定を変更する。
  */
public class zFoxAppNeverSleep : MonoBehaviour {
	// シーン不明で未設定
	public const string NonScene = "_non";
	
	public bool dontDestroyOnLoad = true;		// DontDestroyOnLoad() を最初に実行するか
	public bool debugLog = false;		// デバッグログ表示
	
	public bool neverSleep = true;		// NeverSleepのON／OFF設定　スタート時に有効
	public bool thisScene = false;		// すぐにNeverSleepの場合は　Flase
	public bool resumeAutoDelay = true;		// スタンバイバック時にNeverSleepを一時OFFするか

	public bool Start_NeverSleepOn = true;		// Start でNeverSleepをOnにするか

	public bool NeverSleepCntrol_OnDestroy = true;		// オブジェクトDestroyでNeverSleepをOffにするか
	public bool NeverSleepCntrol_OnApplication = true;		// スタンバイバックでNeverSleepを再設定するか

	[System.NonSerialized]
	public string		neverSleepSceneName;		// NeverSleepをOnするSceneの名前
	[System.NonSerialized]
	public bool			resumeAutoDelayRun;		// スタンバイバックのDelay中
	
	float				neverSleepDelayTime;
	string				prevSceneName;
	bool				UpdateNeverSleepOn = false;
	bool				UpdateNeverSleepOff = false;
	float				sleepTimeout;

	/**
     * コンポーネントを、GameObjectNameから検索で当てる。
     * 　 Component名 と GameObjectNameが同じとは限らないので、そんな場合も対応。
     * @param GameObjectName プレハブにつけたゲームオブジェクトの名前
     */
	public static zFoxAppNeverSleep GetInstance( string gameObjectName = "zFoxAppNeverSleep" ) {
		GameObject go = GameObject.Find( gameObjectName );
		if ( go ) {
			return go.GetComponent<zFoxAppNeverSleep>();
		}
		return null;
	}
	
	// Use this for initialization
	void Start () {
		if ( dontDestroyOnLoad ) {
			DontDestroyOnLoad( this );
		}
		if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] Start : Screen.sleepTimeout = {0}", Screen.sleepTimeout ) );
		// With thisScene false the name is NonScene, so no scene matches until SetNeverSleepScene
		// is called.
		neverSleepSceneName = ( thisScene ) ? Application.loadedLevelName : NonScene;
		resumeAutoDelayRun = false;
		neverSleepDelayTime = 0f;
		// Starting from NonScene makes the first Update treat the current scene as a change.
		prevSceneName = NonScene;
		UpdateNeverSleepOn = true;
		UpdateNeverSleepOff = true;
		sleepTimeout = Screen.sleepTimeout;
		if ( Start_NeverSleepOn ) {
			NeverSleepOn();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if ( prevSceneName != Application.loadedLevelName ) {
			// シーンの切り替わりで、初期化フラグを設定
			prevSceneName = Application.loadedLevelName;
			UpdateNeverSleepOn = true;
			UpdateNeverSleepOff = true;
			if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] Scene Change Init : Scene {0}", Application.loadedLevelName ) );
		}
		
		// シーンが切り替わったらの設定
		if ( UpdateNeverSleepOn ) {
			// １フレーム遅れて、NeverSleepon の設定更新
			UpdateNeverSleepOn = false;
			NeverSleepOn();
			if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] Scene Change > NeverSleepOn : Scene {0}", Application.loadedLevelName ) );
		}
		if ( UpdateNeverSleepOff ) {
			// １フレーム遅れて、NeverSleepOff の設定更新
			UpdateNeverSleepOff = false;
			// A scene that was not marked again is cleared, and the off path starts.
			if ( neverSleepSceneName != Application.loadedLevelName ) {
				// このフレームにLevel更新されているので、このフレームの判定は無効にするために更新
				neverSleepSceneName = NonScene;
				NeverSleepOff();
				if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] Scene Change > NeverSleepOff : Scene {0}", Application.loadedLevelName ) );
			}
		}

		// 一時的にNeverSleepOffになったので、戻すタイミングを判定
		if ( resumeAutoDelayRun ) {
			// The scene was marked again while the delay ran, so sleep prevention stays on and the
			// delay is dropped.
			if ( neverSleepSceneName == Application.loadedLevelName ) {
				// シーン切り替わり直後は、resumeAutoDelayRun を無効にするためのフレームも考慮
				resumeAutoDelayRun = false;
			} else {
				// For example, with sleepTimeout 30 and the delay started at time 100, the system
				// setting returns once Time.time passes 130.
				if ( Time.time - neverSleepDelayTime > sleepTimeout ) {
					Screen.sleepTimeout = SleepTimeout.SystemSetting;
					resumeAutoDelayRun = false;
					if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] Resume > NeverSleepOff : Scene {0}", Application.loadedLevelName ) );
				}
			}
		}
	}
	/// <summary>
	/// Sleep is restored at once here, even if a resume delay is still running.
	/// </summary>
	void OnDestroy () {
		if ( NeverSleepCntrol_OnDestroy ) {
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] OnDestroy > NeverSleepOff : Scene {0}", Application.loadedLevelName ) );
		}
	}
	/// <summary>
	/// Reapplies NeverSleepOn, then saves the current timeout, which later becomes the delay length
	/// in Update.
	/// </summary>
	void OnApplicationFocus () {
		if ( NeverSleepCntrol_OnApplication ) {
			NeverSleepOn();
			if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] OnApplicationFocus > NeverSleepOn : Scene {0}", Application.loadedLevelName ) );
		}
		sleepTimeout = Screen.sleepTimeout;
	}
	
	/// <summary>
	/// Pausing skips the resume delay and restores the system setting immediately.
	/// </summary>
	void OnApplicationPause () {
		if ( NeverSleepCntrol_OnApplication ) {
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] OnApplicationPause > NeverSleepOff : Scene {0}", Application.loadedLevelName ) );
		}
	}

	void OnApplicationQuit () {
		if ( NeverSleepCntrol_OnApplication ) {
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
			if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] OnApplicationQuit > NeverSleepOff : Scene {0}", Application.loadedLevelName ) );
		}
	}



	/**
     * NeverSleepOn を外から呼ぶ。
     */
	public void NeverSleepOn() {
		// Both the neverSleep switch and a match with the current scene are required. Otherwise
		// the call does nothing; it never turns sleep prevention off.
		if ( neverSleep ) {
			if ( neverSleepSceneName == Application.loadedLevelName ) {
				// NeverSleepがONの設定で、現在のSceneは、NeverSleepにするのでON
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] NeverSleepOn : Scene {0}", Application.loadedLevelName ) );
			}
		}
	}
	
	/**
     * NeverSleepOff を外から呼ぶ。
     */
	public void NeverSleepOff() {
		if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] NeverSleepOff : resumeAutoDelay {0} : Scene {1}", resumeAutoDelay, Application.loadedLevelName ) );
		// With the delay enabled the screen setting is not changed yet. Only the start time is
		// recorded, and Update restores the setting later.
		if ( resumeAutoDelay ) {
			resumeAutoDelayRun = true;
			neverSleepDelayTime = Time.time;
		} else {
			Screen.sleepTimeout = SleepTimeout.SystemSetting;
		}
	}
	
	public bool IsNeverSleep() {
		return ( Screen.sleepTimeout == SleepTimeout.NeverSleep );
	}
	
	public void SetNeverSleepScene() {
		SetNeverSleepScene( Application.loadedLevelName );
	}
	/// <summary>
	/// Any resume delay still running is cancelled by Update on its next check, because the names
	/// now match.
	/// </summary>
	public void SetNeverSleepScene( string sceneName ) {
		if ( debugLog ) Debug.Log( string.Format( "[FoxAppNeverSleep] SetNeverSleepScene : Scene {0}", sceneName ) );
		neverSleepSceneName = sceneName;
		NeverSleepOn();
	}
}
