/*
 * Lets UI buttons cycle a display avatar's body and clothing under the "Avatar Locator" object.
 * Each button advances its own index modulo its name list and swaps one piece by name. Changing
 * the body rebuilds the avatar from another body prefab and carries the current pieces over.
 */
using UnityEngine;

public class AvatarEditor : MonoBehaviour
{
    Avatar _avatar;
    GameObject _locator;
    /// <summary>
    /// Indices start at zero, so the first body click picks index 1, "ashley"; at index 6 of
    /// _hairs, (6 + 1) % 7 wraps to 0.
    /// </summary>
    int _body, _shirt, _pants, _shoes, _head, _hair, _hat;

    string[] _general = new string[] { "achmed", "ashley", "dante", "pablo", "ricky", "stephanie" };

    /// <summary>
    /// A null entry removes the current piece without adding one.
    /// </summary>
    string[] _hairs = new string[] { "achmed", "ashley", "dante", "pablo", "ricky", "stephanie", null };
    string[] _hats = new string[] { "achmed", "pablo", "stephanie", null };

	// Use this for initialization
	void Start ()
    {
        _locator = GameObject.Find("Avatar Locator");

        SetAvatar("Avatars/ricky.body");
	}
	
	// Update is called once per frame
    void Update()
    {
    }

    void SetAvatar(string bodyResourceName)
    {
        GameObject[] parts = null;
        if (_avatar != null)
        {
            // Pieces are gathered before the old avatar is destroyed; Destroy is deferred, so
            // CreateAvatar can still reparent them onto the new container this frame.
            parts = _avatar.GetAvatarItems();
            Destroy(_avatar.gameObject);
            _avatar = null;
        }

        GameObject prefab = AssetLoader.Load<GameObject>(bodyResourceName + ".prefab");
        GameObject model = Instantiate(prefab) as GameObject;
        // The BaseballPlayer component is swapped for a plain Avatar, so with no carried pieces
        // the new avatar receives the fixed default set.
        _avatar = model.GetComponent<BaseballPlayer>() as Avatar;
        Destroy(_avatar);
        _avatar = model.AddComponent<Avatar>();

        // Stops animation from moving the avatar away from the locator.
        _avatar.GetComponentInChildren<Animator>().applyRootMotion = false;

        _avatar.CreateAvatar(parts);

        // Position the avatar.
        _avatar.transform.parent = _locator.transform;
        _avatar.transform.position = _locator.transform.position;
        _avatar.transform.rotation = _locator.transform.rotation;
    }

    void SwapBody(string avatarName)
    {
        SetAvatar("Avatars/" + avatarName + ".body");
    }

    void Swap(string itemType, string avatarName)
    {
        // "hat" becomes ".hat", and with "pablo" loads "Avatars/pablo.hat.prefab".
        if (itemType[0] != '.')
        {
            itemType = "." + itemType;
        }

        var gameObject = _avatar.FindAvatarItem(itemType);

        // Removal happens even when no replacement follows.
        _avatar.RemoveAvatarItem(gameObject);

        if (!string.IsNullOrEmpty(avatarName))
        {
            _avatar.AddAvatarItem("Avatars/" + avatarName + itemType + ".prefab");
        }
    }

    // These are called from button prefabs.
    public void OnBodyClicked()
    {
        _body = (_body + 1) % _general.Length;
        SwapBody(_general[_body]);
    }
    public void OnHeadClicked()
    {
        _head = (_head + 1) % _general.Length;
        Swap(".head", _general[_head]);
    }
    public void OnHairClicked()
    {
        _hair = (_hair + 1) % _hairs.Length;
        Swap(".hair", _hairs[_hair]);
    }
    public void OnHatClicked()
    {
        _hat = (_hat + 1) % _hats.Length;
        Swap(".hat", _hats[_hat]);
    }
    public void OnShirtClicked()
    {
        _shirt = (_shirt + 1) % _general.Length;
        Swap(".shirt", _general[_shirt]);
    }
    public void OnPantsClicked()
    {
        _pants = (_pants + 1) % _general.Length;
        Swap(".pants", _general[_pants]);
    }
    public void OnShoesClicked()
    {
        _shoes = (_shoes + 1) % _general.Length;
        Swap(".shoes", _general[_shoes]);
    }
    public void OnColoursClicked()
    {
    }
}
