using UnityEngine;
using System.Collections.Generic;

// TEMPORARY declarations only, so that src builds while this class is written.
public class BaseballGame : Singleton<BaseballGame>
{
	public enum WINNING_TEAM { WINNING_NONE, WINNING_HOME, WINNING_AWAY }
	public class AnimListEntry { public string name; public float time; public bool catchAnim; }

	public BaseballGame.AnimListEntry[] animList { get; set; }
	public Announcements announcements { get; set; }
	public float arcadePowerAngle { get; set; }
	public float arcadePowerMultiplier { get; set; }
	public List<ArcadeProps> ArcadePropsList { get; set; }
	public BaseballAudioSupport audioSupport { get; set; }
	public float buntAngle { get; set; }
	public float buntMultiplier { get; set; }
	public bool errorThisPlay { get; set; }
	public GameObject homeRunParticles { get; set; }
	public float lineDriveAngle { get; set; }
	public float lineDriveMultiplier { get; set; }
	public float powerAngle { get; set; }
	public float powerMultiplier { get; set; }
	public GameObject TutorialObject { get; set; }
	public GameObject winGameParticles { get; set; }
	public BaseballTeam AITeam { get; set; }
	public bool AllowBattingCountAudio { get; set; }
	public bool AutomaticDoubleMode { get; set; }
	public Global.POSITION ClickedBase { get; set; }
	public BaseballTeam DefensiveTeam { get; set; }
	public bool DidStrikeVO { get; set; }
	public bool EveryoneIsAGenius { get; set; }
	public float FumbleCount { get; set; }
	public int GetBalls { get; set; }
	public int GetOuts { get; set; }
	public int GetStrikes { get; set; }
	public Baseball.HIT HitType { get; set; }
	public bool HomeRunMode { get; set; }
	public Vector3 HumanClosestPoint { get; set; }
	public bool HumanClosestValid { get; set; }
	public bool HumanFielding { get; set; }
	public bool HumanFieldingLock { get; set; }
	public float HumanFieldingTimer { get; set; }
	public BaseballTeam HumanTeam { get; set; }
	public bool Initialised { get; set; }
	public int Inning { get; set; }
	public int InningHalf { get; set; }
	public bool NewBatterToPlate { get; set; }
	public bool NoCatchPersist { get; set; }
	public BaseballTeam OffensiveTeam { get; set; }
	public bool PickOff { get; set; }
	public bool ReadyToBat { get; set; }
	public bool RunOff { get; set; }
	public bool SoftAudioSurface { get; set; }
	public bool SwingAtBall { get; set; }
	public float TimeMultiplier { get; set; }
	public bool ValidSwipe { get; set; }
	public BaseballGame.WINNING_TEAM WinningTeam { get; set; }
	public void AddScore(int points) { }
	public void BallEnterStrikeZone() { }
	public void BallZoneEnable(bool enable) { }
	public void BatAnimTriggerEnter() { }
	public void BatterIdleFinished() { }
	public void BatterStartRun() { }
	public bool Cast(Ray ray, int layerMask) { return default(bool); }
	public void CheckForPickOff() { }
	public int CheckWinRun() { return default(int); }
	public void ClearCatchFlags() { }
	public void ClearPickle() { }
	public void ClearTaggingPlayer(BaseballPlayer player) { }
	public float ClosestPointOnLine(Vector3 a, Vector3 b, Vector3 point) { return default(float); }
	public void FirstBaseClicked() { }
	public void FoulTrigger() { }
	public void FourthBaseClicked() { }
	public ANIM GetBatAnim() { return default(ANIM); }
	public Vector3 GetBatPosition() { return default(Vector3); }
	public Quaternion GetBatRotation() { return default(Quaternion); }
	public BaseballPlayer GetBatterRunner() { return default(BaseballPlayer); }
	public bool GetBatVisible() { return default(bool); }
	public Vector3 GetCameraPosition() { return default(Vector3); }
	public string GetDebug() { return default(string); }
	public float GetDistanceBetweenTwo(Vector3 a, Vector3 b) { return default(float); }
	public Vector3 GetHitPoint() { return default(Vector3); }
	public Vector3 GetPosition(Global.POSITION position) { return default(Vector3); }
	public float GetThrowToFirst() { return default(float); }
	public float GetThrowToFourth() { return default(float); }
	public float GetThrowToPitcher() { return default(float); }
	public float GetThrowToSecond() { return default(float); }
	public float GetThrowToThird() { return default(float); }
	public void HitIndicatorEnable(bool enable) { }
	public void HitIndicatorPosition(Vector3 position, float scale) { }
	public void HomeRunTrigger() { }
	public void InBallZone() { }
	public void IncreaseOuts() { }
	public bool IsAIBatting() { return default(bool); }
	public bool IsFoul() { return default(bool); }
	public bool IsHumanBatting() { return default(bool); }
	public bool IsHumanPitching() { return default(bool); }
	public BaseballTeam OtherTeam(BaseballTeam team) { return default(BaseballTeam); }
	public void OutOfBoundsTrigger() { }
	public void PitchersMoundClicked() { }
	public void PitchLocatorEnable(bool enable) { }
	public void PitchThrown() { }
	public Vector3 RandomOutFieldPosition() { return default(Vector3); }
	public void ResetFoul() { }
	public void SaveState() { }
	public Vector3 ScreenToWorldPoint(Vector3 screen) { return default(Vector3); }
	public void SecondBaseClicked() { }
	public void SelectBall(GameObject ball) { }
	public void SelectBat(GameObject bat) { }
	public void SelectCurve() { }
	public void SelectFastBall() { }
	public void SelectSlider() { }
	public void SetBatTransform(Transform leftHand) { }
	public void SetBatTransform(Transform leftHand, Transform rightHand) { }
	public void SetBunt() { }
	public void SetCurrentBatVisible(bool visible) { }
	public void SetDelta(Vector3 delta) { }
	public void SetDisplayHud(bool show) { }
	public void SetDisplayOptions(bool show) { }
	public void SetHitPower(float power) { }
	public void SetHudStealColor() { }
	public void SetLineDrive() { }
	public void SetPowerBall() { }
	public void SetStrike(bool strike) { }
	public void SetThrowFirst(float t) { }
	public void SetThrowFourth(float t) { }
	public void SetThrowPitcher(float t) { }
	public void SetThrowSecond(float t) { }
	public void SetThrowThird(float t) { }
	public void SetTimeMultiplier(float multiplier, float time) { }
	public void ShowEndOfInningsScreen() { }
	public void StartArcadePitch(float delay) { }
	public void StartSwipeTimer() { }
	public void StrikeZoneEnable(bool enable) { }
	public void SwipeTrailEnable(bool enable) { }
	public void SwipeTrailPosition(Vector3 position) { }
	public void SwitchToFeatureCamera() { }
	public void SwitchToMainCamera() { }
	public void SwitchToPlayCamera(bool b = true) { }
	public void SwitchToSkyCamera() { }
	public bool TagUp() { return default(bool); }
	public void TagUpPlayers() { }
	public void ThirdBaseClicked() { }
	public TouchItem TouchGet() { return default(TouchItem); }
	public float TouchGetSpeed() { return default(float); }
	public Vector3 TouchToScreen(Vector3 touch) { return default(Vector3); }
	public bool Urgent() { return default(bool); }
}
