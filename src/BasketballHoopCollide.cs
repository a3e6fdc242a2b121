/*
 * Plays impact sounds when a ball-tagged object hits this object, scaling loudness by the relative
 * collision speed. The object's name decides the case: backboard, rim or powerup hoop cover.
 */
using UnityEngine;
using System.Collections.Generic;
using Quadarel;

public class BasketballHoopCollide : MonoBehaviour
{
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private static Dictionary<string, int> ht;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "BasketBall")
        {
            float force = collision.relativeVelocity.magnitude;

            if (gameObject.name == "basketballBackboard_1")
            {
                // Backboard hits at speed 1 or below make no sound.
                if (force > 1)
                {
                    // 1 is playing a little loud so trying . 5
                    float volumeModifier = force / 2;
                    // Loudness is half the speed, capped at 1: speed 1.5 gives 0.75, speed 4 gives
                    // 1.
                    if (volumeModifier > 1)
                        volumeModifier = 1;

                    GlobalSingleton<AudioManager>.Instance.BasketBallBackboardHit(collision.gameObject.transform.position, volumeModifier);
                }

            }
            else if (gameObject.name == "basketballHoop_1")
            {
                // Every rim contact resets the shot clock, even one too soft to make a sound.
                Singleton<BasketballGame>.Instance.ResetShotClock();

                if (force > 3)
                {
                    // Speed 4 gives 0.8; speed 6 or more is capped at 1.
                    float volumeModifier = force / 5;
                    if (volumeModifier > 1)
                        volumeModifier = 1;

                    GlobalSingleton<AudioManager>.Instance.BasketBallRimHit(collision.gameObject.transform.position, volumeModifier);
                }
            }
            else if (gameObject.name == "HoopCover")
            {
                // Cover deflections play at full volume whatever the impact speed.
                float volModifier = 1;
                GlobalSingleton<AudioManager>.Instance.BasketBall_Powerup_CoverBasketDeflect(collision.gameObject.transform.position, volModifier);
            }


        }
    }
}
