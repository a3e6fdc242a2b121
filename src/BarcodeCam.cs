using UnityEngine;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

using System.Threading;
using System.Collections;
using System.Collections.Generic;

public class BarcodeCam : BaseScreen
{
    private WebCamTexture camTexture;
    private Thread qrThread;
    private Color32[] colorData;
    private object colorLock = new object();
    private volatile Color32[] c;

    private int W;
    private int H;

    private bool isQuit = false;
    private volatile string LastResult = string.Empty;

    private UILabel foundLabel;
    private string stashedGuid = string.Empty;
    private string previousResult = string.Empty;
    private GameObject flash;
    private int flashCounter;
    private GameObject texture;
    private bool suspend;


    
    protected override void OnEnable()
    {
        base.OnEnable();

        stashedGuid = string.Empty;
        LastResult = string.Empty;
        previousResult = string.Empty;
        foundLabel = this.gameObject.FindChild("Found").GetComponent<UILabel>();
        foundLabel.text = Loc.Get("Scan unique code or product code");
        flash = this.gameObject.FindChild("Flash");
        flashCounter = 0;
        c = null;

        isQuit = false;
        suspend = false;

        try
        {
            Debug.Log ("Creating WebCamTexture");
            WebCamDevice[] devices = WebCamTexture.devices;
            W = 640;
            H = 480;
            camTexture = new WebCamTexture(devices[0].name, W, H);

            if(camTexture != null)
			{
                FPHelper.Metric("BYS" + Global.GameType + "_PowerUpScan_Initiate");
				Debug.Log("Created WebCamTexture");
			
				camTexture.Play();
				
				Debug.Log (string.Format("WebCamTexture requested {0}x{1}, actual {2}x{3}, screen {4}x{5}", W, H, camTexture.width, camTexture.height, Screen.width, Screen.height));
				
				colorData = new Color32[W * H];
				
				// Set camera as texture.
				texture = this.gameObject.FindChild("Texture");
				texture.GetComponent<UITexture>().mainTexture = camTexture;

                Debug.Log ("Starting decoder thread");
				qrThread = new Thread(DecodeQR);
                qrThread.Start();
			}
			else
			{
				Debug.Log("Failed to create WebCamtexture");
			}
			
        }
        catch
        {
			#if UNITY_EDITOR
            Debug.Log ("Never mind");
			#endif
        }
    }

    void OnDisable()
    {
        if (camTexture != null)
        {
            camTexture.Stop();
            camTexture = null;
        }

        if (foundLabel != null)
        {
            foundLabel.text = string.Empty;
        }

        isQuit = true;
        qrThread = null;

        c = null;

        stashedGuid = string.Empty;
        LastResult = string.Empty;
        previousResult = string.Empty;
    }

    void OnDestroy()
    {
        if(qrThread != null)
		    qrThread.Abort();
		qrThread = null;
	}

    protected override void Update()
    {
        base.Update();

        if (!initialized)
        {
            initialized = true;
            HideNextButton();
            ShowBackButton(new EventDelegate(this.OnBackClicked));
        }

        if (flash != null && flashCounter > 0)
        {
            if (--flashCounter == 0)
            {
                flash.SetActive(false);
            }
        }

		// Copy latest WebCamTexture into a buffer we can send to the decode thread.
        if(!suspend && camTexture != null && camTexture.didUpdateThisFrame && c == null)
        {
            lock (colorLock)
            {
				// NOTE: with any multi-threaded buffer like this, I recommended you consider instead using a "double-buffer" or "flip-flop" scheme to avoid
				// a potentially significant cost that could result from execution bouncing between cores.  You'll need two buffers whose purpose can be flipped each iteration
				// ex. iteration 1 you copy into buffer A and access from buffer B, 2: buffer B / A, 3: buffer A / B, ...
                if (W != camTexture.width || H != camTexture.height)
                {
                    W = camTexture.width;
                    H = camTexture.height;
                    colorData = new Color32[W * H];
                }
                c = camTexture.GetPixels32(colorData);

                if (c.Length != W * H)
                {
                    Debug.Log(string.Format("Color data received from WebCamTexture ({0} elements) does not match what we expected ({1} elements).", c.Length, W * H));
                    Debug.Break();
                    c = null;
                }
            }
        }


        if (texture != null)
        {
            texture.transform.rotation = Quaternion.Euler(0, 0, Screen.orientation == ScreenOrientation.LandscapeLeft ? 180 : 0);
        }

        
        string result = LastResult;
        if (result != previousResult)
        {
            Debug.Log("Scanned " + result);
            if (flash != null)
            {
                flash.SetActive(true);
                flashCounter = 4;
                Quadarel.AudioManager.Instance.UnlockCardFlash();
            }
            previousResult = result;

            CodeItem product;
            if (QRCodes.TryGetValue(result, out product))
            {
                Debug.Log("Found item '" + product.id + "' for code " + result);
                StartCoroutine(RegisterItem(product));
            }
            else
            {
                // We're making a very brittle assumption here that a failed code lookup is actually a scanned
                // Guid code, but there will likely be no surprises given the source of the barcodes.
                // Furthermore, the server will reject it if it's not a valid Guid.
                stashedGuid = result;
                Debug.Log("Scanned what we assume to be a one-shot GUID: " + stashedGuid);
                foundLabel.text = Loc.Get("Scan product code");
                Notification.Show(Loc.Get("GUID Scanned"), true);
            }
            
        }
    }

