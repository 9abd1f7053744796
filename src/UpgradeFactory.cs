/*
 * Maps each UpgradeType value to its implementing class, icon name, localization key and default
 * use count, and builds upgrade instances by reflection. Add and the lookups read and change the
 * shared upgrade list on FBGameManager.instance, so that manager must exist before they run.
 * Create gets the class from GetClassType, invokes its parameterless constructor, stamps the enum
 * value and calls Init with a use count. Add either tops up a matching stored upgrade or stores a
 * new one from Create. Several costume values share one class, so lookups match on both class and
 * enum value.
 */
using UnityEngine;
using System.Linq;
using System.Reflection;


public class UpgradeFactory 
{
	/// <summary>
	/// Members are implicit integers, and UpgradePlayerTexture saves the active costume to
	/// PlayerPrefs as one, so inserting or reordering members changes what saved numbers mean; None
	/// is the fallback from StringToUpgrade.
	/// </summary>
	public enum UpgradeType
	{
		PowerBoots,
		EnergyDrink,
		ProKit,
		Dribble,
		FlickRun,
		BendPass,
		Chip,
		CompleteLevel,
		NoSkill,
		EasyGoal,
		SuperChip,			
		SuperFlickRun,
		CurveShot,
		ChipShot,				
		CostumeNormal,
		CostumeAgent, 
		CostumeGold,
		CostumeZombie,
		CostumeNinja,
		CostumeVampire,
		CostumeRambo,
		DoublePoints,
		CostumeChina,
		CostumeEngland,
		CostumeFrance,
		CostumeGermany,
		CostumeSpain,
		CostumeUSA,
		CostumePackAction,
		CostumePackCountries,
		CostumePackActionCombo1,
		CostumePackActionCombo2,
		UndoMove,
		SuperCurveShot,
		DefeatGoalie,
		CostumeXmasElf,
		CostumeXmasJumper,
		CostumeXmasSanta,
		CostumeXmasSnowMan,
		CostumePanda,
		CostumePumpkinHead,
		CostumeRobot,
		CostumeSpaceman,
		CostumeSamba,
		CostumeWizard,
		None
	}
	
	/// <summary>
	/// A numToAdd above zero overrides the default count, while zero or the default -1 falls back
	/// to GetNumUses: Create(PowerBoots) calls Init(2) and Create(PowerBoots, 5) calls Init(5).
	/// Returns null when the value has no class (ChipShot, DoublePoints, the four costume packs and
	/// None) or the class has no parameterless constructor.
	/// </summary>
	public static Upgrade Create( UpgradeType type, int numToAdd = -1 )
	{
		System.Type classType = GetClassType(type);
		if (classType == null)
		{
			return null;
		}
		ConstructorInfo constructor = classType.GetConstructor(System.Type.EmptyTypes);
		if (constructor != null)
		{
			Upgrade upgrade = constructor.Invoke(null) as Upgrade;
			// The enum value is set before Init; it is what tells apart costume instances that
			// share one class.
			upgrade.upgradeType = type;
			// Costumes and other values without an entry in GetNumUses get -1, and that is what
			// Init receives.
			int uses = numToAdd > 0 ? numToAdd : GetNumUses( type );
			upgrade.Init( uses );
			return upgrade;
		}
		return null;
	}
	
