/*
 * Trigger volume that tells the basketball game when the default ball leaves play, unless the ball
 * is locked, already out or in a set piece.
 */
using UnityEngine;

public class BasketballOutOfBounds : MonoBehaviour
{
	void OnTriggerEnter(Collider col)
	{
		if(Basketball.ball.IsLocked())
		{
			return;
		}
		
		if(col.name == "Ball_Default" && !Singleton<BasketballGame>.Instance.OutOfBounds && Singleton<BasketballGame>.Instance.SetPiece == SET_PIECE.NONE)
		{
		Singleton<BasketballGame>.Instance.TriggerOutOfBounds(ref col);
	}
	}

	void OnTriggerStay(Collider col)
	{
	}

	void OnTriggerExit(Collider col)
	{
	}
}
