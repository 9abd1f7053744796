/*
 * Shop entry for an upgrade whose bought state, uses and unlock come from UpgradeFactory and
 * FBGameManager. Buying calls UpgradeFactory.Add, raises the static onPurchase event and charges
 * the chosen credit. A purchase made free by the FlickRun unlock sequence skips both and
 * re-enables the play button instead. Selecting the item extends the base fill with lock, uses,
 * unlock-level and credit icon widgets. OnShow and the unlock coroutine drive the icon, lock and
 * purchased visuals.
 */
using UnityEngine;
using System.Collections;
using System;

public class UIUpgrade : UIShopItem
{
	public static event Action<UpgradeFactory.UpgradeType> onPurchase = delegate{};

	public bool m_IncreasePrice;
	public GameObject m_UnlockButton;
	public UpgradeFactory.UpgradeType m_Type;
	public UISprite m_Icon;
	public UISprite m_IconDark;
	public UISprite m_LockIcon;
	public UISprite m_Purchased;
	public UILabel m_UsesLabelAlways;
	public Animation m_UnlockFX;
	public AudioClip m_UnlockSFX;
	public UILabel m_UsesLabelSelect;
	public GameObject m_UsesObject;
	public UILabel m_UnlocksAt;
	public UILabel m_TotalUses;
	public ParticleEmitter m_PurchaseFX;
	public UIButton m_PlayButton;

	protected bool m_IsFree;

	public override int price
	{
		get
		{
			// With m_Price 100 and currentArea 3 the price is 100 + 300/2 = 250. Integer division
			// truncates, so m_Price 5 in area 1 gives 5 + 2 = 7.
			if(m_IncreasePrice)
				return m_Price + FBGameManager.instance.currentArea * m_Price / 2;

			return m_Price;
		}
	}

	public override bool unlocked
	{
		get{return FBGameManager.instance.IsUpgradeUnlocked(m_Type);}
	}

	public override bool isBought
	{
		get{return UpgradeFactory.HasUpgrade(m_Type);}
	}

	public override bool canAfford
	{
		get
		{
			// && binds tighter than ||, so a free item is affordable even while locked or short of
			// credit.
			return m_IsFree || FBGameManager.instance.GetCredit(m_CreditType) >= price && unlocked;
		}
	}

	public override bool canBuy
	{
		// A bought upgrade stays buyable while GetNumUses reports more than zero.
		get{return !isBought || UpgradeFactory.GetNumUses(m_Type) > 0;}
	}

	protected override void Start()
	{
		base.Start();

		m_IconDark.color = new Color(0.45f, 0.45f, 0.45f, 1f);
		// Items start paid, and only UnlockSequence makes one free.
		m_IsFree = false;
	}

	protected void ShowPurchase()
	{
		m_Purchased.gameObject.SetActiveRecursively(true);
		m_Purchased.enabled = true;

		if(m_PurchaseFX != null)
		{
			Instantiate(m_PurchaseFX, transform.position, transform.rotation);
		}

		// Only types listed as player textures also get a PlayerPrefs flag, stored under the
		// type's name with the value 1.
		if(Array.IndexOf(UpgradePlayerTexture.upgradeTypes, m_Type) >= 0)
		{
			Debug.Log("Saving costume: " + m_Type.ToString());
			PlayerPrefs.SetInt(m_Type.ToString(), 1);
		}

		DisplayUses();
	}

	/// <summary>
	/// Returns false whether or not anything was bought, and does nothing when canBuy is false.
	/// </summary>
	bool OnPurchase(bool forFree)
	{
		if(canBuy)
		{
			UpgradeFactory.Add(m_Type, -1);

			// The event and the charge happen only for paid purchases.
			if(!forFree)
			{
				onPurchase(m_Type);
				FBGameManager.instance.ReduceCredit(price, m_CreditType);
			}
			else if(m_PlayButton != null)
			{
				m_PlayButton.SetClickable(true);
			}

			ShowPurchase();
		}

		return false;
	}

	public override bool OnPurchase()
	{
		bool regularPurchase = OnPurchase(m_IsFree);
		// Free status lasts for a single purchase attempt, whether or not that attempt bought
		// anything.
		m_IsFree = false;
		return regularPurchase;
	}

