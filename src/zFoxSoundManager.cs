/*
 * Plays sounds sorted into named groups. Each sound is a clip loaded from Resources into its own
 * AudioSource on this object, and Awake's DontDestroyOnLoad keeps that object across level loads.
 * CreateGroup must come before LoadResourcesSound for that group, and a sound must be loaded
 * before Play, Stop or PlayOneShot reach it, since an unknown group or name throws
 * KeyNotFoundException.
 */
using UnityEngine; using System.Collections.Generic;

/**
  * グループごとのサウンドを、このオブジェクトの AudioSource で鳴らす Script。シーンをまたいで残る。
  */
public class zFoxSoundManager : MonoBehaviour {
	public string SoundFolder = "";

	Dictionary<string, Dictionary<string, AudioSource>> groups = new Dictionary<string, Dictionary<string, AudioSource>>();

	public static zFoxSoundManager GetInstance( string gameObjectName ) {
		GameObject go = GameObject.Find( gameObjectName );
		if ( go ) {
			return go.GetComponent<zFoxSoundManager>();
		}
		return null;
	}

	void Awake () {
		DontDestroyOnLoad( gameObject );
	}

	public void CreateGroup( string group ) {
		// Calling it again for a group replaces its dictionary, so the group forgets its sounds,
		// though their AudioSources stay on the object.
		groups[group] = new Dictionary<string, AudioSource>();
	}

	public void LoadResourcesSound( string group, string name ) {
		AudioSource source = gameObject.AddComponent<AudioSource>();
		// The path is SoundFolder and name joined with nothing between, so a folder must end in
		// "/".
		source.clip = Resources.Load( SoundFolder + name ) as AudioClip;
		groups[group][name] = source;
	}

	// Every sound of the group plays at the group's volume.
	public void SetVolume( string group, float volume ) {
		// Only sounds loaded so far change; a sound loaded later keeps its AudioSource's own
		// volume.
		foreach ( AudioSource source in groups[group].Values ) {
			source.volume = volume;
		}
	}

	public void Play( string group, string name, bool loop ) {
		AudioSource source = groups[group][name];
		source.loop = loop;
		source.Play();
	}

	public void PlayDontOverride( string group, string name, bool loop ) {
		if ( !groups[group][name].isPlaying ) {
			Play( group, name, loop );
		}
	}

	public void Stop( string group, string name ) {
		groups[group][name].Stop();
	}

	public void PlayOneShot( string group, string name ) {
		AudioSource source = groups[group][name];
		source.PlayOneShot( source.clip );
	}
}
