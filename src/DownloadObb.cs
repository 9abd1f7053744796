/*
 * Loads the expansion file on Android before entering the first scene. Start sets the loading
 * label from the system language. When an expansion path exists, it keeps the screen awake, asks
 * GooglePlayDownloader to fetch the main file if it is missing, and checks every half second until
 * the file is there. The file is then opened as an asset bundle through WWW, all of its assets are
 * loaded, and the next scene is loaded. On an error or a null bundle it only logs and stays on
 * this screen.
 */
using UnityEngine;
using System.Collections;

public class DownloadObb : MonoBehaviour 
{
	public UILabel m_LoadingText; 		// Label Text
	string nextScene = "MainMenu2"; 	// Scene name to be loaded after the obb file is downloaded
	
	private IEnumerator Start() 
	{   
		
		// Loading text language
		switch(Application.systemLanguage)
		{
		case SystemLanguage.French:
			m_LoadingText.text = "CHARGEMENT EN COURS, VEUILLEZ PATIENTERâ¿â¿Â¦";
			break;
			
		case SystemLanguage.Italian:
			m_LoadingText.text = "CARICAMENTO, ATTENDERE...";
			break;
		
		case SystemLanguage.German:
			m_LoadingText.text = "LADEN, BITTE WARTEN...";
			break;
		
		case SystemLanguage.Spanish:
			m_LoadingText.text = "CARGANDO. POR FAVOR, ESPERA...";
			break;
		
		case SystemLanguage.Portuguese:
			m_LoadingText.text = "CARREGANDO, AGUARDEâ¿â¿Â¦";
			break;
		};
		 
		// If the platform is android, download the obb data
		if(GooglePlayDownloader.RunningOnAndroid())
		{
			string expPath = GooglePlayDownloader.GetExpansionFilePath();
			if (expPath != null)
			{
				Screen.sleepTimeout = SleepTimeout.NeverSleep;

				string mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
				if (mainPath == null)
				{
					Debug.Log("Fetching OBB...");
					GooglePlayDownloader.FetchOBB();
					
					// Checks with no timeout until the main file is reported present.
					do
					{
						yield return new WaitForSeconds(0.5f);
						mainPath = GooglePlayDownloader.GetMainOBBPath(expPath);
					} while(mainPath == null);
				}
				
				Debug.Log("Loading OBB...");
				string uri = "file://" + mainPath;
				WWW www = WWW.LoadFromCacheOrDownload(uri, 0);
				
				while (!www.isDone) 
				{
					yield return null;
				}
				
				AssetBundle ab = www.assetBundle;
				if (www.error != null)
				{
					Debug.Log("wwww error "+ www.error);
				}
				else if (ab == null)
				{
					Debug.Log("AssetBundle is null");
				}
				else
				{
					Debug.Log("Loading Asset Bundle contents");
					ab.LoadAll();
					
					Debug.Log("Loading first scene");
					FBGameManager.LoadScene(nextScene, true);
				}
			}
		}
	}
}
