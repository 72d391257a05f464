using UnityEngine;

/// <summary>
/// The 3D part of the level end screen, on its prefab: the medals (each with its Animation), the
/// glows behind and in front, the gift with its particles and glow, and the loot models.
/// </summary>
public class LevelEnd3D : MonoBehaviour
{
	public Transform medalBronze;
	public Transform medalSilver;
	public Transform medalGold;
	public Transform glowBehind;
	public Transform glowInfront;
	public Transform glowGift;
	public GameObject gift;
	public ParticleSystem giftParticles;
	public GameObject starCoinsLoot;
	public GameObject xpLoot;
}
