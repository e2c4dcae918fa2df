/*
 * Drives the settings menu, where four toggles (door sounds, sound effects, music, dilithium
 * usage) each flip a flag held by SoundManager or UIController, repaint the matching status button
 * and save the new value to PlayerPrefs as 0 or 1. Start finds the four status buttons by path and
 * paints them from the current flags, so they show the right state before any click. The public
 * click handlers combine an event, a sound and the private toggle, in an order that differs per
 * handler. Back raises the menu event and is registered with the device back key on each enable.
 */
using UnityEngine;

public class MenuSettingsButtonAction : MonoBehaviour
{
    const string ON_Status = "STATUS:ON";
    const string OFF_Status = "STATUS:OFF";

    GameObject m_ptrDoorSoundStatus, m_ptrSoundStatus, m_ptrMusicStatus, m_ptrDilithiumUsageStatus;
    Color32 m_LinkedColor = new Color32(198, 49, 27, 255);
    Color32 m_UnlinkedColor = new Color32(104, 105, 106, 255);

    public static bool m_bDilithiumUsageOn = true;
    // Use this for initialization
    void Start ()
    {
        // All four lookups must succeed before SetStatusButtonOnStart runs, since SetStatusButton
        // dereferences each object it is given.
        m_ptrSoundStatus = transform.FindChild("Menu_Center/SoundEffects_Status").gameObject;
        m_ptrMusicStatus = transform.FindChild("Menu_Center/Music_Status").gameObject;
        m_ptrDoorSoundStatus = transform.FindChild("Menu_Center/DoorSound_Status").gameObject;
        m_ptrDilithiumUsageStatus = transform.FindChild("Menu_Center/DilithiumUsage_Status").gameObject;

        SetStatusButtonOnStart();
	}



	// Update is called once per frame
	void Update ()
    {

	}

    /// <summary>
    /// Reads the live flags from SoundManager and UIController rather than PlayerPrefs, so the
    /// buttons show those objects' values as they stand at Start.
    /// </summary>
    void SetStatusButtonOnStart()
    {
        bool DoorSecStatus = SoundManager.SharedInstance.isDoorSFXEnable;
        SetStatusButton(DoorSecStatus, m_ptrDoorSoundStatus);

        bool MuicStatus = SoundManager.SharedInstance.isMusicEnable;
        SetStatusButton(MuicStatus, m_ptrMusicStatus);    

        bool SoundEffecStat = SoundManager.SharedInstance.isSFXEnable;
        SetStatusButton(SoundEffecStat, m_ptrSoundStatus);

        bool DilithiumStatus = UIController.GetSharedInstance().isDilithiumUsageOn;
        SetStatusButton(DilithiumStatus, m_ptrDilithiumUsageStatus);
    }

    public void OnEnable()
    {
        EventDelegate eventDelegate = new EventDelegate(this, "OnClickBack");
        UIController.GetSharedInstance().AddDeviceBackbuttondelegate(eventDelegate);
    }

