/*
 * A score icon that shows sprite 1 when the level has any reward credit, and sprite 0 otherwise.
 */
using UnityEngine;

public class UIRewardIcon : UIScoreIcon
{
	protected override int SpriteIndex()
	{
		return (m_Level.rewardCredit > 0)? 1 : 0;
	}
}