	/// <summary>
	/// Many-to-one: all 23 costume values return UpgradePlayerTexture. Values without a case return
	/// null, which makes Create return null and GetUpgrade find nothing.
	/// </summary>
	public static System.Type GetClassType( UpgradeType type )
	{
		switch ( type )
		{
		case UpgradeType.PowerBoots:
			return typeof(UpgradePowerBoots);
		case UpgradeType.EnergyDrink:
			return typeof(UpgradeEnergyDrink);
		case UpgradeType.ProKit:
			return typeof(UpgradeProKit);
		case UpgradeType.Dribble:
			return typeof(UpgradeDribble);
		case UpgradeType.FlickRun:
			return typeof(UpgradeFlickRun);
		case UpgradeType.BendPass:
			return typeof(UpgradeBendPass);
		case UpgradeType.Chip:
			return typeof(UpgradeChip);
		case UpgradeType.CostumeNormal:
		case UpgradeType.CostumeAgent: 
		case UpgradeType.CostumeGold:
		case UpgradeType.CostumeZombie:
		case UpgradeType.CostumeNinja:
		case UpgradeType.CostumeVampire:
		case UpgradeType.CostumeRambo:
		case UpgradeType.CostumeChina:
		case UpgradeType.CostumeEngland:
		case UpgradeType.CostumeFrance:
		case UpgradeType.CostumeGermany:
		case UpgradeType.CostumeSpain:
		case UpgradeType.CostumeUSA:
		case UpgradeType.CostumeXmasElf:
		case UpgradeType.CostumeXmasJumper:
		case UpgradeType.CostumeXmasSanta:
		case UpgradeType.CostumeXmasSnowMan:
		case UpgradeType.CostumePanda:
		case UpgradeType.CostumePumpkinHead:
		case UpgradeType.CostumeRobot:
		case UpgradeType.CostumeSpaceman:
		case UpgradeType.CostumeSamba:
		case UpgradeType.CostumeWizard:
			return typeof(UpgradePlayerTexture);
		case UpgradeType.CompleteLevel:
			return typeof(UpgradeCompleteLevel);
		case UpgradeType.NoSkill:
			return typeof (UpgradeNoSkill);
		case UpgradeType.EasyGoal:
			return typeof(UpgradeEasyGoal);
		case UpgradeType.SuperChip:
			return typeof(UpgradeSuperChip);
		case UpgradeType.SuperFlickRun:
			return typeof(UpgradeSuperFlickRun);
		case UpgradeType.CurveShot:
			return typeof(UpgradeCurveShot);
		case UpgradeType.UndoMove:
			return typeof(UpgradeUndoMove);
		case UpgradeType.SuperCurveShot:
			return typeof(UpgradeSuperCurveShot);
		case UpgradeType.DefeatGoalie:
			return typeof(UpgradeDefeatGoalie);
		default:
			return null;
		}
	}
	
	/// <summary>
	/// Icon names do not follow the enum names (PowerBoots gets Upgrade_ChillDrink, EnergyDrink
	/// gets Upgrade_SpeedBoots). FlickRun and Dribble share an icon, as do CurveShot and
	/// SuperCurveShot. NoSkill yields an empty name, and unlisted values such as DoublePoints or
	/// None yield "Pink button".
	/// </summary>
	public static string GetIcon( UpgradeType type )
	{
		switch ( type )
		{
		case UpgradeType.PowerBoots:
			return "Upgrade_ChillDrink";
		case UpgradeType.EnergyDrink:
			return "Upgrade_SpeedBoots";
		case UpgradeType.ProKit:
			return "Upgrade_PowerBoots";
		case UpgradeType.CompleteLevel:
			return "Upgrade_SuperCan";
		case UpgradeType.NoSkill:
			return string.Empty;
		case UpgradeType.EasyGoal:
			return "Upgrade_FocusDrink";
		case UpgradeType.UndoMove:
			return "Upgrade_RewindCan";
		case UpgradeType.Dribble:
			return "Advanced_Icon_DRIBBLE";
		case UpgradeType.FlickRun:
			return "Advanced_Icon_DRIBBLE";
		case UpgradeType.BendPass:
			return "Advanced_Icon_BendPass";
		case UpgradeType.Chip:
			return "Advanced_Icon_ChipPass";
		case UpgradeType.CurveShot:
			return "Advanced_Icon_CurveShot";
		case UpgradeType.ChipShot:
			return "Advanced_Icon_ChipShot";
		case UpgradeType.SuperChip:
			return "LevelUP_ChipPass";
		case UpgradeType.SuperFlickRun:
			return "LevelUP_DRIBBLE";
		case UpgradeType.SuperCurveShot:
			return "Advanced_Icon_CurveShot";
		case UpgradeType.DefeatGoalie:
			return "UpgradeGoalKick";
		case UpgradeType.CostumeNormal:
			return "Advanced_Icon_Bling";
		case UpgradeType.CostumeAgent: 
			return "Advanced_Icon_Spy_Agent";
		case UpgradeType.CostumeGold:
			return "Advanced_Icon_goldkit";
		case UpgradeType.CostumeZombie:
			return "Advanced_Icon_zombie";
		case UpgradeType.CostumeNinja:
			return "Advanced_Icon_Ninja_SM";
		case UpgradeType.CostumeVampire:
			return "Advanced_Icon_Vampire_SM";
		case UpgradeType.CostumeRambo:
			return "Advanced_Icon_Rambo_SM";
		case UpgradeType.CostumeChina:
			return "Advanced_Icon_China_SM";
		case UpgradeType.CostumeEngland:
			return "Advanced_Icon_England_SM";
		case UpgradeType.CostumeFrance:
			return "Advanced_Icon_France_SM";
		case UpgradeType.CostumeGermany:
			return "Advanced_Icon_Germany_SM";
		case UpgradeType.CostumeSpain:
			return "Advanced_Icon_Spain_SM";
		case UpgradeType.CostumeUSA:
			return "Advanced_Icon_USA_SM";
		case UpgradeType.CostumePackAction:
			return "ACTION_COSTUMES_UNLOCK";
		case UpgradeType.CostumePackCountries:
			return "COUNTRY_KIT_UNLOCK";
		case UpgradeType.CostumePackActionCombo1:
			return "Action_Pack1";
		case UpgradeType.CostumePackActionCombo2:
			return "Action_Pack2";
		case UpgradeType.CostumeXmasElf:
			return "Icon_Costume_Xmas_Elf";
		case UpgradeType.CostumeXmasJumper:
			return "Icon_Costume_Xmas_Jumper";
		case UpgradeType.CostumeXmasSanta:
			return "Icon_Costume_Xmas_Santa";
		case UpgradeType.CostumeXmasSnowMan:
			return "Icon_Costume_Xmas_SnowMan";
		case UpgradeType.CostumePanda:
			return "Icon_Costume_Panda";
		case UpgradeType.CostumePumpkinHead:
			return "Icon_Costume_PumpkinHead";
		case UpgradeType.CostumeRobot:
			return "Icon_Costume_Robot";
		case UpgradeType.CostumeSamba:
			return "Icon_Costume_Brazil2";
		case UpgradeType.CostumeSpaceman:
			return "Icon_Costume_Astronaut";
		case UpgradeType.CostumeWizard:
			return "Icon_Costume_Wizard";
		default:
			return "Pink button";
		}
	}


