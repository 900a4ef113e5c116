/*
 * Fills the game-over canvas once on start, copying the death count, current level name, the
 * sprite of what killed the player and the total played time from their singletons into the
 * assigned UI elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSCanvasGameOverPC : MonoBehaviour {

    public Text textPlayerDeaths;
    public Text textCurrentLevelName;
    public Text textPlayedTime;
    public Image imageKilledBy;

    void Start () {

        textPlayerDeaths.GetComponent<Text>().text=PlayerStatistics.Instance.GetNumberDeaths().ToString();
        textCurrentLevelName.GetComponent<Text>().text= LevelManager.Instance.currentLevelName;
        imageKilledBy.GetComponent<Image>().sprite = KilledByManager.Instance.GetKilledBySprite();
        // Builds "hours : minutes : seconds hour(s)" from three separate reads of the total played
        // time.
        textPlayedTime.GetComponent<Text>().text = Timer.Instance.GetStringHours(PlayerStatistics.Instance.GetTotalTimePlayed())+ " : " + Timer.Instance.GetStringMinutes(PlayerStatistics.Instance.GetTotalTimePlayed()) + " : " + Timer.Instance.GetSeconds(PlayerStatistics.Instance.GetTotalTimePlayed()) + " hour(s)"; 
    }
}
