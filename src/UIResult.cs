/*
 * Plays the end-of-level result sequence. Awake takes a snapshot of the level's goal tier, its
 * reward credit and both credit totals before anything changes them. Show then runs DoSequence,
 * which computes and grants coins, animates the goal, counts the coin and fame labels up from the
 * snapshot, and then shows either a new-upgrade reveal or an area-end summary. After that it shows
 * the buttons. A static flag records whether an upgrade was revealed. It is cleared when the
 * player proceeds or exits, and while set it routes the next level to "Level Prepare".
 */
using UnityEngine;
using System.Collections;

public class UIResult : MonoBehaviour
{
	public static event System.Action onResultShown;
	public static event System.Action<string, string> onAreaEnd;
	
	public GameObject m_Buttons;
	public GameObject m_Goal;
	public GameObject m_Bonus;
	
	public UILabel[] m_Credit;
	public Animation m_GoalFX;
	public Animation m_BonusFX;
	
	public UIResultScoreIcon m_GoalTierIconBefore;
	public UIResultScoreIcon m_GoalTierIconAfter;
	public UILabel m_UIGoalCredit;
	
	public UIResultRewardIcon m_RewardIconBefore;
	public UILabel m_UIRewardCredit;
	
	public GameObject m_NewUpgrade;
	public UISprite m_NewUpgradeIcon;
	public UILabel m_NewUpgradeName;
	public Animation m_NewUpgradeFX;
	public ParticleEmitter m_NewUpgradeParticles;
	
	public AudioClip[] m_GoalScoreSFX;
	public AudioClip m_CreditSFX;
	public AudioClip m_BonusSFX;
	public AudioClip m_SFXEndLoop;
	
	public ParticleEmitter m_Fireworks = null;
	public float m_FireworksDelay;
	
	public GameObject m_CoinMultiplier = null;
	
	public GameObject m_EnergySection;

	public UIWidgetCollection m_AreaEnd;
	public UIAreaStat m_AreaEndGold;
	public UIAreaStat m_AreaEndBonus;
	
	/// <summary>
	/// Baselines captured in Awake. DoSequence measures gains against them, after the level's own
	/// values may have changed.
	/// </summary>
	int m_PrevGoalCreditTier;
	int m_PrevRewardCredit;
	
	/// <summary>
	/// Index 0 is paired with Coins and index 1 with Fame, matching how CountUp indexes by credit
	/// type.
	/// </summary>
	int[] m_PrevCredit = new int[2];
	float m_LastTime;
	
	/// <summary>
	/// Static, so it carries over to OnProceedNextLevel even after this object is gone, until that
	/// handler or OnExitLevel clears it.
	/// </summary>
	static bool g_NewUpgradeShown = false;
	
	void Awake()
	{
		var level = FBGameManager.instance.currentLevel;
		m_PrevGoalCreditTier = level.goalCreditTier;
		m_PrevRewardCredit = level.rewardCredit;
		
		for (int i=0; i<2; i++) {
			m_PrevCredit[i] = FBGameManager.instance.GetCredit((FBGameManager.CreditType)i);
			m_Credit[i].text = m_PrevCredit[i].ToString();
			// The live credit display is turned off so the labels keep their snapshot values while
			// CountUp animates them. It is turned back on after the count.
			m_Credit[i].GetComponent<UICredit>().enabled = false;
		}
	}
	
	public void Show()
	{
		StartCoroutine(DoSequence());
	}
	
	void OnDestroy()
	{
		FBGameManager.instance.onProceedNextLevel -= OnProceedNextLevel;
		FBGameManager.instance.onExitLevel -= OnExitLevel;
	}
	
