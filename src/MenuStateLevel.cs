/*
 * Fills a menu page with one button per level of the area in m_Area, skipping levels whose display
 * name is "!". Locked levels get disabled buttons, and rewarded levels also get a reward icon. A
 * button press loads its level, showing m_LoadDisplay first when one is set. Unless the scene
 * mapper unlocks everything already, an Unlock button marks every locked level in the area as
 * unlocked and rebuilds the page.
 */
using UnityEngine;
using static Levels;
using System.Linq;

public class MenuStateLevel : MenuState 
{
	public string m_Area;
	public float m_ButtonWidthScale;
	public GameObject m_LoadDisplay;

  public override void Awake()
  {
	base.Awake();
  }

	void Start()
	{
	  if (m_LoadDisplay)
	  {
		m_LoadDisplay.SetActiveRecursively(false);
	  }
	}

  public override void Begin(int prevState)
  {
  	var levels = App.instance.levels.Where(l => l.area == m_Area && l.displayName != "!");
  	// Rows are count / columns + 1, so 6 levels in 3 columns reserve 3 rows, one more than they
  	// fill.
  	int rows = ((levels.Count() / m_Columns) + 1);
    m_Buttons.Reset(rows, m_Columns, m_ButtonWidthScale);

  	foreach (var lvl in levels)
  	{
	  bool isValid        = (lvl.progress != Progress.Locked);
  	  // Each button's action captures this per-iteration value, so every button loads its own
  	  // level.
  	  Scene sceneToLoad   = lvl;
	  ButtonAction.Action action;

	  if (m_LoadDisplay)
	  {
		  action = DisplayLoadBefore(() => App.instance.level.Load(sceneToLoad));
		}
		else
		{
		  action = () => App.instance.level.Load(sceneToLoad);
		}

  	  m_Buttons.AddNextButton(lvl.displayName, action, isValid);

  	  if (lvl.progress == Progress.Rewarded)
  	  {
  	    m_Buttons.AddNextRewardIcon();
  	  }
  	}
  	
    UpdateBackButton();

	var sceneMapper = transform.root.gameObject.GetComponentInChildren<LevelSceneMapper>();
	// The Unlock button is offered only while the mapper is not already unlocking every level.
	if (!sceneMapper.m_UnlockAll)
	{
        m_Buttons.AddUnlockButton("Unlock", () => Unlock());
	}

  }

  void Unlock()
  {
    foreach (var lvl in App.instance.levels.Where(l => l.area == m_Area && l.progress == Progress.Locked))
  	{
	  lvl.progress = Progress.Unlocked;
  	}
  	
  	// Begin is rebuilt with this state's own ID, so the buttons pick up the new progress values.
  	Begin(ID);
  }

  ButtonAction.Action DisplayLoadBefore(System.Action action)
  {
	// The load display is switched on before the load starts, so it is visible while the level
	// loads.
	return () => {
	  m_LoadDisplay.SetActiveRecursively(true);
	  action.Invoke();
	};
  }
}
