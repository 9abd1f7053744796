/*
 * Posts a tweet, alone or with the saved screenshot. PostLoop logs in first when needed and runs
 * again through loginSucceededEvent. It then posts and waits for requestDidFinishEvent to call
 * OnSuccessfullPost, which grants the sharing reward. Failures show the error dialog and log out,
 * except duplicate posts, which show the duplicate dialog or, without one, the success dialog.
 */
using UnityEngine;
using System.Linq;
using System.IO;
using Prime31;

public class UIButtonTwitter : UIButtonSocial {
    
    #region public properties

    public string tweet
    {
        get
        {
            string text = Localization.TryGet(m_PostMessage);
            // Text under 120 characters gets a space and the link appended. Longer text drops the
            // link and is cut to at most 139 characters, so 150 characters become 139.
            if (text.Length < 120)
            {
                return text + " " + m_PostLinkURL;
            }
            Debug.LogError("Tweets must be less than 140 characters to allow space for urls. ");
            return text.Substring(0, Mathf.Min(text.Length, 139));
        }
    }

    #endregion

    public UIWidgetCollection m_DuplicateDialog;

    #region Init
	void Start()
	{
	    TwitterCombo.init("YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET");
      
      TwitterManager.loginFailedEvent += LoginFailed;
      TwitterManager.requestDidFailEvent += PostFailed;
	}

    void OnDestroy()
    {
        TwitterManager.loginFailedEvent -= LoginFailed;
        TwitterManager.requestDidFailEvent -= PostFailed;
    }
    
    /// <summary>
    /// Matches the string parameter of loginSucceededEvent; the username is not used.
    /// </summary>
    private void PostLoop(string username)
    {
        PostLoop();
    }
    
    protected override void PostLoop () 
    {
        // Removes the handlers first so repeated clicks never stack more than one pending retry
        // after login, nor more than one success handler for pending posts.
        TwitterManager.loginSucceededEvent -= PostLoop;
        TwitterManager.requestDidFinishEvent -= OnSuccessfullPost;
        
        
        bool isLoggedIn = TwitterCombo.isLoggedIn();
        if (!isLoggedIn)
        {
            Debug.Log("Logging in to twitter.");
            TwitterCombo.showLoginDialog();
            TwitterManager.loginSucceededEvent += PostLoop;
        }
        else if (m_PostType == Post.Message)
        {
            Debug.Log("Posting \"" + tweet + "\" to twitter");
            TwitterCombo.postStatusUpdate(tweet);
            TwitterManager.requestDidFinishEvent += OnSuccessfullPost;
        }
        else if (m_PostType == Post.Screenshot)
        {
            Debug.Log("Posting \"" + tweet + "\" with an immage to twitter");
            string path = Application.persistentDataPath + "/" + m_ScreenshotFilename;
            if (File.Exists(path))
            {
                TwitterCombo.postStatusUpdate(tweet, path);
                TwitterManager.requestDidFinishEvent += OnSuccessfullPost;
            }
            else
            {
                Debug.LogWarning("No screenshot taken");
            }
        }
    }
    #endregion
    
    #region status post action
    private void LoginFailed(string error)
    {
        Debug.LogError("Twitter login error: " + error);
        // Drops the retry registered by PostLoop, so a later successful login does not trigger a
        // post.
        TwitterManager.loginSucceededEvent -= PostLoop;
        if (m_ErrorDialog){m_ErrorDialog.ShowUI();}
        TwitterCombo.logout();      
    }
    
    private void PostFailed(string error)
    {

        Debug.LogError("Twitter posting error: " + error);
        // Duplicate-status errors are matched by substring and treated as already shared: no
        // logout happens and no reward is given.
        if (error.Contains("duplicate"))
        {
            if (m_DuplicateDialog)
            {
                m_DuplicateDialog.ShowUI();
            }
            else
            {
                m_SuccessDialog.ShowUI();
            }
        }
        else
        {
            if (m_ErrorDialog){m_ErrorDialog.ShowUI();}
            TwitterCombo.logout();
        }
        // The success handler is unhooked on every failure so that a later request finishing does
        // not grant the reward.
        TwitterManager.requestDidFinishEvent -= OnSuccessfullPost;
    }
    
    /// <summary>
    /// Forwards a successful tweet sheet result to OnSuccessfullPost with a null result, then
    /// unsubscribes itself.
    /// </summary>
    private void OnTweetSheetSuccessfullPost(bool didSucceed)
    {
        if (didSucceed)
        {
            OnSuccessfullPost(null);
        }
        TwitterManager.tweetSheetCompletedEvent -= OnTweetSheetSuccessfullPost;
    }
    
    private void OnSuccessfullPost(object result)
    {
        GiveSharingReward();

        TwitterManager.requestDidFinishEvent -= OnSuccessfullPost;
        if (m_SuccessDialog){m_SuccessDialog.ShowUI();}
    }
    #endregion
}