	private IEnumerator RegisterItem(CodeItem item)
	{
		suspend = true;
		CodeItem product = item.groupItem != null ? item.groupItem : item;
		string code = product.id;
		
		if (product.pro != null)
		{
			code = code + product.level;
		}
		
		if(!FPHelper.IsOwned(code))
		{
			if(!string.IsNullOrEmpty(Profile.instance.receipt))
			{
				Debug.Log("Had a receipt in Profile: " + Profile.instance.receipt);
				FPHelper.Redeemed = true;
				FPHelper.Receipt = Profile.instance.receipt;
				Profile.instance.receipt = string.Empty;
				Profile.Save();
			}
			else
			{
                if(string.IsNullOrEmpty(stashedGuid))
                {
                    Notification.ShowError(Loc.Get("No GUID Scanned"));
                    Debug.Log("There was no stashed Guid");
					suspend = false;
                    yield break;
                }
                else
                {
                    yield return StartCoroutine(FPHelper.Redeem(stashedGuid));
                }
			}
		
			if(FPHelper.Redeemed)
			{
				Debug.Log("FPHelper.Reedemed was true");
				Debug.Log("I think FPHelper.Receipt is: " + FPHelper.Receipt);
				// Short wait to avoid a race condition.
				yield return new WaitForSeconds(0.1f);
				yield return StartCoroutine(FPHelper.AddOwnedItem(code, FPHelper.Receipt));
				Debug.Log("After the yield of FPHelper.AddOwnedItem");
				if(!FPHelper.AddedItem)
				{
					{
						Debug.Log("FPHelper.AddedItem was false");
						Notification.ShowError(Loc.Get("Item Not Registered"));
						
						//Receipt is valid, let's keep it until we know we have a valid code.
						Profile.instance.receipt = FPHelper.Receipt;
						Profile.Save();
						suspend = false;
						yield break;
					}
				}
				
				if(product.code != item.code && product.consumables != null)
				{
					Debug.Log("product.code was: " + product.code + " and product.consumables was: " + product.consumables);
					Profile.instance.AwardConsumables(product.consumables);
				}
                FPHelper.Metric("BYS" + Global.GameType + "_PowerUpScan_Awarded", code);
			}
			else
			{
				Debug.Log ("GUID was not redeemed");
				Notification.ShowError(Loc.Get("GUID Not Redeemed"));
				suspend = false;
				yield break;
			}
		}
		else
		{
			if(product.code == item.code)
			{
				Debug.Log ("Product " + item.id + " has already been recorded as owned. Ignoring.");
				Notification.ShowError(Loc.Get("Item Already Registered"));
				suspend = false;
				yield break;
			}
		}

        stashedGuid = string.Empty;
        while (flash.activeSelf)
            yield return null;

		//item is the actual code that was scanned, not necessarily the ACTIVE VERSION of the item associated with that code.
        if (item.actionPoints > 0)
        {
            int amount = item.actionPoints;
            if (item.onceOnly)
            {
                if (item.id == "ugh")
                {
                    if (Profile.instance.HasUghLevelScanned(item.level))
                    {
                        Notification.ShowError(Loc.Get("Card Already Scanned"));
                        suspend = false;
                        yield break;
                    }
                    else
                    {
                        Profile.instance.SetUghScanned(item.level);
                    }
                }
            }
            else if (item.groupItem != null)
            {
                if (item.level < Profile.instance.lastIncrementalLevel)
                {
                    Profile.instance.incrementalBonus = true;
                }
                else if (item.level == Profile.instance.lastIncrementalLevel)
                {
                    Notification.ShowError(Loc.Get("Level Code Already Scanned"));
                    suspend = false;
                    yield break;
                }

                Profile.instance.lastIncrementalLevel = item.level;

                if (Profile.instance.incrementalBonus)
                {
                    amount += 200;
                }
            }

            UnlockedScreen.cardTexture = "ActionPoints";
            FPHelper.Metric("BYS" + Global.GameType + "_PowerUpScan_Awarded", item.id + "_ActionPointsLevel_" + item.level);

            Profile.instance.actionPoints += amount;
            Profile.Save();

            UnlockedScreen.cardPoints = amount.ToString();
        }
        else
        {
            UnlockedScreen.cardPoints = string.Empty;
            UnlockedScreen.cardTexture = item.id;
            UnlockedScreen.postCardMessage = item.postCardMessage;

            if (item.consumables != null)
            {
                Profile.instance.AwardConsumables(item.consumables);
                Profile.Save();
            }

            if (!string.IsNullOrEmpty(item.pro))
            {
                Debug.Log("Looking for " + item.pro);
                DlcItem dlc = Dlc.GetItemById(item.pro);
                if (dlc != null)
                {
                    Debug.Log("Found " + item.pro);
                    UIRoot root = this.gameObject.FindChild("/UI Root").GetComponent<UIRoot>();
                    string powerUp = item.id + item.level;

                    // We can get a package, but we already own the item.
                    // HACK: Create owned item if it doesn't exist, but never actually check the transaction if we have to make it.
                    if (!FPHelper.IsOwned(powerUp))
                    {
                        yield return root.StartCoroutine(FPHelper.AddOwnedItem(powerUp, null));
                        if (!FPHelper.AddedItem)
                        {
                            Debug.Log("Failed to add " + powerUp + " as an owned item");
                        }
                    }

                    // We got the password, but we may already have the pack.
                    bool alreadyAdded = false;
                    foreach (BundleItem bundle in Global.kids)
                    {
                        if (bundle.Name == item.pro)
                        {
                            Debug.Log("Already in kids list: " + item.pro);
                            alreadyAdded = true;
                            break;
                        }
                    }
                    if (!alreadyAdded)
                    {
                        Debug.Log("Adding to kids list: " + item.pro);
                        FPHelper.Metric("BYS" + Global.GameType + "_PowerUpScan_Awarded", item.pro);
                        yield return root.StartCoroutine(Dlc.DownloadPack(dlc.Pack));
                    }

                    int pro;
                    if (Profile.instance.pros.TryGetValue(item.pro, out pro))
                    {
                        if (pro < item.level)
                        {
                            Profile.instance.pros[item.pro] = item.level;
                        }
                    }
                    else
                    {
                        Profile.instance.pros[item.pro] = item.level;
                    }
                    Profile.Save();
                }
            }
        }
		
		// If the screen has one shot sounds, this won't work.  Wait until it's nice and clean.
        ShowUI("Unlocked Item");
		suspend = false;
    }

	
	private void DecodeQR()
	{
		var barcodeReader = new QRCodeReader();
		
		while (true)
		{
			if (isQuit || qrThread != Thread.CurrentThread) break;

			try
			{
				// decode the current frame
				Result result = null;
				if(c != null)
				{
					lock (colorLock)
					{
						var lum = new Color32LuminanceSource(c, W, H);
						var bmp = new HybridBinarizer (lum);
						var bin = new BinaryBitmap(bmp);
						result = barcodeReader.decode(bin);
						
						// Speed optimization: Don't do work on the same buffer twice.
						c = null;
					}
					
					if(result != null)
					{
						LastResult = result.Text;
						print(result.Text);
					}
				}
				
				// Required on some PCs.
				Thread.Sleep(200);
			}
			catch (System.Exception) 
			{
				c = null;
			}
		}
	}
	
    private void OnBackClicked()
	{
        Quadarel.AudioManager.Instance.Back();
		ShowUI("Main Menu");
	}
	
    public void OnScreenClicked()
    {
    }
}
