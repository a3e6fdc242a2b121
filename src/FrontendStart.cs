/*
 * On Start, activates only the direct children named in hubOn and deactivates every other child,
 * giving the hub its first screen.
 */
using UnityEngine;

public class FrontendStart : MonoBehaviour
{
    private void Start()
    {
        // Fix up the initial state of the hub

        string[] hubOn = {
            "Background", "Camera", "Common Menu Items", "Main Menu",
        };

        int n = this.transform.childCount;
        for (int i = 0; i < n; i++)
        {
            Transform t = this.transform.GetChild(i);
            bool b = false;
            for (int j = 0; j < hubOn.Length && !b; j++)
            {
                b = t.gameObject.name == hubOn[j];
            }
            t.gameObject.SetActive(b);
        }
    }
}
