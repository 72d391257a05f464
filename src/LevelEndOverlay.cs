using UnityEngine;

/// <summary>
/// The overlay part of the level end screen, on its prefab: header and footer, the count-up, the
/// button row and the three mission rows.
/// </summary>
public class LevelEndOverlay : MonoBehaviour
{
	public UILabel headerLabel;
	public UILabel footerLabel;

	public Transform countUpParent;
	public UILabel countUpStarsLabel;
	public UILabel countUpStarCoinsLabel;

	public Transform buttonsParent;
	public GameObject buttonNextOrSkip;
	public UILabel buttonNextOrSkipLabel;
	public GameObject buttonNextOrSkipIcon;
	public GameObject buttonNextOrSkipBg;
	public GameObject buttonNextOrSkipBgPrimary;
	public GameObject buttonRestart;
	public GameObject buttonRestartBg;
	public GameObject buttonRestartBgPrimary;
	public GameObject buttonMainMenu;
	public GameObject buttonStash;
	public UILabel stashLabel;

	public Transform missionsParent;
	public MissionItem[] missionItems = new MissionItem[0];
}
