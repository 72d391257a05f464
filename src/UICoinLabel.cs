using UnityEngine;

/// <summary>
/// A price: the coin icon followed by the amount, laid out as one group centred on this object.
/// OnlyBasicString shows a plain text (such as "MAXED") without the coin.
/// </summary>
public class UICoinLabel : MonoBehaviour
{
	// layout of the icon and label, as in StarCounter
	const float DIGIT_WIDTH = 13f;
	const float ICON_WIDTH = 20f;
	const float ICON_MARGIN = 3f;

	public UILabel label;
	public GameObject coinIcon;

	public void SetCoinAmoutAndResize(string amount)
	{
		NGUITools.SetActive(coinIcon, true);
		label.text = amount;

		// The icon and the digits together are centred: for "100" the group is
		// 20 + 3 + 39 = 62 wide, so the icon's centre sits at -21 and the label starts at -8.
		float left = -0.5f * (ICON_WIDTH + ICON_MARGIN + DIGIT_WIDTH * amount.Length);
		Transform iconTransform = coinIcon.transform;
		iconTransform.localPosition = new Vector3(left + ICON_WIDTH * 0.5f, iconTransform.localPosition.y, iconTransform.localPosition.z);
		SetLabelLeft(left + ICON_WIDTH + ICON_MARGIN);
	}

	public void OnlyBasicString(string text)
	{
		NGUITools.SetActive(coinIcon, false);
		label.text = text;
		SetLabelLeft(-0.5f * DIGIT_WIDTH * text.Length);
	}

	private void SetLabelLeft(float x)
	{
		label.pivot = UIWidget.Pivot.Left;
		Transform labelTransform = label.cachedTransform;
		labelTransform.localPosition = new Vector3(x, labelTransform.localPosition.y, labelTransform.localPosition.z);
	}
}
