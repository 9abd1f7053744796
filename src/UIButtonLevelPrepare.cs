/*
 * On show, the button is clickable only if the undo move upgrade is unlocked, the vampire costume
 * is owned or the game is purchased.
 */
using UnityEngine;

public class UIButtonLevelPrepare : UIButtonActivateMenu
{
	public static bool canShow
	{
		get
		{
			bool unlockedByReaching200 = FBGameManager.instance.IsUpgradeUnlocked(UpgradeFactory.UpgradeType.UndoMove);
			bool unlockedByBuying = UpgradeFactory.HasUpgrade(UpgradeFactory.UpgradeType.CostumeVampire);
			
			return unlockedByReaching200 || unlockedByBuying || Inventory.instance.IsPurchased(Inventory.StoreItem.GamePurchase);
		}
	}
	
	private void OnShow()
	{
		SetClickable(canShow);
	}
}
