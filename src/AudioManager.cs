/*
 * Runs the game's FMOD audio from one Unity singleton: one-shot effects placed near the camera,
 * long-lived music, soundscape, cutscene, menu, pause and timed-music instances, global and
 * per-event parameter ramps, and four VCA volume levels saved in PlayerPrefs. Each long-lived
 * sound is held as an EventInstance field, and a setter stops and releases the old instance before
 * creating and starting a new one. The music and soundscape setters also keep the previous event
 * and parameter so that earlier state can be replayed. Parameter ramps and the master fade-in run
 * as coroutines, one field per ramp kind, and a new ramp of a kind stops the running one. Pausing
 * works by pausing named buses, while cutscenes and timed music pause the gameplay music instance
 * itself; Awake sets the master VCA to 0 without saving, so the game stays silent until FadeInBus,
 * PauseGame or MuteGlobal(false) sets it again.
 */
using FMODUnity;
using FMOD.Studio;
using UnityEngine;
using System.Collections;

public class AudioManager : Singleton<AudioManager> {
	static AudioManager instance;
	GameObject cameraMic;

	EventInstance menuMusic;
	Coroutine timedMainMusicParameter;

	EventInstance eventTemporaryMusic;
	/// <summary>
	/// Scratch output of getPlaybackState, read only in Update.
	/// </summary>
	PLAYBACK_STATE eventTemporaryMusicState;
	IEnumerator GlobalParamCoroutine;
	ChapterTitle eventTemporaryMusicTrigger;
	/// <summary>
	/// Set only when PlayTimedMusic paused gameplay music, so ending the timed music unpauses the
	/// gameplay music only if that call paused it.
	/// </summary>
	bool eventTemporaryMusicPausedMain;

	EventInstance SoundscapePause;
	string SoundscapeCurrentParameter;
	float SoundscapeCurrentParameterVal;

	EventInstance TotemMusic;

	/// <summary>
	/// Shared scratch for the playback-state checks in the cutscene and gameplay-music methods.
	/// </summary>
	PLAYBACK_STATE tempState;

	int musicPos = 0;

	#region Starting Function
	void Update() {
		// Polls every frame while timed music is held. The handle is released, paused gameplay
		// music resumed and the trigger, if any, notified once, when the timed music reaches
		// STOPPED by itself; StopTimedMusic clears the trigger, so a manual stop never calls
		// EndTrigger.
		if (eventTemporaryMusic.isValid()) {
			eventTemporaryMusic.getPlaybackState(out eventTemporaryMusicState);
			if (eventTemporaryMusicState == PLAYBACK_STATE.STOPPED) {
				// clearHandle empties the handle so isValid turns false, and polling stops until
				// PlayTimedMusic creates a new instance.
				eventTemporaryMusic.release();
				eventTemporaryMusic.clearHandle();
				if (eventTemporaryMusicPausedMain) mainMusicGameplay.setPaused(false);
				eventTemporaryMusicPausedMain = false;
				if (eventTemporaryMusicTrigger != null) eventTemporaryMusicTrigger.EndTrigger();
				eventTemporaryMusicTrigger = null;
			}
		}
	}

	public void Awake() {
		// The four VCA handles are fetched once here; every volume method below uses them and
		// relies on Awake having run first.
		busMaster = RuntimeManager.GetVCA("vca:/vca_master");
		busMusic = RuntimeManager.GetVCA("vca:/vca_music_global");
		busSFX = RuntimeManager.GetVCA("vca:/vca_sfx_global");
		busVoiceOver = RuntimeManager.GetVCA("vca:/vca_sfx_cutscene");

		// Master starts at 0 and the level is not saved, so the stored preference is kept for
		// FadeInBus or ResetAllBus to bring back.
		SetBusVolume(AudioBus.Master, 0f, false);
	}

	public void Start() {
		// Missing volume keys default to full volume 1, so later reads without a fallback, such as
		// MuteFXBus's GetFloat("stnFx"), find a value.
		if (!PlayerPrefs.HasKey("stnMaster")) {
			PlayerPrefs.SetFloat("stnMaster", 1);
		}

		if (!PlayerPrefs.HasKey("stnFx")) {
			PlayerPrefs.SetFloat("stnFx", 1);
		}

		if (!PlayerPrefs.HasKey("stnMusic")) {
			PlayerPrefs.SetFloat("stnMusic", 1);
		}

		if (!PlayerPrefs.HasKey("stnVoiceOver")) {
			PlayerPrefs.SetFloat("stnVoiceOver", 1);
		}

		// The pause ambience instance is created here but not started; PauseGame starts it.
		setSoundscapePause();

		// GetString returns an empty string for a missing key, so a first run stores EN and uses
		// it.
		if (PlayerPrefs.GetString("lang") == string.Empty) {
			PlayerPrefs.SetString("lang", "EN");
		}
		lang = PlayerPrefs.GetString("lang");
	}
	#endregion

