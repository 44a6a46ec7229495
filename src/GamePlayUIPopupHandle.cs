/*
 * Drives the in-game popups: the pause menu with its sound, music and control-type toggles, the
 * level-win result panel, and a no-connection notice. Start wires every button to a private
 * handler. OnPauseGame and OnWinGame are the entry points that open a panel. The win path stores
 * the gold figures in fields, grants any lucky-wheel prize at once, and then a chain of coroutines
 * counts the coin texts up and reveals the buttons. Each pause and win exit path sets
 * Time.timeScale back to 1 before restarting or loading the map scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using GameSupport;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class GamePlayUIPopupHandle : MonoBehaviour
{
    [Header("Game Win")]
    public SkeletonGraphic skeletonGraphicsGameWin;

    /// <summary>
    /// Plays the star animation chosen by rank in OnWinGame, using the spine names held in the
    /// constants below.
    /// </summary>
    public GameWinAnimationManager GameWinAnimationManager;

    [Space(10)]
    public Text txtCoinReward;

    public Text txtCoinBonus;
    public Text txtTotalCoin;
    /// <summary>
    /// Filled from the lucky-wheel model in OnWinGame. GOPrizeItem is the object shown or hidden in
    /// onShowResult, depending on whether a prize exists.
    /// </summary>
    public ItemLuckyWheelController prizeItem;
    [Space(10)]
    public EventTrigger btnGameWinHome;

    public EventTrigger btnGameWinRestart;
    public EventTrigger btnGameWinNext;
    public EventTrigger btnWatchVideos;
    /// <summary>
    /// Shown only when GamePlayUIHandle.Instance.rewardItem is not NONE, and hidden again by
    /// onHidePanelWin.
    /// </summary>
    public GameObject GOPrizeItem;
    [Header("Sprites")]
    public Sprite spriteButtonEnable;

    public Sprite spriteButtonDisable;
    public Sprite spriteIconSoundEnable;
    public Sprite spriteIconSoundDisable;
    public Sprite spriteIconMusicEnable;
    public Sprite spriteIconMusicDisable;
    [Header("Sound")]
    public EventTrigger btnSound;

    public Image imgButtonSound;
    public Image imgIconSound;
    [Header("Music")]
    public EventTrigger btnMusic;

    public Image imgButtonMusic;
    public Image imgIconMusic;
    [Header("Game Pause")]
    public GameObject objGamePause;

    public EventTrigger btnExit;
    public EventTrigger btnResum;
    public EventTrigger btnReplay;
    public EventTrigger btnSelectControllType1;
    public EventTrigger btnSelectControllType2;
    public EventTrigger btnSelectControll;
    public GameObject btnSelect;

    public Image imgSelectControllType1;
    public Image imgSelectControllType2;
    public UIDailyMissionPause dailyMission;
    [Header("Not connection")]
    public GameObject objNotConnection;

    public EventTrigger btnOKNotConnection;

    #region Constance

    /// <summary>
    /// Spine animation names for one, two and three stars, selected by rank in OnWinGame.
    /// </summary>
    private const string spineGameWinStar1 = "1star";
    private const string spineGameWinStar2 = "2star";
    private const string spineGameWinStar3 = "3star";

    #endregion

    #region PrivateVariables

    /// <summary>
    /// Win-panel state set by OnWinGame, read by onShowResult and OnAddCoin, and zeroed by
    /// onHidePanelWin.
    /// </summary>
    private int rank;
    private int goldReward;
    private int goldBonus;
    /// <summary>
    /// Seconds each coin counter takes to tween. onShowButtons waits the same time, so the buttons
    /// appear as the counters finish.
    /// </summary>
    private float timeTween = 0.5f;

    /// <summary>
    /// Blocks a second control-type switch while the selector is still sliding. It is set back to
    /// true only in the tween's OnComplete.
    /// </summary>
    private bool canClickSelecControl = true;

    #endregion

    #region PrivateFunction

    /// <summary>
    /// Registers every click handler once. The optional third argument names the click sound passed
    /// to GameSupportUI.OnInitButton; buttons without it play their own sound inside the handler,
    /// or none.
    /// </summary>
    private void Start()
    {
        GameSupportUI.OnInitButton(btnExit, onClickButtonExit);
        GameSupportUI.OnInitButton(btnResum, onClickButtonResum, "click_button");
        GameSupportUI.OnInitButton(btnReplay, onClickButtonRePlay);
        GameSupportUI.OnInitButton(btnGameWinHome, onClickButtonGameWinHome);
        GameSupportUI.OnInitButton(btnGameWinNext, onClickButtonGameWinNext);
        GameSupportUI.OnInitButton(btnGameWinRestart, () =>
        {
            onClickButtonGameWinRestart();
        }, "click_button");


        GameSupportUI.OnInitButton(btnOKNotConnection, onClickButtonNotConnection, "click_button");

        GameSupportUI.OnInitButton(btnWatchVideos, () =>
        {
            onClickButtonWatchVideo();
        }, "click_button");

        GameSupportUI.OnInitButton(btnMusic, onClickButtonMusic);
        GameSupportUI.OnInitButton(btnSound, onClickButtonSound);
        GameSupportUI.OnInitButton(btnSelectControllType1, onClickSelectControllType);
        GameSupportUI.OnInitButton(btnSelectControllType2, onClickSelectControllType);
        GameSupportUI.OnInitButton(btnSelectControll, onClickSelectControllType);
        // The handler hides the watch-video button so the reward cannot be asked for twice, then
        // calls AdsManager.ShowVideosAds(2).
        Messenger.AddListener("102", () =>
        {
            if (this == null) return; // a handler left by an earlier visit of the scene
            btnWatchVideos.gameObject.SetActive(false);
            AdsManager.Instance.ShowVideosAds(2);
            Debug.Log("onClickButtonWatchVideo");
        } );
    }

    /// <summary>
    /// Runs as a coroutine. The interstitial is requested before the game is frozen. Timescale goes
    /// to 0 only after the end-of-frame wait, which does not depend on timescale. The icons and
    /// selector are then refreshed from SoundManager and GameManager state, so the panel matches
    /// settings changed elsewhere.
    /// </summary>
    public IEnumerator OnPauseGame()
    {

        AdsManager.Instance.ShowInterstitialAtPause();
        yield return new WaitForEndOfFrame();
        Time.timeScale = 0f;
        objGamePause.gameObject.SetActive(true);
        dailyMission.OnShow();
        gameObject.SetActive(true);
        onSetIconMusic();
        onSetIconSound();
        SetControllType();
    }

    /// <summary>
    /// Receives rank and three gold amounts, shows the win panel, grants any lucky-wheel prize, and
    /// starts onShowResult. Example: zombie gold 120, pass-level gold 50 and bonus 30 give
    /// goldReward 120, goldBonus 80, and AdsManager.AddCoin 200.
    /// </summary>
    public void OnWinGame(int _rank, int _goldZombie, int _goldPassLevel, int _goldBonus)
    {
        // Random.Range with ints excludes 100, so the value is 0 to 99; values 0 through 50 pass,
        // a 51 in 100 chance of showing the ad.
        if (Random.Range(0, 100) <= 50)
        {
            FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "2",
                       ConstantsSDKManager.ChapingXuyi["7"].Name, EventTypeCodeRewardADSCode.NONE);
        }
        
        Debug.Log("OnWinGame(int _rank, int _goldZombie, int _goldPassLevel, int _goldBonus)");
        goldReward = _goldZombie;
        goldBonus = _goldBonus + _goldPassLevel;
        AdsManager.Instance.AddCoin = goldReward + goldBonus;
        rank = _rank;
        gameObject.SetActive(true);
        skeletonGraphicsGameWin.gameObject.SetActive(true);
        // A rank outside 1 to 3 matches no case, and no animation is set here.
        switch (rank)
        {
            case 1:
                GameWinAnimationManager.SetAnimation(spineGameWinStar1);
                break;
            case 2:
                GameWinAnimationManager.SetAnimation(spineGameWinStar2);
                break;
            case 3:
                GameWinAnimationManager.SetAnimation(spineGameWinStar3);
                break;
        }

        // The prize is saved to GameManager here, before the result is shown. Item types that
        // match no case below are only displayed by prizeItem, with nothing granted.
        if (GamePlayUIHandle.Instance.rewardItem != ITEM_LUCKY_WHEEL.NONE)
        {
            Debug.Log(GamePlayUIHandle.Instance.rewardItem.ToString());
            ModelItemLuckyWheel item = DataManager.onGetDefaultModelItemLuckyWheel(GamePlayUIHandle.Instance.rewardItem);
            prizeItem.SetupData(item);
            // Gold and diamond prizes go to currency, consumables are added by quantity to their
            // ITEM_TYPE, and gun prizes unlock a weapon regardless of quantity.
            switch (item.type)
            {
                case ITEM_LUCKY_WHEEL.GOLD1:
                case ITEM_LUCKY_WHEEL.GOLD2:
                case ITEM_LUCKY_WHEEL.GOLD3:
                case ITEM_LUCKY_WHEEL.GOLD4:
                case ITEM_LUCKY_WHEEL.GOLD5:
                case ITEM_LUCKY_WHEEL.GOLD6:
                case ITEM_LUCKY_WHEEL.GOLD7:
                case ITEM_LUCKY_WHEEL.GOLD8:
                case ITEM_LUCKY_WHEEL.GOLD9:
                case ITEM_LUCKY_WHEEL.GOLD10:
                    GameManager.Instance.OnSaveGameGold(item.quantity);
                    break;
                case ITEM_LUCKY_WHEEL.DIAMON1:
                case ITEM_LUCKY_WHEEL.DIAMON2:
                case ITEM_LUCKY_WHEEL.DIAMON3:
                case ITEM_LUCKY_WHEEL.DIAMON4:
                case ITEM_LUCKY_WHEEL.DIAMON5:
                case ITEM_LUCKY_WHEEL.DIAMON6:
                    GameManager.Instance.OnSaveGameDiamond(item.quantity);
                    break;
                case ITEM_LUCKY_WHEEL.SHOE_SPEED1:
                case ITEM_LUCKY_WHEEL.SHOE_SPEED2:
                case ITEM_LUCKY_WHEEL.SHOE_SPEED3:
                case ITEM_LUCKY_WHEEL.SHOE_SPEED4:
                case ITEM_LUCKY_WHEEL.SHOE_SPEED5:
                case ITEM_LUCKY_WHEEL.SHOE_SPEED10:
                    GameManager.Instance.OnAddItem(ITEM_TYPE.SHOE_SPEED, item.quantity);
                    break;
                case ITEM_LUCKY_WHEEL.POWER_DRINK1:
                case ITEM_LUCKY_WHEEL.POWER_DRINK2:
                case ITEM_LUCKY_WHEEL.POWER_DRINK3:
                case ITEM_LUCKY_WHEEL.POWER_DRINK4:
                case ITEM_LUCKY_WHEEL.POWER_DRINK5:
                case ITEM_LUCKY_WHEEL.POWER_DRINK10:
                    GameManager.Instance.OnAddItem(ITEM_TYPE.POWER_DRINK, item.quantity);
                    break;
                case ITEM_LUCKY_WHEEL.BLOOD_BOX1:
                case ITEM_LUCKY_WHEEL.BLOOD_BOX2:
                case ITEM_LUCKY_WHEEL.BLOOD_BOX3:
                case ITEM_LUCKY_WHEEL.BLOOD_BOX4:
                case ITEM_LUCKY_WHEEL.BLOOD_BOX5:
                case ITEM_LUCKY_WHEEL.BLOOD_BOX10:
                    GameManager.Instance.OnAddItem(ITEM_TYPE.BLOOD_BOX, item.quantity);
                    break;
                case ITEM_LUCKY_WHEEL.IRON1:
                case ITEM_LUCKY_WHEEL.IRON2:
                case ITEM_LUCKY_WHEEL.IRON5:
                    GameManager.Instance.OnAddItem(ITEM_TYPE.IRON, item.quantity);
                    break;
                case ITEM_LUCKY_WHEEL.AK47:
                    GameManager.Instance.OnAddNewArm(PLAYER_ARMS.AK47);
                    break;
                case ITEM_LUCKY_WHEEL.SHOTGUN:
                    GameManager.Instance.OnAddNewArm(PLAYER_ARMS.SHOTGUN);
                    break;
                case ITEM_LUCKY_WHEEL.GATLING_GUN:
                    GameManager.Instance.OnAddNewArm(PLAYER_ARMS.GATLING_GUN);
                    break;
                case ITEM_LUCKY_WHEEL.AWM_GUN:
                    GameManager.Instance.OnAddNewArm(PLAYER_ARMS.AWM_GUN);
                    break;
                case ITEM_LUCKY_WHEEL.BAZOOKA:
                    GameManager.Instance.OnAddNewArm(PLAYER_ARMS.BAZOOKA);
                    break;
                case ITEM_LUCKY_WHEEL.FIRE_GUN:
                    GameManager.Instance.OnAddNewArm(PLAYER_ARMS.FIRE_GUN);
                    break;
                case ITEM_LUCKY_WHEEL.THUNDER_GUN:
                    GameManager.Instance.OnAddNewArm(PLAYER_ARMS.THUNDER_GUN);
                    break;
                case ITEM_LUCKY_WHEEL.NUCLEAR_GUN:
                    GameManager.Instance.OnAddNewArm(PLAYER_ARMS.NUCLEAR_GUN);
                    break;
            }
        }

        StartCoroutine(onShowResult());
    }

    /// <summary>
    /// Toggles sound effects and then redraws the icon from the new SoundManager state. The click
    /// sound is played only when switching on, since with effects muted it would not be heard.
    /// </summary>
    private void onClickButtonSound()
    {
        if (Random.Range(0, 100) <= 50)
        {
            FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "2",
                       ConstantsSDKManager.ChapingXuyi["8"].Name, EventTypeCodeRewardADSCode.NONE);
        }
        
        Debug.Log("onClickButtonSound");
        if (SoundManager.Instance.isMuteSFX)
        {
            SoundManager.Instance.OnSetSFX(SOUND_STATE.ON);
            SoundManager.Instance.OnPlaySFX("click_button");
        }
        else
        {
            SoundManager.Instance.OnSetSFX(SOUND_STATE.OFF);
        }

        onSetIconSound();
    }

    /// <summary>
    /// Toggles background music and plays the click sound in both branches. Switching on restarts
    /// the in-game track, and onSetIconMusic then redraws the button from isMuteBGM.
    /// </summary>
    private void onClickButtonMusic()
    {
        if (Random.Range(0, 100) <= 50)
        {
            FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "2",
                       ConstantsSDKManager.ChapingXuyi["9"].Name, EventTypeCodeRewardADSCode.NONE);
        }
        
        Debug.Log("onClickButtonMusic");
        if (SoundManager.Instance.isMuteBGM)
        {
            SoundManager.Instance.OnSetBGM(SOUND_STATE.ON);
            SoundManager.Instance.OnPlayBGM("bgm_ingame");
            SoundManager.Instance.OnPlaySFX("click_button");
        }
        else
        {
            SoundManager.Instance.OnSetBGM(SOUND_STATE.OFF);
            SoundManager.Instance.OnStopBGM("bgm_home");
            SoundManager.Instance.OnPlaySFX("click_button");
        }

        onSetIconMusic();
    }

    /// <summary>
    /// Shared by all three control-type buttons. Each accepted click flips
    /// GameManager.controllerType between TYPE1 and TYPE2, slides the selector, and dims the
    /// unselected image to half alpha.
    /// </summary>
    void onClickSelectControllType()
    {

        if (canClickSelecControl)
        {
            canClickSelecControl = false;
            if (GameManager.Instance.controllerType == CONTROLLER_TYPE.TYPE1)
            {
                GameManager.Instance.controllerType = CONTROLLER_TYPE.TYPE2;
                // SetUpdate(true) makes the tween run on unscaled time. This menu is open while
                // timeScale is 0, so a scaled tween would never complete, and the click guard
                // would never be released. The controller is rebuilt only when the slide ends.
                btnSelect.gameObject.transform.DOLocalMoveX(22, 0.2f).SetUpdate(true).OnComplete(() =>
                {
                    canClickSelecControl = true;
                    GamePlayUIHandle.Instance.SetUpController();
                });
                imgSelectControllType1.color = new Color(1, 1, 1, 0.5f);
                imgSelectControllType2.color = new Color(1, 1, 1, 1);
            }
            else
            {
                GameManager.Instance.controllerType = CONTROLLER_TYPE.TYPE1;
                btnSelect.gameObject.transform.DOLocalMoveX(-20, 0.2f).SetUpdate(true).OnComplete(() =>
               {
                   canClickSelecControl = true;
                   GamePlayUIHandle.Instance.SetUpController();
               });
                imgSelectControllType2.color = new Color(1, 1, 1, 0.5f);
                imgSelectControllType1.color = new Color(1, 1, 1, 1);
            }
        }

          
    }

    /// <summary>
    /// Places the selector without animation when the pause menu opens: x -20 for TYPE1, 20
    /// otherwise, y -5 in both. It applies the same half-alpha dimming as
    /// onClickSelectControllType.
    /// </summary>
    void SetControllType()
    {
        if (GameManager.Instance.controllerType == CONTROLLER_TYPE.TYPE1)
        {
            btnSelect.transform.localPosition = new Vector3(-20, -5, 0);
            imgSelectControllType2.color = new Color(1, 1, 1, 0.5f);
            imgSelectControllType1.color = new Color(1, 1, 1, 1);
        }
        else
        {
            btnSelect.transform.localPosition = new Vector3(20, -5, 0);
            imgSelectControllType1.color = new Color(1, 1, 1, 0.5f);
            imgSelectControllType2.color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Chooses the enabled or disabled sprite pair from SoundManager.isMuteSFX. It is called after
    /// each toggle and on pause, so the icon follows the saved setting.
    /// </summary>
    private void onSetIconSound()
    {
        if (SoundManager.Instance.isMuteSFX)
        {
            imgButtonSound.sprite = spriteButtonDisable;
            imgIconSound.sprite = spriteIconSoundDisable;
        }
        else
        {
            imgButtonSound.sprite = spriteButtonEnable;
            imgIconSound.sprite = spriteIconSoundEnable;
        }
    }

    private void onSetIconMusic()
    {
        if (SoundManager.Instance.isMuteBGM)
        {
            imgButtonMusic.sprite = spriteButtonDisable;
            imgIconMusic.sprite = spriteIconMusicDisable;
        }
        else
        {
            imgButtonMusic.sprite = spriteButtonEnable;
            imgIconMusic.sprite = spriteIconMusicEnable;
        }
    }

    /// <summary>
    /// Counts txtTotalCoin from the won amount to twice that over one second, and saves the won
    /// amount again to GameManager. Example: reward 120 plus bonus 80 counts from 200 to 400 and
    /// adds 200 more gold.
    /// </summary>
    public void OnAddCoin()
    {
        GameSupportUI.OnTweenTextValueCallback(txtTotalCoin, goldBonus + goldReward, ((goldBonus + goldReward) * 2) , 1f);
        GameManager.Instance.OnSaveGameGold(goldBonus + goldReward);
    }

    /// <summary>
    /// Zeroes the win state and hides every win element and the panel itself, so the next OnWinGame
    /// starts with hidden buttons until onShowButtons reveals them.
    /// </summary>
    private void onHidePanelWin()
    {
        goldReward = 0;
        goldBonus = 0;
        rank = 0;
        GOPrizeItem.SetActive(false);
        btnGameWinHome.gameObject.SetActive(false);
        btnGameWinNext.gameObject.SetActive(false);
        btnGameWinRestart.gameObject.SetActive(false);
        btnWatchVideos.gameObject.SetActive(false);
        txtCoinBonus.gameObject.SetActive(false);
        txtCoinReward.gameObject.SetActive(false);
        txtTotalCoin.gameObject.SetActive(false);
        skeletonGraphicsGameWin.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The tween writes into the captured parameter current, and OnUpdate reformats it with digit
    /// grouping on every step. For example, 1234 shows as 1,234 under a culture with comma
    /// separators. Equal start and end values skip the tween and just show the number.
    /// </summary>
    private void onTweenTextValue(Text txtText, int current, int next, float duration)
    {
        if (current != next)
        {
            txtText.gameObject.SetActive(true);
            DOTween.To(() => current, x => current = x, next, duration)
                .OnUpdate(() =>
                {
                    txtText.text = current.ToString("#,##0");
                });
        }
        else
        {
            txtText.gameObject.SetActive(true);
            txtText.text = current.ToString("#,##0");
        }
    }

    /// <summary>
    /// Same counting as onTweenTextValue, but a looping coin sound runs for the tween's length and
    /// stops in OnComplete. No sound plays when the values are equal.
    /// </summary>
    private void onTweenTextValueCallback(Text txtText, int current, int next, float duration)
    {
        if (current != next)
        {
            SoundManager.Instance.OnPlayLoopSFX("coin", 1f);
            txtText.gameObject.SetActive(true);
            DOTween.To(() => current, x => current = x, next, duration)
                .OnUpdate(() =>
                {
                    txtText.text = current.ToString("#,##0");
                })
                .OnComplete(() =>
                {
                    SoundManager.Instance.OnStopSFX("coin");
                })
                ;
        }
        else
        {
            txtText.gameObject.SetActive(true);
            txtText.text = current.ToString("#,##0");
        }
    }

    /// <summary>
    /// Undoes OnPauseGame: timescale back to 1, game state PLAYING, pause and mission panels
    /// hidden, and the player told to resume.
    /// </summary>
    private void onClickButtonResum()
    {
        Time.timeScale = 1f;

        GameManager.Instance.OnSetGameState(GAME_STATE.PLAYING);
        objGamePause.gameObject.SetActive(false);
        dailyMission.onHide();
        gameObject.SetActive(false);
        PlayerController.Instance.OnResum();
    }

    /// <summary>
    /// The pause triggers are disabled first, so repeated taps cannot start the reset or scene load
    /// twice. Timescale is restored before the async load because the game is paused here. Home
    /// music starts only in the load callback.
    /// </summary>
    private void onClickButtonExit()
    {
        Debug.Log("onClickButtonExit");
        btnExit.enabled = false;
        btnResum.enabled = false;
        btnSound.enabled = false;
        btnMusic.enabled = false;
        btnReplay.enabled = false;
        Time.timeScale = 1f;
        GameManager.Instance.OnResetLevel();
        GameManager.Instance.OnSetupCurrentLevelSelected();
        SoundManager.Instance.OnStopBGM("bgm_ingame");
        SoundManager.Instance.OnPlaySFX("click_button");
        GameManager.Instance.OnLoadingSceneAsync("3.Map", () =>
        {
            SoundManager.Instance.OnPlayBGM("bgm_home");
        });
        GamePlayUIHandle.Instance.uiGameOver._equipPanel.OnUnsupcribeText();
    }

    /// <summary>
    /// Requests a rewarded video from SDKManager with reward event index 2.
    /// </summary>
    private void onClickButtonWatchVideo()
    {
        FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._SHIPIN, "10",
                   ConstantsSDKManager.ShipinXuyi["4"].Name, EventTypeCodeRewardADSCode._eventRewardCodeIndex2);

    }

    /// <summary>
    /// Restarts the level from the win panel. The panel is hidden and time restored before each
    /// subsystem resets, and automatic next-level advance is turned off.
    /// </summary>
    private void onClickButtonGameWinRestart()
    {
        Debug.Log("onClickButtonGameWinRestart");
        onHidePanelWin();
        Time.timeScale = 1f;
        GameAnalys.Instance.OnRestartGame();
        ListMonsterHandle.Instance.OnRestartGame();
        GamePlayUIHandle.Instance.OnRestartGame();
        PlayerController.Instance.OnRestartGame();
        CameraHandle.Instance.OnRestartGame();
        EnergyContainerManager.Instance.OnRestartGame();
        GameAnalys.Instance.OnDisableAutoNextLevel();
    }

    private void onClickButtonNotConnection()
    {
        objNotConnection.SetActive(false);
    }

    /// <summary>
    /// The only way to open the no-connection notice; its OK button closes it through
    /// onClickButtonNotConnection.
    /// </summary>
    public void ShowNotConnectionPopup()
    {
        objNotConnection.SetActive(true);
    }

    /// <summary>
    /// Restarts from the pause menu. Unlike the win-panel restart, it also hides the pause object
    /// and removes all zombies before the player and camera reset.
    /// </summary>
    private void onClickButtonRePlay()
    {
        Debug.Log("onClickButtonRePlay");
        onHidePanelWin();
        objGamePause.gameObject.SetActive(false);
        Time.timeScale = 1f;
        GameAnalys.Instance.OnRestartGame();
        ListMonsterHandle.Instance.OnRestartGame();
        ListMonsterHandle.Instance.RemoveAllZombies();
        GamePlayUIHandle.Instance.OnRestartGame();
        PlayerController.Instance.OnRestartGame();
        CameraHandle.Instance.OnRestartGame();
        EnergyContainerManager.Instance.OnRestartGame();
        GameAnalys.Instance.OnDisableAutoNextLevel();
    }

    /// <summary>
    /// Returns to the map scene with game state START, as the home button does, but enables
    /// automatic next-level advance instead of disabling it.
    /// </summary>
    private void onClickButtonGameWinNext()
    {
        Debug.Log("onClickButtonGameWinNext");
        Time.timeScale = 1f;
        SoundManager.Instance.OnPlaySFX("click_button");
        GameManager.Instance.OnSetGameState(GAME_STATE.START);
        GameManager.Instance.OnLoadingSceneAsync("3.Map", () =>
        {
            SoundManager.Instance.OnPlayBGM("bgm_home");
        });
        GameAnalys.Instance.OnEnableAutoNextLevel();
    }

    /// <summary>
    /// Returns to the map scene with automatic next-level advance disabled. Home music starts only
    /// once the load completes.
    /// </summary>
    private void onClickButtonGameWinHome()
    {
        Debug.Log("onClickButtonHome");
        Time.timeScale = 1f;
        SoundManager.Instance.OnPlaySFX("click_button");
        GameManager.Instance.OnSetGameState(GAME_STATE.START);
        GameManager.Instance.OnLoadingSceneAsync("3.Map", () =>
        {
            SoundManager.Instance.OnPlayBGM("bgm_home");
        });
        GameAnalys.Instance.OnDisableAutoNextLevel();
    }

    /// <summary>
    /// Waits timeTween seconds, the length of the coin tweens, then reveals all four win buttons,
    /// which onHidePanelWin had hidden.
    /// </summary>
    private IEnumerator onShowButtons()
    {
        yield return new WaitForSeconds(timeTween);
        btnGameWinHome.gameObject.SetActive(true);
        btnGameWinNext.gameObject.SetActive(true);
        btnGameWinRestart.gameObject.SetActive(true);
        btnWatchVideos.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits one second on scaled time so the star animation plays first, then starts all three
    /// counters together. The total is the sum of reward and bonus; for example, 120 and 80 give
    /// 200. It shows the prize if one was granted, and chains onShowButtons.
    /// </summary>
    private IEnumerator onShowResult()
    {
        yield return new WaitForSeconds(1f);
        onTweenTextValue(txtCoinReward, 0, goldReward, timeTween);
        onTweenTextValue(txtCoinBonus, 0, goldBonus, timeTween);
        onTweenTextValueCallback(txtTotalCoin, 0, goldBonus + goldReward, timeTween);
        if (GamePlayUIHandle.Instance.rewardItem != ITEM_LUCKY_WHEEL.NONE)
        {
            GOPrizeItem.SetActive(true);
        }
        else
        {
            GOPrizeItem.SetActive(false);
        }
        StartCoroutine(onShowButtons());
    }

    #endregion
}