	public override void OnSelect()
	{
		base.OnSelect();

		// Expects the price label to carry a UIUpgradePrice component.
		m_PriceLabel.GetComponent<UIUpgradePrice>().SetCreditType(m_CreditType);
		m_UnlockButton.SetUI(!unlocked);

		if(m_LockIcon)
		{
			m_LockIcon.gameObject.SetUI(!unlocked);
		}

		if(m_UsesLabelSelect)
		{
			m_UsesLabelSelect.text = UpgradeFactory.UsesLeft(m_Type).ToString();
		}

		if(m_UsesObject)
		{
			m_UsesObject.SetUI(isBought);
		}

		// Also hides the buy button when nothing is left to buy, which the base only did for
		// locked items.
		if(!canBuy || !unlocked)
		{
			m_BuyButton.gameObject.SetUI(false);
		}

		if(m_TotalUses)
		{
			m_TotalUses.text = UpgradeFactory.GetNumUses(m_Type).ToString();
		}

		// The unlock hint is visible only while the upgrade is locked.
		m_UnlocksAt.gameObject.active = !unlocked;

		FBGameManager.Level level = FBGameManager.instance.LevelThatUnlocks(m_Type);
		if(level != null)
		{
			string levelAbbreviation = Localization.TryGet("MenuUI_LevelAbbreviation");
			string areaName = Localization.TryGet(level.areaDisplayName);
			// The abbreviation and area name are joined without a space, followed by a space and
			// the level name.
			m_UnlocksAt.text = levelAbbreviation + areaName + " " + level.displayName;
		}
		else
		{
			m_UnlocksAt.text = string.Empty;
		}

		// Sets the first UISprite under the price object to the fame or coin icon.
		UISprite creditSprite = m_PriceObject.GetComponentInChildren<UISprite>();
		if(creditSprite != null)
		{
			creditSprite.spriteName = GetCreditTypeSprite();
		}

		m_BuyButton.SetFree(m_IsFree);
		// A free item shows no price at all.
		if(m_IsFree)
		{
			m_PriceObject.SetUI(false);
		}
	}

	public string GetCreditTypeSprite()
	{
		return (m_CreditType == FBGameManager.CreditType.Fame) ? "credit_icon_fame" : "credit_icon";
	}

	public void DoUnlockSequence(UILevelPrepare levelPrepare)
	{
		StartCoroutine(UnlockSequence(levelPrepare));
	}

	/// <summary>
	/// For FlickRun the item becomes free, its buy controls are hidden and the play button is
	/// disabled until the free purchase. The icon is then blacked out, and after half a second this
	/// object's animation plays to its end. If the item is still visible it selects itself through
	/// levelPrepare. Otherwise the icon, sound and unlock effect are stopped.
	/// </summary>
	IEnumerator UnlockSequence(UILevelPrepare levelPrepare)
	{
		if(m_Type == UpgradeFactory.UpgradeType.FlickRun)
		{
			m_IsFree = true;
			m_BuyButton.gameObject.SetUI(false);
			m_PriceObject.SetUI(false);

			if(m_PlayButton != null)
			{
				m_PlayButton.SetClickable(false);
			}
		}

		m_Icon.enabled = false;
		m_IconDark.gameObject.active = true;
		m_Icon.color = Color.black;

		yield return new WaitForSeconds(0.5f);

		animation.Play();
		while(animation.isPlaying)
		{
			yield return null;
		}

		// Checked after the animation, because the item may have been hidden while it played.
		bool stillShowing = gameObject.IsVisible();
		if(stillShowing)
		{
			levelPrepare.OnSelectShopItem(this);
		}
		else
		{
			m_Icon.enabled = false;
			if(audio != null)
			{
				audio.Stop();
			}
			m_UnlockFX.gameObject.SetActiveRecursively(false);
		}

		if(m_IsFree && stillShowing)
		{
			// Runs again so the free state hides the price and marks the buy button free.
			OnSelect();
		}
	}

	void OnHide()
	{
		// Stopping here also ends the wait loop in UnlockSequence.
		animation.Stop();
	}

	public virtual void OnShow()
	{
		// Exactly one of the dark and normal icons is enabled, chosen by unlock state.
		m_IconDark.enabled = !unlocked;
		m_Icon.enabled = unlocked;
		m_UnlockFX.gameObject.SetActiveRecursively(false);

		if(m_LockIcon != null)
		{
			m_LockIcon.gameObject.SetActiveRecursively(!unlocked);
		}

		if(m_Purchased != null)
		{
			m_Purchased.gameObject.SetActiveRecursively(isBought);
		}

		DisplayUses();
	}

	void DisplayUses()
	{
		if(m_UsesLabelAlways)
		{
			// The label is hidden when no uses are left.
			if(UpgradeFactory.UsesLeft(m_Type) > 0)
			{
				m_UsesLabelAlways.gameObject.active = true;
				m_UsesLabelAlways.text = UpgradeFactory.UsesLeft(m_Type).ToString();
			}
			else
			{
				m_UsesLabelAlways.gameObject.active = false;
			}
		}
	}

	void UnlockAnimStep1()
	{
		// Fades the icon from black to white over half a second and plays the unlock sound.
		m_Icon.enabled = true;
		m_Icon.color = Color.black;
		TweenColor.Begin(m_Icon.gameObject, 0.5f, Color.white).from = Color.black;
		NGUITools.PlaySound(m_UnlockSFX);
	}

	void ShowUnlockFX()
	{
		m_UnlockFX.gameObject.SetActiveRecursively(true);
		m_UnlockFX.Play();
	}
}
