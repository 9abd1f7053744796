/// <summary>
/// The characters a reward can ask for. They carry the names of the costume upgrades, whose purchase
/// stores 1 under that name.
/// </summary>
public enum ARCharacter
{
	CostumeNormal,
	CostumeAgent,
	CostumeGold,
	CostumeZombie,
	CostumeNinja,
	CostumeVampire,
	CostumeRambo,
	CostumeChina,
	CostumeEngland,
	CostumeFrance,
	CostumeGermany,
	CostumeSpain,
	CostumeUSA,
	CostumeXmasElf,
	CostumeXmasJumper,
	CostumeXmasSanta,
	CostumeXmasSnowMan,
	CostumePanda,
	CostumePumpkinHead,
	CostumeRobot,
	CostumeSamba,
	CostumeSpaceman,
	CostumeWizard
}
