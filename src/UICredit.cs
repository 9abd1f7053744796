/*
 * Shows one credit type in this object's label, rolling the number toward FBGameManager's current
 * value.
 */
using UnityEngine;
using System.Linq;

public class UICredit : MonoBehaviour 
{
	public FBGameManager.CreditType m_CreditType;
	private float m_CurValue;

	private float targetValue
	{
		get { return FBGameManager.instance.GetCredit(m_CreditType); }
	}
	
	void Start()
	{
		FBGameManager.instance.onCreditChange += this.UpdateDisplay;
		
		m_CurValue = Mathf.Ceil(targetValue);
		GetComponent<UILabel>().text = m_CurValue.ToString("F0");
	}
	
	void OnDestroy()
	{
		FBGameManager.instance.onCreditChange -= this.UpdateDisplay;
	}

	void UpdateDisplay(FBGameManager.CreditType type)
	{

	}
	
	void Update()
	{
		if (m_CurValue != targetValue)
		{
			// Each frame covers 5×deltaTime of the remaining gap, capped at 15%. That is about 8%
			// at 60 fps, and the 15% cap applies at 20 fps.
			float lerpVal = 5 * Time.deltaTime;
			lerpVal = Mathf.Min(lerpVal, 0.15f);
			m_CurValue = Mathf.Lerp(m_CurValue, targetValue, lerpVal);
			GetComponent<UILabel>().text = m_CurValue.ToString("F0");
		}
	}
}
