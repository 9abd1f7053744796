/*
 * Adds m_Amount coins, 100 by default, on each click.
 */
using UnityEngine;

public class UIButtonGiveMoney : UIButton 
{
	public int m_Amount = 100;
	
	protected override void OnClick()
	{
		base.OnClick();
		
		FBGameManager.instance.AddCredit(m_Amount, FBGameManager.CreditType.Coins);
	}
}