	/// <summary>
	/// Gives an empty key for NoSkill, CostumeGold and CostumePackAction, and one shared key for
	/// SuperCurveShot and DefeatGoalie. Unlisted values (Dribble, BendPass, ChipShot, DoublePoints,
	/// CostumeAgent, None) fall back to the enum name itself.
	/// </summary>
	protected static string GetNameKey(UpgradeType type)
	{
		string key = string.Empty;
		switch (type) 
		{
		case UpgradeType.PowerBoots:
			key = "MenuUI_Upgrade_ChillDrink";
			break;
		case UpgradeType.EnergyDrink:
			key = "MenuUI_Upgrade_SpeedBoots";
			break;
		case UpgradeType.ProKit:
			key = "MenuUI_Upgrade_PowerBoots";
			break;
		case UpgradeType.NoSkill:
			key = string.Empty;
			break;
		case UpgradeType.EasyGoal:
			key = "MenuUI_Upgrade_FocusDrink";
			break;
		case UpgradeType.CompleteLevel:
			key = "MenuUI_Upgrade_SuperComplete";
			break;
		case UpgradeType.UndoMove:
			key = "MenuUI_Upgrade_Rewind";
			break;
		case UpgradeType.FlickRun:
			key = "MenuUI_Upgrade_Dribble";
			break;
		case UpgradeType.SuperFlickRun:
			key = "MenuUI_Upgrade_ProDribble";
			break;
		case UpgradeType.Chip:
			key = "MenuUI_Upgrade_Chip";
			break;
		case UpgradeType.SuperChip:
			key = "MenuUI_Upgrade_ProChip";
			break;
		case UpgradeType.CurveShot:
			key = "MenuUI_Upgrade_CurveShot";
			break;
		case UpgradeType.SuperCurveShot:
			key = "MenuUI_Upgrade_ProShot";
			break;
		case UpgradeType.DefeatGoalie:
			key = "MenuUI_Upgrade_ProShot";
			break;
		case UpgradeType.CostumeGold:
			key = string.Empty;
			break;
		case UpgradeType.CostumeNormal:
			key = "MenuUI_Upgrade_You";
			break;
		case UpgradeType.CostumeZombie:
			key = "MenuUI_Upgrade_Zombie";
			break;
		case UpgradeType.CostumeNinja:
			key = "MenuUI_Upgrade_Ninja";
			break;
		case UpgradeType.CostumeVampire:
			key = "MenuUI_Upgrade_Vampire";
			break;
		case UpgradeType.CostumeRambo:
			key = "MenuUI_Upgrade_EliteForces";
			break;
		case UpgradeType.CostumeChina:
			key = "MenuUI_Upgrade_China";
			break;
		case UpgradeType.CostumeEngland:
			key = "MenuUI_Upgrade_England";
			break;
		case UpgradeType.CostumeFrance:
			key = "MenuUI_Upgrade_France";
			break;
		case UpgradeType.CostumeGermany:
			key = "MenuUI_Upgrade_Germany";
			break;
		case UpgradeType.CostumeSpain:
			key = "MenuUI_Upgrade_Spain";
			break;
		case UpgradeType.CostumeUSA:
			key = "MenuUI_Upgrade_USA";
			break;
		case UpgradeType.CostumePackAction:
			key = string.Empty;
			break;
		case UpgradeType.CostumePackCountries:
			key = "MenuUI_Upgrade_Pack_Countries";
			break;
		case UpgradeType.CostumePackActionCombo1:
			key = "MenuUI_Upgrade_Pack_Action_1";
			break;
		case UpgradeType.CostumePackActionCombo2:
			key = "MenuUI_Upgrade_Pack_Action_2";
			break;
		case UpgradeType.CostumeXmasElf:
			key = "MenuUI_Upgrade_Xmas_Elf";
			break;
		case UpgradeType.CostumeXmasJumper:
			key = "MenuUI_Upgrade_Xmas_Jumper";
			break;
		case UpgradeType.CostumeXmasSanta:
			key = "MenuUI_Upgrade_Xmas_Santa";
			break;
		case UpgradeType.CostumeXmasSnowMan:
			key = "MenuUI_Upgrade_Xmas_SnowMan";
			break;
		case UpgradeType.CostumePanda:
			key = "MenuUI_Upgrade_Panda";
			break;
		case UpgradeType.CostumePumpkinHead:
			key = "MenuUI_Upgrade_PumpkinHead";
			break;
		case UpgradeType.CostumeRobot:
			key = "MenuUI_Upgrade_Robot";
			break;
		case UpgradeType.CostumeSamba:
			key = "MenuUI_Upgrade_Samba";
			break;
		case UpgradeType.CostumeSpaceman:
			key = "MenuUI_Upgrade_SpaceMan";
			break;
		case UpgradeType.CostumeWizard:
			key = "MenuUI_Upgrade_Wizard";
			break;
		default:
			key = type.ToString();
			break;
		}
		return key;
	}
	
