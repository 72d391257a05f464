/*
 * Plays the chosen interface sound whenever this object receives a click.
 */
using UnityEngine;


[ExecuteInEditMode]
public class UISoundChoice : MonoBehaviour {

    public UISoundController.Sound thisSound = UISoundController.Sound.ButtonDefault;

    void OnClick()
    {
        UISoundController.Play(thisSound);
    }
}
