/*
 * Base for an upgrade with a use count kept in PlayerPrefs under keys built from its type. Load
 * reads the stored count, or stores the current one if none exists. DeductUse and AddUses change
 * the count and save immediately. Level hooks, expiry and the command level query do nothing
 * unless overridden, and SetInUse forwards its state to onUse listeners.
 */
using System;
using UnityEngine;

#region base class
public class Upgrade
{
    public static event Action<Upgrade> onUsed = delegate { };

    public event OnUse onUse;
    public event Action onDeduct;

    public delegate void OnUse( bool state );

    public UpgradeFactory.UpgradeType upgradeType { get; set; }
    public int uses { get { return m_NumUses; } }

    public bool stillHasUses { get { return m_NumUses > 0; } }

    protected bool m_InUse = false;
    protected int m_NumUses = 1;

    public int usesLeft { get { return m_NumUses; } }

    public virtual bool isLevelBased { get { return false; } }


    public void Init(int numUses) { m_NumUses = numUses; }

    public void Load()
    {

        // upgradeType must be set before Load, because the key includes it. Init before Load only
        // supplies the first-run default.
        if ( PlayerPrefs.HasKey(MakeKey("uses")) )
        {
            m_NumUses = PlayerPrefs.GetInt(MakeKey("uses"));
        }
        else
        {
            PlayerPrefs.SetInt(MakeKey("uses"), m_NumUses);
        }

        PlayerPrefs.Save();
    }

    public virtual void OnLevelStart()
    {

    }

    public virtual bool OnLevelEnd()
    {
        // Level-based upgrades lose one use per finished level, never going below zero. The result
        // tells whether any uses remain.
        if ( isLevelBased && m_NumUses > 0 )
            DeductUse();

        return stillHasUses;
    }

    public void DeductUse()
    {
        // onUsed fires before the decrement, so its listeners see the old count, while onDeduct
        // fires after it.
        onUsed(this);
        m_NumUses--;
        if(onDeduct != null) onDeduct();
        PlayerPrefs.SetInt(MakeKey("uses"), m_NumUses);
        PlayerPrefs.Save();
    }

    public void AddUses(int numAdd)
    {
        m_NumUses += numAdd;
        PlayerPrefs.SetInt(MakeKey("uses"), m_NumUses);
        PlayerPrefs.Save();
    }

    public void SetInUse(bool state)
    {
        m_InUse = state;
        if ( onUse != null ) onUse(state);
    }

	public virtual bool ShouldShowInGameIcon()
	{
		return true;
	}

    public string MakeKey(string field)
    {
        // Type CompleteLevel with field "uses" gives "Upgrade.CompleteLevel.uses".
        return "Upgrade." + upgradeType.ToString() + "." + field;
    }

    public virtual void OnExpired()
    {

    }

    public virtual int GetUpgradeLevel(Command.BaseType commandType)
    {
        return -1;
    }
}
#endregion base class
