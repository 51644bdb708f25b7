/*
 * Pauses the game while this panel exists. On Start it shows the music icon that matches TFAudio's
 * mute state, routes button clicks through TFGlobal and sets Time.timeScale to 0. Continue and
 * Music close the panel, and Music first toggles mute and updates its icon. Replay and Quit reset
 * timeScale to 1 before handing control to TFTCCombatPanel.
 */
using UnityEngine;

public class TFPausePanel : MonoBehaviour
{
    UISprite musicSprite;
    void Start()
    {
        InitData();
    }
    void InitData()
    {
        musicSprite = transform.Find("MusicButton/Background").GetComponent<UISprite>();
        musicSprite.spriteName = TFAudio.IsMute ? "muisce_stop" : "muisce";

        TFGlobal.SetPanelButtonClickEvent(gameObject, ClickPausePanelButton);
        Time.timeScale = 0f;
    }
    void ClickPausePanelButton()
    {
        string buttonName = UIButton.current.name;
        switch (buttonName)
        {
            case "ContinueButton": ClosePausePanel(); break;
            case "ReplayButton":
                Time.timeScale = 1f;
                TFTCCombatPanel.instance.ReplayGame();
                Destroy(gameObject);
                break;
            case "MusicButton":
                TFAudio.IsMute = !TFAudio.IsMute;
                musicSprite.spriteName = TFAudio.IsMute ? "muisce_stop" : "muisce";
                ClosePausePanel();
                break;
            case "QuitButton":
                Time.timeScale = 1f;
                TFTCCombatPanel.instance.BackMainScene();
                break;
        }
    }
    void ClosePausePanel()
    {
        Destroy(gameObject);
        // Returns the time scale to the combat panel's QuickTimes value rather than to a plain 1.
        Time.timeScale = TFTCCombatPanel.instance.QuickTimes;
    }
}
