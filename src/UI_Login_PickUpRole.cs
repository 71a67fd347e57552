/*
 * On click, raycasts up to 1000 units from the last touch and shows the hit Player's role
 * description through the login UI.
 */
using UnityEngine;

public class UI_Login_PickUpRole : MonoBehaviour {

	void Start () {
	
	}

	void OnClick()
	{
		Ray ray = Camera.main.ScreenPointToRay(UICamera.lastTouchPosition);
		RaycastHit hit;

		if( Physics.Raycast(ray , out hit , 1000))
		{
			Player p = hit.transform.GetComponent<Player>();
			
			if(p != null)
			{
				string name = p.gameObject.name;
				
				// First matching name substring wins; other names show nothing.
				if(name.Contains("Boxer"))
					UI_Login.Instance.ShowBoxerDesc(p);
				else if(name.Contains("Summoner"))
					UI_Login.Instance.ShowSummonerDesc(p);
				else if(name.Contains("Warrior"))
					UI_Login.Instance.ShowWarriorDesc(p);
				else if(name.Contains("Wizard"))
					UI_Login.Instance.ShowWizardDesc(p);
			}
		}
	}
}