    public void OnClickBack()
    {

        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_MENU_CLICK);
    }
    public void OnClickNotifications()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SHOW_NOTIFICATIONS);
    }

    public void OnClickMultipleDevices()
    {
    }

    /// <summary>
    /// The click sound is played after MusicOnOff, so when music is switched off, StopAllSounds in
    /// that branch runs first and does not cut off the click.
    /// </summary>
    public void OnClickMusic()
    {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SETTINGS_MUSIC_CLICK);
        MusicOnOff();
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
    }
    /// <summary>
    /// Same order as OnClickMusic (event, then toggle, then sound), so the click is requested after
    /// isSFXEnable has already flipped.
    /// </summary>
    public void OnClickSoundeffects()
    {
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SETTINGS_SOUNDEFFECTS_CLICK);
        SoundEffectsONOff();
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
    }
    /// <summary>
    /// Here and in OnClickDoorSounds the sound comes first and the toggle last, so the click is
    /// requested under the old setting.
    /// </summary>
    public void OnDilithiumUsage()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SETTINGS_DILITHIUMUSAGE_CLICK);
        DilithiumOnOff();
    }
    public void OnClickDoorSounds()
    {
        SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_HUD_Button_Close);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DOOR_SOUND_TOGGLE);
        DoorSoundsOnOff();
    }

    /// <summary>
    /// Writes the flag, reads it back to paint the button, and saves doorSound. For example, if the
    /// flag was true it becomes false, the button shows STATUS:OFF in m_UnlinkedColor, and
    /// doorSound is stored as 0.
    /// </summary>
    void DoorSoundsOnOff()
    {
        if (SoundManager.SharedInstance.isDoorSFXEnable)
        {
            SoundManager.SharedInstance.isDoorSFXEnable = false;
            bool DoorSecStatus = SoundManager.SharedInstance.isDoorSFXEnable;
            SetStatusButton(DoorSecStatus, m_ptrDoorSoundStatus);

            PlayerPrefs.SetInt("doorSound", 0);            
        }
        else
        {
            SoundManager.SharedInstance.isDoorSFXEnable = true;
            bool DoorSecStatus = SoundManager.SharedInstance.isDoorSFXEnable;
            SetStatusButton(DoorSecStatus, m_ptrDoorSoundStatus);

            PlayerPrefs.SetInt("doorSound", 1);
        }
    }
    /// <summary>
    /// Same pattern as DoorSoundsOnOff, but the value is saved under the soundEffects key.
    /// </summary>
    void SoundEffectsONOff()
    {
        if (SoundManager.SharedInstance.isSFXEnable)
        {
            SoundManager.SharedInstance.isSFXEnable = false;
            bool SoundEffecStat = SoundManager.SharedInstance.isSFXEnable;
            SetStatusButton(SoundEffecStat, m_ptrSoundStatus);
            
            PlayerPrefs.SetInt("soundEffects", 0);
        }
        else
        {
            SoundManager.SharedInstance.isSFXEnable = true;
            bool SoundEffecStat = SoundManager.SharedInstance.isSFXEnable;
            SetStatusButton(SoundEffecStat, m_ptrSoundStatus);

            PlayerPrefs.SetInt("soundEffects", 1);
        }
    }

    void MusicOnOff()
    {
        if (SoundManager.SharedInstance.isMusicEnable)
        {
            SoundManager.SharedInstance.isMusicEnable = false;
            bool MuicStatus = SoundManager.SharedInstance.isMusicEnable;
            SetStatusButton(MuicStatus, m_ptrMusicStatus);

            // When music goes off in ship view, the ship noise loop is stopped explicitly before
            // StopAllSounds halts everything else.
            if (MainDriver.m_bisShipView)
                SoundManager.SharedInstance.stopSound(SoundManager.ALLSOUNDS.ID_ShipNoiseLoop_ShipView, true);
            SoundManager.SharedInstance.StopAllSounds();
            
            PlayerPrefs.SetInt("music", 0);
        }
        else
        {
            SoundManager.SharedInstance.isMusicEnable = true;
            bool MuicStatus = SoundManager.SharedInstance.isMusicEnable;
            SetStatusButton(MuicStatus, m_ptrMusicStatus);

            // Turning music back on restarts only the ship-view noise loop. Other sounds stopped
            // by the off branch are not resumed here.
            if (MainDriver.m_bisShipView)
                SoundManager.SharedInstance.playSound(SoundManager.ALLSOUNDS.ID_ShipNoiseLoop_ShipView, 1f, true, 1);

            PlayerPrefs.SetInt("music", 1);
        }
    }

    /// <summary>
    /// Unlike the sound toggles, this flag lives on UIController;
    /// NextGenerationInfoMenuAction.OnClickBuy reads it and shows a restriction popup while it is
    /// false.
    /// </summary>
    void DilithiumOnOff()
    {
        if (UIController.GetSharedInstance().isDilithiumUsageOn)
        {
            UIController.GetSharedInstance().isDilithiumUsageOn = false;
            bool DilithiumStatus = UIController.GetSharedInstance().isDilithiumUsageOn;
            SetStatusButton(DilithiumStatus, m_ptrDilithiumUsageStatus);

            PlayerPrefs.SetInt("dilithiumUsage", 0);
        }
        else
        {
            UIController.GetSharedInstance().isDilithiumUsageOn = true;
            bool DilithiumStatus = UIController.GetSharedInstance().isDilithiumUsageOn;
            SetStatusButton(DilithiumStatus, m_ptrDilithiumUsageStatus);

            PlayerPrefs.SetInt("dilithiumUsage", 1);
        }

    }

    /// <summary>
    /// button must have a child named Text_Status carrying a UILabel, and a UISprite on itself.
    /// true gives STATUS:ON in m_LinkedColor; false gives STATUS:OFF in m_UnlinkedColor.
    /// </summary>
    void SetStatusButton(bool flag, GameObject button)
    {
       
        if (flag)
        {
            button.transform.FindChild("Text_Status").GetComponent<UILabel>().text = ON_Status;
            button.GetComponent<UISprite>().color = m_LinkedColor;
        }
        else
        {
            button.transform.FindChild("Text_Status").GetComponent<UILabel>().text = OFF_Status;
            button.GetComponent<UISprite>().color = m_UnlinkedColor;
        }
    }
}