	IEnumerator DoSequence()
	{
		// Hook up for callback to go to next level
		FBGameManager.instance.onProceedNextLevel += OnProceedNextLevel;
		// These handlers are removed in OnDestroy.
		FBGameManager.instance.onExitLevel += OnExitLevel;
		
		// Get the time since beginning
		m_LastTime = Time.realtimeSinceStartup;
		
		// Prepare pre state of ui
		bool bonusAvailable = FBGameManager.instance.currentReward != null;
		var level = FBGameManager.instance.currentLevel;
		
		int goalTierBefore = m_PrevGoalCreditTier;
		// A goal with no shot counts as accuracy 0.
		int goalTierNow = FBGameManager.instance.ShotAccuracyToTier(CommandShoot.lastShootCommand ? CommandShoot.lastShootCommand.shotAccuracy : 0f);
		bool scoreImproved = goalTierNow > goalTierBefore;
		// For example, if CreditFromTier returned 10 for tier 1 and 30 for tier 3, going from 1 to
		// 3 gives 20. Without improvement, this value is replaced just below.
		int addedCredit = level.CreditFromTier(goalTierNow) - level.CreditFromTier(goalTierBefore);
		
		m_Goal.SetActiveRecursively(true);
		m_Buttons.SetActiveRecursively(false);
		m_Bonus.SetActiveRecursively(false);
		
		m_RewardIconBefore.Set(m_PrevRewardCredit > 0);
		
		m_GoalFX.gameObject.SetActiveRecursively(false);
		m_BonusFX.gameObject.SetActiveRecursively(false);
		m_NewUpgrade.SetActiveRecursively(false);
		m_CoinMultiplier.SetActiveRecursively(false);
		
		// Tier 3 is the only tier that triggers fireworks here.
		if (m_Fireworks && goalTierNow == 3) {
			StartCoroutine(PlayFireworksAfter(0.5f));
		}
		
		// Show award amount before the score animation regardless of score improvement
		if (!scoreImproved) {
			addedCredit = level.CreditFromTierNoImprove(goalTierNow);
		}
		
		bool hasCoinMultiplier = false;
		var inventory = Inventory.instance;
		if (inventory != null && inventory.IsPurchased(Inventory.StoreItem.SoccerMoves_CoinMultiplier))
		{
			hasCoinMultiplier = true;
			// For example, a 20-coin award becomes 40. The doubled amount is both granted and
			// displayed.
			addedCredit *= 2;
		}
		
		if (addedCredit > 0) {
			// The coins are granted right away. The label animation afterwards only catches the
			// display up to the new total.
			FBGameManager.instance.AddCredit(addedCredit, FBGameManager.CreditType.Coins);
		}
		
		// Updated to allow improvement
		if (scoreImproved) {
			level.goalCreditTier = goalTierNow;
		}
		
		// Animate the goal based on score
		string anim = "ResultIn";
		m_UIGoalCredit.text = "+" + addedCredit.ToString();
		m_GoalTierIconBefore.Set(goalTierBefore);
		m_GoalTierIconAfter.Set(goalTierNow);
		m_GoalFX.gameObject.SetActiveRecursively(true);
		// Overrides the initial value, so the intro clip depends only on whether a reward exists
		// for this level.
		anim = bonusAvailable? "ResultIn" : "ResultInNoBonus";
		
		if (hasCoinMultiplier)
		{
			m_CoinMultiplier.SetActiveRecursively(true);
		}
		
		if (!string.IsNullOrEmpty(anim)) {
			animation.Play(anim);
			while (animation.isPlaying) yield return null;
		}
		
		m_GoalFX.gameObject.SetActiveRecursively(false);
		if (!scoreImproved) {
			animation.Play("ResultNoImprove");
		}
				
		// Animate coin if changed
		if (addedCredit > 0) {
			audio.clip = m_CreditSFX;
			audio.Play();
			// Counts the coin label from its snapshot to snapshot plus the award.
			yield return StartCoroutine(CountUp(m_PrevCredit[0] + addedCredit, FBGameManager.CreditType.Coins));
			audio.Stop();
		}
		else {
			yield return new WaitForSeconds(0.5f);
		}
		m_CoinMultiplier.SetActiveRecursively(false);
		
		yield return new WaitForSeconds(0.5f);
				
		// Animate bonus if needed
		if (bonusAvailable) {
			// A gain counts only if the level's reward credit has risen above the value
			// snapshotted in Awake.
			addedCredit = level.rewardCredit - m_PrevRewardCredit;
			if (addedCredit > 0) {
				m_Bonus.SetActiveRecursively(true);
				m_UIRewardCredit.text = "+" + addedCredit.ToString();
				m_BonusFX.gameObject.SetActiveRecursively(true);
				
				animation.Play("ResultBonus");
				while (animation.isPlaying) yield return null;
			

				audio.clip = m_CreditSFX;
				audio.Play();
				yield return StartCoroutine(CountUp(m_PrevCredit[1] + addedCredit, FBGameManager.CreditType.Fame));
				audio.Stop();
			}
			else {
				m_UIRewardCredit.enabled = false;
				m_Bonus.SetActiveRecursively(false);
			}
			yield return new WaitForSeconds(0.5f);
			
		}
		
		for (int i=0; i<2; i++) {
			m_Credit[i].GetComponent<UICredit>().enabled = true;
		}
		
		if (onResultShown != null) onResultShown();
		
		// This is stored here so that if the user restarts, the unlock hint is not shown.
		var upgradeType = level.unlocksUpgrade;
		
		// Reveals the upgrade only if the level unlocks one, had no goal tier before this run, and
		// the upgrade was not unlocked earlier.
		if (upgradeType != UpgradeFactory.UpgradeType.None && 
			m_PrevGoalCreditTier <= 0 && !FBGameManager.instance.PreviouslyUnlocked(upgradeType)) {
			
			animation.Play("ResultToUpgrade");
			while (animation.isPlaying) yield return null;
			
			// Hides every child so that only the new-upgrade panel is visible.
			for (var i = 0; i < transform.childCount; i++)
				transform.GetChild(i).gameObject.SetActiveRecursively(false);
			
			m_NewUpgrade.SetActiveRecursively(true);
			m_NewUpgradeIcon.spriteName = UpgradeFactory.GetIcon(upgradeType);
			m_NewUpgradeIcon.MakePixelPerfect();
			m_NewUpgradeName.text = UpgradeFactory.GetName(upgradeType);
			
			g_NewUpgradeShown = true;
			// This one-shot flag makes UILevelPrepare play the unlock sequence on its next show.
			UILevelPrepare.m_UpgradeJustUnlocked = upgradeType;
			
			m_NewUpgradeFX.Play("ray twirl effect");
			
			animation.Play("ResultUpgradeIn");
			
			yield return new WaitForSeconds(0.2f);
			
			m_NewUpgradeParticles.Emit();
			
			while (animation.isPlaying || m_NewUpgradeFX.isPlaying) 
			{
				// Marks every sprite under the effect as changed on each frame while the clips
				// play, so their animated values are redrawn.
				foreach (var sprite in m_NewUpgradeFX.GetComponentsInChildren<UISprite>())
					sprite.MarkAsChanged();
				yield return null;
			}
			m_NewUpgradeFX.Play("ray twirl effect loop");
			
			yield return new WaitForSeconds(1f);
		}
		
		else if (UIAreaUnlockAnim.doUnlock)
		{
			animation.Play("ResultToUpgrade");
			while (animation.isPlaying) yield return null;
			
			// The gold and bonus stats are hidden until the area-end animation finishes, then each
			// is counted up in turn.
			m_AreaEnd.ShowUI();
			m_AreaEndGold.gameObject.SetActiveRecursively(false);
			m_AreaEndBonus.gameObject.SetActiveRecursively(false);
			
			animation.Play("ResultAreaEnd");
			while (animation.isPlaying) yield return null;
			
			yield return new WaitForSeconds(1f);
			
			m_AreaEndGold.gameObject.SetActiveRecursively(true);
			yield return m_AreaEndGold.StartCoroutine(m_AreaEndGold.CountUp());
			
			m_AreaEndBonus.gameObject.SetActiveRecursively(true);
			yield return m_AreaEndBonus.StartCoroutine(m_AreaEndBonus.CountUp());
			
			// Passes both final counts as the label strings.
			if (onAreaEnd != null) onAreaEnd(m_AreaEndGold.m_UICount.text, m_AreaEndBonus.m_UICount.text);
			
			yield return new WaitForSeconds(1f);
		}
		
		m_Buttons.SetActiveRecursively(true);
		m_EnergySection.SetActiveRecursively(true);
		 
		if (Hardware.audioOn) {
			audio.clip = m_SFXEndLoop;
			audio.loop = true;
			audio.volume = 0.2f;
			audio.Play();
		}
	}
	
