/*
 * Save clip that takes the ball. Begin asks the player's current save command which clip to play,
 * and keeps the constructor's clip when the character is no player or has no save command.
 */
using UnityEngine;

public class AnimStateSave : AnimStateTakeBall
{
	public AnimStateSave()
	{
		m_ID = (int)Character.AnimStateID.Save;
		m_AnimName = "Save_Up";	
	}

    public override void Begin()
    {
        Player p = animSystem.character as Player;
        if(p)
        {
            CommandSave cs = p.currentCommand as CommandSave;
            if(cs)
            {
                // The command's choice replaces the clip before base.Begin plays it.
                m_AnimName =  cs.GetAnimToPlay();
            }
        }
        base.Begin();
    }

    protected override void TakeBall()
    {
        animSystem.character.AttachBall(Ball.instance);
        GameFlow flow = GameFlow.instance;
        if (flow)
            flow.LogGameEvent(GameFlow.GameEvent.BallIntercepted);
    }
}
