// The host's shop parts of the menu and level scenes: energy, the coin and fame counters, Level Prepare's upgrades and
// costumes, area unlocks, the shop, the library with the NGUI example kit, and the real-money store.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Builds the menu's shop parts under ui, in dependency order: first the services, the store
	/// page and the not-enough-credit dialog, which later pages and buttons take as arguments. Then
	/// come the top bar with its energy dialog, the main page's links, Level Prepare, Area Select,
	/// the shop and the library.
	/// </summary>
	static partial void MenuShop(GameObject ui)
	{
		// The menu and level scenes both call ShopServices, so each scene gets its own Inventory
		// and Energy objects.
		ShopServices();
		GameObject store = ShopStore(ui);
		UIWidgetCollection noCredit = ShopDialog(ui, "Not Enough Credit", "You need more coins or fame.");
		// Get More closes this dialog and opens the store page made just above, so ShopStore must
		// run before this line.
		ShopButton<UIButtonActivateMenu>(noCredit.gameObject, "Get More", "Store", b => { b.m_CurrentMenu = noCredit; b.m_NextMenu = Collection(store); });

		GameObject bar = Make("Top Bar", ui);
		Add<UICredit>(ShopLabel(bar, "Coins", "").gameObject, c => c.m_CreditType = FBGameManager.CreditType.Coins);
		Add<UICredit>(ShopLabel(bar, "Fame", "").gameObject, c => c.m_CreditType = FBGameManager.CreditType.Fame);
		UIEnergy energy = ShopEnergyBar(bar);
		Add<UILabelEnergyTime>(ShopLabel(bar, "Energy Time", "").gameObject);
		// A null text makes ShopDialog skip the message label; the dialog's titles come from
		// ShopGetEnergy instead.
		UIWidgetCollection getEnergy = ShopDialog(ui, "Get Energy", null);
		getEnergy.gameObject.tag = "GetEnergyDialog";
		// In the menu the dialog gets the bar's UIEnergy and the no-credit dialog; LevelShop
		// passes null for both.
		ShopGetEnergy(getEnergy.gameObject, energy, noCredit);
		Add<EventEnergy>(ShopButton<UIButtonEnergy>(bar, "More Energy", "+", b => b.m_EnergyDialog = getEnergy).gameObject);

		GameObject main = ShopPage(ui, "Main");
		// Add runs the init at once, inside the loop, so each button gets the page name of its own
		// iteration: Store, Shop and then Library.
		foreach (string name in new[] { "Store", "Shop", "Library" })
			Add<ButtonLoadMenu>(Button(main, name, name), b => b.m_MenuPage = name);
		GameObject full = Button(main, "Buy Full Game", "Get the full game");
		Add<UIDisableIfItemBought>(full, d => d.m_ProductID = Inventory.StoreItem.GamePurchase);
		Add<ButtonLoadMenu>(full, b => b.m_MenuPage = "Store");

		ShopPrepare(ShopPage(ui, "Level Prepare"), noCredit);
		ShopAreas(ui, ShopPage(ui, "Area Select"), noCredit);

		GameObject shop = ShopPage(ui, "Shop");
		// ShopDetail makes one title, text, price and buy set on the shop page, and both unlock
		// items point at it.
		Action<UIShopItem> detail = ShopDetail(Add<UIShopBase>(shop, s => s.m_NotEnoughCredit = noCredit).gameObject);
		ShopItem<UIShopUnlock>(shop, "Unlock Pitch", detail, u => { u.m_Area = "Pitch"; u.m_Price = 500; u.m_Description = "Play the Pitch levels now."; });
		// The unlock with m_EveryThing has no area, unlike the Pitch unlock above.
		ShopItem<UIShopUnlock>(shop, "Unlock All", detail, u => { u.m_EveryThing = true; u.m_Price = 2000; u.m_Description = "Every level, open."; });
		Back(shop, "Main");

		GameObject library = ShopPage(ui, "Library");
		// The library gets its own detail widgets, so its cards don't share the shop page's title,
		// price or buy button.
		detail = ShopDetail(Add<UILibrary>(library, l => l.m_NotEnoughCredit = noCredit).gameObject);
		ShopItem<UILibraryItemPlayer>(library, "Striker Card", detail, i => { ShopLibraryItem(i, 200, FBGameManager.CreditType.Coins); i.m_Gradient = ShopSprite(i.gameObject, "Striker Card Gradient", "Gradient").gameObject; });
		ShopItem<UILibraryItem>(library, "Keeper Card", detail, i => ShopLibraryItem(i, 50, FBGameManager.CreditType.Fame));
		GameObject kit = Make("Kit", library);
		// Builds three items, one per slot, with levels 1 to 10. Body is named Shirt and the other
		// two keep their slot names, Boots and Bracers.
		Add<InvDatabase>(kit, d => d.items = new[] { InvBaseItem.Slot.Boots, InvBaseItem.Slot.Body, InvBaseItem.Slot.Bracers }
			.Select(s => new InvBaseItem { name = s == InvBaseItem.Slot.Body ? "Shirt" : s.ToString(), slot = s, minItemLevel = 1, maxItemLevel = 10 }).ToList());
		InvEquipment wearing = Add<InvEquipment>(Make("Player Kit", library));
		Add<EquipItems>(wearing.gameObject, e => e.itemIDs = new[] { 0 });
		ShopButton<EquipRandomItem>(library, "Equip Random", "Random kit", e => e.equipment = wearing);
		// Each slot object gets a collider and a UIEquipmentSlot tied to the Player Kit equipment.
		// Its item label is a child named after the slot, such as "Boots Item".
		foreach (InvBaseItem.Slot s in new[] { InvBaseItem.Slot.Boots, InvBaseItem.Slot.Body, InvBaseItem.Slot.Bracers })
		{
			GameObject slot = Make(s + " Slot", library);
			Add<BoxCollider>(slot);
			Add<UIEquipmentSlot>(slot, e => { e.equipment = wearing; e.slot = s; e.label = ShopLabel(slot, s + " Item", ""); });
		}
		Back(library, "Main");
	}

	// The level: the energy clock and catalogue, energy refill in the HUD's get-energy dialog, the infinite-energy offer.
	static partial void LevelShop(GameObject level)
	{
		// Needs the level to hold an object tagged InGameMenu with an InGameMenu component whose
		// get-energy dialog is set. Otherwise the calls below hit a null reference.
		ShopServices();
		GameObject root = GameObject.FindWithTag("InGameMenu");
		InGameMenu menu = root.GetComponent<InGameMenu>();
		UIWidgetCollection getEnergy = menu.m_GetEnergyDialog;
		// With no UIEnergy and no no-credit dialog, the level's refill button has no
		// not-enough-credit dialog to show.
		ShopGetEnergy(getEnergy.gameObject, null, null);
		// Only m_CurrentMenu is set, so Close hides the dialog and opens nothing.
		ShopButton<UIButtonActivateMenu>(getEnergy.gameObject, "Close", "Close", b => b.m_CurrentMenu = getEnergy);
		// Shown by the HUD (SetActiveRecursively): its state machine, added first, starts before its store opens.
		GameObject offer = Make("Infinite Energy Offer", root.transform.parent.gameObject);
		ShopIAP(offer);
		// m_ShowOnStart is set here, yet the whole offer is switched off below until the HUD turns
		// it on.
		UIWidgetCollection window = Add<UIWidgetCollection>(offer, c => c.m_ShowOnStart = true);
		ShopOffer(offer);
		GameObject later = ShopButton<UIButtonActivateMenu>(offer, "Later", "Later", b => b.m_CurrentMenu = window).gameObject;
		Add<UIButtonReactivateInfiniteEnergyOffer>(later);
		offer.SetActiveRecursively(false);
		// The InGameMenu keeps the offer so it can show it later.
		menu.m_EnergySpecialOffer = offer;
	}

	// The store catalogue (kept across scenes) and the energy clock.
	static void ShopServices()
	{
		Add<Inventory>(Make("Inventory"), i =>
		{
			i.m_CoinsAmount = 500;
			i.m_StackOfCoinsAmount = 1200;
			i.m_MoneyBagAmount = 2500;
			i.m_MoneyBagsAmount = 6000;
			i.m_LoadsOfCashAmount = 15000;
			i.m_MotherloadAmount = 40000;
			// Six fame amounts, as many as the coin amounts set above.
			i.m_FameAmounts = new[] { 100, 250, 500, 1200, 3000, 8000 };
		});
		Add<Energy>(Make("Energy"));
	}

	// The page of that name under the UI, made when the menu has none.
	static GameObject ShopPage(GameObject ui, string name)
	{
		// Looks only at direct children of ui; when the name is missing, Page builds a new page.
		Transform page = ui.transform.FindChild(name);
		return page != null ? page.gameObject : Page(ui, name);
	}

	static UILabel ShopLabel(GameObject parent, string name, string text)
	{
		return Add<UILabel>(Make(name, parent), l => l.text = text);
	}

	static UISprite ShopSprite(GameObject parent, string name, string sprite)
	{
		return Add<UISprite>(Make(name, parent), s => s.spriteName = sprite);
	}

	// A button whose script gets its sprite and caption.
	static T ShopButton<T>(GameObject parent, string name, string caption, Action<T> init = null) where T : MonoBehaviour
	{
		GameObject b = Button(parent, name, caption);
		// The wiring runs before init, so an init, or a caller such as ShopBuy, can already use
		// the button's sprite and label.
		return Add<T>(b, c =>
		{
			UIButton button = c as UIButton;
			if (button != null)
			{
				// GetComponentInChildren also searches b itself and takes the first match it
				// finds, here the button's own sprite and label.
				button.sprite = b.GetComponentInChildren<UISprite>();
				button.label = b.GetComponentInChildren<UILabel>();
			}
			if (init != null)
				init(c);
		});
	}

	static UIButtonBuy ShopBuy(GameObject parent, string name)
	{
		// The caption is a localization key, and UILocalize on the label turns it into text. This
		// reads buy.label, which ShopButton only sets when the script is a UIButton.
		UIButtonBuy buy = ShopButton<UIButtonBuy>(parent, name, "MenuUI_Buy");
		Add<UILocalize>(buy.label.gameObject);
		return buy;
	}

	// A dialog beside the pages, with its message and a close button.
	static UIWidgetCollection ShopDialog(GameObject parent, string name, string text)
	{
		// The dialog is a child of parent, next to the pages rather than inside one.
		GameObject go = Make(name, parent);
		UIWidgetCollection dialog = Add<UIWidgetCollection>(go);
		if (text != null)
			ShopLabel(go, name + " Text", text);
		// Close only names the dialog itself as the current menu, so it hides this dialog and
		// opens nothing else.
		ShopButton<UIButtonActivateMenu>(go, "Close", "Close", b => b.m_CurrentMenu = dialog);
		return dialog;
	}

	static UIEnergy ShopEnergyBar(GameObject parent)
	{
		GameObject go = Make("Energy Bar", parent);
		return Add<UIEnergy>(go, e =>
		{
			e.m_BarUI = Add<UIFilledSprite>(Make("Energy Fill", go), s => s.spriteName = "EnergyBar");
			e.m_FXIncrease = Make("Energy Up FX", go);
			e.m_FXDecrease = Make("Energy Down FX", go);
			e.m_OutOfEnergy = ShopSprite(go, "Out Of Energy", "OutOfEnergy");
		});
	}

	// The get-energy dialog's titles and its refill for fame.
	static void ShopGetEnergy(GameObject dialog, UIEnergy energy, UIWidgetCollection noFame)
	{
		// The two titles are separate labels, one for recharging and one for running out.
		Add<UIGetEnergy>(dialog, g =>
		{
			g.m_TitleRecharge = ShopLabel(dialog, "Recharge Title", "Refill your energy?");
			g.m_TitleOut = ShopLabel(dialog, "Out Title", "Out of energy!");
			g.m_UIEnergy = energy;
		});
		// The refill button gets its own cost label, and noFame as the dialog to show when credit
		// is short. That dialog is null in the level.
		ShopButton<UIButtonEnergyFill>(dialog, "Fill Energy", "Refill", f => { f.m_LabelCost = ShopLabel(dialog, "Fill Cost", ""); f.m_UINoCredit = noFame; });
	}

	// The real-money store page: its products, the infinite-energy offer and restore.
	static GameObject ShopStore(GameObject ui)
	{
		GameObject page = ShopPage(ui, "Store");
		ShopIAP(page);
		Add<UIShopSelectFirstItem>(page);
		// Only Money Bag has an ideal discount above zero (0.2), so it alone gets a discount label
		// in ShopProduct.
		ShopProduct(page, "Coins", Inventory.StoreItem.Credit_Coins, 0);
		ShopProduct(page, "Money Bag", Inventory.StoreItem.Credit_MoneyBag, 0.2f);
		ShopProduct(page, "Fame", Inventory.StoreItem.SoccerMoves_Fame_1, 0);
		ShopProduct(page, "Full Game", Inventory.StoreItem.GamePurchase, 0);
		ShopProduct(page, "Coin Multiplier", Inventory.StoreItem.SoccerMoves_CoinMultiplier, 0);
		ShopProduct(page, "Infinity Drink", Inventory.StoreItem.SoccerMoves_InfinityDrink, 0);
		ShopOffer(page);
		UIWidgetCollection waiting = ShopDialog(page, "Restoring", "Restoring your purchases...");
		// The restore button shows the Restoring dialog made above as its waiting screen.
		ShopButton<UIRestoreButton>(page, "Restore", "Restore purchases", r => { r.m_AndroidPublicKey = "host-public-key"; r.m_Waiting = waiting; });
		Add<AppleRestoreButton>(Button(page, "Apple Restore", "Restore"));
		Back(page, "Main");
		return page;
	}

	// The platform's product loader, and the purchase state machine with a state (and its message) per state id.
	static void ShopIAP(GameObject go)
	{
		// The state machine is added before the product loader and before the per-state children
		// made below.
		Add<IAPStateMachine>(go);
		Add<AndroidProductLoader>(go, l => l.m_GoogleLicenceKey = "host-licence-key");
		Dictionary<IAPStateMachine.State, string> texts = new Dictionary<IAPStateMachine.State, string>
		{
			{ IAPStateMachine.State.LoadingContent, "Loading the store..." },
			{ IAPStateMachine.State.PurchaseInProgress, "Buying..." },
			{ IAPStateMachine.State.NetworkError, "The store cannot be reached." },
			{ IAPStateMachine.State.ParentalMode, "Purchases are turned off on this device." },
			{ IAPStateMachine.State.PurchaseFailed, "The purchase failed." },
		};
		// Makes one child per enum value, named after the state. Only the five states in texts get
		// a message dialog; every other state's m_UI stays unset.
		foreach (IAPStateMachine.State s in Enum.GetValues(typeof(IAPStateMachine.State)))
		{
			GameObject state = Make(s.ToString(), go);
			Add<IAPState>(state, st =>
			{
				st.m_State = s;
				if (texts.ContainsKey(s))
					st.m_UI = ShopDialog(state, s + " Message", texts[s]);
			});
		}
	}

	// A product: selecting it shows its details and buy button.
	static void ShopProduct(GameObject page, string name, Inventory.StoreItem id, float idealDiscount)
	{
		GameObject go = Make(name, page);
		Add<BoxCollider>(go);
		// Depends on the enum's order. Ids declared before GamePurchase count as consumables and
		// get no Owned sprite. GamePurchase and every later id get one, plus the "Yours for good."
		// text.
		bool consumable = id < Inventory.StoreItem.GamePurchase;
		Add<UICreditShopItem>(go, i =>
		{
			i.m_ProductID = id;
			// The title is a localization key made from the enum name, such as
			// "MenuUI_Shop_Credit_Coins".
			i.m_Title = ShopLabel(go, name + " Title", "MenuUI_Shop_" + id);
			Add<UILocalize>(i.m_Title.gameObject);
			i.m_Price = ShopLabel(go, name + " Price", "");
			// The Owned sprite, the text, the buy button and any discount label all sit under this
			// details object.
			i.m_DescriptionUI = Make(name + " Details", go);
			i.m_Purchased = consumable ? null : ShopSprite(i.m_DescriptionUI, name + " Owned", "Owned");
			i.m_Description = ShopLabel(i.m_DescriptionUI, name + " Text", consumable ? "Credit for the shop." : "Yours for good.");
			i.m_BuyButton = ShopBuy(i.m_DescriptionUI, "Buy").gameObject;
			// The buy button gets an Animation with no clip added here.
			Add<Animation>(i.m_BuyButton);
			i.m_IdealDiscount = idealDiscount;
			if (idealDiscount > 0)
				i.m_DiscountUI = ShopLabel(i.m_DescriptionUI, name + " Discount", "");
		});
	}

	// The infinite-energy offer, a direct child of its store.
	static void ShopOffer(GameObject store)
	{
		GameObject go = Make("Energy Offer", store);
		ShopLabel(go, "Energy Offer Text", "Infinite energy: play as much as you like!");
		Add<UISpecialOffer>(go, o =>
		{
			o.m_ProductID = Inventory.StoreItem.SoccerMoves_InfinityDrink;
			o.m_UIPriceNew = ShopLabel(go, "Energy Offer Price", "");
			// The offer names its own object to switch off when it closes.
			o.m_DisableOnClose = go;
		});
		ShopBuy(go, "Buy Offer");
	}

	// The selected item's title, text, price and buy button, shared by the items of a shop page.
	static Action<UIShopItem> ShopDetail(GameObject page)
	{
		// Builds the shared widgets once; each call to ShopDetail adds another full set to the
		// page.
		UILabel title = ShopLabel(page, "Item Title", "");
		UILabel text = ShopLabel(page, "Item Text", "");
		GameObject price = Make("Price", page);
		ShopSprite(price, "Price Icon", "credit_icon");
		UILabel priceLabel = ShopLabel(price, "Price Label", "");
		UIButtonBuy buy = ShopBuy(page, "Buy");
		// The returned action only points an item at these shared widgets, and calling it again
		// changes nothing new.
		return i => { i.m_TitleLabel = title; i.m_DescriptionLabel = text; i.m_PriceObject = price; i.m_PriceLabel = priceLabel; i.m_BuyButton = buy; };
	}

	static T ShopItem<T>(GameObject parent, string name, Action<UIShopItem> detail, Action<T> init) where T : UIShopItem
	{
		GameObject go = Make(name, parent);
		Add<BoxCollider>(go);
		return Add<T>(go, i =>
		{
			// m_Title is the object's name, as given by the caller.
			i.m_Title = name;
			i.m_Background = ShopSprite(go, name + " Box", "BOX_withRay");
			// detail runs before init, so an item's own init can replace any shared widget.
			detail(i);
			init(i);
		});
	}

	static void ShopLibraryItem(UILibraryItem item, int price, FBGameManager.CreditType credit)
	{
		// item.name is the GameObject's name, so "Striker Card" gives the id "Library.Striker
		// Card".
		string name = item.name;
		item.m_ItemID = "Library." + name;
		item.m_Price = price;
		item.m_CreditType = credit;
		item.m_Description = "A card for your collection.";
		item.m_Icon = ShopSprite(item.gameObject, name + " Icon", "Card");
		item.m_Purchased = ShopSprite(item.gameObject, name + " Owned", "Owned");
	}

	// Level Prepare: upgrades and costumes on a swiper, the shared details, unlocking early and the play button.
	static void ShopPrepare(GameObject page, UIWidgetCollection noCredit)
	{
		// This part needs a UIShopItem hook, so the shared details come from ShopDetail below.
		UILevelPrepare prepare = Add<UILevelPrepare>(page, p => p.m_NotEnoughCredit = noCredit);
		Action<UIShopItem> detail = ShopDetail(page);
		// Finds the price label that ShopDetail just made. First throws if the page has no label
		// named "Price Label".
		UILabel priceLabel = page.GetComponentsInChildren<UILabel>().First(l => l.name == "Price Label");
		Add<UIUpgradePrice>(priceLabel.gameObject, p => { p.m_FontCoins = Add<UIFont>(Make("Coin Font", page)); p.m_FontFame = Add<UIFont>(Make("Fame Font", page)); });
		GameObject uses = Make("Uses", page);
		UILabel usesLeft = ShopLabel(uses, "Uses Left", "");
		UILabel totalUses = ShopLabel(uses, "Total Uses", "");
		UILabel unlocksAt = ShopLabel(page, "Unlocks At", "");
		UIButtonLoadLastLevel play = ShopButton<UIButtonLoadLastLevel>(page, "Kick Off", "Play");

		GameObject unlock = Make("Unlock Upgrade", page);
		UIWidgetCollection unlockDialog = Add<UIWidgetCollection>(unlock);
		ShopButton<UIButtonUnlockUpgrade>(unlock, "Unlock Now", "Unlock", u =>
		{
			u.m_LevelPrepare = prepare;
			// The no-credit dialog is passed as this button's shop.
			u.m_Shop = noCredit;
			u.m_UnlockScreens = new[] { unlockDialog };
			u.m_Discription = ShopLabel(unlock, "Unlock Text", "");
			u.m_Price = ShopLabel(unlock, "Unlock Price", "");
			u.m_UpgradeIcon = ShopSprite(unlock, "Unlock Icon", "");
			u.m_CreditTypeIcon = ShopSprite(unlock, "Unlock Credit", "");
		});
		ShopButton<UIButtonActivateMenu>(unlock, "Cancel", "Cancel", b => b.m_CurrentMenu = unlockDialog);
		// This button opens the unlock dialog. Each upgrade gets it through the shared action
		// below.
		GameObject unlockButton = ShopButton<UIButtonActivateMenu>(page, "Unlock", "Unlock early", b => b.m_NextMenu = unlockDialog).gameObject;

		GameObject panels = Make("Upgrade Panels", page);
		UISwipeActivator swipe = Add<UISwipeActivator>(panels);
		GameObject upgrades = Make("Upgrades", panels);
		GameObject costumes = Make("Costumes", panels);
		// The swiper's options are Upgrades first, then Costumes.
		swipe.options.Add(upgrades);
		swipe.options.Add(costumes);
		prepare.m_Slider = swipe;
		prepare.m_NextButton = play.gameObject;
		// Only a Back child that already exists is used; otherwise m_BackButton stays null.
		Transform back = page.transform.FindChild("Back");
		prepare.m_BackButton = back != null ? back.gameObject : null;

		// Runs inside each ShopUpgrade after its own widgets are made, and before that item's
		// init.
		Action<UIUpgrade> shared = u =>
		{
			detail(u);
			u.m_UnlockButton = unlockButton;
			u.m_UsesObject = uses;
			u.m_UsesLabelSelect = usesLeft;
			u.m_TotalUses = totalUses;
			u.m_UnlocksAt = unlocksAt;
			u.m_PlayButton = play;
		};
		// The upgrades that the game names for Level Prepare (UpgradeFactory's MenuUI_Upgrade_ titles), Rewind first.
		ShopUpgrade<UIUpgrade>(upgrades, "Rewind", UpgradeFactory.UpgradeType.UndoMove, 200, shared, null);
		ShopUpgrade<UIUpgrade>(upgrades, "Super Complete", UpgradeFactory.UpgradeType.CompleteLevel, 500, shared, null);
		ShopUpgrade<UIUpgrade>(upgrades, "Chill Drink", UpgradeFactory.UpgradeType.PowerBoots, 100, shared, null);
		ShopUpgrade<UIUpgrade>(upgrades, "Speed Boots", UpgradeFactory.UpgradeType.EnergyDrink, 100, shared, null);
		ShopUpgrade<UIUpgrade>(upgrades, "Power Boots", UpgradeFactory.UpgradeType.ProKit, 150, shared, null);
		// Focus Drink is the only upgrade here with m_IncreasePrice set.
		ShopUpgrade<UIUpgrade>(upgrades, "Focus Drink", UpgradeFactory.UpgradeType.EasyGoal, 150, shared, u => u.m_IncreasePrice = true);
		ShopUpgrade<UIUpgrade>(upgrades, "Dribble", UpgradeFactory.UpgradeType.FlickRun, 200, shared, null);
		ShopUpgrade<UIUpgrade>(upgrades, "Pro Dribble", UpgradeFactory.UpgradeType.SuperFlickRun, 400, shared, null);
		ShopUpgrade<UIUpgrade>(upgrades, "Chip", UpgradeFactory.UpgradeType.Chip, 200, shared, null);
		ShopUpgrade<UIUpgrade>(upgrades, "Pro Chip", UpgradeFactory.UpgradeType.SuperChip, 400, shared, null);
		ShopUpgrade<UIUpgrade>(upgrades, "Curve Shot", UpgradeFactory.UpgradeType.CurveShot, 300, shared, null);
		ShopUpgrade<UIUpgrade>(upgrades, "Pro Shot", UpgradeFactory.UpgradeType.SuperCurveShot, 600, shared, null);
		// Titled Pro Shot too, as the game names it.
		ShopUpgrade<UIUpgrade>(upgrades, "Defeat Goalie", UpgradeFactory.UpgradeType.DefeatGoalie, 300, shared, null);
		// The default costume costs 0.
		ShopUpgrade<UIUpgradeTexture>(costumes, "You", UpgradeFactory.UpgradeType.CostumeNormal, 0, shared, null);
		ShopUpgrade<UIUpgradeTexture>(costumes, "Zombie", UpgradeFactory.UpgradeType.CostumeZombie, 300, shared, null);
		// Platform's Social finds this Share For Gold button by name and adds a Facebook share
		// with the gold kit as its reward. If the button does not exist when Social runs, it gets
		// no share.
		ShopUpgrade<UIShopItemFacebook>(costumes, "Gold", UpgradeFactory.UpgradeType.CostumeGold, 500, shared, f => { f.m_Title = "Gold kit"; f.m_FacebookButton = Button(costumes, "Share For Gold", "Share"); });
	}

	// An upgrade or costume with its icons, lock, uses and unlock animation (whose events run its steps).
	static T ShopUpgrade<T>(GameObject panel, string name, UpgradeFactory.UpgradeType type, int price, Action<UIUpgrade> shared, Action<T> init) where T : UIUpgrade
	{
		GameObject go = Make(name, panel);
		Add<BoxCollider>(go);
		// A one-second clip with events at 0.3 and 0.6 seconds, which call UnlockAnimStep1 and
		// ShowUnlockFX on this object's scripts.
		AnimationClip clip = new AnimationClip { length = 1 };
		clip.AddEvent(new AnimationEvent { time = 0.3f, functionName = "UnlockAnimStep1" });
		clip.AddEvent(new AnimationEvent { time = 0.6f, functionName = "ShowUnlockFX" });
		// The clip is stored as "Unlock" and does not play until it is started.
		Add<Animation>(go, a => { a.playAutomatically = false; a.AddClip(clip, "Unlock"); });
		string icon = UpgradeFactory.GetIcon(type);
		return Add<T>(go, u =>
		{
			u.m_Type = type;
			u.m_Price = price;
			u.m_Title = "MenuUI_Upgrade_" + UpgradeFactory.GetShortName(type);
			// A type with uses shows them, for example "Uses: 3". A type with none, like a
			// costume, shows "A new look.".
			u.m_Description = UpgradeFactory.GetNumUses(type) > 0 ? "Uses: " + UpgradeFactory.GetNumUses(type) : "A new look.";
			u.m_Background = ShopSprite(go, name + " Box", "BOX_withRay");
			u.m_Icon = ShopSprite(go, name + " Icon", icon);
			// The dark icon uses the same sprite as the normal icon.
			u.m_IconDark = ShopSprite(go, name + " Dark", icon);
			u.m_LockIcon = ShopSprite(go, name + " Lock", "Lock");
			u.m_Purchased = ShopSprite(go, name + " Owned", "Owned");
			u.m_UsesLabelAlways = ShopLabel(go, name + " Uses", "");
			u.m_UnlockFX = Add<Animation>(Make(name + " FX", go));
			UIUpgradeTexture costume = u as UIUpgradeTexture;
			if (costume != null)
			{
				costume.m_EquippedUI = ShopSprite(go, name + " Equipped", "Equipped").gameObject;
				// The costume's Equipped marker starts hidden.
				costume.m_EquippedUI.active = false;
			}
			shared(u);
			if (init != null)
				init(u);
		});
	}

	// The areas after the first: an unlock popup page each (bought with fame) and the area's unlock animation.
	static void ShopAreas(GameObject ui, GameObject page, UIWidgetCollection noFame)
	{
		// A page without a swiper, such as a page ShopPage has just made, gets no area unlocks.
		UISwipeActivator areas = page.GetComponentInChildren<UISwipeActivator>();
		if (areas == null)
			return;
		List<UIButtonUnlock.SelectionToCollection> map = new List<UIButtonUnlock.SelectionToCollection>();
		int price = 100;
		// The first option is skipped and stays open. The next ones cost 100, 300 and 900 fame, as
		// the price triples after each.
		foreach (GameObject option in areas.options.Skip(1))
		{
			string area = option.name;
			// cost keeps this area's price before price is tripled for the next area.
			int cost = price;
			price *= 3;
			Add<Animation>(option, a => { a.playAutomatically = false; a.AddClip(new AnimationClip { length = 1.5f }, "Unlock"); });
			GameObject popup = Page(ui, "Unlock " + area);
			ShopLabel(popup, "Unlock " + area + " Text", "Open " + area + " for fame:");
			ShopButton<UIButtonUnlockBuy>(popup, "Buy Area", "Unlock", b =>
			{
				b.m_Area = area;
				b.m_Price = cost;
				b.m_PriceLabel = ShopLabel(popup, "Unlock " + area + " Price", "");
				b.m_CurrencySprite = ShopSprite(popup, "Unlock " + area + " Fame", "credit_icon_fame");
				// After buying, the button goes back to the Area Select page's collection.
				b.m_SelectCollection = Collection(page);
				b.m_Shop = noFame;
			});
			Back(popup, "Area Select");
			// Pairs each locked option with its popup, so the Unlock Area button can open the
			// popup for the selected area.
			map.Add(new UIButtonUnlock.SelectionToCollection { selection = option, collection = Collection(popup) });
		}
		Add<UIButtonUnlock>(Button(page, "Unlock Area", "Unlock area"), u => { u.m_AreaSelect = areas; u.m_SelectionMap = map; });
	}
}
