/*
 * Shares a message link or a saved screenshot on Facebook through the UIButtonSocial post flow.
 * Start initializes the plugin and hooks three failure events to OnError, and OnDestroy unhooks
 * them. Posts end in completionHandler, which shows the error dialog on failure, or grants the
 * sharing reward and shows the success dialog on success.
 */
using UnityEngine;
using System.IO;
using Prime31;


public class UIButtonFacebook : UIButtonSocial 
{
	public string m_PostTitle;
	public string m_PostCaption;
	public string m_PostImageURL;
	
	#region public properties
	public string message
	{
		get
		{
			// A message of 420 characters or more is logged and cut to its first 419 characters,
			// so 500 characters become 419.
			if (m_PostMessage.Length < 420)
			{
				return m_PostMessage;
			}
			Debug.LogError("Facebook messages must be less than 420 characters.");
			return m_PostMessage.Substring(0, 419);
		}
	}
	#endregion
	
	#region Init
	void Start()
	{
		FacebookCombo.init();
		
		FacebookManager.dialogFailedEvent += OnError;
		FacebookManager.shareDialogFailedEvent += OnError;
		FacebookManager.loginFailedEvent += OnError;
	}

	
	void OnDestroy()
	{
		// Remove all the event handlers
		FacebookManager.dialogFailedEvent -= OnError;
		FacebookManager.shareDialogFailedEvent -= OnError;
		FacebookManager.loginFailedEvent -= OnError;
	}
	
	protected override void PostLoop() 
	{
		switch (m_PostType)
		{
			case Post.Message:
			{
				PostMessage();
				break;
			}
			case Post.Screenshot:
			{
				PostScreenshot();
				break;
			}
		}
	}
	#endregion
	
	#region Actions
	private void PostMessage()
	{
		Debug.Log("Posting a link on Facebook");
		// The length limit in message applies to m_PostMessage before Localization.TryGet turns it
		// into the posted text; the link and image URL pass through unchanged.
		Facebook.instance.postMessageWithLinkAndLinkToImage
		(
			Localization.TryGet(message),
			m_PostLinkURL,
			Localization.TryGet(m_PostTitle),
			m_PostImageURL,
			Localization.TryGet(m_PostCaption),
			completionHandler
		);
	}
	
	private void PostScreenshot()
	{
		// Reads the screenshot saved under persistentDataPath with the shared
		// m_ScreenshotFilename; if the file is absent, nothing is posted and no dialog appears.
		string path = Application.persistentDataPath + "/" + m_ScreenshotFilename;
		if (File.Exists(path))
		{
			Debug.Log("Posting an image on Facebook");
			byte[] imageData = File.ReadAllBytes(path);
			Facebook.instance.postImage(imageData, Localization.TryGet("Social_Screenshot_Facebook"), completionHandler);
		}
		else
		{
			Debug.LogWarning("No screenshot taken.");
		}
	}
	
	#endregion
	#region Callbacks
	/// <summary>
	/// Shows the error dialog on every call, even when error.message is empty, and drops any
	/// pending PostLoop retry after reauthorization.
	/// </summary>
	protected void U_RequestWritePermissions(P31Error error)
	{
		if (error.message != string.Empty)
		{
			Debug.Log("facebook login error: " + error.message);
		}

		if (m_ErrorDialog)
		{
			m_ErrorDialog.ShowUI();
		}

		FacebookManager.reauthorizationSucceededEvent -= PostLoop;
	}


	protected void U_PostMessageWithDialog(P31Error error)
	{

		if (error.message != string.Empty)
		{
			Debug.Log("facebook reauthorize with publish permmissions error: " + error.message);
		}

		if (m_ErrorDialog)
		{
			m_ErrorDialog.ShowUI();
		}
		FacebookManager.reauthorizationSucceededEvent -= PostLoop;
	}


	void completionHandler(string error, object result)
	{
		if (error != null)
		{
			Debug.LogError(error);
			if (m_ErrorDialog) { m_ErrorDialog.ShowUI(); }
		}
		else
		{
			ResultLogger.logObject(result);
			GiveSharingReward();
	     	if (m_SuccessDialog) { m_SuccessDialog.ShowUI(); }
		}
	}
	
	protected void OnError(P31Error error)
	{
		if (error.message != string.Empty)
		{
			Debug.Log("Facebook error: " + error.message);
		}
		if (m_ErrorDialog) { m_ErrorDialog.ShowUI(); }
	}
	
	/// <summary>
	/// Grants 1000 coins only when the returned URL contains success, then unsubscribes itself so
	/// it runs once per subscription.
	/// </summary>
	protected void FacebookDialogCompletedWithUrl(string url)
	{
		if(url.Contains("success"))
		{
			FBGameManager.instance.AddCredit(1000, FBGameManager.CreditType.Coins);
		}
        FacebookManager.dialogCompletedWithUrlEvent -= FacebookDialogCompletedWithUrl;
    }
	#endregion
}
