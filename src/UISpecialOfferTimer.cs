/*
 * At Start, shows either the offer object or its alternative. The offer appears only for an
 * unpurchased item, with no menu page last active, after one of the listed levels is completed.
 */
using UnityEngine;

public class UISpecialOfferTimer : MonoBehaviour
{
	public GameObject m_Show;
	public GameObject m_DontShow;
	public Inventory.StoreItem m_SpecialItemID;
	/// <summary>
	/// Static across instances, so the same completed level never shows the offer twice in a row.
	/// </summary>
	static int m_LastShownLevel = 0;
	
	void Start()
	{
		bool show = false;
		
		if(!Inventory.instance.IsPurchased(m_SpecialItemID) && UIMenuPage.lastActive == null)
		{
			FBGameManager.Level level = FBGameManager.instance.lastCompletedLevel;
			if(level != null && level.index != m_LastShownLevel)
			{
				//show the special offer when one of these levels is succeeded
				switch(level.index)
				{
				case 20:
				case 32:
				case 43:
					show = true;
					m_LastShownLevel = level.index;
					break;
				}
			}
		}
		
		m_Show.SetActiveRecursively(show);
		m_DontShow.SetActiveRecursively(!show);
	}
}
