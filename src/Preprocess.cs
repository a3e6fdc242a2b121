/*
 * Plays each player and ball animation pair in animset frame by frame and records the ball's
 * position relative to the player's Hips bone at each step. Both Animators run at speed 0, and
 * Update drives them by passing an explicit normalized time to Play. LateUpdate reads positions
 * after animation, stores one sample per frame in a BallAnimObject and advances the time. NextAnim
 * moves to the next pair after a two-second wait and stops once every set is used. The static
 * watch flag switches to looping testAnim for viewing, without recording.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

[Serializable]
public class AnimSet
{
	public GameObject playerAnim;
	public GameObject ballAnim;
}

public class Preprocess : MonoBehaviour 
{	
	GameObject animationBall;
	GameObject animBall;
	GameObject kid;
	float startTimer;
	Animator ballAnimator;
	Animator kidAnimator;
	/// <summary>
	/// The last bone named "Hips" found across all child skinned renderers; LateUpdate reads it
	/// every frame, so it must exist.
	/// </summary>
	Transform kidNode;
	BallAnimObject currentBallAnim;
	float currentAnimLength;
	/// <summary>
	/// Normalized-time step per recorded frame, set so that one step is one 1/FPS second of the
	/// clip.
	/// </summary>
	float currentAnimTimeIncrement;
	float currentTime;
	int samples;
	bool stop;
	string currentPlayerAnimName;
	string currentBallAnimName;
	int currentAnimationSet;
	int sampleCount;
	public int testAnim;
	public AnimSet[] animset;
	const int FPS = 60;
	static bool watch = false;
	
	void Start () 
	{
		animationBall = GameObject.Find("Animation Ball");
		animBall = GameObject.Find("AnimBall");
		currentAnimationSet = 0;
		
		
		kid = GameObject.Find( "KidAnimator" );
		
		SkinnedMeshRenderer[] theRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		foreach( SkinnedMeshRenderer theRenderer in theRenderers )
		{
			foreach( Transform aBone in theRenderer.bones )
			{
				if( aBone.name == "Hips" )
				{
					kidNode = aBone;
					break;
				}
			}
		}
		
		kidAnimator = kid.GetComponent<Animator>();
		kidAnimator.speed = 0;
		ballAnimator = animationBall.GetComponent<Animator>();
		ballAnimator.speed = 0;
		NextAnim();
		Global.debug = true;
	}
	
	void NextAnim()
	{
		// Sampling stays paused until the start timer expires. After the last set, stop stays
		// true, so recording ends.
		stop = true;
		
		if( animset.Length == currentAnimationSet )
		{
			return;
		}
		
		startTimer = 2.0f;
		currentPlayerAnimName = animset[currentAnimationSet].playerAnim.name;
		currentBallAnimName = animset[currentAnimationSet].ballAnim.name;
		currentAnimationSet++;
		// Both clips are posed at normalized time 0 while waiting.
		kidAnimator.Play( currentPlayerAnimName, -1, 0 );
		ballAnimator.Play( currentBallAnimName, -1, 0 );
		
		sampleCount = 0;
	}
	
	void Update () 
	{
		// Once the countdown finishes, sampling starts from normalized time 0. currentTime == 0
		// then tells LateUpdate to set up a new recording.
		if( Global.CountDown( ref startTimer ) )
		{
			stop = false;
			currentTime = 0;
		}
		
		if( watch )
		{
			currentPlayerAnimName = animset[testAnim].playerAnim.name;
			currentBallAnimName = animset[testAnim].ballAnim.name;
		}
		
		if( !stop )
		{
			kid.gameObject.transform.position = Vector3.zero;
			animationBall.gameObject.transform.position = Vector3.zero;
			// With speed 0, this explicit normalized time is the only thing that advances the
			// pose.
			kidAnimator.Play( currentPlayerAnimName, -1, currentTime );
			ballAnimator.Play( currentBallAnimName, -1, currentTime );
		}
	}
	
	void LateUpdate()
	{ 
		Vector3 ballPosition = animBall.transform.position;
		
		Global.DrawMarker( ballPosition, Color.red, 0.5f );
		
		Global.DrawMarker( kidNode.position, Color.green, 0.5f );
		
		// Watch mode treats currentTime as seconds and wraps it after 4, without recording
		// anything.
		if( watch )
		{
			currentTime += Time.deltaTime;
			if( currentTime > 4.0f )
			{
				currentTime = 0;
			}
		}
		else if( ballAnimator && !stop )
		{
			AnimatorStateInfo kidState = kidAnimator.GetCurrentAnimatorStateInfo( 0 );
			
			if ( currentTime == 0 )
			{
				// For example, a 2-second clip gives inc 0.5 and a step of 0.5/60. The sample
				// count is then about 120, plus one so that normalized time 1 is included.
				currentAnimLength = kidState.length;
				float inc = 1.0f/currentAnimLength;
				currentAnimTimeIncrement = inc / FPS;
				samples = (int)(1.0f/currentAnimTimeIncrement);
				samples++;
				currentBallAnim = ScriptableObject.CreateInstance<BallAnimObject>();
				currentBallAnim.ballAnim = new BallAnim[samples];
				currentBallAnim.samples = samples;
				currentBallAnim.animLength = currentAnimLength;
				currentBallAnim.name = currentPlayerAnimName;
				
			}
			
			// sampleCount is reset by NextAnim and must stay below samples, which the equality
			// check below enforces.
			currentBallAnim.ballAnim[sampleCount] = new BallAnim();
			currentBallAnim.ballAnim[sampleCount].time = currentTime;
			currentBallAnim.ballAnim[sampleCount].offset = animBall.transform.position - kidNode.position;
			sampleCount++;		
			
			currentTime += currentAnimTimeIncrement;
			
			if( sampleCount == samples )
			{		
				Global.DB( currentPlayerAnimName );
				
				NextAnim();
			}
		}	
	}
}
