/*
 * On iPad, Awake sets the root's manual height to half of 768, which is 384.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class UIRootAspectChange : MonoBehaviour {
	UIRoot myUIRoot;
	
	void Awake() {
		myUIRoot = gameObject.GetComponent<UIRoot>();
		if (DeviceInfo.isIPad()) {
			float scaledHeight = (768 / 2.0f);
			
			myUIRoot.manualHeight = Mathf.RoundToInt(scaledHeight);
		}
	}
}
