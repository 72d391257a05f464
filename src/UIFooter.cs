/*
 * When the object starts, builds the backpack footer from a prefab and tells it which menu is
 * current.
 */
using UnityEngine;

public class UIFooter : MonoBehaviour {

    public MyMenu myMenu;

    public enum MyMenu
    {
        Boosts,
        Frisbees,
        Statistics,
        Trophies
    }

    // Use this for initialization
    void Start()
    {
        PlaceFooter();
    }

    void PlaceFooter()
    {
        Transform myTransform = transform;
        Transform footerTransform = ((GameObject)Instantiate(Resources.Load("gui/elements/backpack_footer"))).transform;
        footerTransform.parent = myTransform;
        // Sets the scale to one in x and y and to zero in z.
        footerTransform.localScale = Vector3.up+Vector3.right;
		footerTransform.GetComponent<Backpack>().Init(myMenu);
    }
}
