using UnityEngine;

/// <summary>
/// Start is virtual so subclasses can override it; both methods are empty.
/// </summary>
public class NGUIManager : MonoBehaviour
{
	// Use this for initialization
	public virtual void Start () 
	{
	}
		
	
	// Update is called once per frame
	void Update () 
	{
		
	}
}