	public void SwapGoalAfterWithBefore()
	{
		// Copies the before icon's tier index into the after icon.
		m_GoalTierIconAfter.Set(m_GoalTierIconBefore.spriteIndex);
	}
	
	/// <summary>
	/// Sends the player to "Level Prepare" once after an upgrade reveal. An empty string is
	/// returned otherwise. The flag is cleared in both cases.
	/// </summary>
	void OnProceedNextLevel(out string nextLevel) {
		if (g_NewUpgradeShown) {
			nextLevel = "Level Prepare";
		}
		else {
			nextLevel = string.Empty;
		}
		g_NewUpgradeShown = false;
	}
	
	void OnExitLevel() {
		g_NewUpgradeShown = false;
	}
	
	/// <summary>
	/// Returns the real time since the previous call, or since DoSequence began, and resets the
	/// mark. Because it uses real time, it ignores Time.timeScale.
	/// </summary>
	float TimeElapsed()
	{
		float now = Time.realtimeSinceStartup;
		float elapsed = now - m_LastTime;
		m_LastTime = now;
		return elapsed;
	}
	
	/// <summary>
	/// The speed is chosen so the label reaches its target in about one second. Example: from 100
	/// to 160, the speed is 60 per second, about 1 per frame at 60 fps. MoveTowards never
	/// overshoots, so the loop ends on the target. A gain of 0.1 or less does not animate at all.
	/// </summary>
	IEnumerator CountUp(float targetCredit, FBGameManager.CreditType creditType)
	{
		const float duration = 1;
		
		float startCredit = m_PrevCredit[(int)creditType];
		var speed = (targetCredit - startCredit) / duration;
		while (targetCredit - startCredit > 0.1f) {
			startCredit = Mathf.MoveTowards(startCredit, targetCredit, speed * Time.deltaTime);
			m_Credit[(int)creditType].text = startCredit.ToString("F0");
			yield return null;
		}
		
		// The snapshot is updated so a later count starts from this value.
		m_PrevCredit[(int)creditType] = Mathf.CeilToInt(targetCredit);
	}
	
	IEnumerator Wait (float waitTime)
	{
		float timeRemaining = waitTime;
		// Yields before subtracting, so it always waits at least one frame.
		while (timeRemaining > 0) {
			yield return null;
			timeRemaining -= TimeElapsed();
		}
	}
	
	void PlayGoalScoreSFX()
	{
		int tier = FBGameManager.instance.ShotAccuracyToTier(CommandShoot.lastShootCommand.shotAccuracy);
		// Tier 1 maps to the first clip in the array.
		audio.PlayOneShot(m_GoalScoreSFX[tier-1]);
	}
	
	void PlayBonusSFX()
	{
		audio.PlayOneShot(m_BonusSFX);
	}
	
	void PlaySFX(AudioClip clip)
	{
		audio.PlayOneShot(clip);
	}
	
	/// <summary>
	/// The start wait is m_FireworksDelay. The duration argument is how long emission lasts.
	/// </summary>
	IEnumerator PlayFireworksAfter(float duration)
	{
		yield return new WaitForSeconds(m_FireworksDelay);
		m_Fireworks.emit = true;
		yield return new WaitForSeconds(duration);
		m_Fireworks.emit = false;
	}
}
