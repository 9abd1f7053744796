/*
 * Goalkeeper with a forced facing of -x that shows direction indicators while a shoot command is
 * being recorded. The record start and end events switch the indicators on and off. While they are
 * shown, Update marks the open direction every frame.
 */
using UnityEngine;

public class Goalkeeper : GridOpponent
{
	bool showIndicators { get; set; }

	public GameObject[] m_DirectionIndicators;
	public GameObject[] m_DirectionIndicatorsInactive;

	public float        m_ChangeDirectionEvery = 1f;

	protected override void Start()
	{
		base.Start();

		m_ForcedFacing = new Vector3(-1, 0, 0);
		SetIndicatorsVisible(false);

		FBGameManager.instance.events.onStartRecordCommand += OnStartRecordCommand;
		FBGameManager.instance.events.onEndRecordCommand   += OnEndRecordCommand;
	}

	void OnStartRecordCommand(GameEvents.Args args)
	{
		// A zero or negative m_ChangeDirectionEvery keeps the indicators hidden during shots.
		if (args.command is CommandShoot && m_ChangeDirectionEvery > 0)
		{
			SetIndicatorsVisible(true);
		}
	}

	void OnEndRecordCommand(GameEvents.Args args)
	{
		if (args.command is CommandShoot)
		{
			SetIndicatorsVisible(false);
		}
	}

	protected override void Update()
	{
		base.Update();
		if (showIndicators)
		{
			Visualise();
		}
	}

	void SetIndicatorsVisible(bool visible)
	{
		foreach (GameObject d in m_DirectionIndicators)
		{
			d.active = visible;
		}
		foreach (GameObject d in m_DirectionIndicatorsInactive)
		{
			d.active = visible;
		}

		showIndicators = visible;
	}

	void Visualise()
	{
		int openDirection = (int)CommandSave.openDirection;

		// Both arrays are indexed together, so the inactive array needs at least as many entries.
		// For example, with three indicators and open direction 1, active indicators 0 and 2 show,
		// and only inactive indicator 1 shows.
		for (int i=0; i<m_DirectionIndicators.Length; ++i)
		{
			m_DirectionIndicators[i]       .active = (i!=openDirection);
			m_DirectionIndicatorsInactive[i].active = (i==openDirection);
		}
	}
}
