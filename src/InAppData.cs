using System.Collections.Generic;

/// <summary>
/// The coin packs sold in the coin shop, keyed by store product id. The shop shows them in this
/// order.
/// </summary>
public static class InAppData
{
	public static Dictionary<string, InAppProfile> inAppData = new Dictionary<string, InAppProfile>
	{
		{ "coins_small", new InAppProfile(1000, StringID.INAPP_PACK_DESCRIPTION, "coins_small") },
		{ "coins_medium", new InAppProfile(3000, StringID.INAPP_PACK_DESCRIPTION, "coins_medium") },
		{ "coins_large", new InAppProfile(8000, StringID.INAPP_PACK_DESCRIPTION, "coins_large") },
	};
}
