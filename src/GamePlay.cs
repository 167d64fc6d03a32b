/*
 * Enables the weapon whose GameObject name matches GameConstants.SelectedWeaponName and disables
 * the entries before it; entries after the match are left as they are.
 */
using UnityEngine;

public class GamePlay:MonoBehaviour
{
	
	public GameObject[] playerWeaponsArray;
	 
	void Start () 
	{
		string selectedWeapon = GameConstants.SelectedWeaponName;
		for(int i =0 ; i < playerWeaponsArray.Length ; i++)
		{
			if(selectedWeapon == playerWeaponsArray[i].name)
			{
				playerWeaponsArray[i].SetActive(true);
				break;
			}
			else
			{
				playerWeaponsArray[i].SetActive(false);
			}
		}
	} 
	
	void Update () 
	{
	}
}
