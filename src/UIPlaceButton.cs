/*
 * On Awake, instantiates each configured button prefab and places it relative to this object's
 * sliced sprite. It then points the button's click message at the configured target and function.
 */
using UnityEngine;

[System.Serializable]
class Button
{
	public GameObject target = null;	
	public Vector2 positioning = Vector2.zero;				    // value between {-1;1}, -1=left/down,1=right/up, 0 = center
	public string buttonName = string.Empty;
	public string functionName = string.Empty;
}


public class UIPlaceButton : MonoBehaviour {
	
	[SerializeField]
	Button[] buttons = new Button[]{};
	
	// Use this for initialization
	void Awake () {
		foreach(Button b in buttons)
		{
			PlaceButtonOn(GetComponent<UISlicedSprite>(), b);
		}
	}
	
	void PlaceButtonOn(UISlicedSprite backGround, Button b)
	{	
        Transform button = null;
        Transform bgTransform = backGround.transform;
        try {
		     // A name with no matching resource makes Instantiate throw ArgumentException, so that
		     // button is logged and skipped.
		     button = ((GameObject)Instantiate(Resources.Load("gui/elements/"+b.buttonName))).transform;
        }catch (System.ArgumentException e){
            Debug.LogError("cant find gui/elements/" + b.buttonName+". "+e);
            return;
        }
    
		// solves position problem, sets the button x/z, so it will always be straight on pixel
		button.parent = bgTransform.parent;
		// For example, a y scale of 200, a y position of 10 and a positioning of 0.5 give
		// Round(109.5) = 110, since Mathf.Round sends halves to the even number.
		button.localPosition = Vector3.up * Mathf.Round(bgTransform.localScale.y* b.positioning.y + bgTransform.localPosition.y - 0.5f) +
		Vector3.right * Mathf.Round(bgTransform.localScale.x * b.positioning.x + bgTransform.localPosition.x - 0.5f);
		button.localScale = Vector3.one;
		
		button.GetComponent<UIButtonMessage>().target = b.target;
		button.GetComponent<UIButtonMessage>().functionName = b.functionName;
	}
}
