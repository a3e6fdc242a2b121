/*
 * Rebuilds the trophy grid from Trophies.AllTrophies every time the screen is enabled, one prefab
 * item per trophy, and sets up the back button on the first Update.
 */
using UnityEngine;
using System.Collections.ObjectModel;

public class TrophyScreen : BaseScreen {
    protected override void OnEnable() {
        base.OnEnable();

        // Clear out the grid
        UIGrid grid = gameObject.FindChild("Scroll View/Grid").GetComponent<UIGrid>();
        while (grid.transform.childCount > 0) {
            Transform child = grid.transform.GetChild(0);
            // Detaching first matters because Destroy runs at the end of the frame: without it
            // childCount would never drop and the loop would not end.
            child.parent = null;
            GameObject.Destroy(child.gameObject);
        }

        // Instantiate all the trophy controls and insert them into the grid
        Object trophyItemPrefab = Resources.Load("Menus/Trophy Item");
        ReadOnlyCollection<Trophy> trophies = Trophies.AllTrophies;
        foreach (var trophy in trophies) {
            var newItem = Instantiate(trophyItemPrefab) as GameObject;
            newItem.name = (trophy.Awarded ? "A " : "U ") + trophy.Id;
            newItem.transform.parent = grid.transform;
            TrophyItem item = newItem.GetComponent<TrophyItem>();
            item.Trophy = trophy;
        }
        grid.Reposition();

        // Scale all of them to 1
        int count = grid.transform.childCount;
        for (int i = 0; i < count; ++i) {
            // Parenting keeps the world scale, so each item's local scale is set back to one after
            // the grid is built.
            grid.GetChild(i).transform.localScale = Vector3.one;
        }

        var scrollView = gameObject.FindChild("Scroll View").GetComponent<UIScrollView>();
        scrollView.ResetPosition();
    }

    protected override void Update() {
        base.Update();
        if (!initialized) {
            initialized = true;
            ShowBackButton(new EventDelegate(OnBackClicked));
            HideNextButton();
            HidePlayButton();
        }
    }

    private void OnBackClicked() {
        ShowUI("Main Menu");
        Quadarel.AudioManager.Instance.Back();
    }
}
