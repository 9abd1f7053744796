using UnityEngine;

public class UIButtonEnergyFill : UIButton 
{
	public UILabel m_LabelCost;
	public UIWidgetCollection m_UINoCredit;
	
	private bool canBuy 
	{ 
		get 
		{ 
			return FBGameManager.instance.GetCredit(FBGameManager.CreditType.Fame) >= GetCost(); 
		} 
	}
	
	private void OnShow()
	{
		// With a no-credit dialog assigned, the button stays clickable so the click can open that
		// dialog. Without one, it is clickable again once the fame covers the cost.
		if (!canBuy && m_UINoCredit == null)
		{
			SetClickable(false);
		}
		else
		{
			SetClickable(true);
		}
		
		m_LabelCost.text = GetCost().ToString();
	}
	
	protected override void OnClick()
	{
		if (canBuy)
		{
			FBGameManager.instance.ReduceCredit(GetCost(), FBGameManager.CreditType.Fame);
			Energy.RechargeFull();
			UIWidgetCollection dialog = UIWidgetCollection.GetParentCollection(gameObject);
			if (dialog != null)
			{
				dialog.HideUI();
			}
		}
		else if (m_UINoCredit != null)
		{
			m_UINoCredit.ShowUI();
		}
	}

	/// <summary>
	/// Fame cost grows by 75 per area index: area 0 costs 100, area 2 costs 250.
	/// </summary>
	protected int GetCost()
	{
		int areaIndex = FBGameManager.instance.currentArea;
		return 100 + areaIndex * 75;
	}
}
