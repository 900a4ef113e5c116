/*
 * Drives the adventure-mode HUD by looking up scene objects by name with GameObject.Find and
 * writing into them. Start calls HideHUD, which first captures the scene's enemy-counter and boss
 * pad sprites into fields and then blanks every player slot, shared label and item cell. Update
 * adds up time and, from 0.8 seconds on, calls DrawScoreHUD. DrawScoreHUD blanks or fills four
 * player slots depending on settings, then refreshes the level name, enemy counter, minimap, timer
 * and boss bar, and finally blanks the slots that have no live player. Sliders are hidden by
 * scaling them to zero rather than by deactivating them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MSGameModeAdventureGUI : MonoBehaviour{
   
    /// <summary>
    /// Sprite put on pads and item cells to make them look empty.
    /// </summary>
    public Sprite statusPadTransparent;
    /// <summary>
    /// Sprite shown on the weapon pads of slots that have no weapon to draw.
    /// </summary>
    public Sprite weaponDisarmed;
    public Sprite statusPadMoney;
    /// <summary>
    /// Set in the Inspector, but HideHUD overwrites it with the sprite that HudEnemiesLiveImage has
    /// in the scene, before blanking that object, so DrawScoreHUD can put the original back when
    /// the counter is shown.
    /// </summary>
    public Sprite enemiesLivePad;
    /// <summary>
    /// Captured the same way from HudHealthPadImageBoss0 in HideHUD, and put back on the boss pad
    /// while a boss is drawn.
    /// </summary>
    public Sprite enemyBossPad;

    int enemiesLive;
    /// <summary>
    /// Seconds since the component started updating. It is never reset, so it only delays the first
    /// draw.
    /// </summary>
    float elapsedTimeToShow = 0.0f;
    /// <summary>
    /// Cached minimap object; DrawScoreHUD explains why it is kept.
    /// </summary>
    GameObject rawImageMiniMap;

    void Start () {
        HideHUD();
    }

	void Update () {
        // Because the total keeps growing, every frame after the first 0.8 seconds redraws the
        // whole HUD. Before that, the blank state from HideHUD stays on screen.
        this.elapsedTimeToShow += Time.deltaTime;
        if (this.elapsedTimeToShow >= 0.8f)
        {
            DrawScoreHUD();
        }
    }

    public void HideHUD()
    {
        // These two reads must come before the same objects get statusPadTransparent below.
        // Otherwise the fields would capture the transparent sprite, and the counter and boss pad
        // could not be shown again.
        this.enemiesLivePad = GameObject.Find("HudEnemiesLiveImage").GetComponent<Image>().sprite;
        this.enemyBossPad = GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite;

        // Slots 0 to 3 are the player columns. Money, health and level objects take the slot as a
        // suffix, while weapon pads and ammo texts take it as a prefix followed by the weapon
        // index, e.g. slot 2 uses HudMoneyImage2 and 2HudWeaponPadImage0.
        for (int i = 0; i < 4; i++)
        {
            GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = string.Empty;
            // A slider scaled to zero is invisible; DrawScoreHUD scales it back to one to show it.
            GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudLevelLabel" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find(i + "HudWeaponPadImage0").GetComponent<Image>().sprite = weaponDisarmed;
            GameObject.Find(i + "HudAmmoText0").GetComponent<Text>().text = string.Empty;
            GameObject.Find(i + "HudWeaponPadImage1").GetComponent<Image>().sprite = weaponDisarmed;
            GameObject.Find(i + "HudAmmoText1").GetComponent<Text>().text = string.Empty;

            // The level name, enemy counter and boss pad are single objects, so each pass of the
            // slot loop sets the same values on them.
            GameObject.Find("HudCurrentLevelNameText").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudEnemiesLiveImage").GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = string.Empty;

            GameObject.Find("HealthSliderBoss" + 0).transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite = statusPadTransparent;
        }

        // Clears the sixteen item cells Item0 to Item15.
        for (int i = 0; i < 16; i++)
        {
            GameObject.Find("Item" + i).GetComponent<Image>().sprite = statusPadTransparent;
        }
    }
    
    void DrawScoreHUD()
    {
        enemiesLive = GameManager.Instance.enemiesLive;
        // A player's index in this array decides its HUD slot, so slot assignment follows the
        // order FindGameObjectsWithTag returns.
        GameObject[] playersLive = GameObject.FindGameObjectsWithTag("Player");

        // A StatusPadCharacter of 0 turns the player pads off: all four slots get the same blank
        // state as in HideHUD, however many players are alive.
        if (SettingsManager.Instance.StatusPadCharacter == 0)
        {
            for (int i = 0; i < 4; i++)
            {
                GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
                GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = string.Empty;
                GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0, 0, 0);
                GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
                GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;
                GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(0, 0, 0);
                GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = string.Empty;
                GameObject.Find("HudLevelLabel" + i).GetComponent<Text>().text = string.Empty;
                GameObject.Find(i + "HudWeaponPadImage0").GetComponent<Image>().sprite = weaponDisarmed;
                GameObject.Find(i + "HudAmmoText0").GetComponent<Text>().text = string.Empty;
                GameObject.Find(i + "HudWeaponPadImage1").GetComponent<Image>().sprite = weaponDisarmed;
                GameObject.Find(i + "HudAmmoText1").GetComponent<Text>().text = string.Empty;
            }
        }
        else
        {      
            // Each live player i fills slot i. A fifth player would look up names such as
            // HudMoneyImage4; if no such object exists, Find returns null and the GetComponent
            // call throws.
            for (int i = 0; i < playersLive.Length; i++)
            {
                GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadMoney;
                GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = playersLive[i].GetComponent<PlayerController>().GetCurrentMoney();
                GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(1, 1, 1);
                // maxValue is set before value so the new health is clamped against the current
                // maximum rather than the old one, e.g. 30 of 50 shows a bar 60 percent full and
                // the text 30/50.
                GameObject.Find("HealthSlider" + i).GetComponent<Slider>().maxValue = playersLive[i].GetComponent<PlayerController>().maxHealth;
                GameObject.Find("HealthSlider" + i).GetComponent<Slider>().value = playersLive[i].GetComponent<PlayerController>().health;
                GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = playersLive[i].GetComponent<PlayerController>().healthPadImage;
                GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = playersLive[i].GetComponent<PlayerController>().health.ToString() + "/" + playersLive[i].GetComponent<PlayerController>().maxHealth.ToString();
                GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(1, 1, 1);
                // The level bar's maximum is nextLevelPoint and its fill is currentLevelPoint.
                GameObject.Find("LevelSlider" + i).GetComponent<Slider>().maxValue = playersLive[i].GetComponent<PlayerController>().nextLevelPoint;
                GameObject.Find("LevelSlider" + i).GetComponent<Slider>().value = playersLive[i].GetComponent<PlayerController>().currentLevelPoint;
                GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = playersLive[i].GetComponent<PlayerController>().currentLevel.ToString();
                GameObject.Find("HudLevelLabel" + i).GetComponent<Text>().text = "LVL";

                // Item cells are shared, not per slot, so they are redrawn once for every live
                // player. Cell j shows the sprite at index j of the picked-up list, and cells past
                // the list's count keep the sprite they had.
                for (int j = 0; j < PickupItemManager.Instance.listOfAllItemsPickupedUp.Count; j++)
                {
                 GameObject.Find("Item" + j).GetComponent<Image>().sprite = PickupItemManager.Instance.GetItemSprite(j);
                }

                // Weapon k of player i goes to the pad named i, HudWeaponPadImage, k; HideHUD and
                // the final loop reset only pads 0 and 1.
                for (int k = 0; k < playersLive[i].GetComponent<PlayerController>().playerWeapon.listWeapons.Count; k++)
                {
                    // Maps each weapon type to its status-pad sprite from PlayerWeaponManager; a
                    // type with no case leaves the pad's previous sprite.
                    switch (playersLive[i].GetComponent<PlayerController>().playerWeapon.listWeapons[k].weaponType)
                    {
                        case WeaponType.DISARMED:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteDisarmed;
                            break;
                        case WeaponType.DEFAULT:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteRevolverGUIStatusPad;
                            break;
                        case WeaponType.MACHINEGUN:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteMachineGunGUIStatusPad;
                            break;
                        case WeaponType.BAZOOKA:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteBazookaGUIStatusPad;
                            break;
                        case WeaponType.BOUNCINGBALL:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteBouncingBallGUIStatusPad;
                            break;
                        case WeaponType.MACHINEGUN2:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteMachineGunTwoGUIStatusPad;
                            break;
                        case WeaponType.SHOTGUN:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteShotGunGUIStatusPad;
                            break;
                        case WeaponType.ASSAULTRIFLE:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteAssaultRiffleGUIStatusPad;
                            break;
                        case WeaponType.GRANADELAUNCHER:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteGranadeLauncherGUIStatusPad;
                            break;
                        case WeaponType.DEFAULT2:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteRevolverTwoGUIStatusPad;
                            break;
                        case WeaponType.ARROWBOW:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteArrowBowGUIStatusPad;
                            break;
                        case WeaponType.AXE:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteAxeGUIStatusPad;
                            break;
                        case WeaponType.DEVILFORK:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteDevilForkGUIStatusPad;
                            break;
                        case WeaponType.MACE:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteMaceOneGUIStatusPad;
                            break;
                        case WeaponType.HSRIFLE:
                            GameObject.Find(i + "HudWeaponPadImage" + k).GetComponent<Image>().sprite = PlayerWeaponManager.Instance.weaponSpriteHSRifleGUIStatusPad;
                            break;
                    }

                    // From here on, the weapon is read through the PlayerWeapon component found in
                    // the player's children rather than through PlayerController.
                    PlayerWeapon.Weapon weapon = playersLive[i].GetComponentInChildren<PlayerWeapon>().listWeapons[k];

                    // AXE and MACE show three dashes instead of an ammo count.
                    if (weapon.weaponType == WeaponType.AXE || weapon.weaponType == WeaponType.MACE)
                    {
                        GameObject.Find(i + "HudAmmoText" + k).GetComponent<Text>().text = "---";
                    }
                    else
                    {
                        GameObject.Find(i + "HudAmmoText" + k).GetComponent<Text>().text = weapon.ammoAmount.ToString();
                    }

                    // The selected weapon's ammo text turns green and every other one white, so
                    // the highlight follows a weapon switch on the next draw.
                    if (k == playersLive[i].GetComponentInChildren<PlayerWeapon>().currentWeaponIndex)
                    {
                        GameObject.Find(i + "HudAmmoText" + k).GetComponent<Text>().color = Color.green;
                    }
                    else
                    {
                        GameObject.Find(i + "HudAmmoText" + k).GetComponent<Text>().color = Color.white;
                    }
                }
            }  
        }
        GameObject.Find("HudCurrentLevelNameText").GetComponent<Text>().text = LevelManager.Instance.currentLevelName;
        
        // A StatusEnemyCounter of 0 hides the counter with the transparent sprite and empty text.
        // Any other value puts back the pad sprite captured in HideHUD and shows the count.
        if (SettingsManager.Instance.StatusEnemyCounter == 0)
        {
            GameObject.Find("HudEnemiesLiveImage").GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            GameObject.Find("HudEnemiesLiveImage").GetComponent<Image>().sprite = enemiesLivePad;
            GameObject.Find("HudEnemiesLiveText").GetComponent<Text>().text = enemiesLive.ToString();
        } 

        // The minimap is optional per scene. It is kept once found, since GameObject.Find no
        // longer sees it once it is deactivated.
        if (rawImageMiniMap == null) rawImageMiniMap = GameObject.Find("RawImageMiniMap");
        // A scene without the minimap is skipped; otherwise StatusMiniMap 0 deactivates it and any
        // other value activates it.
        if(rawImageMiniMap!=null)
        { 
            if (SettingsManager.Instance.StatusMiniMap == 0)
            {
                rawImageMiniMap.SetActive(false);
            }
            else
            {
                rawImageMiniMap.SetActive(true);
            }
        }

        // A StatusTimer of 0 empties the four number fields and the three separator labels;
        // otherwise only the four number fields are written, from Timer's current formatted
        // values.
        if (SettingsManager.Instance.StatusTimer == 0)
        {
            GameObject.Find("HudTextTimerHours").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextLabelTimeHoursSeparator").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextTimerMinutes").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextLabelTimerMinutesSeparator").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextTimerSeconds").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextLabelTimerSecondsSeparator").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudTextTimerMiliSeconds").GetComponent<Text>().text = string.Empty;
        }
        else
        {
            GameObject.Find("HudTextTimerHours").GetComponent<Text>().text = Timer.Instance.GetStringHours();
            GameObject.Find("HudTextTimerMinutes").GetComponent<Text>().text = Timer.Instance.GetStringMinutes();
            GameObject.Find("HudTextTimerSeconds").GetComponent<Text>().text = Timer.Instance.GetStringSeconds();
            GameObject.Find("HudTextTimerMiliSeconds").GetComponent<Text>().text = Timer.Instance.GetStringMiliSeconds();
        }

        // The boss bar is hidden when StatusPadBoss is 0 or no object has the EnemyLiveBoss tag;
        // hiding also sets the slider's maximum and value to zero.
        if (SettingsManager.Instance.StatusPadBoss == 0 || GameObject.FindGameObjectsWithTag("EnemyLiveBoss").Length<=0)
        {
            GameObject.Find("HealthSliderBoss" + 0).transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("HudHealthPadImageBoss" + 0).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HealthSliderBoss" + 0).GetComponent<Slider>().maxValue = 0;
            GameObject.Find("HealthSliderBoss" + 0).GetComponent<Slider>().value = 0;
            GameObject.Find("HudHealthTextBoss" + 0).GetComponent<Text>().text = string.Empty;
        }
        else
        {
            GameObject[] bosses = GameObject.FindGameObjectsWithTag("EnemyLiveBoss");

            // The break ends the loop after its first pass, so only the first boss found is drawn,
            // into the objects with suffix 0.
            for (int i = 0; i < bosses.Length; i++)
            {
                GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().maxValue = bosses[i].GetComponent<EnemyHealth>().maxHP;
                GameObject.Find("HudHealthPadImageBoss" + i).GetComponent<Image>().sprite = enemyBossPad;
                // A shown boss slider is scaled to 1.6875 on every axis, where a shown player
                // slider is scaled to 1.
                GameObject.Find("HealthSliderBoss" + i).transform.localScale = new Vector3(1.6875f, 1.6875f, 1.6875f);
                GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().maxValue = bosses[i].GetComponent<EnemyHealth>().maxHP;
                GameObject.Find("HealthSliderBoss" + i).GetComponent<Slider>().value = bosses[i].GetComponent<EnemyHealth>().currentHP;
                // The text shows only the boss's current HP, not the maximum.
                GameObject.Find("HudHealthTextBoss" + i).GetComponent<Text>().text = bosses[i].GetComponent<EnemyHealth>().currentHP.ToString();
                break;
            }
        }

        // Clears the slots above the live player count, e.g. with 2 players, slots 2 and 3 are
        // cleared, weapon pads and ammo texts included.
        for (int i = playersLive.Length; i < 4; i++)
        {
            GameObject.Find(i + "HudWeaponPadImage0").GetComponent<Image>().sprite = weaponDisarmed;
            GameObject.Find(i + "HudAmmoText0").GetComponent<Text>().text = string.Empty;
            GameObject.Find(i + "HudWeaponPadImage1").GetComponent<Image>().sprite = weaponDisarmed;
            GameObject.Find(i + "HudAmmoText1").GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudMoneyImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudMoneyText" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("LevelSlider" + i).transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("HudLevelText" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("HudLevelLabel" + i).GetComponent<Text>().text = string.Empty;
            GameObject.Find("HealthSlider" + i).transform.localScale = new Vector3(0, 0, 0);
            GameObject.Find("HudHealthPadImage" + i).GetComponent<Image>().sprite = statusPadTransparent;
            GameObject.Find("HudHealthText" + i).GetComponent<Text>().text = string.Empty;
        }
    }
}
