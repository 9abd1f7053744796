/*
 * Runs the shop screen shown before a level, where upgrades are chosen and bought. When it is
 * shown, it reads a one-shot static flag that UIResult sets after a level unlocks an upgrade. For
 * most upgrades it jumps the slider to the panel holding the newly unlocked item and plays that
 * item's unlock sequence. For UndoMove it simply selects that item. Purchasing follows UIShopBase,
 * except that a texture upgrade the player already owns can be purchased again whatever the
 * credit.
 */
using UnityEngine;
using System.Linq;

public class UILevelPrepare : UIShopBase
{
	public UISwipeActivator m_Slider;
	public GameObject m_BackButton;
	public UIUpgrade selectedUpgrade {
		get {
			return m_SelectedItem as UIUpgrade;
		}
	}
	public GameObject m_NextButton;
	
	// Set by the result UI when a level unlocks a new upgrade
	public static UpgradeFactory.UpgradeType m_UpgradeJustUnlocked = UpgradeFactory.UpgradeType.None;
	
	public override void OnShow() {
		// The flag is copied and reset before use, so the unlock sequence plays on one show only.
		if (m_UpgradeJustUnlocked != UpgradeFactory.UpgradeType.None) {
			var upgradeJustUnlocked = m_UpgradeJustUnlocked;
			m_UpgradeJustUnlocked = UpgradeFactory.UpgradeType.None;
			if (upgradeJustUnlocked != UpgradeFactory.UpgradeType.UndoMove) {
				// Every panel and item is scanned with no break. If several items match, each
				// plays its sequence, and the last matching panel stays selected.
				foreach (var panel in m_Slider.options) {
					var upgradeList = panel.GetComponentsInChildren<UIUpgrade>();
					foreach (var upgrade in upgradeList) {
						
						if (UpgradeFactory.GetUnlockType(upgrade.m_Type) == upgradeJustUnlocked) {
							m_Slider.selected = panel;
							upgrade.DoUnlockSequence(this);
						}
					}
					
				}
			}
			else {
				// First() throws if the first panel has no UndoMove item. Returning skips
				// base.OnShow, so the usual reselection does not override this choice.
				var undoMove = m_Slider.options.First().GetComponentsInChildren<UIUpgrade>()
					.Where(upgrade => upgrade.m_Type == UpgradeFactory.UpgradeType.UndoMove).First();
				OnSelectShopItem(undoMove);
				return;
			}
		}
		base.OnShow();
	}
	
	
	protected override void Purchase() {
		if (m_SelectedItem != null) {
			// An owned UIUpgradeTexture passes even when canAfford is false. OnPurchase is then
			// called again for it.
			if (m_SelectedItem.canAfford || (m_SelectedItem.isBought && m_SelectedItem is UIUpgradeTexture)) {
				m_SelectedItem.OnPurchase();
				m_SelectedItem.OnSelect();
			}
			else {
				m_NotEnoughCredit.ShowUI();
			}
		}
	}
}
