/// <summary>
/// Run upgrade that adds a quarter of a run's maximum distance instead of the default fifth.
/// </summary>
public class UpgradeEnergyDrink : UpgradeAdditionalDistance<CommandRun>
{
	protected override float additionalPercentage { get { return 0.25f; } }
}
