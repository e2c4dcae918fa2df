/*
 * Holds the single active RedAlert in a lazily created singleton. StartRedAlert builds one, whose
 * constructor shows its popup at once, and Update forwards frames to it. StopRedAlert, called from
 * the alert's Accept or Exit handler, unregisters it, clears the reference and marks the mission
 * completed.
 */
using UnityEngine;



public class RedAlertControl
{
    /** Self instance */
    private static RedAlertControl m_Instance = null;

    private RedAlert m_RedAlert;

    private AudioSource m_RedAlertSound;

    public RedAlertControl()
    {
    }


    /**
	 *  Get shared instance of RedAlertControl.
	 */
    public static RedAlertControl SharedInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new RedAlertControl();
        }
        return m_Instance;
    }


    public void StartRedAlert(RedAlertInfo _Info, QuadrantSystemInfo _quadrantSystemInfo, string _quadrantLabel, string _quadrantCode, string _officerName)
    {
        RedAlert redAlert = new RedAlert(_Info, _quadrantSystemInfo, _quadrantLabel, _quadrantCode, _officerName);
        if (redAlert != null)
        {
            m_RedAlert = redAlert;
        }
    }

    public void StopRedAlert()
    {
        // Unregisters the alert's event listeners before the reference is dropped; m_RedAlert must
        // be set when this runs.
        m_RedAlert.Destroy();
        m_RedAlert = null;
        if (m_RedAlertSound)
        {
            Object.Destroy(m_RedAlertSound.gameObject);
        }
        ChallengeControl.SharedInstance().setCurrentMissionCompleted();
    }

    public void Update()
    {
        if (m_RedAlert != null)
        {
            m_RedAlert.Update();
        }
    }

    public RedAlert GetCurrentRedAlert()
    {
        return m_RedAlert;
    }
}
