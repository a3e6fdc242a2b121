/*
 * Gives the game one long-lived singleton front end over Master Audio for volumes, music, sound
 * effects and voice-over. Volume properties clamp to 0..1 and push the value to the "SFX" or "VO"
 * bus or to the playlist master volume. SetMasterAudioVolumes reloads these values from Profile at
 * start and after every level load. PlayVO and PlayStitchedVO share the stitchedAudioPlaying flag
 * as one voice-over channel: a non-overlapping line claims it, ducks SFX and music, and restores
 * them when it ends. Most wrapper methods at the end map one game event to a fixed sound group
 * through PlaySound2D, PlaySound3D, PlayVO or StopSoundFade.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Quadarel;

namespace Quadarel
{

	/// <summary>
	/// Only one instance exists through GlobalSingleton, and the serialized fields below are tuned
	/// in the Inspector and reached through clamping properties.
	/// </summary>
	public class AudioManager : GlobalSingleton<AudioManager>
	{
		// protected AudioManager ( ) to guarantee no other instances can be created
		protected AudioManager ( ) { }
		/// <summary>
		/// When true, refused VO calls are logged, and Start resets it to false.
		/// </summary>
		private bool audioDebug = false;
		/// <summary>
		/// VO channel lock: it is true while a non-overlapping VO line or stitched sequence holds
		/// it, and PlayVO and PlayStitchedVO refuse new non-overlapping VO while it is set.
		/// </summary>
		private bool stitchedAudioPlaying = false;

		/// <summary>
		/// Holds the end callback of the most recently finished stitched sequence, and each
		/// completion overwrites it.
		/// </summary>
		OnEndVOCallback mOnEndVOCallback = null;

		/// <summary>
		/// Stays null until Start adds the component, and MusicVolume tests for null before using
		/// it.
		/// </summary>
		AudioManagerFade fadeAudio = null;

		[SerializeField, Range(0f, 1f)]
		private float mSFXVolume = 1f;
		public float SFXVolume
		{
			get
			{
				return mSFXVolume;
			}
			set
			{
				// Out-of-range input is clamped, so 1.4 becomes 1 and -0.2 becomes 0, and the bus
				// is faded only if Master Audio has an "SFX" bus.
				mSFXVolume = Mathf.Clamp01(value);
				if(MasterAudio.GrabBusByName("SFX") != null)
				{
					MasterAudio.FadeBusToVolume("SFX", mSFXVolume);
				}
			}
		}

		/// <summary>
		/// Lets other code read or force the VO lock, and setting it false lets new non-overlapping
		/// VO start even while a line is still sounding.
		/// </summary>
		public bool StitchedAudioPlaying 
		{
			get
			{
				return stitchedAudioPlaying;
			}
			set{ stitchedAudioPlaying = value;}
		}

		[SerializeField, Range(0f, 1f)]
		private float mSFXVolumeDucked = 0.3f;
		/// <summary>
		/// Target SFX bus volume while VO plays, and ducking happens only when this is below
		/// SFXVolume.
		/// </summary>
		public float SFXVolumeDucked
		{
			get
			{
				return mSFXVolumeDucked;
			}
			set
			{
				mSFXVolumeDucked = Mathf.Clamp01(value);
			}
		}

		[SerializeField, Range(0f, 1f)]
		private float mSFXDuckOnTime = 0.3f;
		/// <summary>
		/// Seconds to fade SFX down; the Range attribute limits only the Inspector, because the
		/// setter accepts any value.
		/// </summary>
		public float SFXDuckOnTime
		{
			get
			{
				return mSFXDuckOnTime;
			}
			set
			{
				mSFXDuckOnTime = value;
			}
		}

		[SerializeField, Range(0f, 1f)]
		private float mSFXDuckOffTime = 0.3f;
		public float SFXDuckOffTime
		{
			get
			{
				return mSFXDuckOffTime;
			}
			set
			{
				mSFXDuckOffTime = value;
			}
		}

		[SerializeField, Range(0f, 1f)]
		private float mMusicVolume = 1f;
		public float MusicVolume
		{
			get
			{
				return mMusicVolume;
			}
			set
			{
				// Clamped like the other volumes, then applied to the playlist master volume at
				// once with no fade, after CoroutineClear is called on the fade helper.
				mMusicVolume = Mathf.Clamp01(value);
				if(fadeAudio != null)
				{
					fadeAudio.CoroutineClear();
				}
				MasterAudio.PlaylistMasterVolume = mMusicVolume;
			}
		}

		[SerializeField, Range(0f, 1f)]
		private float mMusicVolumeDucked = 0.1f;
		/// <summary>
		/// Music level while ducked: a MusicVolume of 0.8 with this at 0.1 fades the playlist to
		/// 0.1 over MusicDuckOnTime.
		/// </summary>
		public float MusicVolumeDucked
		{
			get
			{
				return mMusicVolumeDucked;
			}
			set
			{
				mMusicVolumeDucked = Mathf.Clamp01(value);
			}
		}

		[SerializeField, Range(0f, 1f)]
		private float mMusicDuckOnTime = 0.3f;
		public float MusicDuckOnTime
		{
			get
			{
				return mMusicDuckOnTime;
			}
			set
			{
				mMusicDuckOnTime = value;
			}
		}

		[SerializeField, Range(0f, 1f)]
		private float mMusicDuckOffTime = 0.3f;
		public float MusicDuckOffTime
		{
			get
			{
				return mMusicDuckOffTime;
			}
			set
			{
				mMusicDuckOffTime = value;
			}
		}

		[SerializeField, Range(0f, 1f)]
		private float mVOVolume = 1f;
		public float VOVolume
		{
			get
			{
				return mVOVolume;
			}
			set
			{
				mVOVolume = Mathf.Clamp01(value);
				// Uses the same clamp-then-fade pattern as SFXVolume, on the "VO" bus.
				if(MasterAudio.GrabBusByName("VO") != null)
				{
					MasterAudio.FadeBusToVolume("VO", mVOVolume);
				}
			}
		}

		// Use this for initialization
		void Start ( )
		{
			// Keeps this manager alive across scene loads, so OnLevelWasLoaded can reapply volumes
			// after each one.
			DontDestroyOnLoad(this);
			// The fade helper lives on the same GameObject and is added before
			// SetMasterAudioVolumes, so the MusicVolume setter finds it.
			fadeAudio = gameObject.AddComponent("AudioManagerFade") as AudioManagerFade;
			SetMasterAudioVolumes();
			audioDebug = false;
		}

		/// <summary>
		/// Unity calls this after a scene loads, and the Profile values are reapplied each time.
		/// </summary>
		void OnLevelWasLoaded(int level)
		{
			SetMasterAudioVolumes();
		}

		/// <summary>
		/// Copies the saved volumes from Profile through the property setters, so each value is
		/// clamped and pushed to its bus or the playlist.
		/// </summary>
		public void SetMasterAudioVolumes()
		{
			SFXVolume = Profile.instance.sfxVolume;
			VOVolume = Profile.instance.voVolume;
			MusicVolume = Profile.instance.musicVolume;
		}

		/// <summary>
		/// Plays one VO sound group with ducking. It returns null when the lock is held and
		/// allowOverlap is false, or when VOVolume is 0; otherwise it returns Master Audio's
		/// result, which may report that nothing played.
		/// </summary>
		public PlaySoundResult PlayVO ( string soundGroupName, bool allowOverlap = false, float delay = 0f, float volumePercent = 1 )
		{

			PlaySoundResult soundResult = null;
			// A held lock blocks the call unless allowOverlap is set, and a VO volume of 0 skips
			// playing altogether.
			if( !stitchedAudioPlaying || allowOverlap )
			{
				if(VOVolume != 0)
				{
					soundResult = MasterAudio.PlaySound(soundGroupName, volumePercent, null, delay);
					// The channel is claimed only if Master Audio actually played or scheduled the
					// sound. It is released by SetVOFinished when the variation ends.
					if((soundResult != null) && (soundResult.SoundPlayed || soundResult.SoundScheduled) && !allowOverlap)
					{
						stitchedAudioPlaying = true;
					}
					// Runs on every attempt that reaches Master Audio, whether or not the sound
					// played.
					fadeAudio.CoroutineClear();
					if(soundResult != null)
					{
                        bool myBool;
                        myBool = (soundResult.SoundPlayed || soundResult.SoundScheduled); //Call once instead of constantly calling these functions
                        // End handlers and ducking are set up only for a sound that actually
                        // played or was scheduled.
                        if(myBool)
						{
							// RestoreVolumes runs before SetVOFinished because it was subscribed
							// first.
							// An overlapping line that ends while other VO holds the channel leaves the
							// volumes ducked for it.
							soundResult.ActingVariation.SoundFinished += delegate { if(!allowOverlap || !stitchedAudioPlaying) RestoreVolumes(); };
							if(!allowOverlap) soundResult.ActingVariation.SoundFinished += new SoundGroupVariation.SoundFinishedEventHandler(SetVOFinished);
							// Ducks only downward from a nonzero level: SFXVolume 0.8 with a
							// ducked value of 0.3 fades the bus to 0.3 over SFXDuckOnTime, while
							// SFXVolume 0.2 is left alone.
							if(SFXVolumeDucked < SFXVolume && SFXVolume != 0)
							{
								MasterAudio.FadeBusToVolume("SFX", SFXVolumeDucked, SFXDuckOnTime);
							}
							// Music is ducked by the fade coroutine on the playlist master volume,
							// not by a bus fade.
							if(MusicVolumeDucked < MusicVolume && MusicVolume != 0)
							{
								StartCoroutine(fadeAudio.FadeMusicToVolume(MusicVolumeDucked, MusicDuckOnTime));
							}
						}
					}
					return soundResult;
				}
			}
			
			// Reached when the lock is held without allowOverlap or when VOVolume is 0, and it
			// logs only with audioDebug set.
			if(audioDebug) Debug.Log("Cannot play VO "+soundGroupName+" as other VO is already playing");
			return null;

        }

		/// <summary>
		/// Coroutine that plays up to eleven sound groups back to back, so it must be run with
		/// StartCoroutine. The first two lines are always played, and later ones are skipped when
		/// null, so gaps are allowed. Nothing plays when the lock is held without allowOverlap, or
		/// when VOVolume is 0.
		/// </summary>
		public IEnumerator PlayStitchedVO ( string VOline1, string VOline2, string VOline3 = null, string VOline4 = null, string VOline5 = null, string VOline6 = null, string VOline7 = null, string VOline8 = null, string VOline9 = null, string VOline10 = null, string VOline11 = null, OnEndVOCallback endVOCallback = null, bool allowOverlap = false)
		{
			if( !stitchedAudioPlaying || allowOverlap )
			{
				if(VOVolume != 0)
				{
					// Unlike PlayVO, the lock is claimed before anything plays, so it is held for
					// the whole sequence even if a group fails to play.
					if(!allowOverlap)
					{
						stitchedAudioPlaying = true;
					}
					// Logs only the first eight line names.
					if(audioDebug) Debug.Log("Playing Audio:"+VOline1+", "+VOline2+", "+VOline3+", "+VOline4+", "+VOline5+", "+VOline6+", "+VOline7+", "+VOline8);
					if(SFXVolumeDucked < SFXVolume && SFXVolume != 0)
					{
						MasterAudio.FadeBusToVolume("SFX", SFXVolumeDucked, SFXDuckOnTime);
					}
					fadeAudio.CoroutineClear();
					if(MusicVolumeDucked < MusicVolume && MusicVolume != 0)
					{
						StartCoroutine(fadeAudio.FadeMusicToVolume(MusicVolumeDucked, MusicDuckOnTime));
					}
					// Each yield waits until Master Audio reports that the group has finished
					// before the next one starts.
					yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline1));
					yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline2));
					if (VOline3 != null) 
					{
						yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline3));
					}
					if (VOline4 != null) 
					{
						yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline4));
					}
					if (VOline5 != null) 
					{
						yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline5));
					}
					if (VOline6 != null) 
					{
						yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline6));
					}
					if (VOline7 != null) 
					{
						yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline7));
					}
					if (VOline8 != null) 
					{
						yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline8));
					}
					if (VOline9 != null) 
					{
						yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline9));
					}
					if (VOline10 != null) 
					{
						yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline10));
					}
					if (VOline11 != null) 
					{
						yield return StartCoroutine(MasterAudio.PlaySoundAndWaitUntilFinished(VOline11));
					}
					// Volumes are restored and the flag cleared before the callback runs, so the
					// callback can start new VO straight away; an overlapping sequence leaves both
					// to the VO that holds the channel.
					if(!allowOverlap || !stitchedAudioPlaying) RestoreVolumes();
					// With allowOverlap false this sets the flag to false; with allowOverlap true
					// it keeps its current value, since x & true is x.
					stitchedAudioPlaying &= allowOverlap;
					// The callback is copied into mOnEndVOCallback and called from there, and a
					// null callback clears the field.
					if (endVOCallback != null)
					{
						mOnEndVOCallback = endVOCallback;
					}
					else
					{
						mOnEndVOCallback = null;  
					}

					if (mOnEndVOCallback != null)
					{
						mOnEndVOCallback();
					}

					yield break;
                }
            }
            // Reached when the lock is held without allowOverlap, or when VOVolume is 0.
            if (audioDebug == true) Debug.Log("Stitched Audio not played as another stitched audio already playing. Tried to play:" + VOline1 + ", " + VOline2 + ", " + VOline3 + ", " + VOline4 + ", " + VOline5 + ", " + VOline6 + ", " + VOline7 + ", " + VOline8);
        }

        /// <summary>
        /// Plays at full volume with no transform given, with an optional start delay in seconds.
        /// </summary>
        public PlaySoundResult PlaySound2D ( string soundGroupName, float soundDelayTime = 0f )
		{
            return MasterAudio.PlaySound3DAtTransform(soundGroupName, null, 1.0f, null, soundDelayTime);
        }

        /// <summary>
        /// Plays at a fixed world position, with volumePercent scaling the group's volume.
        /// </summary>
        public PlaySoundResult PlaySound3D ( string soundGroupName, Vector3 soundPosition, float soundDelayTime = 0f, float volumePercent = 1f )
		{
            return MasterAudio.PlaySound3DAtVector3(soundGroupName, soundPosition, volumePercent, null, soundDelayTime);
		}

		/// <summary>
		/// Plays attached to soundTrans; stop it with either StopSoundFollowPosition overload using
		/// the same group and transform.
		/// </summary>
		public PlaySoundResult PlaySoundFollowPosition ( string soundGroupName, Transform soundTrans, float volumePercentage = 1f, float soundDelayTime = 0f )
		{
            return MasterAudio.PlaySound3DFollowTransform(soundGroupName, soundTrans, true, volumePercentage, null, soundDelayTime);
		}

		/// <summary>
		/// Stops at once, while the three-argument overload fades out over fadeOutTime.
		/// </summary>
		public void StopSoundFollowPosition ( string soundGroupName, Transform soundTrans ) 
		{
            MasterAudio.StopSoundGroupOfTransform(soundTrans, soundGroupName);
		}

		public void StopSoundFollowPosition ( string soundGroupName, Transform soundTrans, float fadeOutTime ) 
		{
            MasterAudio.FadeOutSoundGroupOfTransform(soundTrans, soundGroupName, fadeOutTime);
		}

        /// <summary>
        /// Plays a sound and fades music to silence over MusicDuckOnTime, without checking or
        /// claiming the VO lock and without ducking SFX. When the sound ends, RestoreVolumes fades
        /// the music back and also refades SFX to its stored level.
        /// </summary>
        public PlaySoundResult PlaySoundMuteMusic2D(string soundGroupName, float soundDelayTime = 0f)
        {
            PlaySoundResult soundResult = MasterAudio.PlaySound3DAtTransform(soundGroupName, null, 1.0f, null, soundDelayTime);
            if (soundResult != null)
            {
                if (soundResult.SoundPlayed || soundResult.SoundScheduled)
                {
                    // Attaching the handler here ties the restore to the end of this particular
                    // sound.
                    soundResult.ActingVariation.SoundFinished += new SoundGroupVariation.SoundFinishedEventHandler(RestoreVolumes);
                    fadeAudio.CoroutineClear();
                    StartCoroutine(fadeAudio.FadeMusicToVolume(0f, MusicDuckOnTime));
                }
            }
            return soundResult;
        }

        public void StopSound ( string soundGroupName )
		{
			// Stops every playing instance of the group, wherever it is.
			MasterAudio.StopAllOfSound(soundGroupName);
		}

		public void StopAllSounds ( )
		{
			// Stops all sound groups by stopping the Master Audio mixer.
			MasterAudio.StopMixer();
		}

		public void StopAllVO ( )
		{
			// This method itself leaves stitchedAudioPlaying unchanged.
			MasterAudio.StopBus("VO");
		}

		public void StopAllSFX ( )
		{
			MasterAudio.StopBus("SFX");
		}

		public void StopSoundFade ( string soundGroupName, float fadeOutTime )
		{
            MasterAudio.FadeOutAllOfSound(soundGroupName, fadeOutTime);
		}

		public void PlayMusic ( string playListClipName )
		{
            // Stops every playlist before triggering the named clip.
            MasterAudio.StopAllPlaylists();
            MasterAudio.TriggerPlaylistClip(playListClipName);
		}

		/// <summary>
		/// Undoes ducking after VO. A stored SFXVolume of 0 is written again through the setter,
		/// which refades the bus to 0, and a volume above its ducked level fades back over
		/// SFXDuckOffTime. Any other value was never ducked and is left as is; music is handled by
		/// RestoreMusic.
		/// </summary>
		public void RestoreVolumes( )
		{
			// The volumes will only be ducked if they are currently longer than the ducked value
			if(SFXVolume == 0)
			{
				SFXVolume = 0;
            }
			else if(SFXVolume > SFXVolumeDucked)
			{
				MasterAudio.FadeBusToVolume("SFX", SFXVolume, SFXDuckOffTime);
			}
			
			

			RestoreMusic();
		}

		/// <summary>
		/// Music counterpart of the SFX restore. A value of 0 is reapplied through the MusicVolume
		/// setter, which sets the playlist volume directly, and a volume above MusicVolumeDucked
		/// fades back up over MusicDuckOffTime, for example from 0.1 to 0.8 in 0.3 s.
		/// </summary>
		public void RestoreMusic()
		{
			fadeAudio.CoroutineClear();
			
			// The volumes will only be ducked if they are currently longer than the ducked value
			if(MusicVolume == 0)
			{
				MusicVolume = 0;
			}
			else if(MusicVolume > MusicVolumeDucked)
			{
				StartCoroutine(fadeAudio.FadeMusicToVolume(MusicVolume, MusicDuckOffTime));
			}
		}

		/// <summary>
		/// PlayVO subscribes this to SoundFinished for non-overlapping lines, and it releases the
		/// VO lock.
		/// </summary>
		private void SetVOFinished( )
		{
			stitchedAudioPlaying = false;
		}

		// ****** WRAPPER METHODS - To play generic versions of sounds *******


		// *** GENERAL USER INTERFACE ***
		public void Click( ) 					{PlaySound2D("UIClick");}
		public void Cancel( ) 					{PlaySound2D("UICancel");}
		/// <summary>
		/// Shares the UICancel sound group with Cancel.
		/// </summary>
		public void NoPowerup( ) 				{PlaySound2D("UICancel");}
		public void Back( ) 					{PlaySound2D("UIBack");}
		public void ScrollLeft( ) 				{PlaySound2D("UIScrollLeft");}
		public void ScrollRight( ) 				{PlaySound2D("UIScrollRight");}
		public void DialogOpen( ) 				{PlaySound2D("UIOpenDialog");}
		public void DialogClose( ) 				{PlaySound2D("UICloseDialog");}
		public void Purchase( ) 				{PlaySound2D("UIPurchase");}
        /// <summary>
        /// Reuses the purchase sound group.
        /// </summary>
        public void AddKid( )	                { PlaySound2D("UIPurchase"); }
        public void Locked( ) 					{PlaySound2D("UILocked");}

		public void AnnouncementGood( ) 		{PlaySound2D("Announce_Positive");}
		public void AnnouncementReallyGood( ) 	{PlaySound2D("Announce_VeryPositive");}
		public void AnnouncementBad( ) 			{PlaySound2D("Announce_Negative");}
		public void AnnouncementReallyBad( ) 	{PlaySound2D("Announce_VeryNegative");}

		public void SliderMove( ) 				{PlaySound2D("UISliderMove");}


		// *** CROWD SOUNDS ***
		public void Jeer( )						{PlaySound2D("Jeer");}
		public void CheerShort( ) 				{PlaySound2D("Cheer_Short");}
		public void CheerLong( ) 				{PlaySound2D("Cheer_Long");}
		public void HalfTime( )					{PlaySound2D("HalfTime");}
		public void ExtraInning( )				{PlaySound2D("ExtraTime");}
		public void WinGame( )					{PlaySound2D("WinGame");}
		public void LoseGame( )					{PlaySound2D("LoseGame");}


		// *** UNLOCK CARD ANIMATION ***
		public void UnlockCardSpinLoop( ) 		{PlaySound2D("UIUnlockCardSpin");}
		/// <summary>
		/// Fades every instance of the spin loop out over 0.2 s instead of cutting it.
		/// </summary>
		public void UnlockCardStopSpinLoop( ) 	{StopSoundFade("UIUnlockCardSpin", 0.2f);}
		public void UnlockCardThump( )			{PlaySound2D("UIUnlockCardThump");}
		/// <summary>
		/// Fades music to silence at once and starts the reward sound after 0.2 s, and the music
		/// returns when that sound ends.
		/// </summary>
		public void UnlockCardReward( ) 		{PlaySoundMuteMusic2D("UIUnlockCardReward", 0.2f);}
		public void UnlockCardFlash( ) 		    {PlaySound2D("UICamera");}

		// *** UI INCREASE STATS ***
		public void UIIncreaseStats( )			{PlaySound2D("UIIncreasePower");}
		public void UIDecreaseStats( )			{PlaySound2D("UIDecreasePower");}


	    // *** PARTICLE SOUNDS ***

	    public void ParticleShoot3D(string shootSound, Vector3 position )
	    {
            // The caller gives the sound group, and it plays with no delay.
            PlaySound3D(shootSound, position);
	    }

		public void ParticleExplode3D(string explodeSound, Vector3 position )
		{
            PlaySound3D(explodeSound, position);
		}

		public void ParticleCrackle3D(string crackleSound, Vector3 position, float delay = 0f )
		{
            PlaySound3D(crackleSound, position, delay);
		}

	    public void FootStep(Vector3 position, float delay = 0f )
	    {
            PlaySound3D("FootStep_Soft", position, delay);
	    }

		public void FootStepHard(Vector3 position, float delay = 0f )
		{
            PlaySound3D("FootStep_Hard", position, delay);
		}

		// *** Baseball Game ***

		public void PitchCurveBall(  )
		{
			PlaySound2D("Pitch_Curveball");
		}

		public void PitchFastBall(  )
		{
			PlaySound2D("Pitch_Fastball");
		}

		public void PitchSliderBall(  )
		{
			PlaySound2D("Pitch_Slider");
		}

		public void PitchStandardBall(  )
		{
			PlaySound2D("Pitch_Standard");
		}

		public void BatHitStandard(  )
		{
			PlaySound2D("Bat_Hit_Standard");
		}

		public void BatDrop(  )
		{
			PlaySound2D("Bat_Drop");
		}

		public void BatHitPower(  )
		{
			PlaySound2D("Bat_Hit_Power");
		}

		
		public void BatHitLine(  )
		{
			PlaySound2D("Bat_Hit_Line");
		}
		
		public void BatHitBunt(  )
		{
			PlaySound2D("Bat_Hit_Bunt");
		}
		
		public void BatSwingStandard(  )
		{
			PlaySound2D("Bat_Swing_Standard");
		}

		// Fielder Catch & Drop
		public void CatchStandard( Vector3 position )
		{
			PlaySound3D("Catch_Standard", position);
		}
		
		public void CatchFumble( Vector3 position )
		{
			PlaySound3D("Catch_Fumble", position);
		}

		/// <summary>
		/// Delay and volume are required here, unlike the other ball sounds.
		/// </summary>
		public void BallLand3D( Vector3 position, float delay, float volumePercent  )
		{
            PlaySound3D("Ball_Land", position, delay, volumePercent);
		}

		public void BallBounce3D( Vector3 particlePos, float delay = 0f )
		{
			PlaySound3D("Ball_Bounce", particlePos, delay);
		}

		public void BallThrow(Vector3 position  )
		{
			PlaySound3D("Ball_Throw", position);
		}

		public void BallHitConcrete( Vector3 position )
		{
			PlaySound3D("Ball_HitConcrete", position);
		}

		public void BallHitTree( Vector3 position )
		{
			PlaySound3D("Ball_HitTree", position);
		}

		public void BallHitWater( Vector3 position )
		{
			PlaySound3D("Ball_HitWater", position);
		}
		
		public void BallHitWood3D( Vector3 position  )
		{
			PlaySound3D("Ball_HitWood", position);
		}
		
		public void FallGrass3D( Vector3 position )
		{
			PlaySound3D("Fall_Grass", position);
		}

		public void FallGrassLong( Vector3 position )
		{
			PlaySound3D("Fall_Grass_Long", position);
		}

		public void FielderTag(Vector3 position)
		{
			PlaySound3D("Fielder_Tag", position);
		}

		// Fielder Slides
		public void SlideStartLoop( Vector3 position  )
		{
			PlaySound3D("Slide_Loop", position);
		}
		
		public void SlideStopLoop( )
		{
			// Fades out every instance of the slide loop over 0.5 s.
			StopSoundFade("Slide_Loop", 0.5f);
		}

		// Fielder Slides Cement Ground
		public void SlideStartLoop_Cement( Vector3 position  )
		{
			PlaySound3D("Slide_Cement_Loop", position);
		}
		
		public void SlideStopLoop_Cement( )
		{
			StopSoundFade("Slide_Cement_Loop", 0.5f);
		}

		public void Powerup_ButterballSlip( Vector3 position )
		{
			PlaySound3D("Powerup_Butter_Slip", position);
		}

		public void BaseballCharge(  )
		{
			// Mutes music for the charge sound in the same way as UnlockCardReward.
			PlaySoundMuteMusic2D("Baseball_Charge");
		}

		// Cage Ball 
		
		public void BallHitDeflect( Vector3 position )
		{
			PlaySound3D("Arcade_Deflect", position);
		}
		
		public void BallHitShatter( Vector3 position )
		{
			PlaySound3D("Glass_Smash", position);
		}

		public void BallHitMediumArcade( Vector3 position )
		{
			PlaySound3D("Arcade_Hit_Medium", position);
		}
		
		public void BallHitHardArcade( Vector3 position )
		{
			PlaySound3D("Arcade_Hit_Hard", position);
		}
		
		public void BallHitExtremeArcade( Vector3 position )
		{
			PlaySound3D("Arcade_Hit_Extreme", position);
		}
		
		public void BallHitExplodeArcade( Vector3 position )
		{
			PlaySound3D("Arcade_Explosion", position);
		}

		// Moving Props - Use this for objects/props that are moving, such as spinning ceiling fans in 'old-timers', or a swinging doll
		public void MovingPropStartLoop( string soundName, Transform transform )
		{
			// Follows the prop's transform, but MovingPropStopLoop fades out all instances of the
			// group, not only this prop's.
			PlaySoundFollowPosition(soundName, transform);
		}

		public void MovingPropStopLoop( string soundName )
		{
			StopSoundFade(soundName, 0.5f);
		}

		public void MovingPropPeriodicSound( string soundName, Vector3 position )
		{
			PlaySound3D(soundName, position);
		}
		
		// Baseball Level Specifics
		
		// Baseball Level - generic 3d positional audio
		public void LevelPositionalAudio3D( string soundName, Vector3 position )
		{
			PlaySound3D(soundName, position);
		}
		
		// Baseball - Mr Clanky Moving
		public void MrClankyMoving3D( Vector3 position  )
		{
			PlaySound3D("MrClankyMove", position);
		}
		
		// Baseball - Mr Clanky Idle - made this 2D because it is a victory animation - so it should not be position dependent on the current fielder camera angle
		public void MrClankyIdle( )
		{
			PlaySound2D("MrClankyIdle");
		}

		// Powerups - All offensive powerups will play this sound on activation
		public void Powerup_BattingActivate(  )
		{
			PlaySound2D("Powerup_Batting_Common");
		}

		// Powerups - All pitching powerups will play this sound on activation
		public void Powerup_PitchingActivate(  )
		{
			PlaySound2D("Powerup_Pitching_Common");
		}

		// VO Baseball Umpire
		public void VOPitched(  ) 	 	{ PlayVO("VO_Pitch"); }
		public void VOThrowFirst(  ) 	 	{ PlayVO("VO_ThrowFirst"); }
		public void VOThrowSecond(  ) 	 	{ PlayVO("VO_ThrowSecond"); }
		public void VOThrowThird(  ) 	 	{ PlayVO("VO_ThrowThird"); }
		public void VOThrowHome(  ) 	 	{ PlayVO("VO_ThrowHome"); }
		public void VOHitBig(  ) 	 		{ PlayVO("VO_HitBig"); }
		public void VOHitHuge(  ) 	 		{ PlayVO("VO_HitHuge"); }

		/// <summary>
		/// Out and Safe pass allowOverlap true, so they play over held VO and never claim or
		/// release the lock.
		/// </summary>
		public void VOOut(  )		 		{ PlayVO("VO_Umpire_Out", true); }
		public void VOFoul(  )		 		{ PlayVO("VO_Umpire_Foul"); }
		public void VOStrike(  )	 		{ PlayVO("VO_Umpire_Strike"); }
		public void VOSafe(  )	 			{ PlayVO("VO_Umpire_Safe", true); }

		public void ScoreRun(  ) 			{ PlaySound2D("Baseball_ScoreRun"); }

		/// <summary>
		/// Home run lines start 0.5 s after the call and compete for the lock like other
		/// non-overlapping VO.
		/// </summary>
		public void HitHomeRun(  ) 			{ PlayVO("VO_Base_Vinnie_HomeRun", false, 0.5f);}
		public void Hit2RunHomeRun(  ) 		{ PlayVO("VO_Base_Vinnie_2RunHomer", false, 0.5f);}
		public void Hit3RunHomeRun(  ) 		{ PlayVO("VO_Base_Vinnie_3RunHomer", false, 0.5f);}
		public void Hit4RunHomeRun(  ) 		{ PlayVO("VO_Base_Vinnie_4RunHomer", false, 0.5f);}
		public void DroppedBall(  ) 		{ PlayVO("VO_Base_Vinnie_DropBall");}

        // BASKETBALL AUDIO
        public void BasketBallPass() { PlaySound2D("Bask_Ball_Pass"); }
        public void BasketBallDunk() { PlaySound2D("Bask_Ball_DunkStart"); }
        public void BasketBallDunkScore() { PlaySound2D("Bask_Ball_DunkScore"); }
        public void BasketBallCatch() { PlaySound2D("Bask_Ball_Catch"); }
		public void BasketBallStealBall() { PlaySound2D("Bask_Jostle"); }
		public void BasketBallBat() { PlaySound2D("Bask_Ball_Bat"); }
		/// <summary>
		/// The bounce plays 0.2 s after the call.
		/// </summary>
		public void BasketBallBounce() { PlaySound2D("Bask_Ball_Bounce", 0.2f); }
        public void BasketBallBackboardHit(Vector3 position, float volumePercent) { PlaySound3D("Bask_BackBoardHit", position, 0.0f, volumePercent); }
        public void BasketBallRimHit(Vector3 position, float volumePercent) { PlaySound3D("Bask_RimHit", position, 0.0f, volumePercent); }
        public void BasketBallScore(Vector3 position) { PlaySound3D("Bask_Score", position); }
        /// <summary>
        /// Basketball commentary goes through PlayVO, so it competes for the same lock as the
        /// baseball VO.
        /// </summary>
        public void BasketBall2PointShotVO() { PlayVO("VO_Bask_2PointNoName"); }
        public void BasketBall2PointsScoredVO() { PlayVO("VO_Bask_Scores2"); }
        public void BasketBall3PointsScoredVO() { PlayVO("VO_Bask_Scores3"); }
        public void BasketBall_EndOfQuarter() { PlaySound2D("Bask_Quarter", 0.5f); }
        public void BasketBall_Win() { PlaySound2D("Bask_Win"); }
        public void BasketBall_Lose() { PlaySound2D("Bask_Lose"); }
        public void BasketBall_Draw() { PlaySound2D("Bask_Draw"); }
        public void BasketBall_Powerup_CommonOffsenseActivate() { PlaySound2D("Powerup_commonOffense_activate"); }
        public void BasketBall_Powerup_CommonDefenseActivate() { PlaySound2D("Powerup_commonDefense_activate"); }
        /// <summary>
        /// Fireball, butterball, ice shoes, speed and cover basket activations start 0.75 s late,
        /// and the 720 dunk uses 0.6 s.
        /// </summary>
        public void BasketBall_Powerup_FireballActivate() { PlaySound2D("Powerup_fireball_activate", 0.75f); }
        public void BasketBall_Powerup_FireballDeactivate() { PlaySound2D("Powerup_fireball_deactivate"); }
		/// <summary>
		/// Loop with a delay chosen by the caller, stopped with
		/// BasketBall_Powerup_StopFireballLoop.
		/// </summary>
		public void BasketBall_Powerup_FireballLoop(float delay = 0f) { PlaySound2D("Powerup_fireball_loop", delay); }
        public void BasketBall_Powerup_StopFireballLoop() { StopSoundFade("Powerup_fireball_loop", 0.2f); }
        public void BasketBall_Powerup_FireballPass() { PlaySound2D("Powerup_fireball_pass"); }
        public void BasketBall_Powerup_720DunkActivate() { PlaySound2D("Powerup_720dunk_activate", 0.6f ); }
        public void BasketBall_Powerup_720DunkDeactivate() { PlaySound2D("Powerup_720dunk_deactivate"); }
		public void BasketBall_Powerup_720DunkLoop(float delay = 0f) { PlaySound2D("Powerup_720dunk_loop", delay); }
		public void BasketBall_Powerup_Stop720DunkLoop() { StopSoundFade("Powerup_720dunk_loop", 0.2f); }
        public void BasketBall_Powerup_720DunkScore() { PlaySound2D("720Dunk_Score"); } 
        public void BasketBall_Powerup_ButterballActivate() { PlaySound2D("Powerup_butterball_activate", 0.75f ); }
        public void BasketBall_Powerup_ButterballDeactivate() { PlaySound2D("Powerup_butterball_deactivate"); }
        public void BasketBall_Powerup_ButterballPass() { PlaySound2D("Powerup_butterball_pass"); }
        public void BasketBall_Powerup_IceShoesActivate() { PlaySound2D("Powerup_iceshoes_activate", 0.75f ); }
        public void BasketBall_Powerup_IceShoesDeactivate() { PlaySound2D("Powerup_iceshoes_deactivate"); }
        public void BasketBall_Powerup_SpeedShoesActivate() { PlaySound2D("Powerup_speed_activate", 0.75f ); }
        public void BasketBall_Powerup_SpeedShoesDeactivate() { PlaySound2D("Powerup_speed_deactivate"); }
        public void BasketBall_Powerup_CoverBasketActivate() { PlaySound2D("Powerup_coverBasket_activate", 0.75f ); }
		public void BasketBall_Powerup_CoverBasketLoop(float delay = 0f) { PlaySound2D("Powerup_coverBasket_loop", delay); }
        public void BasketBall_Powerup_StopCoverBasketLoop() { StopSoundFade("Powerup_coverBasket_loop", 0.2f); }
        public void BasketBall_Powerup_CoverBasketDeactivate() { PlaySound2D("Powerup_coverBasket_deactivate"); }
        /// <summary>
        /// The deflect reuses the cover basket activate group, played at a world position.
        /// </summary>
        public void BasketBall_Powerup_CoverBasketDeflect(Vector3 position, float volumePercent) { PlaySound3D("Powerup_coverBasket_activate", position, 0.0f, volumePercent); }
        public void BasketBall_Buzzer() { PlaySound2D("Bask_UI_Buzzer"); }
		public void BasketBall_Whistle() { PlaySound2D("Bask_Whistle"); }
    }
}
