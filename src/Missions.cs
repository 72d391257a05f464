/*
 * Lists the player's current missions. Each Show first replaces any empty or completed slot with a
 * new mission and then copies every slot into its MissionItem.
 */
using UnityEngine;

public class Missions : UIScreen
{
	public UIRibbon ribbon;
	public MissionItem[] missionItems = new MissionItem[0];
	
	public override void Init()
	{
		base.Init();
		BackButtonLoader backButtonLoader = gameObject.GetComponent<BackButtonLoader>(); 
		if (backButtonLoader == null)
		{
			backButtonLoader = gameObject.AddComponent<BackButtonLoader>();
		}
		backButtonLoader.LoadBackButton(gameObject);
	}

	public override void Show()
	{
		base.Show();
		MissionControl missionControl = PlayerData.instance.missions;
		for(int i = 0; i < MissionControl.SLOT_COUNT; i++)
		{
			// A slot is refilled only when it holds no mission or its mission is complete;
			// unfinished missions stay as they are.
			if(missionControl[i] == null || missionControl[i].complete == true)
			{
				missionControl.NewMission(i);
			}
		}
		ribbon.InitRibbon(Strings.Get(StringID.MISSIONS_MENU_HEADER), true);
		UpdateMissionLabels();
	}
	
	public void BackClicked()
	{
		UIController.instance.PopScreen();
	}

	public override void HandleHardwareBackButtonPressed()
	{
		BackClicked();
	}
	
	private void UpdateMissionLabels()
	{
		for(int i = 0; i < MissionControl.SLOT_COUNT; i++)
		{
			Mission m = PlayerData.instance.missions[i];
			// missionItems must hold at least MissionControl.SLOT_COUNT entries or this index goes out of
			// range.
			missionItems[i].SetToMission(m);
		}
	}
}
