/*
 * Tints the object's own sprite and button and a fixed list of named child sprites from one of the
 * Global color sets, on enable and whenever SetColorSetIndex changes the index. Every piece is
 * optional: missing children or components are skipped.
 */
using UnityEngine;

public class UseColorSet : MonoBehaviour {
    public int colorSetIndex;

    void OnEnable() {
        Apply();
    }

    private void Apply() {
        // The index goes straight to Global.GetColorSet, which defines its valid range.
        ColorSet set = Global.GetColorSet(colorSetIndex);

        UISprite sprite = gameObject.GetComponent<UISprite>();
        if (sprite != null) {
            sprite.color = set.Normal;
        }

        // Buttons get all three states so hover and press feedback stay within the same set.
        UIButton button = gameObject.GetComponent<UIButton>();
        if (button != null) {
            button.defaultColor = set.Normal;
            button.hover = set.Hover;
            button.pressed = set.Pressed;
        }

        // Background-style children get the darker Pressed color; Outline is the only child that
        // gets Normal.
        GameObject background = gameObject.FindChild("Icon Background");
        if (background != null) {
            sprite = background.gameObject.GetComponent<UISprite>();
            if (sprite != null) {
                sprite.color = set.Pressed;
            }
        }
        background = gameObject.FindChild("Halftone");
        if (background != null) {
            sprite = background.gameObject.GetComponent<UISprite>();
            if (sprite != null) {
                sprite.color = set.Pressed;
            }
        }
        background = gameObject.FindChild("Halftone 2");
        if (background != null) {
            sprite = background.gameObject.GetComponent<UISprite>();
            if (sprite != null) {
                sprite.color = set.Pressed;
            }
        }
        
        background = gameObject.FindChild("Outline");
        if (background != null) {
            sprite = background.gameObject.GetComponent<UISprite>();
            if (sprite != null) {
                sprite.color = set.Normal;
            }
        }

        background = gameObject.FindChild("Outline Dark");
        if (background != null) {
            sprite = background.gameObject.GetComponent<UISprite>();
            if (sprite != null) {
                sprite.color = set.Pressed;
            }        
        }

        background = gameObject.FindChild("Dark Fill");
        if (background != null) {
            sprite = background.gameObject.GetComponent<UISprite>();
            if (sprite != null) {
                sprite.color = set.Pressed;
            }
        }

        background = gameObject.FindChild("Dark Fill 2");
        if (background != null) {
            sprite = background.gameObject.GetComponent<UISprite>();
            if (sprite != null) {
                sprite.color = set.Pressed;
            }
        }
    }

    public void SetColorSetIndex(int index) {
        // Setting the public field directly has no effect until the next enable; this method
        // recolors at once.
        colorSetIndex = index;
        Apply();
    }
}
