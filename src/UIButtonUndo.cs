/*
 * A move is undone only when the UndoMove upgrade exists, has uses left and CanUndo agrees, with
 * the clip played first. Without uses, the no-uses dialog opens if one is set.
 */
using UnityEngine;



public class UIButtonUndo : UIButton
{
	public AudioClip audioClip;
	public UIWidgetCollection m_NoUsesDialog;
	
	protected override void OnClick()
	{
		Upgrade upgrade = UpgradeFactory.GetUpgrade(UpgradeFactory.UpgradeType.UndoMove);
		if (upgrade == null || !upgrade.stillHasUses)
		{
			if (m_NoUsesDialog != null)
			{
				m_NoUsesDialog.ShowUI();
			}
		}
		else 
		{
			if (UpgradeUndoMove.CanUndo())
			{
				NGUITools.PlaySound(audioClip);
				UpgradeUndoMove.Execute();
			}
		}
		// Base click handling runs last on every path.
		base.OnClick();
	}
}
