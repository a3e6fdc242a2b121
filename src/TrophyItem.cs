/*
 * Fills one trophy row from a Trophy: title, description, award date, thumbnail and, for counted
 * trophies not yet earned, a progress label and bar. Assigning the Trophy property triggers the
 * refresh, and unearned rows are tinted with the Normal color of color set 4.
 */
using UnityEngine;

public class TrophyItem : MonoBehaviour {
    private Trophy _trophy;

    internal Trophy Trophy {
        get { return _trophy; }
        set {
            // Reassigning the same trophy does not refresh the row, even if its award state has
            // changed since.
            if (value != _trophy) {
                SetTrophy(value);
            }
        }
    }

    private void SetTrophy(Trophy trophy) {
        _trophy = trophy;

        // Update things
        Color color = Global.GetColorSet(4).Normal;

        var compTitle = gameObject.FindChild("Title");
        var labelTitle = compTitle.GetComponent<UILabel>();
        labelTitle.text = _trophy.Name;
        if (!_trophy.Awarded) labelTitle.color = color;

        var compDesc = gameObject.FindChild("Description");
        var labelDescription = compDesc.GetComponent<UILabel>();
        labelDescription.text = _trophy.Description;
        if (!_trophy.Awarded) labelDescription.color = color;

        var compAwarded = gameObject.FindChild("Awarded");
        var labelAwarded = compAwarded.GetComponent<UILabel>();
        if (_trophy.Awarded) {
            // The localized "Trophy Awarded" string is used as a format string with the award date
            // as its argument.
            labelAwarded.text = string.Format(Loc.Get("Trophy Awarded"), _trophy.Date);
        } else {
            labelAwarded.text = string.Empty;
        }

        var compThumbnail = gameObject.FindChild("Thumbnail");
        var textureThumbnail = compThumbnail.GetComponent<UITexture>();
        DlcPack pack = Dlc.GetPack("ActionTrack");
        AssetBundle bundle = AssetLoader.GetAssetBundle("ActionTrack");
        // Thumbnails are always loaded from the ActionTrack pack, whatever the game type.
        Texture texture = AssetLoader.Load<Texture>(bundle, pack.Path + "/" + _trophy.Thumbnail + ".png");
        textureThumbnail.mainTexture = texture;

        GameObject compProgress = gameObject.FindChild("Progress");
        // Shown only for counted trophies still in progress; Value 4 and Max 10 gives a bar at
        // 0.4, otherwise the whole Progress object is hidden.
        if (_trophy.Max > 1 && !_trophy.Awarded) {
            var compLabel = compProgress.FindChild("Label");
            labelTitle = compLabel.GetComponent<UILabel>();
            labelTitle.text = string.Format(Loc.Get("Trophy Progress"), _trophy.Value, _trophy.Max);
            labelTitle.color = color;

            var compBar = compProgress.FindChild("Bar");
            UIProgressBar barProgress = compBar.GetComponent<UIProgressBar>();
            barProgress.value = (float)_trophy.Value / _trophy.Max;
            UISprite barSprite = compBar.GetComponent<UISprite>();
            barSprite.color = color;
        } else {
            compProgress.SetActive(false);
        }
    }
}
