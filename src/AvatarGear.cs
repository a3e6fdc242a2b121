using UnityEngine;
using System.Collections.Generic;

public class AvatarGear : MonoBehaviour
{

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    // Re-patch our meshes to point to the new skeleton
    public void SetTarget(SkinnedMeshRenderer renderer, Dictionary<string,Transform> boneMap)
    {
        renderer.updateWhenOffscreen = true;

        // Map each bone to the target skeleton and report any that don't exist there.
        Transform[] outBones = new Transform[renderer.bones.Length];
        for (int i = 0; i < renderer.bones.Length; ++i)
        {
            GameObject currentBone = renderer.bones[i].gameObject;

            // "ROOT" is skipped without a log. It and any unmatched bone stay null in outBones.
            if ((currentBone.name != "ROOT") && (!boneMap.TryGetValue(currentBone.name, out outBones[i])))
            {
                Debug.Log("Unable to map bone \"" + currentBone.name + "\" to target skeleton.", this);
            }
        }

        // Unity's bones getter returns a copy, so the whole array must be assigned back.
        renderer.bones = outBones;
    }
}
