/*
 * Lists the store items of one category, chosen through the static Category before the screen is
 * enabled. Each enable destroys the previous item objects and creates a "Store Item" prefab for
 * each DLC item in that category, skipping items that are required, hidden, mojo pros or pros
 * already owned. It then lays the items out, resets the scroll, and loads thumbnails one at a time
 * in a coroutine. Back logs a per-category metric and returns to the screen named "Store".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Store : BaseScreen 
{
    public UIGrid grid;
    public static string Category;
    private static Dictionary<string, int> itemCounts;

    protected override void OnEnable()
    {
        base.OnEnable();

        // Each child is detached before Destroy because Destroy is deferred to the end of the
        // frame; without detaching, childCount would never drop and the loop would not end.
        while( grid.transform.childCount > 0 )
        {
			var child = grid.transform.GetChild(0);
            child.parent = null;
            Destroy(child.gameObject);
        }

        Object prefab = Resources.Load("Menus/Store Item");
        List<DlcItem> items = Dlc.GetItemsMatchingFilter(null);
        foreach (DlcItem item in items)
        {
            if (item.Pack.Required || item.Hidden || item.Filter != Category)
            {
                continue;
            }

			// Pros are filtered further: mojo items are skipped, and so is any item whose id
			// appears in the profile's pros, whatever value is stored there.
			if (item.Filter == "Pros") {
				if( item.IsMojo )
					continue;
				
				int p = 0;
                    if( Profile.instance.pros.TryGetValue( item.Id, out p ) )
					continue;
               
            }

            GameObject obj = Instantiate(prefab) as GameObject;
            obj.name = item.Id;
            obj.transform.parent = grid.transform;

            StoreItem si = obj.GetComponent<StoreItem>();
            si.Item = item;
            si.Store = this;
        }
            
        grid.Reposition();

        int cnt = grid.transform.childCount;
		GameObject noItems = gameObject.FindChild("No Items");
        noItems.SetActive(cnt == 0);

        for (int i = 0; i < cnt; i++)
        {
            // Assigning transform.parent keeps world scale, so under a scaled UI root the local
            // scale changes; this resets each tile to unit local scale.
            grid.GetChild(i).transform.localScale = Vector3.one;
        }
        
        UIScrollView scrollView = gameObject.FindChild("Scroll View").GetComponent<UIScrollView>();
        scrollView.ResetPosition();


        UILabel cat = gameObject.FindChild("Container/Title").GetComponent<UILabel>();
		cat.text = Loc.Get(Category);

        StartCoroutine(LoadThumbnails());
    }

    protected override void Update()
    {
        base.Update();
        
        if (!initialized)
        {
            initialized = true;

            ShowBackButton(new EventDelegate(OnBackClicked));

            HideNextButton();

            HidePlayButton();
        }
    
        UpdateStats();
    }

    IEnumerator LoadThumbnails()
    {
        // Each thumbnail finishes before the next one starts, and the loop stops once the screen
        // is deactivated.
        for (int i = 0; i < grid.transform.childCount && gameObject.activeSelf; i++)
        {
            StoreItem si = grid.GetChild(i).gameObject.GetComponent<StoreItem>();
            if (si != null)
            {
                yield return StartCoroutine(si.LoadThumbnail());
            }
        }
    }


	
	private void OnBackClicked()
	{
		// The metric name combines the game type and category; for example, Baseball with "Pros"
		// gives "BYSBaseball_SPro_Back_Tap", and any other category logs the unknown variant.
		switch( Category )
		{
		case "Coins":
			FPHelper.Metric( "BYS" + Global.GameType.ToString() + "_SCoin_Back_Tap" );
			break;
		case "Pros":
			FPHelper.Metric( "BYS" + Global.GameType.ToString() + "_SPro_Back_Tap" );
			break;
		case "Powerups":
			FPHelper.Metric( "BYS" + Global.GameType.ToString() + "_SPower_Back_Tap" );
			break;
		default:
			FPHelper.Metric( "BYS" + Global.GameType.ToString() + "_SUnkown_Back_Tap" );
			break;
		}		
		ShowUI("Store");
		GlobalSingleton<Quadarel.AudioManager>.Instance.Back();
	}

	/// <summary>
	/// Refreshes the displayed count on every listed item after a consumable purchase.
	/// </summary>
	internal void PurchasedConsumable()
	{
		for( int i = 0; i < grid.transform.childCount; i++ )
		{
			StoreItem si = grid.GetChild(i).gameObject.GetComponent<StoreItem>();
			if (si != null)
			{
				si.UpdateConsumableCount();
			}
		}

	}

}
