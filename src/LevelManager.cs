/*
 * Starts a level scene: it sets the 2D collision layers, starts the level's looping music and
 * ambient sound, resumes the timer, opens the camera transition and shows the level name after a
 * delay. It relies on the AudioManager, Timer, CameraFollow and GameManager instances already
 * existing. When the level is done, ShowMessageLevelCompleted records the play time and shows the
 * completion canvas on every client, directly when offline or by RPC when connected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : Photon.MonoBehaviour
{
    public string currentLevelName;
    public string nextLevelName;
    Text textMessage;
    public AudioClip soundTrack;
    public AudioClip soundTrackBossFight;
    public AudioClip ambientSoundTrack;
    public float soundTrackVolume = 1f;
    public float ambientSoundTrackVolume = 1f;
    public float showMessageCurrenteLevelWaitTime = 2;
    public int lightEffectStyle = 1;
    public static LevelManager Instance = null;

    void Awake() {
        Cursor.lockState = CursorLockMode.None;
        // Overwritten on each Awake with no duplicate check, so the most recent LevelManager wins.
        Instance = this;
    }
    void Start() {
        // The layer collision matrix is global and outlives the scene, so this setting stays until
        // other code changes it.
        Physics2D.IgnoreLayerCollision(8, 10, true);
        // The enemies' edge triggers (layer 12) meet walls and obstacles, not players and bullets
        // (layers 0 and 8) or enemies (10, 11 and the triggers themselves).
        foreach (int layer in new[] { 0, 8, 10, 11, 12 }) {
            Physics2D.IgnoreLayerCollision(12, layer, true);
        }
        AudioManager.Instance.PlayLoopMusic(soundTrack, soundTrackVolume);
        AudioManager.Instance.PlayLoopAnbientMusic(ambientSoundTrack, ambientSoundTrackVolume);
        Timer.Instance.UnPause();
        Cursor.visible = false;
        CameraFollow.Instance.TransitionOpen();
        StartCoroutine(ShowMessageCurrentLevel());
        // Each call searches for SpriteShape-tagged objects that exist at that moment, so
        // repeating over ten seconds also covers ones that appear after Start.
        Invoke("SetAllSpriteShapes", 0.5f);
        Invoke("SetAllSpriteShapes", 1f);
        Invoke("SetAllSpriteShapes", 1.5f);
        Invoke("SetAllSpriteShapes", 3f);
        Invoke("SetAllSpriteShapes", 5f);
        Invoke("SetAllSpriteShapes", 10f);
    }
    public void SetAllSpriteShapes() {
        GameObject[] spriteShapes = GameObject.FindGameObjectsWithTag("SpriteShape");
        for (int i = 0; i < spriteShapes.Length; i++) {
            spriteShapes[i].GetComponent<GeneralSpriteShape>().SetSpriteShape();
        } 
    }

    IEnumerator ShowMessageCurrentLevel() {
        // The delay is a fixed two seconds; showMessageCurrenteLevelWaitTime only controls how
        // long the name stays on screen.
        yield return new WaitForSeconds(2);
        if (GameObject.Find("TextMessage") != null) {
            textMessage = GameObject.Find("TextMessage").GetComponent<Text>();
            textMessage.text = currentLevelName;
            Invoke("HideTextMessage", showMessageCurrenteLevelWaitTime);
        }
        // Random.Range(0, 6) returns 0 to 5, so the chime plays about one time in six, and only in
        // HS mode.
        if (Random.Range(0, 6) == 0 && GameManager.Instance.gameModeCartridge == GameManager.GameModeCartridge.HS) {
            AudioManager.Instance.DingDing();
        }
    }
    void HideTextMessage() {
        textMessage.text = string.Empty;
    }
    public void ShowMessageLevelCompleted() {
        PlayerStatistics.Instance.IncreaseTotalTimePlayed(Timer.Instance.GetPlayedTime());
        if(PhotonNetwork.offlineMode) {
            PunShowMessageLevelCompleted();
        } else {
            // PhotonTargets.All includes the sender, so every client, this one too, plays the
            // sound and spawns the canvas.
            photonView.RPC("PunShowMessageLevelCompleted", PhotonTargets.All);
        }
        
        
    }
    [PunRPC]
    public void PunShowMessageLevelCompleted() {
        AudioManager.Instance.LevelCompleted();
        Instantiate(Resources.Load("MSCanvasLevelCompleted"), Vector2.zero, Quaternion.identity);
    }

    /// <summary>
    /// Called by PUN when the master client changes; it only reports the change in chat when an
    /// InRoomChatGUI sits on this object.
    /// </summary>
    public void OnMasterClientSwitched(PhotonPlayer player) {
        InRoomChatGUI chatGUI = GetComponent<InRoomChatGUI>();
        if (chatGUI != null )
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
      
    //sound track
    public void PlaySoundTrack() {
        AudioManager.Instance.PlayLoopMusic(soundTrack, soundTrackVolume);
    }
    public void PlaySoundTrackBossFight() {
        AudioManager.Instance.PlayLoopMusic(soundTrackBossFight, soundTrackVolume);
    }
}
