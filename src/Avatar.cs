/*
 * Dresses a character with separate prefab pieces by rebinding each piece's skinned meshes onto
 * the skeleton already under this object. CreateAvatar must run first: it caches the Animator,
 * builds a name-to-bone map from the existing skinned meshes, and creates the container that
 * AddAvatarItem, FindAvatarItem and GetAvatarItems all use. Pieces come from the caller, from a
 * Player's kid settings, or from a fixed default set. Update then keeps this transform following
 * the animated object.
 */
using UnityEngine;
using System.Collections.Generic;

public class Avatar : MonoBehaviour
{
    /// <summary>
    /// Created by CreateAvatar and parent of every added piece; FindAvatarItem and GetAvatarItems
    /// dereference it, so calling them before CreateAvatar throws.
    /// </summary>
    GameObject _container = null;
    protected Animator animator;
    /// <summary>
    /// Shared with every AvatarGear.SetTarget call, which replaces a piece's bones with the
    /// transforms found here by name.
    /// </summary>
    protected Dictionary<string,Transform> _boneMap = null;

    public void CreateAvatar(GameObject[] items = null)
    {
        animator = gameObject.GetComponentInChildren<Animator> ();
        
        // Built only on the first call, so later calls reuse the bones found then.
        if (_boneMap == null)
        {
            // Build a dictionary for bone lookup.
            SkinnedMeshRenderer[] renderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer> ();
            _boneMap = new Dictionary<string,Transform>();

            foreach (SkinnedMeshRenderer renderer in renderers)
            {
                renderer.receiveShadows = false;

                foreach (Transform bone in renderer.bones)
                {
                    // When several renderers list the same bone name, the first renderer's
                    // transform wins.
                    if (!_boneMap.ContainsKey (bone.name))
                    {
                        _boneMap[bone.name] = bone;
                    }
                }
            }
        }
        if(_container == null)
        {
            _container = new GameObject("Avatar Items");
            // Hung under the animator's object, which GetComponentInChildren finds within this
            // hierarchy, so RemoveAvatarItem's IsChildOf check still passes for pieces.
            _container.transform.parent = animator.gameObject.transform;
        }

		if (items == null)
		{
            // If the avatar doesn't have an item, give him the default from the kid's profile, or Ricky (legacy behavior).
            Player p = this as Player;
            // A plain Avatar is not a Player, so it always falls to the default set; empty
            // settings entries are skipped by the string overload.
            if (p != null && p.kid != null)
            {
                AvatarSettings a = p.kid.Avatar;

                AddAvatarItem(a.head);
                AddAvatarItem(a.hair);
                AddAvatarItem(a.hat);
                AddAvatarItem(a.shirt);
                AddAvatarItem(a.pants);
                AddAvatarItem(a.shoes);
            }
            else
            {
                AddAvatarItem("Avatars/ricky.head.prefab");
                AddAvatarItem("Avatars/ricky.pants.prefab");
                AddAvatarItem("Avatars/ricky.shirt.prefab");
                AddAvatarItem("Avatars/ricky.shoes.prefab");
            }
		}
		else
		{
            // If the caller sent us a list of avatar items, add them.
            foreach (GameObject item in items)
            {
                // Clears the world pose the piece had before it is reparented, since assigning a
                // parent keeps world position.
                item.transform.position = Vector3.zero;
                item.transform.rotation = Quaternion.identity;
                AddAvatarItem(item);
            }
		}


    }

    /// <summary>
    /// Empty names and failed loads are skipped silently.
    /// </summary>
    public void AddAvatarItem(string resourceName)
    {
        if (!string.IsNullOrEmpty(resourceName))
        {
            GameObject prefab = AssetLoader.Load<GameObject>(resourceName);
            if (prefab != null)
            {
                GameObject o = Instantiate(prefab) as GameObject;
                // Drops the "(Clone)" suffix Instantiate adds, so FindAvatarItem's suffix match
                // works on the prefab name.
                o.name = prefab.name;

                AddAvatarItem(o);
            }
        }
    }

    /// <summary>
    /// Each direct child of the piece is treated as one item, and every skinned mesh beneath it is
    /// rebound to _boneMap.
    /// </summary>
    public void AddAvatarItem(GameObject item)
    {
        // Assume every child of the avatar item is an actual item, and patch the bones of every such child.
        item.transform.parent = _container.transform;


        for (int i = 0; i < item.transform.childCount; ++i)
        {
            Transform child = item.transform.GetChild(i);

            // Re-patch the bone map for the target avatar.
            SkinnedMeshRenderer[] renderers = child.GetComponentsInChildren<SkinnedMeshRenderer> ();
            foreach (SkinnedMeshRenderer renderer in renderers)
            {
                // The gear sits on the child, not the renderer, so a child with several renderers
                // reuses one AvatarGear for each.
                AvatarGear gear = child.GetComponent<AvatarGear> ();
                if (gear == null)
                {
                    gear = child.gameObject.AddComponent<AvatarGear>();
                }
                gear.SetTarget(renderer, _boneMap);
            }
        }
    }

    public void RemoveAvatarItem(GameObject item)
    {
        if(item == null)
            return;

        if (!item.transform.IsChildOf (this.transform))
        {
            return;
        }

        // Detaching first removes it from the container at once, because Destroy only takes effect
        // at the end of the frame.
        item.transform.parent = null;
        Destroy (item);
    }

    /// <summary>
    /// Matches by name suffix: "hat" becomes ".hat" and finds "pablo.hat"; the first match in child
    /// order is returned. An empty string throws on itemType[0].
    /// </summary>
    public GameObject FindAvatarItem(string itemType)
    {
        if (itemType[0] != '.')
        {
            itemType = "." + itemType;
        }

        int count = _container.transform.childCount;
        for (int i = 0; i < count; ++i)
        {
            Transform child = _container.transform.GetChild (i);
            if (child.gameObject.name.EndsWith (itemType))
            {
                return child.gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns a snapshot; AvatarEditor passes it to a new avatar's CreateAvatar to carry pieces
    /// over.
    /// </summary>
    public GameObject[] GetAvatarItems()
    {
        int count = _container.transform.childCount;
        List<GameObject> items = new List<GameObject> (count);
        for (int i = 0; i < count; ++i)
        {
            items.Add(_container.transform.GetChild(i).gameObject);
        }

        return items.ToArray ();
    }

    protected virtual void Update()
    {
        if (animator != null)
        {
            // Copying the animator's world pose here and zeroing its local pose leaves it in place
            // while moving the whole avatar with it.
            transform.position = animator.transform.position;
            transform.rotation = animator.transform.rotation;

            animator.transform.localPosition = Vector3.zero;
            animator.transform.localRotation = Quaternion.identity;
        }
    }
}
