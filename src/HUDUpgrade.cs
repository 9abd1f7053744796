using UnityEngine;
using System.Collections;

/// <summary>
/// HUD icon of an owned upgrade, made from a template: its icon and uses left, a flash when the
/// uses change, and an expiry that plays out before the icon goes.
/// </summary>
public class HUDUpgrade : MonoBehaviour
{
	public UISprite m_Icon;
	public UILabel m_Uses;
	
	private Upgrade m_Upgrade;
	public Upgrade upgrade
	{
		get { return m_Upgrade; }
	}
	
	public void SetType(UpgradeFactory.UpgradeType type)
	{
		m_Upgrade = UpgradeFactory.GetUpgrade(type);
		m_Upgrade.onDeduct += ShowChange;
		m_Icon.spriteName = UpgradeFactory.GetIcon(type);
		m_Icon.MakePixelPerfect();
		ShowUses();
	}
	
	void OnDestroy()
	{
		if (m_Upgrade != null)
		{
			m_Upgrade.onDeduct -= ShowChange;
		}
	}
	
	/// <summary>
	/// Shows the new number of uses with a short yellow flash.
	/// </summary>
	public void ShowChange()
	{
		ShowUses();
		m_Icon.color = Color.yellow;
		TweenColor.Begin(m_Icon.gameObject, 0.5f, Color.white);
	}
	
	/// <summary>
	/// Plays the icon's animation, if it has one, and then removes the icon.
	/// </summary>
	public IEnumerator Expire()
	{
		ShowUses();
		if (animation)
		{
			animation.Play();
			while (animation.isPlaying)
			{
				yield return null;
			}
		}
		Destroy(gameObject);
	}
	
	void ShowUses()
	{
		if (m_Uses)
		{
			m_Uses.text = m_Upgrade.usesLeft.ToString();
		}
	}
}
