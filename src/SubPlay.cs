/*
 * Serializable step of a play that defaults to a MOVE_PLAYER action for the CENTER, with random
 * set to 1.
 */
using UnityEngine;
using System;

[Serializable]
public class SubPlay
{
	public PLAY play;
	public Vector3 moveToPoint;
	public PLAYER player;
	public float random;
	public GameObject go;
	public TEAM_STATE teamState;
	
	public SubPlay ()
	{
		this.moveToPoint = new Vector3 ();
		this.go = null;
		this.random = 1f;
		this.player = PLAYER.CENTER;
		this.play = PLAY.MOVE_PLAYER;
	}
}
