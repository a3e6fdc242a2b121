/*
 * Basketball power-up kinds, with NONE as the default zero value.
 */
using UnityEngine;

public enum BASK_POWERUPS
{
	NONE,
	SPEED_SHOES,
	FIRE_BALL,
	DUNK_720,
	BUTTER_BALL,
	ICE_SHOES,
	COVER_BASKET,
}
