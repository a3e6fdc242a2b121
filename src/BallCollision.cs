/*
 * Passes each collision of this object to the shared Basketball.ball. It then plays a bounce sound
 * when the ball hits the ground while unlocked, and triggers a rebound on the backboard or hoop,
 * matched by exact object name; the trigger callbacks do nothing.
 */
using UnityEngine;
using Quadarel;

public class BallCollision : MonoBehaviour
{	
	void OnTriggerEnter(Collider col)
    {
		
    }
	void OnCollisionEnter(Collision collisionInfo)
    {
        if (!Basketball.ball)
            return;
        
        Basketball.ball.Collide(collisionInfo);
        switch (collisionInfo.gameObject.name)
        {
            case "Ground":
                if (!Basketball.ball.IsLocked())
                {
                    GlobalSingleton<AudioManager>.Instance.BasketBallBounce();
				}
                break;

            case "basketballBackboard_1":
                Basketball.ball.Rebound();
                break;

            case "basketballHoop_1":
                Basketball.ball.Rebound();
                break;
        }
    }
	void OnTriggerStay(Collider col)
    {
    }
	void OnTriggerExit(Collider col)
    {
    }
}