	#region Global Controls
	/// <summary>
	/// Stops All Buses.
	/// </summary>
	/// <param name="FadeOut">If true will set the STOP_MODE to ALLOWFADEOUT, if false the sound will immediately stop. (default: false)</param>
	public void StopAll(bool FadeOut = false) {
		// Stops every event routed through these four buses, whatever started it, one-shots
		// included.
		STOP_MODE stopMode = FadeOut ? STOP_MODE.ALLOWFADEOUT : STOP_MODE.IMMEDIATE;
		RuntimeManager.GetBus("bus:/voiceover").stopAllEvents(stopMode);
		RuntimeManager.GetBus("bus:/soundscape").stopAllEvents(stopMode);
		RuntimeManager.GetBus("bus:/music").stopAllEvents(stopMode);
		RuntimeManager.GetBus("bus:/sfx").stopAllEvents(stopMode);
	}

	/// <summary>
	/// Plays a given sound quasi-immediately.
	/// </summary>
	/// <param name="audio">Sound to play.</param>
	public void PlayOneShot(EventReference audio) {
		RuntimeManager.PlayOneShot(audio);
	}

	public void PlayOneShot(string audioPath, Vector3 pos) {
		// Uses pos as given, unlike the overload with a parameter, which moves the sound with
		// posRel.
		RuntimeManager.PlayOneShot(audioPath, pos);
	}

	public void PlayOneShot(string audioPath, Vector3 pos, string parameterName, float parameterValue) {
		// RuntimeManager.PlayOneShot takes no parameter, so an instance is built by hand;
		// releasing it right after start lets FMOD free it once it finishes.
		var SoundOneShot = RuntimeManager.CreateInstance(audioPath);
		SoundOneShot.set3DAttributes(RuntimeUtils.To3DAttributes(posRel(pos)));
		SoundOneShot.setParameterByName(parameterName, parameterValue);
		SoundOneShot.start();
		SoundOneShot.release();
	}

	/// <summary>
	/// Creates an instance that can be attached to an object with it's position.
	/// </summary>
	/// <param name="audio">Path of the instance in FMOD</param>
	public EventInstance CreateInstance(string audio) {
		// The "event:/" prefix is added here, so callers pass a path without it; the caller owns
		// the returned instance and must start and release it.
		return RuntimeManager.CreateInstance("event:/" + audio);
	}
	#endregion

	#region Menu/UI Controls
	public void PlayTextType() {
		// Shares the slide-up event with PlayUIUp.
		RuntimeManager.PlayOneShot("event:/sfx/ui/sfx_ui_slide_up");
	}

	public void PlayUISelect() {
		RuntimeManager.PlayOneShot("event:/sfx/ui/sfx_ui_click");
	}

	public void PlayUIUp() {
		RuntimeManager.PlayOneShot("event:/sfx/ui/sfx_ui_slide_up");
	}

	public void PlayUIDown() {
		RuntimeManager.PlayOneShot("event:/sfx/ui/sfx_ui_slide_down");
	}

	public void PlayIntroEM() {
		// Plays at the world origin, without posRel.
		PlayOneShot("event:/sfx/ui/sfx_ui_emlogo", new Vector3(0, 0, 0));
	}
	#endregion

	#region Player Controls

	public void PlayerStep(Vector3 pos, string terrain_tag) {
		// The tag becomes the integer sent as GroundType, the same parameter that PlayerJumpEnd
		// receives as a raw number.
		int terrain = Terrain.GetTerrainType(terrain_tag);
		PlayOneShot("event:/sfx/player/sfx_player_footsteps", pos, "GroundType", terrain);
	}

	public void PlayerJumpStart(Vector3 pos) {
		PlayOneShot("event:/sfx/player/sfx_player_jump", pos);
	}

	public void PlayerJumpEnd(Vector3 pos, int terrain) {
		PlayOneShot("event:/sfx/player/sfx_player_fall", pos, "GroundType", terrain);
	}

	public void PlayDie(Vector3 pos) {
		PlayOneShot("event:/sfx/player/sfx_player_dying", pos);
	}
	#endregion

