/*
 * Deactivates itself and its children on Awake. m_Action is only stored, and the authentication
 * message only logs.
 */
using UnityEngine;

public class UIGameCenterButton : UIButton
{
    public enum ActionType
    {
        Show,
        Reset
    };

    public ActionType m_Action = ActionType.Show;  

    void Awake()
    {
        gameObject.SetActiveRecursively(false);
    }

    void OnGameCenterPlayerAuthenticated()
    {
        Debug.Log("GameCenter: Player Authenticated");
    }    
}
