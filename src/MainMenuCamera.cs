/*
 * Glides the menu camera between two marker objects found by name. Callers set MoveToSecondCamera
 * or ReturnToFirstCamera and then call CalculateCurrentCamera to restamp the start time and both
 * distances. Update then interpolates toward the flagged marker every frame.
 */
using UnityEngine;

public class MainMenuCamera : MonoBehaviour {
	
	private bool moveTo2ndCam;
	private bool returnToFirstCam;
	private GameObject menuCamera;
	private GameObject firstCameraTransform;
	private GameObject secondCameraTransform;
	private Transform currentCameraTransform;
	private float cameraLerpSpeed = 10f;
	private float cameraJourneyLength;
	private float returnJourneyLength;
	private float cameraStartTime;

	public bool MoveToSecondCamera{
		get {return moveTo2ndCam;}
		set {moveTo2ndCam = value;}
	}
	
	public bool ReturnToFirstCamera{
		get {return returnToFirstCam;}
		set {returnToFirstCam = value;}
	}
	// Use this for initialization
	void Start () {
		moveTo2ndCam = false;
		returnToFirstCam = false;
		menuCamera = GameObject.Find("MenuSceneCamera");
		firstCameraTransform = GameObject.Find("FirstCameraTrans");
		secondCameraTransform = GameObject.Find("SecondCameraTrans");
		CalculateCurrentCamera();
	}
	
	// Update is called once per frame
	void Update () {
		if(moveTo2ndCam){
			// Elapsed time times speed, divided by distance, gives the fraction. At speed 10 over
			// a 20-unit journey it is 0.5 after one second and 1 after two, from which point Lerp
			// clamps and holds the camera on the marker.
			float distCovered = (GameTime.CurrentTime - cameraStartTime) * cameraLerpSpeed;
			float fracJourney = distCovered / cameraJourneyLength;
			// currentCameraTransform is the camera's own transform, so each frame starts from
			// where the camera now is, and the motion slows as it nears the marker.
			menuCamera.transform.position = Vector3.Lerp(currentCameraTransform.position, secondCameraTransform.transform.position, fracJourney);
			menuCamera.transform.rotation = Quaternion.Lerp(currentCameraTransform.rotation, secondCameraTransform.transform.rotation, fracJourney);
		}
		if(returnToFirstCam){
			float distCovered = (GameTime.CurrentTime - cameraStartTime) * cameraLerpSpeed;
			float fracJourney = distCovered / returnJourneyLength;
			menuCamera.transform.position = Vector3.Lerp(currentCameraTransform.position, firstCameraTransform.transform.position, fracJourney);
			menuCamera.transform.rotation = Quaternion.Lerp(currentCameraTransform.rotation, firstCameraTransform.transform.rotation, fracJourney);
		}
	}
	
	public void CalculateCurrentCamera(){
		cameraStartTime = GameTime.CurrentTime;
		currentCameraTransform = menuCamera.transform;
		cameraJourneyLength = Vector3.Distance(currentCameraTransform.position, secondCameraTransform.transform.position);
		returnJourneyLength = Vector3.Distance(currentCameraTransform.position, firstCameraTransform.transform.position);
	}
}