	#region Object Controls
	public void CheckpointActivate(GameObject gObj) {
		EventInstance instance = RuntimeManager.CreateInstance("event:/sfx/object/sfx_object_checkpoint");
		// Attaching makes the sound follow the object's transform and rigidbody while it plays;
		// type 0 here and 1 in CheckpointGhostActivate select between two uses of the same event.
		RuntimeManager.AttachInstanceToGameObject(instance, gObj.GetComponent<Transform>(), gObj.GetComponent<Rigidbody>()); //Attach Sound to rigidbody
		instance.setParameterByName("type", 0);
		instance.start();
		instance.release();
	}

	public void CheckpointGhostActivate(GameObject gObj) {
		EventInstance instance = RuntimeManager.CreateInstance("event:/sfx/object/sfx_object_checkpoint");
		RuntimeManager.AttachInstanceToGameObject(instance, gObj.GetComponent<Transform>(), gObj.GetComponent<Rigidbody>()); //Attach Sound to rigidbody
		instance.setParameterByName("type", 1);
		instance.start();
		instance.release();
	}

	public void CheckpointGhostReset(Vector3 pos) {
		RuntimeManager.PlayOneShot("event:/sfx/object/sfx_object_checkpoint_reset", posRel(pos));
	}

	public void ButtonLeverActivate(Vector3 pos) {
		RuntimeManager.PlayOneShot("event:/sfx/object/sfx_object_lever", posRel(pos));
	}

	public void ButtonLeverDeActivate(Vector3 pos) {
		// Plays the same lever event as ButtonLeverActivate.
		RuntimeManager.PlayOneShot("event:/sfx/object/sfx_object_lever", posRel(pos));
	}

	public void ButtonGroundActivate(Vector3 pos) {
		RuntimeManager.PlayOneShot("event:/sfx/object/sfx_object_button_pressed", posRel(pos));
	}

	public void ButtonGroundDeActivate(Vector3 pos) {
		RuntimeManager.PlayOneShot("event:/sfx/object/sfx_object_button_released", posRel(pos));
	}
	#endregion

	#region Dart Totem Controls
	public void DartTotemSpitDart(Vector3 pos) {
		RuntimeManager.PlayOneShot("event:/sfx/hazard/sfx_hazard_dart", posRel(pos));
	}
	#endregion

	#region Cutscene Music event:/
	EventInstance musicCutscene;
	EventReference musicCutsceneEvent;
	public void SetAndPlayCutsceneMusic(EventReference cutMusic, float cutParam) {
		// A new reference replaces the instance, while the same reference keeps it running, so
		// repeated calls only update the frame parameter; for example frames 3, 3, 4 send 3 once
		// and then 4.
		if (!musicCutsceneEvent.Equals(cutMusic)) {
			musicCutsceneEvent = cutMusic;
			if (musicCutscene.isValid()) {
				musicCutscene.getPlaybackState(out tempState);
				if (tempState != PLAYBACK_STATE.STOPPED) {
					musicCutscene.stop(STOP_MODE.ALLOWFADEOUT);
				}
				musicCutscene.release();
			}
			musicCutscene = RuntimeManager.CreateInstance(cutMusic);
			musicCutscene.start();
			musicCutsceneParam = 0;
		}

		// The cached value starts at 0 for each new instance, so a first call with frame 0 never
		// sends the parameter and the event keeps its authored default.
		if (cutParam != musicCutsceneParam) {
			musicCutsceneParam = cutParam;
			musicCutscene.setParameterByName("frame", cutParam);
		}

		// Every call, even one that changes nothing, pauses gameplay music and the in-game sfx and
		// music buses; StopCutsceneMusic undoes this.
		BusPlayingCutscenes(true);
	}

	/// <summary>
	/// Default reference used as the cleared value for musicCutsceneEvent.
	/// </summary>
	EventReference musicCutsceneEmpty;
	float musicCutsceneParam;
	public void StopCutsceneMusic() {
		if (musicCutscene.isValid()) {
			musicCutscene.getPlaybackState(out tempState);
			if (tempState != PLAYBACK_STATE.STOPPED) {
				musicCutscene.stop(STOP_MODE.ALLOWFADEOUT);
			}
			musicCutscene.release();

			// The event and parameter caches are cleared, so the next call with the same
			// reference starts it again.
			musicCutsceneEvent = musicCutsceneEmpty;
			musicCutsceneParam = 0;
		}

		if (mainMusicGameplay.isValid()) {
				mainMusicGameplay.setPaused(false);
		}

		BusPlayingCutscenes(false);
	}

