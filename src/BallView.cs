/*
 * Authoring tool for pairing ball offsets with a kid animation. Both animators are frozen at speed
 * 0, and Update poses the kid at the normalized time set by the currentTime slider. LateUpdate
 * turns that pose into a sample index. When the slider has moved, the debug ball is placed at the
 * hips bone plus that sample's offset. When the slider is still, moving the debug ball writes its
 * new offset into the sample and starts a five-second timer that logs Saved.
 */
using UnityEngine;

public class BallView : MonoBehaviour 
{
	public 	GameObject				playerAnim;
	public	GameObject				debugBall;
	public	GameObject				player;
	private GameObject				animationBall;
	private GameObject				kid;			
	private float					startTimer;
	private	Animator				ballAnimator;
	private Animator				kidAnimator;
	private Transform				kidNode;
	public	BallAnimObject			ballAnim;
	
	private float					currentAnimLength;	
	private float					currentAnimTimeIncrement;
	private float					saveTimer;
	private float					lastTime;
	
	[Range(0f, 1f)]
	public float					currentTime;	
	
	void Start () 
	{
		animationBall = GameObject.Find("Animation Ball");
		kid = GameObject.Find("KidAnimator");

		SkinnedMeshRenderer[] meshes = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer sk in meshes)
		{
			foreach(Transform b in sk.bones)
			{
				// The break leaves only the inner loop, so a later mesh that also has a Hips bone
				// overrides an earlier match.
				if (b.name == "Hips")
				{
					kidNode = b;
					break;
				}
			}
		}
		kidAnimator = kid.GetComponent<Animator>();
		kidAnimator.speed = 0;
		ballAnimator = animationBall.GetComponent<Animator>();	
		ballAnimator.speed = 0;
		animationBall.gameObject.transform.position = Vector3.zero;
		lastTime = -1;
		currentTime = 0;
		saveTimer = 0;
		Global.debug = true;
	}
	
	void Update()
    {
		kid.gameObject.transform.position = Vector3.zero;
		kidAnimator.Play(playerAnim.name, -1, currentTime);
	
	}
	
	void LateUpdate()
	{
		if (kidAnimator == null || ballAnim == null)
            return;
		
		Global.DrawMarker(kidNode.position, Color.green, 0.5f);
		
		BallAnimObject bA = ballAnim;
		AnimatorStateInfo state = kidAnimator.GetCurrentAnimatorStateInfo(0);
		// Keeps only the fraction within the current loop; a time of 0.5 with 30 samples gives
		// sample 15.
		float  normalizedCurrentTime = state.normalizedTime % 1;
		int sample = (int)(normalizedCurrentTime * bA.samples);	
		if (currentTime != lastTime)
		{	
			lastTime = currentTime;		
			if (sample < bA.samples)
			{
				Vector3 offset = bA.ballAnim[sample].offset;
				offset = kidNode.position + offset;
				debugBall.transform.position = offset;
				Global.DrawMarker(offset, Color.red, 0.5f);
				Global.DrawMarker(debugBall.transform.position, Color.green, 0.5f);
			}
		}
		else
		{
			Global.DrawMarker(debugBall.transform.position, Color.green, 0.5f);
			if (sample < bA.samples)
			{
				Vector3 offset = debugBall.transform.position - kidNode.position;
				if (bA.ballAnim[sample].offset != offset)
				{
					bA.ballAnim[sample].offset = offset;
					saveTimer = 5;
				}
			}
		}
		
		if (Global.CountDown(ref saveTimer))
		{
			Global.DB("Saved");
		}
	}
}
