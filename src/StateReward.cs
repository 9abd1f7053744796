using UnityEngine;

/// <summary>
/// Shows the level's objective panel, once per scene, and waits until the player closes it.
/// </summary>
public class StateReward : StateGameFlow {
	private UIRewardInfoDisplay m_Display;

	public StateReward()
	{
		m_ID = (int)GameFlow.State.Reward;
	}

	public override void Begin()
	{
		base.Begin();

		m_Display = GameObject.FindObjectOfType(typeof(UIRewardInfoDisplay)) as UIRewardInfoDisplay;
		if (m_Display != null && m_Display.ShouldShow())
		{
			m_Display.FadeIn();
		}
		else
		{
			m_Display = null;
		}
	}

	public override int Update()
	{
		// Clicking the open panel fades it out and marks it hidden.
		if (m_Display == null || m_Display.hidden)
		{
			return (int)GameFlow.State.Record;
		}
		return base.Update();
	}
}
