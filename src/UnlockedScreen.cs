/*
 * Plays the card unlock reveal: a 3D card zooms in while spinning, lands with a flash and sounds,
 * then rocks back and forth until the player presses OK. Callers set the static cardTexture,
 * cardPoints, postCardMessage and screenEnteredFrom before enabling the screen; OnEnable uses the
 * first two and OkClicked the last two. Update drives a stage machine (0 zoom, then 1 and 2 as
 * alternating swings), fades the flash and, once the zoom is over, streams a particle object
 * toward the score display until that display reports it is updated.
 */
using UnityEngine;

public class UnlockedScreen : BaseScreen {
    /// <summary>
    /// Card depth at the start and end of the zoom, in the card's local z.
    /// </summary>
    private const float startZ = 5000.0f;
    private const float endZ = 1200.0f;

    /// <summary>
    /// The zoom turns the card from -990 to -10 degrees, 980 degrees in all, so it ends almost
    /// facing the camera; the swing then rocks between -10 and 10.
    /// </summary>
    private const float startRotY = -990.0f;
    private const float endRotY = -10.0f;

    private const float rotX = 14.0f;

    /// <summary>
    /// Seconds for the zoom, for each half of the swing, and for the flash fade.
    /// </summary>
    private const float zoomTime = 1.0f;
    private const float swingTime = 15.0f;
    private const float flashTime = 3.0f;

    public GameObject d3;

    private GameObject card = null;
    private float time = 0.0f;

    /// <summary>
    /// 0 while zooming, then 1 while swinging toward 10 degrees and 2 while swinging back.
    /// </summary>
    private int stage = 0;

    private GameObject actionPointStart = null;
    private GameObject actionPointEnd = null;
    private Vector3 actionPoint;
    private GameObject actionPointGameObject;
    private CoinsAndPoints scoreDisplay = null;
    /// <summary>
    /// True while the particle stream toward the score display is running.
    /// </summary>
    private bool update = false;

    private UISprite flash;
    private float flashCount = 0.0f;

    public GameObject flashGameObject;
    
    /// <summary>
    /// cardTexture names both the pack to load from and the front image, "Unlock_Card_" plus its
    /// value.
    /// </summary>
    internal static string cardTexture = null;
    internal static string postCardMessage = null;
    internal static string cardPoints = null;
    internal static string screenEnteredFrom = null;
    internal static string trophyId;
    
    /// <summary>
    /// Stopping the spin loop here covers leaving the screen before the zoom has ended.
    /// </summary>
    protected void OnDisable() {
        if (d3 != null)
            d3.SetActive(false);

        if (flashGameObject != null)
            flashGameObject.SetActive(false);

        Quadarel.AudioManager.Instance.UnlockCardStopSpinLoop();

        trophyId = null;
    }

    protected override void OnEnable() {
        base.OnEnable();

        card = d3.FindChild("Card");

        GameObject cardFront = card.FindChild("Card Front");
        MeshRenderer frontRenderer = cardFront.GetComponent<MeshRenderer>();
        MeshRenderer backRenderer = card.FindChild("Card Back").GetComponent<MeshRenderer>();

        actionPointGameObject = gameObject.FindChild("ActionPoint");
        actionPointGameObject.SetActive(false);
        ParticleSystem ps = cardFront.FindChild ("Red Stars").GetComponent<ParticleSystem>();
        ps.Clear();
        ps = cardFront.FindChild ("Green Stars").GetComponent<ParticleSystem>();
        ps.Clear();
        ps = cardFront.FindChild ("Blue Stars").GetComponent<ParticleSystem>();
        ps.Clear();
        ps = cardFront.FindChild ("Yellow Stars").GetComponent<ParticleSystem>();
        ps.Clear();
        ps = cardFront.FindChild ("Purple Stars").GetComponent<ParticleSystem>();
        ps.Clear();

        // If no pack has that name, both pack and bundle fall back to ActionTrack, keeping the
        // same file name.
        DlcPack pack = Dlc.GetPack(cardTexture);
        AssetBundle bundle = AssetLoader.GetAssetBundle(cardTexture);
        if (pack == null)
        {
            pack = Dlc.GetPack("ActionTrack");
            bundle = AssetLoader.GetAssetBundle("ActionTrack");
        }
        Texture texture = AssetLoader.Load<Texture>(bundle, pack.Path + "/Unlock_Card_" + cardTexture + ".png");
        frontRenderer.material.SetTexture("_MainTex", texture);

        pack = Dlc.GetPack("ActionTrack");
        bundle = AssetLoader.GetAssetBundle("ActionTrack");
        texture = AssetLoader.Load<Texture>(bundle, pack.Path + "/Unlock_Card_Back.png");
        backRenderer.material.SetTexture("_MainTex", texture);

        TextMesh textPoints = d3.FindChild("Card/Card Front/Card Points").GetComponent<TextMesh>();
        textPoints.text = cardPoints;
        // Cleared after use so a later unlock does not show old points.
        cardPoints = string.Empty;

        time = 0.0f;
        stage = 0;

        float rotY = startRotY;
        // The starting pose equals the first frame of the zoom, so the card does not jump.
        card.transform.rotation = Quaternion.Euler(rotX,rotY,0.0f);
        card.transform.localPosition = new Vector3(0.0f,0.0f,startZ);

        actionPointStart = d3.FindChild("ActionPointStart");
        actionPointEnd = gameObject.FindChild("/UI Root/Common Menu Items/Container/ActionPointEnd");
        scoreDisplay = gameObject.FindChild("/UI Root/Common Menu Items/Container").GetComponent<CoinsAndPoints>();

        update = false;
      
        Quadarel.AudioManager.Instance.UnlockCardSpinLoop();

        d3.SetActive(true);
    }

