/*
 * Replays the last level. When a previous menu page is recorded, or an upgrade had just been
 * unlocked at Awake, the click first spends energy through UseEnergySequence; otherwise the level
 * loads at once.
 */
using UnityEngine;
using System.Collections;

public class UIButtonLoadLastLevel : UIButton 
{
	private bool m_UpgradeUnlocked = false;
	
	private void Awake()
	{
		m_UpgradeUnlocked = UILevelPrepare.m_UpgradeJustUnlocked != UpgradeFactory.UpgradeType.None;
	}
	
	protected override void OnClick() 
	{
		base.OnClick();
		
		if(!string.IsNullOrEmpty(UIMenuPage.prevActive) || m_UpgradeUnlocked)
		{
			StartCoroutine(UseEnergySequence());
		}
		else
		{
			FBGameManager.instance.LoadLastLevel();
		}
	}

	public override void SetClickable(bool clickable)
	{
		base.SetClickable(clickable);
		
		foreach (UILabel label in GetComponentsInChildren<UILabel>())
		{
			label.color = clickable ? m_EnabledColor : m_DisabledColor;
		}
	}
	
	private IEnumerator UseEnergySequence()
	{
		bool showSpecialOffer = false;
		if (UIGetEnergy.CheckUseEnergy(ref showSpecialOffer))
		{
			Energy.Use();
			// The collider is disabled during the half-second wait so a second click cannot spend
			// energy again.
			this.collider.enabled = false;
			yield return new WaitForSeconds(0.5f);
			FBGameManager.instance.LoadLastLevel();
		}
		else
		{
			// Without enough energy, opens the dialog tagged GetEnergyDialog, if one exists.
			GameObject dialog = GameObject.FindGameObjectWithTag("GetEnergyDialog");
			if (dialog != null)
			{
				dialog.GetComponent<UIWidgetCollection>().ShowUI();
			}
		}
	}
}