	/// <summary>
	/// Strips the MenuUI_Upgrade_ prefix: CostumeXmasElf gives Xmas_Elf, Dribble's fallback key
	/// comes back unchanged as Dribble, and empty keys stay empty.
	/// </summary>
	public static string GetShortName(UpgradeType type)
	{
		string key = GetNameKey(type);
		return key.Replace("MenuUI_Upgrade_", string.Empty);
	}
	
	/// <summary>
	/// Passes the key from GetNameKey, empty ones included, to Localization.TryGet for the display
	/// text.
	/// </summary>
	public static string GetName( UpgradeType type )
	{
		return Localization.TryGet( GetNameKey(type) );
	}

	/// <summary>
	/// Default use counts for Create and Add; -1 for every unlisted value, including all costumes,
	/// Dribble and BendPass. Add skips counts that are not positive, so topping up a held costume
	/// adds nothing.
	/// </summary>
	public static int GetNumUses( UpgradeType type )
	{
		switch ( type )
		{
		case UpgradeType.PowerBoots:
			return 2;
		case UpgradeType.EnergyDrink:
			return 1;
		case UpgradeType.ProKit:
			return 1;
		case UpgradeType.NoSkill:
			return 3;
		case UpgradeType.EasyGoal:
			return 2;
		case UpgradeType.CompleteLevel:
			return 1;
		case UpgradeType.FlickRun:
			return 2;
		case UpgradeType.SuperFlickRun:
			return 2;
		case UpgradeType.Chip:
			return 2;
		case UpgradeType.SuperChip:
			return 2;
		case UpgradeType.CurveShot:
			return 2;
		case UpgradeType.SuperCurveShot:
			return 2;
		case UpgradeType.DefeatGoalie:
			return 2;
		case UpgradeType.UndoMove:
			return 10;
		default:
			return -1;
		}
	}	
		
