using UnityEngine;

/// <summary>
/// Tutorial pages shown one at a time, until the player has seen them once: a click moves on, and
/// after the last page the tutorial is marked as shown under the object's name.
/// </summary>
public class TutorialSequence : MonoBehaviour
{
	public GameObject[] m_Steps;
	
	private int m_Step = -1;
	
	void Start()
	{
		foreach (GameObject step in m_Steps)
		{
			step.SetActiveRecursively(false);
		}
		if (FBGameManager.instance.HasTutorialShown(name))
		{
			gameObject.SetActiveRecursively(false);
			return;
		}
		NextStep();
	}
	
	void OnClick()
	{
		NextStep();
	}
	
	void NextStep()
	{
		if (m_Step >= 0)
		{
			m_Steps[m_Step].SetActiveRecursively(false);
		}
		m_Step++;
		if (m_Step < m_Steps.Length)
		{
			m_Steps[m_Step].SetActiveRecursively(true);
		}
		else
		{
			FBGameManager.instance.SetTutorialShown(name);
			gameObject.SetActiveRecursively(false);
		}
	}
}