	/// <summary>
	/// Pauses or unpauses the gameplay music instance together with the two in-game buses, leaving
	/// the cutscene buses running.
	/// </summary>
	private void BusPlayingCutscenes(bool pause) {
		if (mainMusicGameplay.isValid()) {
				mainMusicGameplay.setPaused(pause);
		}

		pausebus("bus:/sfxInGame", pause);
		pausebus("bus:/musicInGame", pause);
	}

	public void CutsceneMusicParam(string param, int value) {
		// Writes straight to the cutscene instance, bypassing the frame cache in
		// musicCutsceneParam.
		musicCutscene.setParameterByName(param, value);
	}

	#endregion

	#region Soundscape - Loop Ambience event:/
	EventInstance Soundscape;
	IEnumerator SoundscapeParamCoroutine;

	/// <summary>
	/// Current and previous event plus parameter ramp, kept so SetAndPlayPreviousSoundscape can
	/// replay the earlier state.
	/// </summary>
	EventReference currSoundscape_event;
	string currSoundscape_parName;
	float currSoundscape_parValue;
	float currSoundscape_parTime;

	EventReference prevSoundscape_event;
	string prevSoundscape_parName;
	float prevSoundscape_parValue;
	float prevSoundscape_parTime;

	/// <summary>
	/// Works from a path string and leaves currSoundscape_event, the previous-state fields and
	/// GameController untouched, so the EventReference overloads still treat the earlier event as
	/// current.
	/// </summary>
	public void SetAndPlaySoundscape(string NewSoundscape) {
		if (Soundscape.isValid()) {
			Soundscape.stop(STOP_MODE.ALLOWFADEOUT);
			Soundscape.release();
		}
		Soundscape = RuntimeManager.CreateInstance(NewSoundscape);
		Soundscape.start();
	}

	public void SetAndPlaySoundscape(EventReference NewSoundscape) {
		// An empty name still starts InterpolateParameter, which ends at once for an empty name.
		SetAndPlaySoundscape(NewSoundscape, string.Empty, 0f, 0f);
	}

	public void SetAndPlaySoundscape(EventReference NewEvent, string ParameterName, float ParameterVal, float ParameterTimeToChange) {
		if (Soundscape.isValid()) {
			// A null event means stop, a different event replaces the instance, and the same event
			// keeps it playing so only the parameter ramp changes.
			if (NewEvent.IsNull || !currSoundscape_event.Equals(NewEvent)) {
				Soundscape.stop(STOP_MODE.ALLOWFADEOUT);
				Soundscape.release();

				Singleton<GameController>.Instance.Soundscape = "";
			}

			// The outgoing state is saved only while an instance is valid, even when the event is
			// unchanged.
			prevSoundscape_event = currSoundscape_event;
			prevSoundscape_parName = currSoundscape_parName;
			prevSoundscape_parValue = currSoundscape_parValue;
			prevSoundscape_parTime = currSoundscape_parTime;
		}

		if (!currSoundscape_event.Equals(NewEvent)) {
			if (!NewEvent.IsNull) {
				Soundscape = RuntimeManager.CreateInstance(NewEvent);
				Soundscape.start();

				// The running event's path is published to GameController; it is reset to an empty
				// string when the instance stops.
				Singleton<GameController>.Instance.Soundscape = GetInstantiatedEventName(Soundscape);
			}
			currSoundscape_event = NewEvent;
		}

		currSoundscape_parName = ParameterName;
		currSoundscape_parValue = ParameterVal;
		currSoundscape_parTime = ParameterTimeToChange;

		// A new ramp stops the previous soundscape ramp before starting on the current instance.
		if (ParameterName != "None") {
			if (SoundscapeParamCoroutine != null) StopCoroutine(SoundscapeParamCoroutine);
			SoundscapeParamCoroutine = InterpolateParameter(Soundscape, ParameterName, ParameterVal, ParameterTimeToChange);
			StartCoroutine(SoundscapeParamCoroutine);
		}
	}

	public void SetAndPlayPreviousSoundscape() {
		// Swaps current and previous: with A playing and then B set, this replays A and stores B
		// as previous, so a second call goes back to B.
		SetAndPlaySoundscape(prevSoundscape_event, prevSoundscape_parName, prevSoundscape_parValue, prevSoundscape_parTime);
	}
	#endregion

	#region Gameplay Music - anything that is not soundtrack for pause
	EventInstance mainMusicGameplay;
	IEnumerator mainMusicParamCoroutine;

	EventReference currMusic_event;
	string currMusic_parName;
	float currMusic_parValue;
	float currMusic_parTime;

	EventReference PrevMusic_event;
	string PrevMusic_parName;
	float PrevMusic_parValue;
	float PrevMusic_parTime;

