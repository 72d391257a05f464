/// <summary>
/// One coin pack of the coin shop. Its model lies under gui3d/inapp/; price and validInApp are
/// filled in by InAppManager when the store answers the product request.
/// </summary>
public class InAppProfile
{
	#region MEMBERS
	private int _amountOfCoins;
	private StringID _description;
	private string _modelName;
	private string _price = string.Empty;
	private bool _validInApp;
	#endregion // MEMBERS

	public InAppProfile(int amountOfCoins, StringID description, string modelName)
	{
		_amountOfCoins = amountOfCoins;
		_description = description;
		_modelName = modelName;
	}

	#region PROPERTIES
	public int amountOfCoins
	{
		get { return _amountOfCoins; }
	}

	public StringID description
	{
		get { return _description; }
	}

	public string modelName
	{
		get { return _modelName; }
	}

	/// <summary>
	/// The store's price text, empty until the store has answered.
	/// </summary>
	public string price
	{
		get { return _price; }
		set { _price = value; }
	}

	/// <summary>
	/// Whether the store knows (and sells) this product.
	/// </summary>
	public bool validInApp
	{
		get { return _validInApp; }
		set { _validInApp = value; }
	}
	#endregion // PROPERTIES
}
