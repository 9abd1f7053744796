/*
 * Builds the menu's state tree from an embedded XML description and updates it as a state machine
 * every frame. Start installs a new MenuStateMachine as FBMenuState's shared machine before
 * parsing. Each FBMenuState constructor registers itself with that machine, and installing the
 * machine restarts IDs at 0, so the parser's temporary "null" root gets ID 0 and "Main" gets 1.
 * Every state change is copied into FBGameManager.menuStateID, so a later Start reopens that page.
 * Otherwise the disclaimer shows first, and its clicks step through two texts before state 1
 * begins.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class FBMenu : MonoBehaviour {
	/// <summary>
	/// Counts disclaimer clicks: 1 shows the second text and 2 hides it and starts the menu. It is
	/// set to 3 when the disclaimer is skipped, so later clicks match no case.
	/// </summary>
	public float m_DisplayDisclamer;
	public GameObject m_Disclamer;
	
	private MenuStateMachine menuStateMachine;
	
	public class MenuStateMachine : FBStateMachine
	{
		public override FBState SetState( int newStateID )
		{
			// Remembers the current page so Start can return to it when the menu loads again.
			FBGameManager.instance.menuStateID = newStateID;
			
			return base.SetState( newStateID );
		}
	}

	/// <summary>
	/// Element names choose the state type. MenuPage and SettingsPage hold children, LevelPage is a
	/// leaf, and SettingItem adds a label to its enclosing SettingsPage. Active defaults to true
	/// and Columns to 1. The reader passes over commented-out entries.
	/// </summary>
	string xmlTest = @"
		<MenuPage LabelName='Main'>
			<MenuPage LabelName='Play'>
				<LevelPage LabelName='Park' Active='True' Columns='5'/>	
				<!--<LevelPage LabelName='Sunday League' Active='False'/>	
				<LevelPage LabelName='Amateur' Active='False'/>-->	
				<LevelPage LabelName='Club' Columns='5'/>	
				<!--<LevelPage LabelName='Vertical Slice' Columns='5'/>	-->
			</MenuPage>
			<SettingsPage LabelName='Settings' Columns='2'>
				<SettingItem LabelName='Audio' />
				<SettingItem LabelName='Vibration' />
				<SettingItem LabelName='Reset Game' />
				<SettingItem LabelName='Credits' />
			</SettingsPage>
			<MenuPage LabelName='Drawings' Active='False'>
			</MenuPage>
		</MenuPage>";

	
	string disclamer1 ="Kickabout Football demo is a Vertical Slice build, which provides a snapshot of the\ncore components over a reduced number of levels. As such, additions and\nimprovements in: audio, UI, polish, level count and bug fixing are still planned.";
	string disclamer2 ="Any and all Intellectual Property Rights from Kickabout Football are and shall remain \nthe property of Brightfield Games. Provision of this content shall not constitute or be\ndeemed a transfer of any Intellectual Property Rights from Brightfield Games to the \nviewer.\n\nKickabout Football (working title) and all associated property rights are the property \nof Brightfield Games.\n\nThis demo contains confidential information and should only be disclosed to such\nemployees, officers or advisors of the receiving Party that require such information\nand that are bound to confidentiality undertakings.\n\nAll rights reserved.\nBrightfield Games (Pty) Ltd.";

	public void Start()
	{	
		menuStateMachine = new MenuStateMachine();
		// Must run before ParseStatesFromXML: it resets ID numbering and gives the constructors a
		// machine to register with.
		FBMenuState.stateMachine = menuStateMachine;
		
		//Pass the buttonator to the state machine
		FBMenuState.m_Buttons = gameObject.GetComponent<FBButtonator>();
		
		ParseStatesFromXML(xmlTest);

		//Disclamer object outside buttonator
		m_Disclamer.GetComponent<FBButtonAction>().action = OnClick;

		//Continue straight to menu page inside application
		if(FBGameManager.instance.menuStateID != 0)
		{

			// Skips the disclaimer and reopens the remembered page.
			menuStateMachine.SetState(FBGameManager.instance.menuStateID);
			
			m_DisplayDisclamer = 3;
			m_Disclamer.SetActiveRecursively(false);
		}
		else
		{
			//Disclamer before menu page
			m_Disclamer.GetComponentInChildren<UILabel>().enabled = true;
			m_Disclamer.GetComponentInChildren<UILabel>().text = disclamer1;
			m_DisplayDisclamer = 0;
			
			// The back button stays hidden while the disclaimer is up.
			FBMenuState.m_Buttons.SetBackVisible(false);
		}
	}
	
	void Update()
	{
		//Update menu state machine
		menuStateMachine.Update();
	}

	void OnClick() 
	{
		m_DisplayDisclamer ++;

		if (m_DisplayDisclamer == 1) 
		{
			m_Disclamer.GetComponentInChildren<UILabel>().text = disclamer2;
		}
		else if (m_DisplayDisclamer == 2)
		{
			m_Disclamer.SetActiveRecursively(false);
			// State 1 is "Main", the first state created after the "null" root.
			menuStateMachine.SetState(1);
		}
	}

	/// <summary>
	/// Reads elements in document order, using parent as a cursor. Containers become the new parent
	/// and their end tags step back up. For Main &gt; Play &gt; Park, Park's parent is Play, Play's
	/// parent is Main, and Main's parent is the "null" root.
	/// </summary>
	void ParseStatesFromXML(string xml)
	{
		//Read xml
		XmlReader xmlReader = XmlReader.Create(new StringReader( xml ));
		
		//Create temp-parent state for purpose of parsing menus
		FBMenuState parent = new FBMenuState("null", true);
		
		while (xmlReader.Read())
		{	
			switch (xmlReader.NodeType)
			{
			//Element
			case XmlNodeType.Element:
				string label = xmlReader.GetAttribute("LabelName");
				// Any Active value other than exactly "True" makes the page inactive.
				bool active = xmlReader.GetAttribute( "Active" ) == null || xmlReader.GetAttribute( "Active" ) == "True";
				int columns = (xmlReader.GetAttribute( "Columns" ) != null) ? System.Convert.ToInt32(xmlReader.GetAttribute( "Columns" )) : 1;
							
				if (xmlReader.Name == "MenuPage")
				{
					FBMenuState child = new FBMenuState(label, active, columns);
					AddNode(ref child, ref parent);
					parent = child;
				}
				else if(xmlReader.Name == "LevelPage")
				{
					// Level pages take no children, so the cursor does not move.
					FBMenuState child = new FBMenuStateLevel(label, active, columns);
					AddNode(ref child, ref parent);
				}
				else if(xmlReader.Name == "SettingsPage")
				{
					//Settings page state, with settings item children
					FBMenuState child = new FBMenuStateSettings(label, active, columns);
					AddNode(ref child, ref parent);
					parent = child;
				}
				else if (xmlReader.Name == "SettingItem")
				{
					FBMenuStateSettings settingsPage = parent as FBMenuStateSettings;
					if(settingsPage == null)
						Debug.LogError("Menu: Bad XML input: SettingItems tags must always be inside a SettingsPage tag.");
						
					settingsPage.settings.Add(label);
				}

				break;
			//End-element
			case XmlNodeType.EndElement:
				//Check if new parent should be created
				if(xmlReader.Name == "MenuPage" || xmlReader.Name == "SettingsPage" )
				{
					parent = parent.parent;
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Children are keyed by label, so a later sibling with the same label replaces the earlier one
	/// in the dictionary.
	/// </summary>
	void AddNode(ref FBMenuState newState, ref FBMenuState parent)
	{
		//New states parent is the current parent node
		newState.parent = parent;

		//Parent state machine now has new child
		parent.children[newState.label] = newState;
	}
}
