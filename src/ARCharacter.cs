/// <summary>
/// The characters a reward can ask for, named after the costume upgrades; one counts as unlocked
/// when 1 is stored under its name.
/// </summary>
public enum ARCharacter
{
	CostumeNormal
}