	public void SetAndPlayGameplayMusic(EventReference NewMainmusic) {
		SetAndPlayGameplayMusic(NewMainmusic, string.Empty, 0f, 0f);
	}

	public void SetAndPlayGameplayMusic(EventReference NewEvent, string ParameterName, float ParameterVal, float ParameterTimeToChange) {
		if (mainMusicGameplay.isValid()) {
			if (NewEvent.IsNull || !currMusic_event.Equals(NewEvent)) {
				mainMusicGameplay.stop(STOP_MODE.ALLOWFADEOUT);
				mainMusicGameplay.release();

				Singleton<GameController>.Instance.MainMusicGameplay = "";
			}

			PrevMusic_event = currMusic_event;
			PrevMusic_parName = currMusic_parName;
			PrevMusic_parValue = currMusic_parValue;
			PrevMusic_parTime = currMusic_parTime;
		}

		if (!currMusic_event.Equals(NewEvent)) {
			if (!NewEvent.IsNull) {
				mainMusicGameplay = RuntimeManager.CreateInstance(NewEvent);
				mainMusicGameplay.start();

				Singleton<GameController>.Instance.MainMusicGameplay = GetInstantiatedEventName(mainMusicGameplay);
			}
			currMusic_event = NewEvent;
		}

		currMusic_parName = ParameterName;
		currMusic_parValue = ParameterVal;
		currMusic_parTime = ParameterTimeToChange;

		// Unlike the soundscape setter, an empty name skips the ramp here entirely.
		if (ParameterName != "None" && ParameterName.Length > 0) {
			if (mainMusicParamCoroutine != null) StopCoroutine(mainMusicParamCoroutine);
			mainMusicParamCoroutine = InterpolateParameter(mainMusicGameplay, ParameterName, ParameterVal, ParameterTimeToChange);
			StartCoroutine(mainMusicParamCoroutine);
		}
	}

	public void SetAndPlayPreviousGameplayMusic() {
		// Swaps current and previous gameplay music the same way SetAndPlayPreviousSoundscape
		// does.
		SetAndPlayGameplayMusic(PrevMusic_event, PrevMusic_parName, PrevMusic_parValue, PrevMusic_parTime);
	}
	#endregion

	#region Global - Works for both main and ambient music
	/// <summary>
	/// Returns the value held before the change, and sets the new one at once when time is 0 or
	/// ramps it otherwise.
	/// </summary>
	public float SetGlobalParameter(string name, float value, float time) {
		float currentLocation;
		RuntimeManager.StudioSystem.getParameterByName(name, out currentLocation);


		if (time == 0) {
			RuntimeManager.StudioSystem.setParameterByName(name, value);
		}
		else {
			// One field serves every global ramp, so starting a ramp on any name stops a running
			// ramp on another name.
			if (GlobalParamCoroutine != null) StopCoroutine(GlobalParamCoroutine);
			GlobalParamCoroutine = InterpolateGlobalParameter(name, value, time);
			StartCoroutine(GlobalParamCoroutine);
		}
		return currentLocation;
	}

	IEnumerator InterpolateGlobalParameter(string name, float value, float time) {
		float location = 0f;
		float timePercentage = 0f;

		float startPosition;
		// The ramp starts from the live value at the coroutine's first step.
		RuntimeManager.StudioSystem.getParameterByName(name, out startPosition);

		// As with event parameters, the target value is set once the loop ends; a zero time is
		// handled by the caller setting the value directly.
		for (var timePassed = 0f; timePassed < time; timePassed += Time.deltaTime) {
			timePercentage = timePassed / time;
			location = Mathf.Lerp(startPosition, value, timePercentage);

			RuntimeManager.StudioSystem.setParameterByName(name, location);
			yield return 0;
		}
		RuntimeManager.StudioSystem.setParameterByName(name, value);
	}
	#endregion

	#region Music - regard to main music
	public void SetMusicParameter(string name, float value) {
		SetMusicParameter(name, value, 0f);
	}

	/// <summary>
	/// A time of 0 sets the value at once and does not stop a ramp already running.
	/// </summary>
	public void SetMusicParameter(string name, float value, float time) {
		if (time == 0) {
			mainMusicGameplay.setParameterByName(name, value);
			return;
		}

		// Only this method's own ramp is stopped; a ramp that SetAndPlayGameplayMusic started in
		// mainMusicParamCoroutine can still run on the same instance.
		if (timedMainMusicParameter != null)
			StopCoroutine(timedMainMusicParameter);

		timedMainMusicParameter = StartCoroutine(InterpolateParameter(mainMusicGameplay, name, value, time));
	}

