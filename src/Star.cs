using UnityEngine;

/// <summary>
/// A pickup in a level: a star, a star coin or a gift. The flying disc collects it by entering its
/// trigger; it is hidden until the level restarts. A plain star may be turned into a star coin or a
/// gift for one run by the coin and gift spawner upgrades (see Randomize).
/// </summary>
public class Star : LevelObject
{
	#region Types

	public enum StarType
	{
		Star,
		StarCoin,
		Gift
	}

	#endregion

	#region Fields - Public

	/// <summary>
	/// The type the level designer placed. Only plain stars are randomized.
	/// </summary>
	public StarType starType;

	public GameObject starModel;
	public GameObject starCoinModel;
	public GameObject giftModel;

	#endregion

	#region Fields - Private

	/// <summary>
	/// The type in the current run: the placed type until Randomize changes it.
	/// </summary>
	private StarType _currentType;
	private bool _pickedUp;
	private Vector3 _triggerSize;

	#endregion

	#region Events

	private void Awake()
	{
		_currentType = starType;
		BoxCollider trigger = collider as BoxCollider;
		if(trigger != null) {
			_triggerSize = trigger.size;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if(!_pickedUp && other.gameObject.layer == Globals.LAYER_FRISBEE && SceneController.instance.GetFrisbee().isFlying) {
			_pickedUp = true;
			Debug.Log("Star: picked up a " + _currentType, this);
			ShowModel();
			GameController.instance.StarPickedUp(_currentType);
		}
	}

	#endregion

	#region Public methods

	/// <summary>
	/// Picks this run's type. A plain star becomes a gift with probability giftChance, otherwise a
	/// star coin with probability coinChance; for example 0.006 and 0.1 give a gift in 0.6% of runs
	/// and a coin in 10%. Star coins and gifts placed by the designer stay what they are.
	/// </summary>
	public void Randomize(float coinChance, float giftChance)
	{
		_currentType = starType;
		if(starType == StarType.Star) {
			float roll = Random.value;
			if(roll < giftChance) {
				_currentType = StarType.Gift;
			}
			else if(roll < giftChance + coinChance) {
				_currentType = StarType.StarCoin;
			}
		}
	}

	/// <summary>
	/// Makes the star collectable again and shows the model of its current type. The star magnet
	/// upgrade widens the trigger by its effect (1 before it is bought).
	/// </summary>
	public override void ResetLevelObject()
	{
		_pickedUp = false;
		ShowModel();
		BoxCollider trigger = collider as BoxCollider;
		if(trigger != null) {
			trigger.size = _triggerSize * PlayerData.instance.GetEffectForCurrentLevel(Stat.StarMagnetLevel);
		}
	}

	#endregion

	#region Private methods

	/// <summary>
	/// Shows the model of the current type, or none once picked up. The object itself stays active
	/// so that the level's reset still finds it.
	/// </summary>
	private void ShowModel()
	{
		starModel.SetActiveRecursively(!_pickedUp && _currentType == StarType.Star);
		starCoinModel.SetActiveRecursively(!_pickedUp && _currentType == StarType.StarCoin);
		giftModel.SetActiveRecursively(!_pickedUp && _currentType == StarType.Gift);
	}

	#endregion
}
