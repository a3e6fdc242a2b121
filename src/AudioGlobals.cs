/*
 * Plays the game's sound effects and an ambient layer of four clips at random intervals from one
 * component. Start adds one AudioSource per clip to this object, so the public play methods work
 * only after Start has run. Update counts a timer down and, each time it runs out, plays one
 * randomly chosen ambient clip and rearms the timer.
 */
using UnityEngine;

public class AudioGlobals : MonoBehaviour
{
  AudioSource ballHitSource;
  public AudioClip ballHit;
  AudioSource crownShoutSource;
  public AudioClip crownShout;

  AudioSource throwBallSource;  
  public AudioClip throwBall;
  /// <summary>
  /// The volume sliders are read only once, in Start, so changing them in the inspector afterwards
  /// does not reach the sources.
  /// </summary>
  [Range(0, 1)]

  public float throwBallVolume;

  AudioSource ambientSource0;
  public AudioClip ambient0;
  [Range(0, 1)]

  public float ambient0Volume;


  AudioSource ambientSource1;  
  public AudioClip ambient1;
  [Range(0, 1)]

  public float ambient1Volume;



  AudioSource ambientSource2;  
  public AudioClip ambient2;
  [Range(0, 1)]

  public float ambient2Volume;

  AudioSource ambientSource3;  
  public AudioClip ambient3;
  [Range(0, 1)]

  public float ambient3Volume;

  
  /// <summary>
  /// Seconds until the next ambient clip: the first plays 1 to 10 seconds after Start, and each
  /// later one 7 to 16 seconds after the one before.
  /// </summary>
  float ambientTimer;

 	void Start () {
    // The sources are added at runtime; ballHit and crownShout are given no volume, so they keep
    // the AudioSource default.
    ballHitSource = gameObject.AddComponent<AudioSource>();
    ballHitSource.playOnAwake = false;
    ballHitSource.clip = ballHit;

    crownShoutSource = gameObject.AddComponent<AudioSource>();
    crownShoutSource.playOnAwake = false;
    crownShoutSource.clip = crownShout;    

    throwBallSource = gameObject.AddComponent<AudioSource>();
    throwBallSource.playOnAwake = false;
    throwBallSource.clip = throwBall;
    throwBallSource.volume = throwBallVolume;    


    ambientSource0 = gameObject.AddComponent<AudioSource>();
    ambientSource0.playOnAwake = false;
    ambientSource0.clip = ambient0;
    ambientSource0.volume = ambient0Volume;

    ambientSource1 = gameObject.AddComponent<AudioSource>();
    ambientSource1.playOnAwake = false;
    ambientSource1.clip = ambient1;
    ambientSource1.volume = ambient1Volume;

    ambientSource2 = gameObject.AddComponent<AudioSource>();
    ambientSource2.playOnAwake = false;
    ambientSource2.clip = ambient2;
    ambientSource2.volume = ambient2Volume;

    ambientSource3 = gameObject.AddComponent<AudioSource>();
    ambientSource3.playOnAwake = false;
    ambientSource3.clip = ambient3;
    ambientSource3.volume = ambient3Volume;

    ambientTimer = Random.Range(1f, 10f);
	}
	

	void Update () {

    if (ambientTimer != 0)
    {
      ambientTimer -= Time.deltaTime;
      if (ambientTimer <= 0)
      {
        // For example, if Random.Range returns 3.5, the next ambient clip plays 9.5 seconds later.
        ambientTimer = 6 + Random.Range(1f, 10f);

        // The cast truncates, so values from 0 up to 4 map to the cases below; 3 and the rare
        // 4 both take the last.
        var randomPicker = (int) Random.Range(0f, 4f);

        switch (randomPicker)
        {
          case 0:
            // A slot with no clip assigned is skipped without sound, and the timer has already
            // been rearmed above.
            if (ambientSource0.clip)
              ambientSource0.Play();
          break;
          case 1:
            if (ambientSource1.clip)
              ambientSource1.Play();
          break;
          case 2:
            if (ambientSource2.clip)
              ambientSource2.Play();
          break;          
          default:
            if (ambientSource3.clip)
              ambientSource3.Play();
          break;
      }
      }
    }
	}

  public void ThrowBall()
  {
    // Play restarts the clip if it is still sounding, so rapid calls cut each other off rather
    // than overlapping.
    throwBallSource.Play();
  }

  public void HitBall()
  {
    ballHitSource.Play();
  }

  public void CrowdShout()
  {
    crownShoutSource.Play();
  }
}
