/*
 * Runs the survival scene: it sets collision layers, plays the soundtrack once, and on the master
 * client spawns an initial wave of 40 enemies around the arena's edges on the first Update.
 * Enemies are created as Photon scene objects from the prefab names in enemies, which must be
 * loadable by those names. InstantiateRandomEnemy adds more, directly when offline or through a
 * buffered RPC when connected, and OnJoinedRoom creates the local player's chosen character.
 */
using UnityEngine;

public class LevelManagerSurvival : Photon.MonoBehaviour {
    public AudioClip soundTrack;
    private float elapsedTime;
    public GameObject[] enemies;
    private bool enemiesInstantiated;

    public static LevelManagerSurvival Instance = null;
    void Awake() {
        Instance = this;
        Cursor.lockState = CursorLockMode.None;
    }

	void Start() {
        // Turns collisions between layers 8 and 10 back on, since LevelManager's ignore setting on
        // the global layer matrix persists across scenes.
        Physics2D.IgnoreLayerCollision(8,10, false);
        Physics2D.IgnoreLayerCollision(9, 13, true);
        AudioManager.Instance.PlaySingleMusic(soundTrack, 1f);
    }
	void Update() {
        if (!PhotonNetwork.isMasterClient) return; // Not play if is not host


        if (!enemiesInstantiated) {
            // The flag is set before spawning so the wave is created once per scene, not on every
            // frame.
            enemiesInstantiated = true;
            InstantiateInitialEnemies(40);
        }
        
        
    }
    public void InstantiateInitialEnemies(int numTotal) {
        for (int i = 0; i < numTotal; i++) {
            // Edge 0 to 3 picks top (y 19), bottom (y −19), right (x 32) or left (x −32); top and
            // bottom vary x within ±28 and the sides vary y within ±14. For example, edge 2 with a
            // roll of 5 spawns at (32, 5).
            int edge = Random.Range(0, 4);
            int enemyTypeRand = Random.Range(0, enemies.Length);
            switch (edge) {
                case 0:
                    PhotonNetwork.InstantiateSceneObject(enemies[enemyTypeRand].name, new Vector2(Random.Range(-28f, 28f), 19), Quaternion.identity, 0, null);
                    break;
                case 1:
                    PhotonNetwork.InstantiateSceneObject(enemies[enemyTypeRand].name, new Vector2(Random.Range(-28f, 28f), -19), Quaternion.identity, 0, null);
                    break;
                case 2:
                    PhotonNetwork.InstantiateSceneObject(enemies[enemyTypeRand].name, new Vector2(32, Random.Range(-14f, 14f)), Quaternion.identity, 0, null);
                    break;
                case 3:
                    PhotonNetwork.InstantiateSceneObject(enemies[enemyTypeRand].name, new Vector2(-32, Random.Range(-14f, 14f)), Quaternion.identity, 0, null);
                    break;
            }
        }

    }
   
    public void InstantiateRandomEnemy(int numTotal) {
        Debug.Log("InstantiateRandomEnemy");
        if (PhotonNetwork.offlineMode) {
            InstantiateRandomEnemyRPC(numTotal);
        } else {
            // AllBufferedViaServer sends the call through the server to every client, this one
            // included, and keeps it so clients joining later also run it.
            photonView.RPC("InstantiateRandomEnemyRPC", PhotonTargets.AllBufferedViaServer, numTotal);
        }
        
    }
    [PunRPC]
    public void InstantiateRandomEnemyRPC(int numTotal) {
        Debug.Log("novo inimigo criado");
        for (int i = 0; i < numTotal; i++) {
            int edge = Random.Range(0, 4);
            int enemyTypeRand = Random.Range(0, enemies.Length);
            switch (edge) {
                case 0:
                    PhotonNetwork.InstantiateSceneObject(enemies[enemyTypeRand].name, new Vector2(Random.Range(-28f, 28f), 19), Quaternion.identity, 0, null);
                    Debug.Log("Tipo 0");
                    break;
                case 1:
                    PhotonNetwork.InstantiateSceneObject(enemies[enemyTypeRand].name, new Vector2(Random.Range(-28f, 28f), -19), Quaternion.identity, 0, null);
                    Debug.Log("Tipo 1");
                    break;
                case 2:
                    PhotonNetwork.InstantiateSceneObject(enemies[enemyTypeRand].name, new Vector2(32, Random.Range(-14f, 14f)), Quaternion.identity, 0, null);
                    Debug.Log("Tipo 2");
                    break;
                case 3:
                    PhotonNetwork.InstantiateSceneObject(enemies[enemyTypeRand].name, new Vector2(-32, Random.Range(-14f, 14f)), Quaternion.identity, 0, null);
                    Debug.Log("Tipo 3");
                    break;
            }
        } 
    }

     /// <summary>
     /// PUN callback on entering a room; it spawns this client's character.
     /// </summary>
     public void OnJoinedRoom() {
        Debug.Log("OnJoinedRoom LevelManager");
        InstantiateCharacterSelected();
    }
    public void InstantiateCharacterSelected() {
        
        // The prefab is picked by GameManager.characterType from charactersMSTopDown and placed
        // within 0.2 units of the origin.
        GameObject player = PhotonNetwork.Instantiate(GameManager.Instance.charactersMSTopDown[GameManager.Instance.characterType].name, new Vector2(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f)), Quaternion.identity, 0);
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        // Each pass overwrites the position, so the new player ends at the last Player-tagged
        // object returned, which can be itself.
        for (int i = 0; i < players.Length; i++) {
            player.transform.position = players[i].transform.position;
        }
        // Likewise only the last entry in playerActions stays assigned; with an empty list the
        // field is left as it was.
        for (int i = 0; i < GameManager.Instance.playerActions.Count; i++) {
            player.GetComponent<PlayerController>().playerActions = GameManager.Instance.playerActions[i];
        }
        
    }

    public void OnMasterClientSwitched(PhotonPlayer player)
    {
        // The previous master client has spawned the initial enemies; the new one must not again.
        enemiesInstantiated = true;
        InRoomChatGUI chatGUI = GetComponent<InRoomChatGUI>();
        if (chatGUI != null)
        {
            string message;

            if (player.isLocal)
            {
                message = "You are Master Client now.";
            }
            else
            {
                message = player.name + " is Master Client now.";
            }

            chatGUI.AddLine(message);
        }
    }
}
