using UnityEngine;

/// <summary>
/// The menu's weapon screen: a button per weapon, named after it. A click keeps the weapon's name
/// for the level and loads the selected level.
/// </summary>
public class WeaponSelectionScript : MonoBehaviour {
	
	public enum WeaponType { Ak47, HK, M16, MK11 }
	
	void Start(){
		foreach(string weapon in System.Enum.GetNames(typeof(WeaponType))){
			GameObject.Find(weapon).GetComponent<DialogButton>().TouchDown_Click_Event += weaponButton_OnClick;
		}
	}
	
	private void weaponButton_OnClick(GameObject sender){
		GameConstants.SelectedWeaponName = sender.name;
		Application.LoadLevel("Level" + GameConstants.levelNo);
	}
}
