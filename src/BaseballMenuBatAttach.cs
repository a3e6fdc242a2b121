/*
 * Each frame, keeps a bat object placed and aimed between two hand locator bones. The first update
 * looks up scene objects by name, builds a bone-name map from the skinned meshes under this object
 * (turning off shadow receiving on each), places the bat and makes its renderer visible. Later
 * updates only reposition the bat.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseballMenuBatAttach : MonoBehaviour
{
    public GameObject bat;
    /// <summary>
    /// Distance the bat's center is pushed along the direction from the right hand to the left
    /// hand, starting from the midpoint between the hands.
    /// </summary>
    public float menuBatAdjust;
    public Vector3 menuBatPositionTweak;
    public Vector3 menuBatRotationTweak;

    /// <summary>
    /// Maps a bone name to its transform; if several renderers share a bone name, the first one
    /// found is kept.
    /// </summary>
    protected Dictionary<string, Transform> _menuBoneMap;
    GameObject menuCharacter;
    GameObject menuBat;

    void Start()
    {
        UpdateBat();
    }

    void Update()
    {
        UpdateBat();
    }

    void UpdateBat()
    {
        //Finding the Main Menu character objects
        if (menuCharacter == null && menuBat == null)
        {
            // These lookups run only while both fields are null. Once either is found, later
            // frames take the else branch and only reposition the bat.
            menuCharacter = GameObject.Find("slugger.avatar");
            menuBat = GameObject.Find("Bat_Wooden");
            //Looking for the hands of the character each time, and mapping
            if (_menuBoneMap == null)
            {
                SkinnedMeshRenderer [] menuRenderers = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
                _menuBoneMap = new Dictionary<string, Transform>();
                foreach (SkinnedMeshRenderer menuRenderer in menuRenderers)
                {
                    menuRenderer.receiveShadows = false;

                    foreach (Transform bone in menuRenderer.bones)
                    {
                        // Only the first bone with a given name is stored, so names repeated
                        // across renderers keep their first transform.
                        if (!_menuBoneMap.ContainsKey(bone.name))
                        {
                            _menuBoneMap[bone.name] = bone;
                        }
                    }
                }
            }

            SetMenuBatTransform(GetRightHand(), GetLeftHand());
            SetMenuBatVisible(true);
        }

        else
        {
            SetMenuBatTransform(GetRightHand(), GetLeftHand());
        }
    }

    void SetMenuBatVisible(bool v)
    {
        bat.renderer.enabled = v;
    }

    void SetMenuBatTransform(Transform right, Transform left)
    {
        // Worked example: right hand at (0,0,0), left at (2,0,0), zero tweaks and an adjust of
        // 0.5. Half the difference plus the right hand gives (1,0,0), and the normalized offset
        // times 0.5 adds (0.5,0,0), so the bat sits at (1.5,0,0).
        Vector3 middle = left.position - right.position + menuBatPositionTweak;
        Vector3 offset = middle;
        middle *= 0.5f;
        middle += right.position;
        offset.Normalize();
        offset *= menuBatAdjust;
        middle += offset;

        // The bat's forward axis points from the left hand toward the right hand, bent by
        // menuBatRotationTweak before normalizing.
        Vector3 rot = right.position - left.position + menuBatRotationTweak;
        rot.Normalize();
        Quaternion quat = Quaternion.LookRotation(rot);

        bat.gameObject.transform.position = middle;
        bat.gameObject.transform.rotation = quat;

        Debug.DrawRay(left.transform.position, rot, Color.black);
    }

    Transform GetRightHand()
    {
        // The dictionary indexer throws KeyNotFoundException if no bone with this name was mapped.
        return (_menuBoneMap["RightHandLocator"]).transform;
    }

    Transform GetLeftHand()
    {
        return (_menuBoneMap["LeftHandLocator"]).transform;
    }

}
