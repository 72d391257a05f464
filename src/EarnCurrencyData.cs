using UnityEngine;

/// <summary>
/// The "earn free coins" offers of the coin shop. Profile 0 is the sponsored video (AdColony),
/// which the shop always places first; its coins arrive through GameController.ReceiveV4VCReward.
/// </summary>
public static class EarnCurrencyData
{
	public class EarnCurrencyProfile
	{
		#region MEMBERS
		private string _id;
		private StringID _title;
		private StringID _desc;
		private StringID _earnerPrice;
		private int _amountOfCoins;
		private string _modelName;
		#endregion // MEMBERS

		public EarnCurrencyProfile(string id, StringID title, StringID desc, StringID earnerPrice, int amountOfCoins, string modelName)
		{
			_id = id;
			_title = title;
			_desc = desc;
			_earnerPrice = earnerPrice;
			_amountOfCoins = amountOfCoins;
			_modelName = modelName;
		}

		#region PROPERTIES
		public string id
		{
			get { return _id; }
		}

		public StringID title
		{
			get { return _title; }
		}

		/// <summary>
		/// A format text: {0} is amountOfCoins.
		/// </summary>
		public StringID desc
		{
			get { return _desc; }
		}

		/// <summary>
		/// Shown where a coin pack shows its price.
		/// </summary>
		public StringID earnerPrice
		{
			get { return _earnerPrice; }
		}

		public int amountOfCoins
		{
			get { return _amountOfCoins; }
		}

		/// <summary>
		/// Model under gui3d/inapp/.
		/// </summary>
		public string modelName
		{
			get { return _modelName; }
		}
		#endregion // PROPERTIES
	}

	private const string SPONSORED_VIDEO_ID = "adcolony_video";

	public static EarnCurrencyProfile[] profiles = {
		new EarnCurrencyProfile(SPONSORED_VIDEO_ID,
		                        StringID.EARN_VIDEO_TITLE,
		                        StringID.EARN_VIDEO_DESCRIPTION,
		                        StringID.EARN_VIDEO_PRICE,
		                        50,
		                        "earn_video"),
	};

	/// <summary>
	/// The sponsored video is always offered: when no video is available the game says so in a
	/// popup.
	/// </summary>
	public static bool ShouldShowInGUI(string profileId)
	{
		return profileId == SPONSORED_VIDEO_ID;
	}

	public static void Trigger(int profileIndex)
	{
		EarnCurrencyProfile profile = profiles[profileIndex];
		Debug.Log("EarnCurrencyData: Trigger " + profile.id);
		if (profile.id == SPONSORED_VIDEO_ID)
		{
			AdColonySelector.GetInst().PlayV4VCVideo();
		}
	}
}