	/// <summary>
	/// Reads the event path through the instance's description.
	/// </summary>
	public string GetInstantiatedEventName(EventInstance instance) {
		string outPath;
		EventDescription description;
		instance.getDescription(out description);
		description.getPath(out outPath);
		return outPath;
	}

	/// <summary>
	/// Ramps one named parameter on the given instance linearly over time seconds, starting from
	/// its value at the coroutine's first step; an empty name makes it end at once.
	/// </summary>
	IEnumerator InterpolateParameter(EventInstance audioToInterpolate, string name, float value, float time) {
		float location = 0f;
		float timePercentage = 0f;

		if (name.Length > 0) {
			float startPosition;
			audioToInterpolate.getParameterByName(name, out startPosition);

			// The loop ends before timePassed reaches time, so the target is set once it ends. For
			// example, a 1 s ramp from 0 to 10 at 0.25 s steps sets 0, 2.5, 5, 7.5 and then 10.
			for (var timePassed = 0f; timePassed < time; timePassed += Time.deltaTime) {
				timePercentage = timePassed / time;
				location = Mathf.Lerp(startPosition, value, timePercentage);

				audioToInterpolate.setParameterByName(name, location);
				yield return 0;
			}
			audioToInterpolate.setParameterByName(name, value);

			audioToInterpolate.release();
			audioToInterpolate.clearHandle();
		}
	}


	#endregion

	#region Menu Background

	public void PlayMenuMusic() {
		// Stopping first keeps a single menu instance when this is called twice.
		StopMenuMusic();
		menuMusic = RuntimeManager.CreateInstance("event:/music/menu/mus_menu_maintheme_loop");
		menuMusic.start();
		// Released right after start: the instance keeps playing, and StopMenuMusic still uses the
		// handle to stop it.
		menuMusic.release();
	}

	public void StopMenuMusic() {
		if (menuMusic.isValid()) {
			menuMusic.stop(STOP_MODE.ALLOWFADEOUT);
			menuMusic.release();
			menuMusic.clearHandle();
		}
	}

	public void PlayGameplayMusic() {
		// Restarts the current gameplay instance, which StopGameplayMusic fades out but keeps.
		mainMusicGameplay.start();
	}

	public void StopGameplayMusic() {
		mainMusicGameplay.getPlaybackState(out tempState);
		if (tempState != PLAYBACK_STATE.STOPPED) {
			mainMusicGameplay.stop(STOP_MODE.ALLOWFADEOUT);
		}
	}
	#endregion

	#region Temporary Music
	public void PlayTimedMusic(EventReference NewEvent, bool stopMainMusic, ChapterTitle trigger) {
		// The trigger is stored before the shared overload runs, so Update can call its EndTrigger
		// once the music ends on its own.
		eventTemporaryMusicTrigger = trigger;
		PlayTimedMusic(NewEvent, stopMainMusic);
	}

	public void PlayTimedMusic(EventReference NewEvent, bool stopMainMusic) {
		// Gameplay music is paused while the timed music plays, and resumed once that ends or is
		// stopped.
		if (stopMainMusic) {
			mainMusicGameplay.setPaused(true);
			eventTemporaryMusicPausedMain = true;
		}

		// A timed music still held is stopped and released before its handle is replaced.
		if (eventTemporaryMusic.isValid()) {
			eventTemporaryMusic.stop(STOP_MODE.ALLOWFADEOUT);
			eventTemporaryMusic.release();
		}
		eventTemporaryMusic = RuntimeManager.CreateInstance(NewEvent);
		eventTemporaryMusic.start();
	}

	public void StopTimedMusic() {
		if (!eventTemporaryMusic.isValid()) {
			return;
		}

		eventTemporaryMusic.stop(STOP_MODE.ALLOWFADEOUT);
		eventTemporaryMusic.release();
		eventTemporaryMusic.clearHandle();
		eventTemporaryMusicTrigger = null;
		if (eventTemporaryMusicPausedMain) mainMusicGameplay.setPaused(false);
		eventTemporaryMusicPausedMain = false;
	}
	#endregion

	#region Environment Sounds
	public void Thunder(Vector3 pos) {
		// Uses pos unchanged rather than posRel.
		RuntimeManager.PlayOneShot("event:/sfx/environment/sfx_environment_thunder", pos);
	}
	#endregion

