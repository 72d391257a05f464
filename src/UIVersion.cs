/*
 * Shows the bundle version with a "v." prefix, at half scale.
 */
using UnityEngine;


public class UIVersion : MonoBehaviour
{

    void Awake()
    {
        GetComponent<UILabel>().text = "v." + DeviceUtility.GetBundleVersion();
        transform.localScale *= 0.5f;
    }
}
