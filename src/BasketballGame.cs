using UnityEngine;
using System.Collections.Generic;

// TEMPORARY declarations only, so that src builds while this class is written.
public class BasketballGame : Singleton<BasketballGame>
{
	public enum WINNING_TEAM { WINNING_NONE, WINNING_HOME, WINNING_AWAY, WINNING_DRAW }

	public Announcements announcements { get; set; }
	public BasketballAudioSupport audioSupport { get; set; }
	public GameObject dunkTrail { get; set; }
	public string[] QuarterText { get; set; }
	public BasketballTeam AITeam { get; set; }
	public BasketballAudioSupport Audio { get; set; }
	public bool CanCallForBall { get; set; }
	public float CourtLength { get; set; }
	public float DebugDistance { get; set; }
	public BasketballTeam HumanTeam { get; set; }
	public Basketball.DIRECTION InboundSide { get; set; }
	public bool IsSetPieceActive { get; set; }
	public BasketballTeam LastThrowTeam { get; set; }
	public float NextPoints { get; set; }
	public bool OutOfBounds { get; set; }
	public Vector3 OutOfBoundsPosition { get; set; }
	public bool PlayerWithBallClicked { get; set; }
	public int Quarter { get; set; }
	public bool RestartAfterBackcourt { get; set; }
	public SET_PIECE SetPiece { get; set; }
	public float ShootHeld { get; set; }
	public bool ShotTaken { get; set; }
	public float SupportOffsetX { get; set; }
	public float SupportOffsetZ { get; set; }
	public bool TakingADunk { get; set; }
	public float TimeMultiplier { get; set; }
	public BasketballGame.WINNING_TEAM WinningTeam { get; set; }
	public bool ActivateDunk720() { return default(bool); }
	public void BallBouncedOrCaught() { }
	public void CalcScorePoints(Vector3 hoop, Vector3 shotPosition) { }
	public bool CanCatch() { return default(bool); }
	public void CheckForScore(Vector3 ballPosition) { }
	public float ClosestDistanceToLine(Vector3 a, Vector3 point, Vector3 b) { return default(float); }
	public void CollideAndMove(ref BasketballPlayer player, ref Vector3 moveVec) { }
	public void DisableTrail() { }
	public float DistanceToBallXZ(Vector3 position) { return default(float); }
	public void DropInCaughtBy(BasketballTeam team) { }
	public bool Dunking() { return default(bool); }
	public BASK_POWERUPS GetCurrentPowerUp() { return default(BASK_POWERUPS); }
	public BasketballPowerUp GetCurrentPowerUpClass() { return default(BasketballPowerUp); }
	public string GetDebug() { return default(string); }
	public BasketballPlayer GetPlayer(int team, int index) { return default(BasketballPlayer); }
	public Vector3 GetPosition(Global.POSITION position) { return default(Vector3); }
	public int GetTeamIndex(BasketballTeam team) { return default(int); }
	public BasketballTeam GetTouchTeam() { return default(BasketballTeam); }
	public void HasBall(BasketballTeam team) { }
	public bool HumanHasBall() { return default(bool); }
	public object InLineOfSight(BasketballPlayer from, BasketballPlayer to) { return default(object); }
	public void KillTouches() { }
	public BasketballTeam OtherTeam(BasketballTeam team) { return default(BasketballTeam); }
	public void OutOfBoundsReset() { }
	public void ResetCallForBall() { }
	public void ResetInbound() { }
	public void ResetShotClock() { }
	public void RestartAfterBackcourtViolation() { }
	public void SelectPowerUp(BASK_POWERUPS powerUp, float time) { }
	public void SetNextTouchTeam(BasketballTeam team) { }
	public void SetPlayerWithBall(BasketballPlayer player) { }
	public void SetScoringBall(bool scoring) { }
	public void SetTimeMultiplier(float multiplier, float time) { }
	public void Shoot() { }
	public void StartDropIn() { }
	public void StartQuarter() { }
	public void StartSetPiece(SET_PIECE setPiece) { }
	public void StopCatch(float time) { }
	public void SwitchToGameCamera() { }
	public void TriggerOutOfBounds(ref Collider col) { }
}
