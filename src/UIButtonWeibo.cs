/*
 * Weibo share button: PostLoop routes the inherited post type to the message or screenshot path,
 * and two handlers log failures or results and show the matching dialog.
 */
using System.IO;
using UnityEngine;

public class UIButtonWeibo : UIButtonSocial {
	public string m_PostTitle;
	public string m_PostCaption;
	public string m_PostImageURL;

	public string message{
		get{
			// At 420 characters or more the text is logged as an error and cut to 419, so a
			// 500-character message yields its first 419.
			if(m_PostMessage.Length < 420){
				return m_PostMessage;
			}else{
				Debug.LogError("Weibo messages must be less than 420 characters.");
				return m_PostMessage.Substring(0, 419);
			}
		}
	}
	
	void Start () {
	}

	void OnDestroy() {
	}

	protected override void PostLoop() {
		switch(m_PostType){
		case UIButtonSocial.Post.Message:
			PostMessage();
			break;
		case UIButtonSocial.Post.Screenshot:
			PostScreenshot();
			break;
		}
	}
	
	private void PostMessage(){
		Debug.Log("Posting a link on Weibo");
	}

	private void PostScreenshot(){
		string path = Application.persistentDataPath + "/" + m_ScreenshotFilename;
		if(File.Exists(path)){
			Debug.Log("Posting an image on Weibo");
			byte[] data = System.IO.File.ReadAllBytes(path);
		}else{
			Debug.LogWarning("No screenshot taken.");
		}
	}

	private void CompletionHandler(string error, object result){
		// A null error means success: the result is logged and the sharing reward granted before
		// the success dialog.
		if(error != null){
			Debug.LogError(error);

			if(m_ErrorDialog){
				m_ErrorDialog.ShowUI();
			}
		}else{
			ResultLogger.logObject(result);

			GiveSharingReward();

			if(m_SuccessDialog){
				m_SuccessDialog.ShowUI();
			}
		}
	}

	protected void OnError(string error) {
		// An empty error skips logging but still shows the error dialog.
		if(error != string.Empty){
			Debug.Log("Weibo error: " + error);
		}

		if(m_ErrorDialog){
			m_ErrorDialog.ShowUI();
		}
	}
}
