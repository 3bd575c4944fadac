/*
 * Plays pooled one-shot sound effects and a background playlist for a scene, with on/off switches
 * saved in PlayerPrefs. Awake builds a music source on the main camera and a pool of 20 child
 * AudioSources. The static PlaySound overloads then take a free slot, start the clip and schedule
 * ClearAudioObject to free it after the clip length. Static members share the pool and the
 * audioManager instance, so callers need no reference, and PlaySound creates a manager through
 * Init when none exists. The stop and replay methods flip the flags and write them back inverted:
 * 0 means enabled and 1 disabled.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("TDTK/Optional/AudioManager")]
public class AudioManager : MonoBehaviour {
 	private static AudioObject[] audioObject;
 	public static AudioManager audioManager;
 	private static Transform cam;
 	
 	
 	public bool playMusic=true;
 	private bool playSound=true;
 	
 	public AudioClip[] musicList;
 	public bool shuffle=false;
 	private int currentTrackID = 0;
 	private AudioSource musicSource;
 	private GameObject thisObj;
 	public float minFallOffRange=10;
 	
 	private bool mLocalStore = true;
 	
 	public AudioClip mFailSound;
 	public AudioClip mWinSound;
 	public AudioClip mJindongSound;
 	public AudioClip mFasheSound;
 	public AudioClip mOnFloorSound;
 	public AudioClip mPengZhuangSound;
 	public AudioClip mSlowSound;
 	public AudioClip mSpeedSound;
 	public AudioClip mBall2BallSound;
 	public AudioClip mBall2RotateSound;
 	public AudioClip mBall2GlodSound;
 	
 	void  Awake () {
 		thisObj = gameObject;
 		// Camera.main must exist when this runs; the music source is parented to it so it stays at
 		// the listener.
 		cam = Camera.main.transform;
 		
 		//Look for value stored in PlayerPrefs playSound & playMusic :
 		if(mLocalStore){
 			// An unsaved key reads as 0, so sound and music start enabled until StopSound or
 			// StopMusic store 1.
 			playSound = (PlayerPrefs.GetInt("SoundEnable",0) == 0)?true:false;
 			playMusic = (PlayerPrefs.GetInt("MusicEnable",0) == 0)?true:false;
 		}
 		
 		if(musicList!=null && musicList.Length>0){
 			GameObject musicSrcObj = new GameObject();
 			musicSrcObj.name = "MusicSource";
 			musicSrcObj.transform.position = cam.position;
 			musicSrcObj.transform.parent = cam;
 			musicSource = musicSrcObj.AddComponent<AudioSource>();
 			musicSource.loop = false;
 			musicSource.playOnAwake = false;
 			// Music ignores AudioListener.volume, so SetSFXVolume leaves it alone and only
 			// SetMusicVolume changes it.
 			musicSource.ignoreListenerVolume = true;
 			if(playMusic){
 				StartCoroutine("MusicRoutine");
 			}
 		}
 		
 		//Creating AudioObjects
 		audioObject = new AudioObject[20];
 		// Each Awake fills the static pool anew with 20 sources parented under this object;
 		// minDistance is how far a positioned sound stays at full volume before falling off.
 		for(int i=0; i<audioObject.Length; i++) {
 			GameObject audioSrcObj=new GameObject();
 			audioSrcObj.name="AudioSource";
 			AudioSource src=audioSrcObj.AddComponent<AudioSource>();
 			src.playOnAwake=false;
 			src.loop=false;
 			src.minDistance=minFallOffRange;
 			Transform trans=audioSrcObj.transform;
 			trans.parent=thisObj.transform;	//put them all in a single parent obj
 			audioObject[i]=new AudioObject(src, trans);
 		}
 		
 		AudioListener.volume=0.8f;
 		// Every Awake replaces the static pool, but audioManager keeps the first instance.
 		if(audioManager==null) {
 			audioManager=this;
 		}
 		
 	}
 	
 	public static bool IsCanPlayMusic(){
 		// True when the key is 0 or unsaved, as in Awake, which defaults to on.
 		return (PlayerPrefs.GetInt("MusicEnable",0) == 0) ? true: false;
 	}
 	
 	public static bool IsCanPlaySound(){
 		return (PlayerPrefs.GetInt("SoundEnable",0) == 0) ? true: false;
 	}
 	
 	/// <summary>
 	/// AddComponent runs Awake at once, so the new manager already has its pool and music source
 	/// before PlaySound goes on to use it.
 	/// </summary>
 	public static void Init(){
 		if(audioManager == null){
 			GameObject obj = new GameObject();
 			obj.name = "AudioManager";
 			audioManager = obj.AddComponent<AudioManager>();
 		}
 	}
 	
 	void Start () {
 	}
 	
 	void Update () {
 	}
 	
 	
 	//check availability of any Audiosource, else wait till there's a free one
 	private static int GetUnusedAudioObject() {
 		// Returns the first free slot. When all 20 are busy it reuses slot 0, and the new Play
 		// cuts off the clip already playing there.
 		for(int i=0; i<audioObject.Length; i++) {
 			if(!audioObject[i].inUse){
 				return i;
 			}
 		}
 		
 		//if got there, means no Audiosource free, so just return the index of the first one
 		return 0;
 	}
 	
 	
 	/// <summary>
 	/// Moves the slot to pos before playing so the sound is heard from there; a 1.5 s clip keeps
 	/// its slot marked in use for 1.5 s.
 	/// </summary>
 	public static void PlaySound(AudioClip clip, Vector3 pos) {
 		if (audioManager == null){
 			Init();
 		}
 		
 		if(!audioManager.playSound){
 			return;
 		}	
 		
 		int index=GetUnusedAudioObject();
 		audioObject[index].inUse=true;
 		audioObject[index].thisT.position=pos;
 		audioObject[index].source.clip=clip;
 		audioObject[index].source.Play();
 		
 		//wait till sound clip is finished, before free the AudioSource
 		float clipLength=audioObject[index].source.clip.length;
 		audioManager.StartCoroutine(audioManager.ClearAudioObject(index, clipLength));
 	}
 	
 	/// <summary>
 	/// Plays wherever the slot was last placed, which is its spawn point under the manager unless
 	/// an earlier positional call moved it.
 	/// </summary>
 	public static void PlaySound(AudioClip clip) {
 		if (audioManager == null){
 			Init();
 		}
 		
 		if(!audioManager.playSound){
 			return;
 		}	
 		
 		int index=GetUnusedAudioObject();
 		audioObject[index].inUse=true;
 		audioObject[index].source.clip=clip;
 		audioObject[index].source.Play();
 		
 		//wait till sound clip is finished, before free the AudioSource
 		float clipLength=audioObject[index].source.clip.length;
 		audioManager.StartCoroutine(audioManager.ClearAudioObject(index, clipLength));
 	}
 	
 	/// <summary>
 	/// Unlike PlaySound, this and the other toggles read audioManager without calling Init, so a
 	/// manager must already exist.
 	/// </summary>
 	public static void StopSound(){
Debug.Log("ffff");
 		audioManager.playSound = false;
 		for(int i=0; i<audioObject.Length; i++) {
 			audioObject[i].source.Stop();
 		}
 		
 		if(audioManager.mLocalStore){
 			// Storing 1 makes IsCanPlaySound and the next Awake read sound as disabled.
 			PlayerPrefs.SetInt("SoundEnable", (audioManager.playSound)?0:1);
 		}
 	}
 	
 	public static void RePlaySound(){
 		audioManager.playSound = true;
 		if(audioManager.mLocalStore){
 			PlayerPrefs.SetInt("SoundEnable", (audioManager.playSound)?0:1);
 		}
 	}
 	
 	
 	/// <summary>
 	/// The string-based StopCoroutine matches the string-based StartCoroutine calls, which ends the
 	/// playlist loop.
 	/// </summary>
 	public static void StopMusic(){
 		audioManager.playMusic = false;
 		if(audioManager.musicSource){
 			audioManager.musicSource.Stop();
 			audioManager.StopCoroutine("MusicRoutine");
 		}
 		
 		if(audioManager.mLocalStore){
 			PlayerPrefs.SetInt("MusicEnable", (audioManager.playMusic)?0:1);
 		}
 	}
 	
 	public static void RePlayMusic(){
 		// The guard keeps a second MusicRoutine from starting while one runs; without a music
 		// source only the flag and the stored value change.
 		if(!audioManager.playMusic){
 			audioManager.playMusic = true;
 			
 			if(audioManager.musicSource){
 				audioManager.StartCoroutine("MusicRoutine");
 			}
 		}
 		
 		if(audioManager.mLocalStore){
 			PlayerPrefs.SetInt("MusicEnable", (audioManager.playMusic)?0:1);
 		}
 	}
 	
 	
 	
 	private static IEnumerator SoundRoutine2D(int ID, float duration) {
 		while(duration>0.0f) {
 			audioObject[ID].thisT.position=cam.position;	
 			yield return null;
 		}
 		//finish playing, so clear our AudioObject
 		audioManager.StartCoroutine(audioManager.ClearAudioObject(ID, 0.0f));	
 	}
 	
 	/// <summary>
 	/// Runs on the manager instance because coroutines need a MonoBehaviour; the slot is available
 	/// to GetUnusedAudioObject again once duration has passed.
 	/// </summary>
 	private IEnumerator ClearAudioObject(int ID, float duration) {
 		yield return new WaitForSeconds(duration);
 		audioObject[ID].inUse=false;
 	}
 	
 	
 	
 	
 	
 	
 	
 	//////////////////////////////
 	
 	
 	public IEnumerator MusicRoutine() {
		// Picks a clip, plays it and waits its length before the next. In order mode the index
		// wraps, so with 3 tracks it plays 0, 1, 2, 0. In shuffle mode Random.Range excludes the
		// upper bound, so any index from 0 to Length-1 can come, repeats included.
		while(true){
			if(shuffle) {
				musicSource.clip = musicList[Random.Range(0,musicList.Length)];
			}else {
				musicSource.clip = musicList[currentTrackID];
				currentTrackID ++;
				if(currentTrackID == musicList.Length){
					currentTrackID = 0;
				}
			}
			musicSource.Play();
						
			yield return new WaitForSeconds(musicSource.clip.length);
		}
	}
	
	//set the global volume for all sounds
	public static void SetSFXVolume(float val) {
		// Scales everything heard through the listener except the music, whose source ignores
		// listener volume.
		AudioListener.volume=val;
	}
	
	//set the volume for music
	public static void SetMusicVolume(float val){
		if(audioManager.musicSource){
			audioManager.musicSource.volume = val;
		}
	}
	
	//set the volume for sound, not sfx triggered by systemconsts
	public static void SetSoundVolume(float val){
		// Sets each pooled source's own volume, which acts on top of the listener volume.
		for(int i=0; i<audioObject.Length; i++) {
 			audioObject[i].source.volume = val;
 		}
	}
	
	/// <summary>
	/// Each of these wrappers skips an unassigned clip and reads audioManager directly, so it needs
	/// an existing manager.
	/// </summary>
	public static void PlayFailSound()
	{
		if (audioManager.mFailSound != null)
		{
			AudioManager.PlaySound(audioManager.mFailSound);
		}
	}
	
	public static void PlayWinSound()
	{
		if (audioManager.mWinSound != null)
		{
			AudioManager.PlaySound(audioManager.mWinSound);
		}
	}
	
	public static void PlayJindongSound()
	{
		if (audioManager.mJindongSound != null)
		{
			AudioManager.PlaySound(audioManager.mJindongSound);
		}
	}
		
	public static void PlayFasheSound()
	{
		if (audioManager.mFasheSound != null)
		{
			AudioManager.PlaySound(audioManager.mFasheSound);
		}
	}

	public static void PlayOnFloorSound()
	{
		if (audioManager.mOnFloorSound != null)
		{
			AudioManager.PlaySound(audioManager.mOnFloorSound);
		}
	}
	
	public static void PlayPengzhuangSound()
	{
		if (audioManager.mPengZhuangSound != null)
		{
			AudioManager.PlaySound(audioManager.mPengZhuangSound);
		}
	}
	
	public static void PlaySlowSound()
	{
		if (audioManager.mSlowSound != null)
		{
			AudioManager.PlaySound(audioManager.mSlowSound);
		}
	}
	
	public static void PlaySpeedSound()
	{
		if (audioManager.mSpeedSound != null)
		{
			AudioManager.PlaySound(audioManager.mSpeedSound);
		}
	}
	
	public static void PlayBall2BallSound()
	{
		if (audioManager.mBall2BallSound != null)
		{
			AudioManager.PlaySound(audioManager.mBall2BallSound);
		}
	}

	public static void Ball2RotateSound()
	{
		if (audioManager.mBall2RotateSound != null)
		{
			AudioManager.PlaySound(audioManager.mBall2RotateSound);
		}
	}
	
	public static void Ball2GlodSound()
	{
		if (audioManager.mBall2GlodSound != null)
		{
			AudioManager.PlaySound(audioManager.mBall2GlodSound);
		}
	}
	
	
	
}


[System.Serializable]
public class AudioObject {
	public AudioSource source;
	/// <summary>
	/// True from PlaySound until ClearAudioObject frees the slot.
	/// </summary>
	public bool inUse;
   	public Transform thisT;

	public AudioObject(AudioSource src, Transform t) {
		source=src;
		thisT=t;
	}
}
