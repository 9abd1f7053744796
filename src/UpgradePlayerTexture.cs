/*
 * Costume upgrade that keeps every created instance in a static list and stores the active
 * costume's enum number in PlayerPrefs. EquipCostume switches the costume and raises a new-costume
 * flag. ShowNewCostume plays the costume camera on the first player, and a coroutine then hands
 * over to the scroll or shoot camera before clearing that flag. Reset clears the flag and goes
 * back to CostumeNormal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class UpgradePlayerTexture : Upgrade 
{
	/// <summary>
	/// Raised by EquipCostume and cleared by ResumeIn after the camera sequence, or by Reset.
	/// </summary>
	private static bool m_NewCostume = false;

	private bool m_Active;
	private static IList<UpgradePlayerTexture> m_Instances = new List<UpgradePlayerTexture>();
	
	/// <summary>
	/// The same 23 costume values that GetClassType maps to this class.
	/// </summary>
	public static UpgradeFactory.UpgradeType[] upgradeTypes = new UpgradeFactory.UpgradeType[]
	{
		UpgradeFactory.UpgradeType.CostumeNormal,
		UpgradeFactory.UpgradeType.CostumeAgent, 
		UpgradeFactory.UpgradeType.CostumeGold,
		UpgradeFactory.UpgradeType.CostumeZombie,
		UpgradeFactory.UpgradeType.CostumeNinja,
		UpgradeFactory.UpgradeType.CostumeVampire,
		UpgradeFactory.UpgradeType.CostumeRambo,
		UpgradeFactory.UpgradeType.CostumeChina,
		UpgradeFactory.UpgradeType.CostumeEngland,
		UpgradeFactory.UpgradeType.CostumeFrance,
		UpgradeFactory.UpgradeType.CostumeGermany,
		UpgradeFactory.UpgradeType.CostumeSpain,
		UpgradeFactory.UpgradeType.CostumeUSA,
		UpgradeFactory.UpgradeType.CostumeXmasElf,
		UpgradeFactory.UpgradeType.CostumeXmasJumper,
		UpgradeFactory.UpgradeType.CostumeXmasSanta,
		UpgradeFactory.UpgradeType.CostumeXmasSnowMan,
		UpgradeFactory.UpgradeType.CostumePanda,
		UpgradeFactory.UpgradeType.CostumePumpkinHead,
		UpgradeFactory.UpgradeType.CostumeRobot,
		UpgradeFactory.UpgradeType.CostumeSamba,
		UpgradeFactory.UpgradeType.CostumeSpaceman,
		UpgradeFactory.UpgradeType.CostumeWizard
	};

	/// <summary>
	/// Each new instance starts active without clearing the others, so activeUpgrade returns the
	/// earliest-created active one until the active setter runs.
	/// </summary>
	public UpgradePlayerTexture()
	{
		m_Instances.Add(this);
		m_Active = true;
	}
	~UpgradePlayerTexture()
	{
		m_Instances.Remove(this);
	}
	
	public override void OnLevelStart()
	{
	}
	
	public override bool OnLevelEnd()
	{
		return true;
	}
	
	public static UpgradePlayerTexture activeUpgrade
	{
		get
		{
			return m_Instances.FirstOrDefault(inst => inst.m_Active);
		}
	}
	
	public bool hasActiveUpgrade
	{
		get
		{
			return (activeUpgrade != null);
		}
	}
	
	public static bool hasNewActiveUpgrade
	{
		get
		{
			return m_NewCostume;
		}
	}
	
	public static UpgradeFactory.UpgradeType activeType
	{
		// Throws if no instance is active, because activeUpgrade is then null.
		get { return activeUpgrade.upgradeType; }
		set 
		{ 
			// If no instance has the requested type, nothing changes, and the save below stores
			// whichever type is still active.
			UpgradePlayerTexture upgrade = m_Instances.FirstOrDefault(inst => inst.upgradeType == value);
			if(upgrade != null)
				upgrade.active = true;
			
			PlayerPrefs.SetInt("UpgradePlayerTexture.active", (int)activeType);
		}
	}
	
	public bool active
	{
		get { return m_Active; }
		set 
		{ 
			// Clears every instance first, so setting true leaves only this one active and setting
			// false leaves none active.
			foreach(UpgradePlayerTexture inst in m_Instances)
			{
				inst.m_Active = false;
			}
			m_Active = value;
		}
	}
	
	public override bool ShouldShowInGameIcon()
	{
		return false;
	}
	
	public static void EquipCostume(UpgradeFactory.UpgradeType type)
	{
		
		activeType = type;
		m_NewCostume = true;
	}
	
	public static void ShowNewCostume()
	{
		Player player = Character.players.First() as Player;
		
		CameraCostume costumeCam = Camera.main.GetComponent<CameraCostume>();
		if (costumeCam)
		{
			costumeCam.StartAnimation(player.m_RootBone.gameObject);
			costumeCam.StartCoroutine(ResumeIn(costumeCam.m_AnimationLength));
			player.transform.rotation = Quaternion.Euler(new Vector3(0,135,0));
		}
	}
	
	static IEnumerator ResumeIn( float seconds )
	{
		yield return new WaitForSeconds(seconds);
		
		CameraScroll scrollCam = Camera.main.GetComponent<CameraScroll>();
		// If neither camera is found, the flag clears right after the costume animation's wait.
		if (scrollCam && scrollCam.enabled)
		{
			scrollCam.StartAnimation(null);
			yield return new WaitForSeconds(scrollCam.m_AnimationLength);
		}
		else
		{
			CameraShoot shootCam = Camera.main.GetComponent<CameraShoot>();
			if ( shootCam )
			{
				Player player = Character.players.First() as Player;
				shootCam.StartAnimation(player.gameObject);
				yield return new WaitForSeconds(shootCam.m_AnimationLength);
			}
		}
		m_NewCostume = false;
	}

	public static void Reset()
	{
		m_NewCostume = false;
		// Goes through the activeType setter, so it also writes PlayerPrefs.
		activeType = UpgradeFactory.UpgradeType.CostumeNormal;
	}
}
