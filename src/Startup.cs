/*
 * Sets up sound and settings in Awake, before any Start runs. It creates the BGM and SE groups,
 * then preloads each clip into its group. After that it loads the saved game data and applies the
 * saved volumes.
 */
using UnityEngine; using System.Collections;

public class Startup : MonoBehaviour {
	void Awake () {
		zFoxSoundManager m = GameObject.Find( "zFoxSoundManager" ).GetComponent<zFoxSoundManager>();

		// 再生するサウンドグループを作る
		m.CreateGroup( "BGM" );
		m.CreateGroup( "SE" );
		
		// サウンドファイルをおくフォルダー設定
		m.SoundFolder = "Sound/";
		
		// 再生するサウンドを事前に読み込みしておく
		// こうしていないと再生時にロードの遅延発生
		m.LoadResourcesSound( "BGM", "BGM_Logo" );
		m.LoadResourcesSound( "BGM", "BGM_Title" );
		m.LoadResourcesSound( "BGM", "BGM_GameA" );
		m.LoadResourcesSound( "BGM", "BGM_GameB" );
		m.LoadResourcesSound( "BGM", "BGM_Hiscore" );

		m.LoadResourcesSound( "SE", "SE_0" );
		m.LoadResourcesSound( "SE", "SE_1" );
		m.LoadResourcesSound( "SE", "SE_2" );
		m.LoadResourcesSound( "SE", "SE_3" );
		m.LoadResourcesSound( "SE", "SE_Player_Jump" );

		// ゲームデータを起動時に読み込む
		SaveData.Load();
		
		// サウンドの音量設定を反映
		m.SetVolume( "BGM", SaveData.BGMVolume );
		m.SetVolume( "SE", SaveData.SEVolume );
	}
}