	#region Position Relative
	/// <summary>
	/// Keeps the source's x and y but puts z two units behind the camera; with the camera at z -10,
	/// a sound at (3, 1, 0) plays at (3, 1, -12).
	/// </summary>
	Vector3 posRel(Vector3 pos) {
		Vector3 cameraMicPos = getCameraMicPos();

		return new Vector3(pos.x, pos.y, cameraMicPos.z - 2); //RelPos Value
	}

	/// <summary>
	/// The camera lookup is cached, and it is repeated on each call while none is found; with no
	/// camera the origin is used, so posRel gives z -2.
	/// </summary>
	Vector3 getCameraMicPos() {
		if (cameraMic == null)
			cameraMic = GameObject.FindGameObjectWithTag("MainCamera");
		if (cameraMic == null) {
			return Vector3.zero;
		}
		return cameraMic.transform.position;
	}
	#endregion

	#region Pause
	/// <summary>
	/// Created in Start and reused for every pause; once StopAllSounds has released it, the next
	/// pause creates it again.
	/// </summary>
	void setSoundscapePause() {
		SoundscapePause = RuntimeManager.CreateInstance("event:/music/menu/amb_menu_void");
	}

	public void PauseGame() {
		// A running fade-in is stopped and the saved volumes restored, so the pause screen is
		// heard at the saved level even mid-fade or after Awake's silent start.
		if (busFadeCoroutine != null) StopCoroutine(busFadeCoroutine);
		ResetAllBus();
		if (!SoundscapePause.isValid()) setSoundscapePause();
		SoundscapePause.start();
		BusGamePaused(true);
	}

	public void ResumeGame() {
		// The pause ambience is only stopped, not released, so the next PauseGame starts the same
		// instance.
		SoundscapePause.stop(STOP_MODE.ALLOWFADEOUT);
		BusGamePaused(false);
	}

	void notFound(string audio) {
		Debug.Log(audio + " not found or mapped");
	}

	void BusGamePaused(bool pause) {
		// Pauses the in-game and cutscene buses together; ReloadAllBusToDefault unpauses the same
		// five.
		pausebus("bus:/sfxVoiceoverCutscene", pause);
		pausebus("bus:/sfxInGame", pause);

		pausebus("bus:/musicInGame", pause);
		pausebus("bus:/musicCutscene", pause);

		pausebus("bus:/Music/Cutscenes", pause);
	}

	void pausebus(string bus, bool pause) {
		RuntimeManager.GetBus(bus).setPaused(pause);
	}
	#endregion Pause

	#region Buses
	VCA busMusic;
	VCA busSFX;
	VCA busMaster;
	VCA busVoiceOver;

	public void MuteGlobal(bool mute) {
		if (mute) {
			SetBusVolume(AudioBus.Master, 0, false);
		}
		else {
			// The live VCA level is 0 while muted, so the saved level is restored.
			SetBusVolume(AudioBus.Master, StartBusVolume(AudioBus.Master), false);
		}
	}

	public void MuteFXBus(bool mute) {
		if (mute) {
			// Goes straight to the VCA by path instead of busSFX; unmuting restores the saved
			// stnFx level.
			RuntimeManager.GetVCA("vca:/vca_sfx_global").setVolume(0);
		}
		else {
			RuntimeManager.GetVCA("vca:/vca_sfx_global").setVolume(PlayerPrefs.GetFloat("stnFx"));
		}
	}

	public void ResetAllBus() {
		// Applies every saved level with a fallback of 1, overriding any mute or fade in progress.
		busMaster.setVolume(PlayerPrefs.GetFloat("stnMaster", 1.0f));
		busSFX.setVolume(PlayerPrefs.GetFloat("stnFx", 1.0f));
		busMusic.setVolume(PlayerPrefs.GetFloat("stnMusic", 1.0f));
		busVoiceOver.setVolume(PlayerPrefs.GetFloat("stnVoiceOver", 1.0f));
	}

	/// <summary>
	/// Returns the saved preference, defaulting to 1, while GetBusVolume reads the live VCA level,
	/// so while muted the two differ (for example 0.8 saved against 0 live).
	/// </summary>
	public float StartBusVolume(AudioBus bus) {
		string PlayerPref = "";
		switch (bus) {
			case AudioBus.Master:
				PlayerPref = "stnMaster";
				break;

			case AudioBus.FX:
				PlayerPref = "stnFx";
				break;

			case AudioBus.Music:
				PlayerPref = "stnMusic";
				break;

			case AudioBus.VoiceOver:
				PlayerPref = "stnVoiceOver";
				break;
		}

		return PlayerPrefs.GetFloat(PlayerPref, 1f);
	}

