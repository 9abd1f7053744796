/*
 * Energy bar that steps toward Energy.g_Current one unit every 0.1 s. Update starts the sequence
 * when the shown value differs and the bar is visible. Each step refills the bar, spawns a plus or
 * minus effect and hides the out-of-energy sprite once energy is above zero.
 */
using UnityEngine;
using System.Collections;

public class UIEnergy : MonoBehaviour 
{	
	public UIFilledSprite 	m_BarUI;
	public GameObject 		m_FXIncrease;
	public GameObject 		m_FXDecrease;
	public UISprite			m_OutOfEnergy;
	
	private UIEnergyBarUnit[] m_Sprites;
	
	/// <summary>
	/// Stays -1 until Start copies the current energy.
	/// </summary>
	private int 			m_Energy = -1;	
	private bool 			m_UpdatingDisplay;
	
	void Start()
	{
		m_Energy = Energy.g_Current;
		UpdateUI(0);
	}

	void OnShow()
	{
		UpdateUI(0);
	}
	
	void OnDestroy()
	{
		
	}

	// Deactivating stops the sequence, so Update may start a new one once the panel is back.
	void OnDisable()
	{
		m_UpdatingDisplay = false;
	}
	
	void Update()
	{
		if (!m_UpdatingDisplay && m_Energy != Energy.g_Current && this.IsVisible())
		{
			UpdateDisplay();
		}
	}

	void UpdateDisplay()
	{
		// Stopping by name first leaves only one sequence running.
		StopCoroutine("UpdateDisplaySequence");
		StartCoroutine("UpdateDisplaySequence");
	}
	
	IEnumerator UpdateDisplaySequence()
	{
		m_UpdatingDisplay = true;
		while (m_Energy != Energy.g_Current)
		{
			int diff = Energy.g_Current - m_Energy;
			// A jump from 2 to 5 plays as three steps, 0.3 s in all.
			diff = Mathf.Clamp(diff, -1, 1);
			m_Energy += diff;
			UpdateUI(diff);
			yield return new WaitForSeconds(0.1f);
		}
		m_UpdatingDisplay = false;
	}

	void UpdateUI (int diff)
	{
		bool visible = this.IsVisible();
		m_BarUI.fillAmount = m_Energy / (float)Energy.g_Max;
		if (visible && diff != 0)
		{
			GameObject fx = diff > 0? m_FXIncrease : m_FXDecrease;
			GameObject newFX = Instantiate(fx) as GameObject;
			
			newFX.transform.parent = m_BarUI.transform.parent;
			newFX.transform.localScale = fx.transform.localScale;
			// Placed at the fill edge. For example, an x scale of 200 at fill 0.4 puts it 80 units
			// right of the bar.
			newFX.transform.localPosition = m_BarUI.transform.localPosition + new Vector3(m_BarUI.transform.localScale.x * m_BarUI.fillAmount, 0);
		}
		
		if (m_OutOfEnergy != null)
		{
			if (visible && m_Energy > 0 && m_OutOfEnergy.gameObject.active)
			{
				ShowOutOfEnergy(false);
			}
		}
	}
	
	public void ShowOutOfEnergy(bool show)
	{
		m_OutOfEnergy.gameObject.active = show;
		m_OutOfEnergy.enabled = show;
	}
}