	/// <summary>
	/// Returns true when no matching upgrade existed beforehand, even if Create then yields null
	/// and nothing is stored. Returns false when one was found, whether or not uses were added.
	/// Example: while holding UndoMove, Add(UndoMove) calls AddUses(10) and Add(UndoMove, 3) calls
	/// AddUses(3), both returning false.
	/// </summary>
	public static bool Add( UpgradeType type, int numToAdd = -1 )
	{
		Upgrade existing = GetUpgrade(type);
		if (existing != null)
		{
			int uses = numToAdd > 0 ? numToAdd : GetNumUses( type );
			if (uses > 0)
			{
				existing.AddUses( uses );
			}
			return false;
		}
		else
		{
			Upgrade upgrade = Create( type, numToAdd );
			if (upgrade != null)
			{
				// For costumes, the constructor run inside Create has already registered the
				// instance in UpgradePlayerTexture's own static list.
				FBGameManager.instance.upgrades.Add( upgrade );
			}
			return true;
		}
	}
	
	// retrieves the upgrade of the exact type
	public static Upgrade GetUpgrade( UpgradeType type )
	{
		System.Type classType = GetClassType(type);
		// Matching class and enum value together keeps one costume from answering for another. For
		// a value with no class, classType is null, no stored upgrade's GetType equals it, and the
		// result is null.
		Upgrade matchingUpgrade = FBGameManager.instance.upgrades.Find( (Upgrade upgrade) => {
			return upgrade.GetType() == classType && upgrade.upgradeType == type;
		});
		return matchingUpgrade;
	}
	
	public static bool HasUpgrade( UpgradeType type )
	{
		return GetUpgrade(type) != null;
	}
	
	public static int UsesLeft( UpgradeType type )
	{
		// Unlike GetUpgrade, this matches on the enum value alone, and it yields 0 when nothing
		// matches.
		Upgrade matchingUpgrade = FBGameManager.instance.upgrades
		.Where( u => u.upgradeType == type )
		.FirstOrDefault();
		return matchingUpgrade == null ? 0 : matchingUpgrade.usesLeft;
	}
	
	/// <summary>
	/// Enum.Parse is case-sensitive here. Unknown names, empty strings and null all give None,
	/// because ArgumentNullException derives from ArgumentException. Numeric strings also parse:
	/// "3" gives Dribble, and a number with no member, such as "999", gives an undefined value
	/// rather than None.
	/// </summary>
	public static UpgradeType StringToUpgrade(string s)
	{
		try
		{
			return (UpgradeType)System.Enum.Parse(typeof(UpgradeType), s);
		}
		catch (System.ArgumentException )
		{
			return UpgradeType.None;
		}
	}

	/// <summary>
	/// Maps a costume to the pack value it belongs to: CostumeZombie gives CostumePackActionCombo1
	/// and CostumeSpain gives CostumePackCountries. Every other value, such as CostumeVampire or a
	/// pack itself, maps to itself.
	/// </summary>
	public static UpgradeType GetUnlockType( UpgradeType type )
	{
		switch( type )
		{
		case UpgradeType.CostumeAgent: 
		case UpgradeType.CostumeZombie:
						return UpgradeType.CostumePackActionCombo1;
		case UpgradeType.CostumeNinja:
		case UpgradeType.CostumeRambo:
						return UpgradeType.CostumePackActionCombo2;
		case UpgradeType.CostumeChina: 
		case UpgradeType.CostumeEngland:
		case UpgradeType.CostumeFrance:
		case UpgradeType.CostumeGermany:
		case UpgradeType.CostumeSpain:
		case UpgradeType.CostumeUSA:
						return UpgradeType.CostumePackCountries;
		default:
			return type;
		}
	}
}
