/*
 * Spawns the local player's networked character for the current game mode and arms it.
 * CreateLocalPlayer clears the pickup manager, then creates through Photon the top-down prefab
 * picked by the mode cartridge and the selected character index. It stores that object on
 * GameManager, sets its team, gives it the first player-action set and hands it the mode's
 * starting weapon.
 */
using UnityEngine;

public class PlayerSpawner : MonoBehaviour {

	public void CreateLocalPlayer(Team team) {
		PickupItemManager.Instance.Reset ();

		// The team travels as an int in Photon's instantiation data, so other clients receive it
		// with the spawned object.
		object[] data = new object[] { (int) team };
		GameObject currentPlayerGO = null;
		// Each case passes the prefab by name, as PhotonNetwork.Instantiate expects, and spawns at
		// the origin.
		switch (GameManager.Instance.gameModeCartridge) {
		case GameManager.GameModeCartridge.MS: 
			currentPlayerGO = PhotonNetwork.Instantiate(GameManager.Instance.charactersMSTopDown[GameManager.Instance.characterType].name, Vector2.zero, Quaternion.identity, 0, data);
			break;
		case GameManager.GameModeCartridge.GB: 
			currentPlayerGO = PhotonNetwork.Instantiate(GameManager.Instance.charactersGBTopDown[GameManager.Instance.characterType].name, Vector2.zero, Quaternion.identity, 0, data);
			break;
		case GameManager.GameModeCartridge.RD: 
			currentPlayerGO = PhotonNetwork.Instantiate(GameManager.Instance.charactersRDTopDown[GameManager.Instance.characterType].name, Vector2.zero, Quaternion.identity, 0, data);
			break;
		case GameManager.GameModeCartridge.HS: 
			currentPlayerGO = PhotonNetwork.Instantiate(GameManager.Instance.charactersDGTopDown[GameManager.Instance.characterType].name, Vector2.zero, Quaternion.identity, 0, data);
			break;
		}
		
		GameManager.Instance.currentPlayerGO = currentPlayerGO;

		// This relies on one cartridge case having matched; otherwise currentPlayerGO is still
		// null here.
		PlayerController playerController = currentPlayerGO.GetComponent<PlayerController>();
		playerController.SetTeam(team);
		playerController.playerActions = GameManager.Instance.playerActions[0];

		switch (GameManager.Instance.gameModeCartridge) {
		case GameManager.GameModeCartridge.MS: 
			playerController.playerWeapon.PickupWeapon(PlayerWeapon.WeaponType.MSPickupWeaponRevolver, 40, false);
			break;
		case GameManager.GameModeCartridge.GB: 
			playerController.playerWeapon.PickupWeapon(PlayerWeapon.WeaponType.GBPickupWeaponRevolverTwo, 40, false);
			break;
		case GameManager.GameModeCartridge.RD: 
			playerController.playerWeapon.PickupWeapon(PlayerWeapon.WeaponType.GBPickupWeaponRevolverTwo, 40, false);
			break;
		case GameManager.GameModeCartridge.HS: 
			playerController.playerWeapon.PickupWeapon(PlayerWeapon.WeaponType.HSPickupWeaponRevolverReflect, 40, false);
			break;
		}
	}
}
