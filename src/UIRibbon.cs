/*
 * Builds a title ribbon over the top edge of the sliced-sprite background it sits on. The ribbon
 * is a new sibling group holding a ribbon sprite and a label, plus an optional progress bar beside
 * a left-pivoted label. Calling InitRibbon again destroys the earlier group first. Sizes and
 * positions come from the background's scale and position and from the border width of one atlas
 * sprite.
 */
using UnityEngine;

public class UIRibbon : MonoBehaviour
{
    /// <summary>
    /// GUIRibbon (label/title)
    ///		/\
    ///		\/
    /// GUIRibbonParent
    /// </summary>

    const int RIBBONHEIGHT = 30;
    const int IGNOREBACKGROUNDSMALLERTHAN = 75;
    const int STANDARDHEIGHTOFRIBBON = 34;
    const int STANDARDHEIGHTOFLABEL = 21;
    const float ATLAS_OFFSET = -2f;
    const int MARGINDISTFORPROGRESSBARSETUPLABEL = 10;
    
    [HideInInspector]
    public GameObject ribbonParent = null;

    public void InitRibbon(string title)
    {
        InitRibbon(title, false);
    }

    public void InitRibbon(string title, bool hasProgressBar)
    {
        UISlicedSprite background = GetComponent<UISlicedSprite>();
        Transform backgroundTransform = background.transform;

        // remove old ribbon if it allready has one
        if (ribbonParent != null)
        {
            // Deactivated first because Destroy only takes effect at the end of the frame.
            NGUITools.SetActive(ribbonParent, false);
            Destroy(ribbonParent);
        }

        // create ribbon parent
        ribbonParent = NGUITools.AddChild(transform.parent.gameObject);
        ribbonParent.name = "Ribbon";

        // create ribon sprite
        Transform ribbonTransform = ((GameObject)Instantiate(Resources.Load("gui/elements/ribbon"))).transform;
        ribbonTransform.name = "ribbonSprite";
        ribbonTransform.parent = ribbonParent.transform;

        // Places the ribbon 30 below the background's top edge, which is taken as half the y scale
        // above the y position; a height of 200 at y 0 gives 70.
        ribbonTransform.localPosition = Vector3.up * (backgroundTransform.localScale.y * 0.5f + backgroundTransform.localPosition.y - RIBBONHEIGHT);
        // The ribbon is wider than the background by the border width less 2; with the fallback of
        // 28, a width of 300 gives 326.
        ribbonTransform.localScale = Vector3.up * (STANDARDHEIGHTOFRIBBON)+
                               Vector3.right * (backgroundTransform.localScale.x +AtlasRibbonWidth(ribbonTransform.GetComponent<UISlicedSprite>().atlas) + ATLAS_OFFSET);

        // create ribon label
        Transform ribbonTextTransform = ((GameObject)Instantiate(Resources.Load("gui/elements/ribbon_label"))).transform;
        ribbonTextTransform.name = "ribbonLabel";
        ribbonTextTransform.parent = ribbonParent.transform;

        // The label sits 3.5 above the ribbon sprite and at z -1.
        ribbonTextTransform.localPosition = Vector3.up * (backgroundTransform.localScale.y * 0.5f + backgroundTransform.localPosition.y - RIBBONHEIGHT + 0.5f+9-6)+
                                        Vector3.back;
        ribbonTextTransform.localScale = Vector3.up * (STANDARDHEIGHTOFLABEL) +
                               Vector3.right * (STANDARDHEIGHTOFLABEL);

        ribbonTextTransform.GetComponent<UILabel>().text = title;

        if (hasProgressBar)
        {
            ribbonTextTransform.GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
            ribbonTextTransform.localPosition += Vector3.left * (backgroundTransform.localScale.x * 0.5f - MARGINDISTFORPROGRESSBARSETUPLABEL);
            // create ribon progress bar
            Transform ribbonProgressBar = ((GameObject)Instantiate(Resources.Load("gui/elements/ribbon_progress_bar"))).transform;
            ribbonProgressBar.parent = ribbonParent.transform;
            ribbonProgressBar.name = "ribbonProgressBar";

            // Mirrors the label's truncated x and steps back by the bar's full width, and places
            // the bar at z -2. A background 300 wide puts the label at -140, so a fullSize.x of
            // 100 gives the bar an x of 40.
            ribbonProgressBar.localPosition = Vector3.up * (int)ribbonTextTransform.localPosition.y +
                                              Vector3.back * 2 +
                                              Vector3.left * ((int)ribbonTextTransform.localPosition.x + ribbonProgressBar.GetComponent<UISlider>().fullSize.x);
            ribbonProgressBar.localScale = Vector3.up + Vector3.right;
        }
    }

    float AtlasRibbonWidth(UIAtlas uiAtlas)
    {
        foreach (UIAtlas.Sprite s in uiAtlas.spriteList)
        {
            if (s.name == "background_titleBar")
            {
                // The border width is the outer size minus the inner size, scaled by pixelSize; 28
                // is returned when the sprite is absent.
                return (s.outer.width - s.inner.width) * uiAtlas.pixelSize;
            }
        }
        Debug.LogError("name not found on spritelist");
        return 28;
    }
}