    protected override void Update() {
    	base.Update();

        if (flashCount != 0.0f) {
            // The flash alpha follows the remaining time, e.g. 1.5 of 3 seconds left gives half
            // opacity.
            bool complete = Global.CountDown(ref flashCount);
            if (complete)
                flashGameObject.SetActive(false);
            flash.color = new Color(1.0f,1.0f,1.0f,flashCount/flashTime);
        }

        // Once the score display is updated the stream is hidden; it starts again if the display
        // later reports not updated.
        if (scoreDisplay.IsUpdated()) {
            update = false;
            actionPointGameObject.SetActive(update);
        } else {
            // Each frame covers a share of the remaining gap equal to 2 × delta time, about 3.3%
            // at 60 fps, so it slows near the end; within 0.1 units it loops back to the start.
            actionPoint += (actionPointEnd.transform.position - actionPoint) * 2 * GameTime.DeltaTime;
            actionPointGameObject.transform.position = actionPoint;
            if ((actionPointEnd.transform.position - actionPoint).magnitude < 0.1f) {
                actionPoint = actionPointStart.transform.position;
            }
            
            // Starts only after the zoom and only once per run, since update stays true until the
            // display reports updated.
            if (!update && stage != 0) {
                update = true;
                
                actionPoint = actionPointStart.transform.position;
                actionPointGameObject.SetActive(update);

                ParticleSystem particleSystem = actionPointGameObject.GetComponent<ParticleSystem>();
                particleSystem.Play();
            }
        }
        
        if (!initialized) {
            initialized = true;
            HideBackButton();
            HideNextButton();
        }
        
        
        if (card != null)
        {
            switch(stage)
            {
            case 0:
                time += GameTime.DeltaTime;
                
                if (time <= zoomTime){
                    // Halfway through, t 0.5 gives z 3100 and rotY -500.
                    float t = time / zoomTime;
                    float z = Mathf.Lerp(startZ,endZ,t);
                    Vector3 pos = new Vector3(0.0f,0.0f,z);
                
                    float rotY = Mathf.Lerp(startRotY,endRotY,t);
                    card.transform.rotation = Quaternion.Euler(rotX,rotY,0.0f);
                
                    card.transform.localPosition = pos;
                }else{
                    // Zoom over: start the flash, swap the spin loop for the landing sounds, and
                    // carry the leftover time into the first swing so no time is lost.
                    flashCount = flashTime;
                    flash = flashGameObject.GetComponent<UISprite>();
                    flashGameObject.SetActive(true);

                    actionPoint = actionPointStart.transform.position;

                    Quadarel.AudioManager.Instance.UnlockCardStopSpinLoop();
                    Quadarel.AudioManager.Instance.UnlockCardThump();
                    Quadarel.AudioManager.Instance.UnlockCardReward();

                    time -= zoomTime;
                    float t = time / swingTime;
                    float rotY = Mathf.SmoothStep(endRotY,10.0f,t);
                    card.transform.rotation = Quaternion.Euler(rotX,rotY,0.0f);
                    
                    stage++;
                }
                break;
            case 1:
                time += GameTime.DeltaTime;
                
                if (time <= swingTime){
                    float t = time / swingTime;
                    float rotY = Mathf.SmoothStep(endRotY,10.0f,t);
                    card.transform.rotation = Quaternion.Euler(rotX,rotY,0.0f);
                }else{
                    // Time past the 15 seconds becomes the start of the return swing.
                    time -= swingTime;
                    float t = time / swingTime;
                    float rotY = Mathf.SmoothStep(10.0f,endRotY,t);
                    card.transform.rotation = Quaternion.Euler(rotX,rotY,0.0f);
                    stage++;
                }                
                break;
            case 2:
                time += GameTime.DeltaTime;
                
                if (time <= swingTime){
                    float t = time / swingTime;
                    float rotY = Mathf.SmoothStep(10.0f,endRotY,t);
                    card.transform.rotation = Quaternion.Euler(rotX,rotY,0.0f);
                }else{
                    time -= swingTime;
                    float t = time / swingTime;
                    float rotY = Mathf.SmoothStep(endRotY,10.0f,t);
                    card.transform.rotation = Quaternion.Euler(rotX,rotY,0.0f);
                    // Back to stage 1, so the swing repeats for as long as the screen is open.
                    stage = 1;
                }
                break;
            }
        }
    }

    public void OkClicked()
    {
        // Coming back to the store opens the Pros category and clears the origin; any other origin
        // goes to the main menu.
        if (screenEnteredFrom == "Store Category") {
            Store.Category = "Pros";
            ShowUI("Store Category");
            screenEnteredFrom = null;
        }
        else {
            ShowUI("Main Menu");
        }

        // The message is shown once, after the screen switch, and then cleared.
        if (!string.IsNullOrEmpty(postCardMessage)) {
            Notification.Show(postCardMessage, true);
            Quadarel.AudioManager.Instance.UIIncreaseStats();
            postCardMessage = null;
        }
    }
}