	public void SetBusVolume(AudioBus bus, float vol, bool save) {
		string PlayerPref = "";
		switch (bus) {
			case AudioBus.Master:
				busMaster.setVolume(vol);
				PlayerPref = "stnMaster";
				break;

			case AudioBus.FX:
				busSFX.setVolume(vol);
				PlayerPref = "stnFx";
				break;

			case AudioBus.Music:
				busMusic.setVolume(vol);
				PlayerPref = "stnMusic";
				break;

			case AudioBus.VoiceOver:
				busVoiceOver.setVolume(vol);
				PlayerPref = "stnVoiceOver";
				break;
		}

		// With save false the change is live only and the stored preference is kept, which mute,
		// fade and Awake rely on.
		if (save) 
			PlayerPrefs.SetFloat(PlayerPref, vol);
	}

	public float GetBusVolume(AudioBus bus) {
		float vol = 0f;
		switch (bus) {
			case AudioBus.Master:
				busMaster.getVolume(out vol);
				break;

			case AudioBus.FX:
				busSFX.getVolume(out vol);
				break;

			case AudioBus.Music:
				busMusic.getVolume(out vol);
				break;

			case AudioBus.VoiceOver:
				busVoiceOver.getVolume(out vol);
				break;
		}

		return vol;
	}
	#endregion

	#region BusFadeIn
	IEnumerator busFadeCoroutine;

	public void FadeInBus() {
		if (busFadeCoroutine != null)
			StopCoroutine(busFadeCoroutine);
		// Fades the master over 5 s after a 2 s wait.
		busFadeCoroutine = FadeInBusRoutine(5);
		StartCoroutine(busFadeCoroutine);
	}

	IEnumerator FadeInBusRoutine(float time) {
		yield return new WaitForSeconds(2f);
		float volume = 0f;
		float timePercentage = 0f;
		// The target is read once at the start; with a saved master of 0.8, the master sits at 0.4
		// halfway through the 5 s ramp.
		float finalVal = StartBusVolume(AudioBus.Master);

		for (var timePassed = 0f; timePassed < time; timePassed += Time.deltaTime) {
			timePercentage = timePassed / time;
			volume = Mathf.Lerp(0, finalVal, timePercentage);

			SetBusVolume(AudioBus.Master, volume, false);
			yield return 0;
		}
	}
	#endregion BusFadeIn

	#region Language
	/// <summary>
	/// Loaded from the lang preference in Start; EN until then.
	/// </summary>
	public string lang = "EN";
	#endregion

	/// <summary>
	/// Stops all sound instances held by this manager immediately.
	/// </summary>
	public void StopAllSounds() {
		//stop mian music
		if (mainMusicGameplay.isValid()) {
			mainMusicGameplay.stop(STOP_MODE.IMMEDIATE);
			mainMusicGameplay.release();
		}

		//stop menu
		if (menuMusic.isValid()) {
			menuMusic.stop(STOP_MODE.IMMEDIATE);
			menuMusic.release();
		}

		//Stop cut senes
		if (musicCutscene.isValid()) {
			musicCutscene.stop(STOP_MODE.IMMEDIATE);
			musicCutscene.release();
		}
		//Stop temp
		if (eventTemporaryMusic.isValid()) {
			eventTemporaryMusic.stop(STOP_MODE.IMMEDIATE);
			eventTemporaryMusic.release();
		}

		//stop pause
		if (SoundscapePause.isValid()) {
			SoundscapePause.stop(STOP_MODE.IMMEDIATE);
			SoundscapePause.release();
		}

		//stop Totem
		if (TotemMusic.isValid()) {
			TotemMusic.stop(STOP_MODE.IMMEDIATE);
			TotemMusic.release();
		}

		//Stop SoundScape
		if (Soundscape.isValid()) {
			Soundscape.stop(STOP_MODE.IMMEDIATE);
			Soundscape.release();
		}

		// Nothing plays now, so the next request for any event starts it again.
		currMusic_event = new EventReference();
		currSoundscape_event = new EventReference();
		musicCutsceneEvent = musicCutsceneEmpty;
		musicCutsceneParam = 0;
	}

	/// <summary>
	/// ContextMenu lets this run from the component's menu in the Unity editor.
	/// </summary>
	[ContextMenu("ReloadAllBusToDefault")]
	public void ReloadAllBusToDefault() {
		pausebus("bus:/sfxVoiceoverCutscene", false);
		pausebus("bus:/sfxInGame", false);

		pausebus("bus:/musicInGame", false);
		pausebus("bus:/musicCutscene", false);

		pausebus("bus:/Music/Cutscenes", false);
	}


}
