/*
 * Base for social share buttons. A click calls PostLoop, which subclasses override to post, and
 * they call GiveSharingReward on success. The m_Reward upgrade is granted only while the
 * socialnetwork-post key is unset, and onSuccess fires on every success.
 */
using UnityEngine;
using System.Collections;

public class UIButtonSocial : UIButton {
    
    #region public properties
    public Post m_PostType;
    public UpgradeFactory.UpgradeType m_Reward;
    
    public UIWidgetCollection m_SuccessDialog;
    public UIWidgetCollection m_ErrorDialog;
    
    public string m_PostMessage;
    public string m_PostLinkURL;
    #endregion
    #region Screenshotting
    /// <summary>
    /// Shared file name under persistentDataPath that screenshot posts read.
    /// </summary>
    public static string m_ScreenshotFilename = "solution.png";
    #endregion
    #region event
    public static event System.Action<UIButtonSocial> onSuccess;
    public enum Post
    {
        Message,
        Screenshot,
    }
    #endregion

    #region Events
    void Awake()
    {
        // Each instance overwrites socialnetwork-giveaway in Awake, so the last button awakened
        // decides the stored value.
        PlayerPrefs.SetString("socialnetwork-giveaway", m_Reward.ToString());
        PlayerPrefs.Save();
    }
    #endregion

    protected override void OnClick() 
    {
        PostLoop();
    }
    
    protected virtual void PostLoop()
    {
        
    }

    protected void GiveSharingReward()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("socialnetwork-post", string.Empty)))
        {
	        UpgradeFactory.Add(m_Reward, -1);
	    	PlayerPrefs.SetString("socialnetwork-post", m_Reward.ToString());
	        PlayerPrefs.Save();
	    }
        
        if (onSuccess != null)
        {
            onSuccess(this);
        }
    }

    private IEnumerator ShowSuccessAfter(float delay)
    {
        yield return new WaitForSeconds(delay);
        m_SuccessDialog.ShowUI();
    }
}
