/*
 * Defines the store's purchasable items and turns each completed purchase into its in-game effect.
 * Awake marks every item as consumable except GamePurchase, SoccerMoves_CoinMultiplier and
 * SoccerMoves_InfinityDrink. OnPurchase calls SaveMd5 for those three and also refills energy for
 * the drink. For any other item it adds coins or fame, using the amount and type from
 * GetCreditAmount. Every purchase then sets and saves the "ItemPurchased" PlayerPrefs flag, and
 * Start calls CheckMd5.
 */
using UnityEngine;

public class Inventory : InventoryBase<Inventory.StoreItem>
{
	public enum StoreItem
	{
		Credit_Coins,
		Credit_StackOfCoins,
		Credit_MoneyBag,
		Credit_ManyMoneyBags,
		Credit_LoadsOfCash,
		Credit_TheMotherload,

		SoccerMoves_Fame_1,
		SoccerMoves_Fame_2,
		SoccerMoves_Fame_3,
		SoccerMoves_Fame_4,
		SoccerMoves_Fame_5,
		SoccerMoves_Fame_6,

		GamePurchase,                // NOTE : Do not change order of enums, this will break existing purchases.
		SoccerMoves_CoinMultiplier,
		SoccerMoves_InfinityDrink,
	}

	public int m_CoinsAmount;
	public int m_StackOfCoinsAmount;
	public int m_MoneyBagAmount;
	public int m_MoneyBagsAmount;
	public int m_LoadsOfCashAmount;
	public int m_MotherloadAmount;
	
	/// <summary>
	/// Amounts for SoccerMoves_Fame_1 to _6 at indices 0 to 5; the array needs at least six
	/// entries.
	/// </summary>
	public int[] m_FameAmounts;

	public static new Inventory instance
	{
		get { return (Inventory)s_Instance; }
	}

	protected override void Awake()
	{
		base.Awake();

		// Item flags are changed only when s_Instance refers to this object after the base Awake.
		if (s_Instance == this)
		{
			foreach (InventoryItem item in items.Values)
			{
				if( item.ID != StoreItem.GamePurchase && 
				    item.ID != StoreItem.SoccerMoves_CoinMultiplier && 
				    item.ID != StoreItem.SoccerMoves_InfinityDrink )
				{
					item.isConsumable = true;
				}
			}
		}
	}

	// returns amount of in-game currency associated with given StoreItem
	// returns -1 if StoreItem is not credit related
	public int GetCreditAmount(StoreItem item, out FBGameManager.CreditType creditType)
	{
		// Coins is the default, so non-credit items return -1 with Coins.
		creditType = FBGameManager.CreditType.Coins;

		switch (item)
		{
		case StoreItem.Credit_Coins:
			return m_CoinsAmount;
		case StoreItem.Credit_StackOfCoins:
			return m_StackOfCoinsAmount;
		case StoreItem.Credit_MoneyBag:
			return m_MoneyBagAmount;
		case StoreItem.Credit_ManyMoneyBags:
			return m_MoneyBagsAmount;
		case StoreItem.Credit_LoadsOfCash:
			return m_LoadsOfCashAmount;
		case StoreItem.Credit_TheMotherload:
			return m_MotherloadAmount;
		case StoreItem.SoccerMoves_Fame_1:
			// Fame items switch the out type to Fame and read their amount from m_FameAmounts.
			creditType = FBGameManager.CreditType.Fame;
			return m_FameAmounts[0];
		case StoreItem.SoccerMoves_Fame_2:
			creditType = FBGameManager.CreditType.Fame;
			return m_FameAmounts[1];
		case StoreItem.SoccerMoves_Fame_3:
			creditType = FBGameManager.CreditType.Fame;
			return m_FameAmounts[2];
		case StoreItem.SoccerMoves_Fame_4:
			creditType = FBGameManager.CreditType.Fame;
			return m_FameAmounts[3];
		case StoreItem.SoccerMoves_Fame_5:
			creditType = FBGameManager.CreditType.Fame;
			return m_FameAmounts[4];
		case StoreItem.SoccerMoves_Fame_6:
			creditType = FBGameManager.CreditType.Fame;
			return m_FameAmounts[5];
		default:
			break;
		}

		return -1;
	}

	protected override void OnPurchase(StoreItem item)
	{
		switch (item)
		{
		case StoreItem.GamePurchase:
		case StoreItem.SoccerMoves_CoinMultiplier:
			FBGameManager.instance.SaveMd5();
			break;
		case StoreItem.SoccerMoves_InfinityDrink:
			Energy.RechargeFull();
			FBGameManager.instance.SaveMd5();
			break;
		default:
			FBGameManager.CreditType creditType;
			int amount = GetCreditAmount(item, out creditType);
			// A -1 from a non-credit item, or an amount of zero, adds nothing.
			if (amount > 0)
				FBGameManager.instance.AddCredit(amount, creditType);

			break;
		}

		// Set for every item type, after its effect is applied.
		PlayerPrefs.SetString("ItemPurchased", "true");
		PlayerPrefs.Save();
	}

	// Use this for initialization
	void Start()
	{
		FBGameManager.instance.CheckMd5();
	}
}
