/*
 * Costume upgrade entry: buying also raises onEquip, equips the costume and saves PlayerPrefs.
 * When the item is selected and unlocked, the buy button becomes Equip for owned costumes and can
 * be clicked only if that costume isn't already equipped. m_EquippedUI marks the equipped one.
 */
using UnityEngine;
using System;

public class UIUpgradeTexture : UIUpgrade
{
	public static event Action<UpgradeFactory.UpgradeType> onEquip = delegate{};

	public GameObject m_EquippedUI;

	public bool isEquiped
	{
		get
		{
			return UpgradePlayerTexture.activeType == m_Type;
		}
	}

	public override bool OnPurchase()
	{
		// Equipping follows even when the base purchase did nothing because canBuy was false.
		bool regularPurchase = base.OnPurchase();
		onEquip(m_Type);
		UpgradePlayerTexture.EquipCostume(m_Type);
		
		PlayerPrefs.Save();

		return regularPurchase;
	}
	
	
	//this sets the text for the Buy Button
	public override void OnSelect()
	{
		base.OnSelect();

		// Ownership counts only for types listed as player textures.
		bool hasItem = UpgradeFactory.HasUpgrade(m_Type) 
			&& Array.IndexOf(UpgradePlayerTexture.upgradeTypes, m_Type) >= 0;

		if(unlocked)
		{
			m_BuyButton.gameObject.SetUI(true);
			if(hasItem)
			{
				m_BuyButton.label.text = Localization.TryGet("MenuUI_Equip");
				m_BuyButton.SetClickable(!isEquiped);
			}
			else
			{
				m_BuyButton.label.text = Localization.TryGet("MenuUI_Buy");
				m_BuyButton.SetClickable(true);
			}
		}
		
		m_EquippedUI.SetActiveRecursively(unlocked && hasItem && isEquiped);
	}
}
