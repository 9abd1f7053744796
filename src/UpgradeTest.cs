/*
 * On Awake, adds the upgrade type chosen in the inspector, EnergyDrink by default, through
 * UpgradeFactory.Add.
 */
using UnityEngine;

public class UpgradeTest : MonoBehaviour {

	public UpgradeFactory.UpgradeType m_Type = UpgradeFactory.UpgradeType.EnergyDrink;

	// Use this for initialization
	void Awake () 
	{
		UpgradeFactory.Add(m_Type);
	}
}
