using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class FBMenuStateLevel : FBMenuState {
	public FBMenuStateLevel(string label, bool active, int columns = 1) : base(label, active, columns){}

	public override void Begin (){

		//Filter level manifest to provide only those levels from <LevelPage> area (label)
		IEnumerable <FBGameManager.Level> levels = from l in FBGameManager.instance.levels
			where l.area == m_Label && l.displayName != "!"
				select l;
	
		//Grid-size is number of levels, width is specified level-width
		int rows = levels.Count()/m_Columns + 1;
	 	m_Buttons.Reset(rows, m_Columns, 0.5f);
			
		//Add Level Buttons
		foreach (FBGameManager.Level lvl in levels)
		{	
			bool buttonActive = lvl.progress != FBGameManager.LevelProgress.Locked;
			
			// This copy gives each lambda its own level.
			FBGameManager.Level levelToLoad = lvl;
			m_Buttons.AddNextButton(lvl.displayName, 
				                    ()=>{FBGameManager.instance.LoadLevel(levelToLoad);}, buttonActive);

			if (lvl.progress == FBGameManager.LevelProgress.Rewarded)
			{
				// The icon is placed on the last added slot, so it must follow AddNextButton.
				m_Buttons.AddNextRewardIcon();
			}
		}

		// Add a button that gives access to all levels
		m_Buttons.AddButtonRight("Unlock", ()=>{Unlock();});
				
		UpdateBackButton();
	}
	
	// Makes all locked levels of this area unlocked; rewarded ones stay rewarded
	private void Unlock()
	{
		foreach (FBGameManager.Level lvl in FBGameManager.instance.levels)
		{
			if (lvl.area == m_Label && lvl.locked)
			{
				lvl.progress = FBGameManager.LevelProgress.Unlocked;
			}
		}
		
		// Rebegin, to refresh showing levels
		Begin();
	}
}
