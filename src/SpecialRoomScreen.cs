/*
 * Fills the info panel for building or upgrading a special room. The constructor resolves every
 * label, sprite and bar from fixed child paths under the given screen object, then fills them from
 * the room's ResourceRoomInfo and its RoomCost table. A build request shows the description and
 * base cost. An upgrade request shows the level and the cost for that level, or blank cost labels
 * when the UIController flags a speed-up flow. The resource word cut from the description picks a
 * colour scheme and the per-level stat (command, power or research) that drives the fill bar, the
 * segment bars and the level labels. HideExtraBar and DisplayUnlocked then set the visible level
 * columns and the build button, while static fields keep the room code, name, flags and build-time
 * label of the most recently constructed screen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialRoomScreen : MonoBehaviour
{
    private UILabel m_ptrUIlabelName;

    private UILabel m_ptrUIlabelupgrade;

    private UILabel m_ptrUIlabelproducesInfo;

    private UILabel m_ptrUIlabelproducesUpgrade;

    private UILabel m_ptrUIlabelcommand;

    private UILabel m_ptrUIlabelpower;

    private UILabel m_ptrUIlabelresearch;

    private UILabel m_ptrUIlabelCostText;

    private UILabel m_ptrUIlabelbuildsin;

    private UILabel m_ptrUIlabelupgradesin;

    /// <summary>
    /// The four NumericGrey labels show the chosen stat for levels one to four; HideExtraBar then
    /// enables only the pair around the current level.
    /// </summary>
    private UILabel m_ptrUIlabelupgradeOne;

    private UILabel m_ptrUIlabelupgradeTwo;

    private UILabel m_ptrUIlabelupgradeThree;

    private UILabel m_ptrUIlabelupgradeFour;

    /// <summary>
    /// Per-second labels in the research progress area; HideExtraBar enables and colours them in
    /// step with the four level labels above.
    /// </summary>
    private UILabel m_ptrUIlabelperSecondone;

    private UILabel m_ptrUIlabelperSecondtwo;

    private UILabel m_ptrUIlabelperSecondthree;

    private UILabel m_ptrUIlabelperSecondfour;

    private UILabel m_ptrUIlabelPersecond;

    private UISprite m_ptrfooterSprite;

    /// <summary>
    /// Its fill amount shows the current level's value as a share of the level-four value, and its
    /// colour follows the resource type.
    /// </summary>
    private UISprite m_ptrRoomInfoProgressBarone;

    /// <summary>
    /// Each storage container holds 28 segment children: bar one for the current level, bar two for
    /// the next. Segments are switched on by child index, starting from the first child.
    /// </summary>
    private GameObject m_ptrStorageBarone;

    private GameObject m_ptrStorageBartwo;

    /// <summary>
    /// Holds 61 segment children for the next level; HideExtraBar also hides certain children of it
    /// by name.
    /// </summary>
    private GameObject m_ptrRoomInfoProgressBartwo;

    /// <summary>
    /// Build button object: DisplayUnlocked reads its Collider, UISprite, UIButton and its
    /// Text_Build child.
    /// </summary>
    private GameObject m_ptrRoomBuild;

    /// <summary>
    /// Static so that GetTimerValuetoDisplay can hand it out; each construction overwrites it with
    /// the label from the newest screen.
    /// </summary>
    private static UILabel m_ptrbuildtime;

    /// <summary>
    /// The static room values are written near the end of the constructor, so they hold the last
    /// screen's room until the next one is built.
    /// </summary>
    public static string m_SroomCode;

    public static string m_SroomName;

    public static bool m_BitemEnable;

    public static bool m_BrequireEnable;

    public static bool m_BmaxrequireEnable;

    /// <summary>
    /// Dark tone for the next level's labels; the current level's labels are set to white.
    /// </summary>
    private Color32 nextUpgradeLevelLabelColor = new Color32(53, 84, 99, 255);

    /// <summary>
    /// Cost table for the room code at the HUD's current level. Upgrade is indexed by level minus
    /// one, and index 3 is the top level, which serves as the maximum in every ratio below.
    /// </summary>
    private RoomCost currentCost;

    private float f;

    private float fill;

    /// <summary>
    /// Scratch result written by the ParseStorageCapacity methods and read by the loop right after
    /// each call. Every call overwrites it, so each call must come directly before its own loop.
    /// </summary>
    private float storage;

    /// <summary>
    /// Container under which the HUD draws the cost details in ParseCost.
    /// </summary>
    private Transform _parentObject;

    public SpecialRoomScreen(GameObject roomScreen, BaseRoom m_baseRoomData, bool isbuild, int upgradeLevel, bool enable, bool requireEnable, bool maxrequireEnable)
    {
        // If a child is renamed or moved, FindChild returns null and the chained GetComponent call
        // throws, so these paths must match the prefab's hierarchy.
        m_ptrUIlabelName = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Text_Name").GetComponent<UILabel>();
        m_ptrUIlabelupgrade = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Text_Upgrade").GetComponent<UILabel>();
        m_ptrUIlabelproducesInfo = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Right/Text_ProducesInfo").GetComponent<UILabel>();
        m_ptrUIlabelproducesUpgrade = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Right/Text_ProducesUpgrade").GetComponent<UILabel>();
        _parentObject = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_01");
        m_ptrUIlabelcommand = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_01/BottomPannel_01a/Numeric").GetComponent<UILabel>();
        m_ptrUIlabelresearch = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_01/BottomPannel_01b/Numeric").GetComponent<UILabel>();
        m_ptrUIlabelpower = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_01/BottomPannel_01c/Numeric").GetComponent<UILabel>();
        m_ptrUIlabelCostText = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_01/Text_Cost").GetComponent<UILabel>();
        m_ptrUIlabelbuildsin = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_02/Text_BuildsIn").GetComponent<UILabel>();
        m_ptrUIlabelupgradesin = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_02/Text_UpgradesIn").GetComponent<UILabel>();
        m_ptrUIlabelupgradeOne = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Storage_RoomInfoProgress/NumericGrey1").GetComponent<UILabel>();
        m_ptrUIlabelupgradeTwo = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Storage_RoomInfoProgress/NumericGrey2").GetComponent<UILabel>();
        m_ptrUIlabelupgradeThree = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Storage_RoomInfoProgress/NumericGrey3").GetComponent<UILabel>();
        m_ptrUIlabelupgradeFour = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Storage_RoomInfoProgress/NumericGrey4").GetComponent<UILabel>();
        m_ptrUIlabelPersecond = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Text_Persecond").GetComponent<UILabel>();
        m_ptrfooterSprite = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/SubspaceUpgradeDivideBar").GetComponent<UISprite>();
        m_ptrRoomInfoProgressBarone = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Research_RoomInfoProgress/ResearchRoomInfoProgressBar_01").GetComponent<UISprite>();
        // NGUI draws widgets of higher depth over those of lower depth in the same panel, so this
        // fill bar is drawn above lower-depth siblings.
        m_ptrRoomInfoProgressBarone.depth = 2;
        m_ptrRoomInfoProgressBartwo = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Research_RoomInfoProgress/ResearchRoomInfoProgressBar_02").gameObject;
        m_ptrStorageBarone = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Storage_RoomInfoProgress/StorageInfoProgressBar_01").gameObject;
        m_ptrStorageBartwo = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Storage_RoomInfoProgress/StorageInfoProgressBar_02").gameObject;
        m_ptrbuildtime = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_02/Numeric_Time").GetComponent<UILabel>();
        m_ptrUIlabelperSecondone = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Research_RoomInfoProgress/NumericWhite_1").GetComponent<UILabel>();
        m_ptrUIlabelperSecondtwo = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Research_RoomInfoProgress/NumericGrey_2").GetComponent<UILabel>();
        m_ptrUIlabelperSecondthree = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Research_RoomInfoProgress/NumericGrey_3").GetComponent<UILabel>();
        m_ptrUIlabelperSecondfour = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Left/Research_RoomInfoProgress/NumericGrey_4").GetComponent<UILabel>();
        m_ptrRoomBuild = roomScreen.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_05").gameObject;
        // Resets the back button's handlers before the panel is filled, so only the handler for
        // this build or upgrade request stays attached.
        RemoveListerners(isbuild);
        if (isbuild)
        {
            m_ptrUIlabelbuildsin.gameObject.SetActive(true);
            m_ptrUIlabelupgradesin.gameObject.SetActive(false);
            m_ptrUIlabelupgrade.gameObject.SetActive(false);
            m_ptrUIlabelproducesUpgrade.gameObject.SetActive(false);
            m_ptrUIlabelproducesInfo.gameObject.SetActive(true);
            // The BaseRoom argument is cast to ResourceRoomInfo; any other runtime type makes the
            // cast throw InvalidCastException.
            m_ptrUIlabelproducesInfo.text = ((ResourceRoomInfo)(object)m_baseRoomData).description;
            // Both branches fetch the same base cost. The level passed is the HUD's current level,
            // not upgradeLevel.
            currentCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((ResourceRoomInfo)(object)m_baseRoomData).code, HUDdisplay.GetCurrentLevel());
            ParseCost(currentCost.cost);
        }
        else
        {
            m_ptrUIlabelbuildsin.gameObject.SetActive(false);
            m_ptrUIlabelupgradesin.gameObject.SetActive(true);
            m_ptrUIlabelupgrade.gameObject.SetActive(true);
            m_ptrUIlabelproducesUpgrade.gameObject.SetActive(true);
            m_ptrUIlabelproducesInfo.gameObject.SetActive(false);
            m_ptrUIlabelupgrade.text = "UPGRADE - LEVEL " + upgradeLevel;
            m_ptrUIlabelproducesUpgrade.text = ((ResourceRoomInfo)(object)m_baseRoomData).description;
            currentCost = RoomCostHelper.GetSharedInstance().GetBaseRoomCost(((ResourceRoomInfo)(object)m_baseRoomData).code, HUDdisplay.GetCurrentLevel());
            // In the speed-up flow the cost labels are blanked and ParseCost is skipped, so the
            // build-time label keeps whatever text it already had.
            if (UIController.GetSharedInstance().isFromRoomUpgradeSpeedUp)
            {
                m_ptrUIlabelcommand.text = string.Empty;
                m_ptrUIlabelresearch.text = string.Empty;
                m_ptrUIlabelpower.text = string.Empty;
                m_ptrUIlabelCostText.text = string.Empty;
            }
            else
            {
                m_ptrUIlabelCostText.text = "COST";
                // UpgradeC is indexed by upgradeLevel itself, unlike Upgrade, which is indexed by
                // level minus one.
                ParseCost(currentCost.UpgradeC[upgradeLevel]);
            }
        }
        m_ptrUIlabelName.text = ((ResourceRoomInfo)(object)m_baseRoomData).label;
        f = 1f / (float)currentCost.Upgrade[3].time;
        // Drops the first eight characters and keeps the rest, leading space included, which is
        // the form the case labels below expect, such as " Command". A description shorter than
        // eight characters makes Substring throw.
        string resourceType = ((ResourceRoomInfo)(object)m_baseRoomData).description.Substring(8).ToString();
        // The per-second caption reuses that text, for example " Power / Sec".
        m_ptrUIlabelPersecond.text = resourceType + " / Sec";
        m_SroomCode = ((ResourceRoomInfo)(object)m_baseRoomData).code;
        m_SroomName = m_ptrUIlabelName.text;
        m_BitemEnable = enable;
        m_BrequireEnable = requireEnable;
        m_BmaxrequireEnable = maxrequireEnable;
        // Reset to white first: if the resource text matches no case, the bar stays white, and the
        // segment bars and level labels are left untouched.
        m_ptrRoomInfoProgressBarone.color = Color.white;
        switch (resourceType)
        {
            case " Command":
                {
                    // upgradeLevel 1 reads index 0. Example: a command value of 100 against a
                    // level-four value of 400 gives a fill amount of 0.25.
                    float currentCommand = currentCost.Upgrade[upgradeLevel - 1].command;
                    float maxCommand = currentCost.Upgrade[3].command;
                    m_ptrRoomInfoProgressBarone.fillAmount = currentCommand / maxCommand;
                    // Every segment is hidden before the needed count is shown, so a screen reused
                    // with a lower value does not keep extra segments lit.
                    foreach (Transform bar in m_ptrStorageBarone.transform)
                    {
                        bar.GetComponent<UISprite>().GetComponent<UISprite>().color = Const.colorYellow;
                        bar.gameObject.SetActive(false);
                    }
                    // storage becomes value / max × 28. Example: 50 of 200 gives 0.25 × 28 = 7.
                    ParseStorageCapacityCommand(upgradeLevel, 28);
                    // The integer is compared with a float, so a fractional count rounds up: 7.0
                    // shows children 0 to 6, and 7.5 shows 8 children. Values above the maximum
                    // would ask for more children than the container has.
                    for (int j = 0; (float)j < storage; j++)
                    {
                        m_ptrStorageBarone.transform.GetChild(j).gameObject.SetActive(true);
                    }
                    foreach (Transform bar in m_ptrStorageBartwo.transform)
                    {
                        bar.GetComponent<UISprite>().GetComponent<UISprite>().color = Const.colorYellowDull;
                        bar.gameObject.SetActive(false);
                    }
                    // The next level reads index upgradeLevel, so Upgrade must hold more than
                    // upgradeLevel entries, or the list indexer throws.
                    ParseStorageCapacityCommand(upgradeLevel + 1, 28);
                    for (int k = 0; (float)k < storage; k++)
                    {
                        m_ptrStorageBartwo.transform.GetChild(k).gameObject.SetActive(true);
                    }
                    m_ptrRoomInfoProgressBarone.color = Const.colorYellow;
                    foreach (Transform bar in m_ptrRoomInfoProgressBartwo.transform)
                    {
                        bar.GetComponent<UISprite>().GetComponent<UISprite>().color = Const.colorYellowDull;
                        bar.gameObject.SetActive(false);
                    }
                    // Same next-level ratio, scaled to the 61 segments of the second progress bar.
                    // Example: 0.5 gives 30.5, which shows 31 segments.
                    ParseStorageCapacityCommand(upgradeLevel + 1, 61);
                    for (int l = 0; (float)l < storage; l++)
                    {
                        m_ptrRoomInfoProgressBartwo.transform.GetChild(l).gameObject.SetActive(true);
                    }
                    m_ptrfooterSprite.color = Const.colorOrange;
                    // The four labels take the stat of each level in order, so the Upgrade list
                    // needs at least four entries.
                    if (currentCost.Upgrade.Count > 1)
                    {
                        m_ptrUIlabelupgradeOne.text = currentCost.Upgrade[0].command.ToString();
                        m_ptrUIlabelupgradeTwo.text = currentCost.Upgrade[1].command.ToString();
                        m_ptrUIlabelupgradeThree.text = currentCost.Upgrade[2].command.ToString();
                        m_ptrUIlabelupgradeFour.text = currentCost.Upgrade[3].command.ToString();
                    }
                    break;
                }
            // Works like the Command case, using the power field, the red colour scheme and the
            // yellow footer tint.
            case " Power":
                {
                    float currentPower = currentCost.Upgrade[upgradeLevel - 1].power;
                    float maxPower = currentCost.Upgrade[3].power;
                    m_ptrRoomInfoProgressBarone.fillAmount = currentPower / maxPower;
                    foreach (Transform bar in m_ptrStorageBarone.transform)
                    {
                        bar.GetComponent<UISprite>().GetComponent<UISprite>().color = Const.colorRed;
                        bar.gameObject.SetActive(false);
                    }
                    ParseStorageCapacityPower(upgradeLevel, 28);
                    for (int n = 0; (float)n < storage; n++)
                    {
                        m_ptrStorageBarone.transform.GetChild(n).gameObject.SetActive(true);
                    }
                    foreach (Transform bar in m_ptrStorageBartwo.transform)
                    {
                        bar.GetComponent<UISprite>().GetComponent<UISprite>().color = Const.colorRedDull;
                        bar.gameObject.SetActive(false);
                    }
                    ParseStorageCapacityPower(upgradeLevel + 1, 28);
                    for (int nextIndex = 0; (float)nextIndex < storage; nextIndex++)
                    {
                        m_ptrStorageBartwo.transform.GetChild(nextIndex).gameObject.SetActive(true);
                    }
                    m_ptrRoomInfoProgressBarone.color = Const.colorRed;
                    foreach (Transform bar in m_ptrRoomInfoProgressBartwo.transform)
                    {
                        bar.GetComponent<UISprite>().GetComponent<UISprite>().color = Const.colorRedDull;
                        bar.gameObject.SetActive(false);
                    }
                    ParseStorageCapacityPower(upgradeLevel + 1, 61);
                    for (int progressIndex = 0; (float)progressIndex < storage; progressIndex++)
                    {
                        m_ptrRoomInfoProgressBartwo.transform.GetChild(progressIndex).gameObject.SetActive(true);
                    }
                    m_ptrfooterSprite.color = Const.colorYellowfooter;
                    if (currentCost.Upgrade.Count > 1)
                    {
                        m_ptrUIlabelupgradeOne.text = currentCost.Upgrade[0].power.ToString();
                        m_ptrUIlabelupgradeTwo.text = currentCost.Upgrade[1].power.ToString();
                        m_ptrUIlabelupgradeThree.text = currentCost.Upgrade[2].power.ToString();
                        m_ptrUIlabelupgradeFour.text = currentCost.Upgrade[3].power.ToString();
                    }
                    break;
                }
            // Works like the Command case, using the research field, the blue colour scheme and
            // the blue footer tint.
            case " Research":
                {
                    float currentResearch = currentCost.Upgrade[upgradeLevel - 1].research;
                    float maxResearch = currentCost.Upgrade[3].research;
                    m_ptrRoomInfoProgressBarone.fillAmount = currentResearch / maxResearch;
                    foreach (Transform bar in m_ptrStorageBarone.transform)
                    {
                        bar.GetComponent<UISprite>().GetComponent<UISprite>().color = Const.colorBlue;
                        bar.gameObject.SetActive(false);
                    }
                    ParseStorageCapacityResearch(upgradeLevel, 28);
                    for (int currentIndex = 0; (float)currentIndex < storage; currentIndex++)
                    {
                        m_ptrStorageBarone.transform.GetChild(currentIndex).gameObject.SetActive(true);
                    }
                    foreach (Transform bar in m_ptrStorageBartwo.transform)
                    {
                        bar.GetComponent<UISprite>().GetComponent<UISprite>().color = Const.colorBlueDull;
                        bar.gameObject.SetActive(false);
                    }
                    ParseStorageCapacityResearch(upgradeLevel + 1, 28);
                    for (int nextIndex = 0; (float)nextIndex < storage; nextIndex++)
                    {
                        m_ptrStorageBartwo.transform.GetChild(nextIndex).gameObject.SetActive(true);
                    }
                    m_ptrRoomInfoProgressBarone.color = Const.colorBlue;
                    foreach (Transform bar in m_ptrRoomInfoProgressBartwo.transform)
                    {
                        bar.GetComponent<UISprite>().GetComponent<UISprite>().color = Const.colorBlueDull;
                        bar.gameObject.SetActive(false);
                    }
                    ParseStorageCapacityResearch(upgradeLevel + 1, 61);
                    for (int progressIndex = 0; (float)progressIndex < storage; progressIndex++)
                    {
                        m_ptrRoomInfoProgressBartwo.transform.GetChild(progressIndex).gameObject.SetActive(true);
                    }
                    m_ptrfooterSprite.color = Const.colorBluefooter;
                    if (currentCost.Upgrade.Count > 1)
                    {
                        m_ptrUIlabelupgradeOne.text = currentCost.Upgrade[0].research.ToString();
                        m_ptrUIlabelupgradeTwo.text = currentCost.Upgrade[1].research.ToString();
                        m_ptrUIlabelupgradeThree.text = currentCost.Upgrade[2].research.ToString();
                        m_ptrUIlabelupgradeFour.text = currentCost.Upgrade[3].research.ToString();
                    }
                    break;
                }
        }
        // Gets the next level, so the column pairs it sets up are the current level (white) and
        // the next level (dark tone).
        HideExtraBar(upgradeLevel + 1);
        // The flags are passed in the same order they were stored: item enable, level requirement,
        // max limit.
        DisplayUnlocked(m_BitemEnable, m_BrequireEnable, m_BmaxrequireEnable, m_ptrRoomBuild);
    }

    /// <summary>
    /// Empties the onClick list of the bottom back button, then adds one delegate chosen by
    /// isbuild. Without the Clear, every construction would append another delegate, and a single
    /// click would run the back action several times. The same delegate is also registered with the
    /// UIController for the device back button.
    /// </summary>
    private void RemoveListerners(bool isbuild)
    {
        List<EventDelegate> onClick = UIController.GetSharedInstance().m_ptrSpecialRoomScreenInfo.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_04").GetComponent<UIButton>().onClick;
        if (onClick.Count > 0)
        {
            onClick.Clear();
        }
        UIController.GetSharedInstance().m_ptrSpecialRoomScreenInfo.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_04").GetComponent<UIButton>().onClick = onClick;
        if (isbuild)
        {
            // NGUI's EventDelegate looks up the method by this name string on
            // SpecialRoomScreenInfoAction, so renaming that method breaks the binding without a
            // compile error.
            EventDelegate backBuildDelegate = new EventDelegate(UIController.GetSharedInstance().m_ptrSpecialRoomScreenInfo.GetComponent<SpecialRoomScreenInfoAction>(), "OnClickBackBuild");
            UIController.GetSharedInstance().m_ptrSpecialRoomScreenInfo.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_04").GetComponent<UIButton>().onClick.Add(backBuildDelegate);
            UIController.GetSharedInstance().AddDeviceBackbuttondelegate(backBuildDelegate);
        }
        else
        {
            EventDelegate backUpgradeDelegate = new EventDelegate(UIController.GetSharedInstance().m_ptrSpecialRoomScreenInfo.GetComponent<SpecialRoomScreenInfoAction>(), "OnClickBackUpgrade");
            UIController.GetSharedInstance().m_ptrSpecialRoomScreenInfo.transform.FindChild("Pannel/UpgradeDetail_Bottom/BottomPannel_04").GetComponent<UIButton>().onClick.Add(backUpgradeDelegate);
            UIController.GetSharedInstance().AddDeviceBackbuttondelegate(backUpgradeDelegate);
        }
    }

    /// <summary>
    /// Sets the build button's text, clickability and tint from three flags. The first matching
    /// condition wins, so the locked state overrides the max-limit message.
    /// </summary>
    private void DisplayUnlocked(bool isLocked, bool isLevelRequired, bool isMaxLimitReached, GameObject buildbtn)
    {
        // Defaults to the build caption; the branches below then set the final text.
        buildbtn.transform.FindChild("Text_Build").GetComponent<UILabel>().text = "BUILD ROOM";
        // isLocked receives the item-enable flag, so a false value here means the room is not yet
        // available and the button is locked.
        if (!isLocked)
        {
            buildbtn.GetComponent<Collider>().enabled = false;
            buildbtn.transform.FindChild("Text_Build").GetComponent<UILabel>().text = "LOCKED";
        }
        else if (isLevelRequired)
        {
            buildbtn.GetComponent<Collider>().enabled = false;
            buildbtn.transform.FindChild("Text_Build").GetComponent<UILabel>().text = "LOCKED";
        }
        else if (isMaxLimitReached)
        {
            buildbtn.GetComponent<Collider>().enabled = false;
            buildbtn.transform.FindChild("Text_Build").GetComponent<UILabel>().text = "MAX LIMIT REACHED";
        }
        else
        {
            buildbtn.GetComponent<Collider>().enabled = true;
            buildbtn.transform.FindChild("Text_Build").GetComponent<UILabel>().text = "BUILD ROOM";
        }
        // The tint follows the collider state decided above: white when clickable, grey 128 when
        // disabled. UIButton.defaultColor is set too, so the button's own state colouring returns
        // to the same tint.
        if (buildbtn.GetComponent<Collider>().enabled)
        {
            buildbtn.GetComponent<UISprite>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
            buildbtn.transform.GetComponent<UIButton>().defaultColor = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        }
        else
        {
            buildbtn.GetComponent<UISprite>().color = new Color32(128, 128, 128, byte.MaxValue);
            buildbtn.transform.GetComponent<UIButton>().defaultColor = new Color32(128, 128, 128, byte.MaxValue);
        }
    }

    /// <summary>
    /// Passes the cost to the HUD to fill the cost widgets under _parentObject, then writes its
    /// time in seconds to the build-time label as hh:mm:ss.
    /// </summary>
    private void ParseCost(Cost currentCost)
    {
        HUDdisplay.GetSharedInstance().displayHudCostDetails(currentCost, _parentObject);
        int time = currentCost.time;
        m_ptrbuildtime.text = GetFormattedTimeRemaining(time);
    }

    /// <summary>
    /// The ×100 and ÷100 cancel, leaving value / level-four value × valMax. Example: level 2 with
    /// command 120 of 480 and valMax 28 gives 7. upgradeLevel must be at least 1, because the index
    /// is level minus one.
    /// </summary>
    private void ParseStorageCapacityCommand(int upgradeLevel, int valMax)
    {
        storage = (float)currentCost.Upgrade[upgradeLevel - 1].command / (float)currentCost.Upgrade[3].command * 100f * (float)valMax / 100f;
    }

    /// <summary>
    /// Same formula as the Command version, using the power field.
    /// </summary>
    private void ParseStorageCapacityPower(int upgradeLevel, int valMax)
    {
        storage = (float)currentCost.Upgrade[upgradeLevel - 1].power / (float)currentCost.Upgrade[3].power * 100f * (float)valMax / 100f;
    }

    /// <summary>
    /// Same formula as the Command version, using the research field.
    /// </summary>
    private void ParseStorageCapacityResearch(int upgradeLevel, int valMax)
    {
        storage = (float)currentCost.Upgrade[upgradeLevel - 1].research / (float)currentCost.Upgrade[3].research * 100f * (float)valMax / 100f;
    }

    /// <summary>
    /// Receives the next level (current + 1). For 2 to 4, it enables the label pair for the current
    /// and next level and hides the rest. Above 4, only the fourth column stays, in white. For 1 to
    /// 3, it also hides one named segment in the second progress bar.
    /// </summary>
    private void HideExtraBar(int upgradeLevel)
    {
        // Argument 1 means the current level is 0: only bar16 is hidden, and the level labels keep
        // their previous state.
        if (upgradeLevel == 1)
        {
            m_ptrRoomInfoProgressBartwo.transform.FindChild("bar16").gameObject.SetActive(false);
            return;
        }
        // Example: current level 1 gives argument 2, so columns one (white) and two (dark) are
        // shown.
        if (upgradeLevel == 2)
        {
            m_ptrRoomInfoProgressBartwo.transform.FindChild("bar31").gameObject.SetActive(false);
            m_ptrUIlabelupgradeOne.enabled = true;
            m_ptrUIlabelupgradeTwo.enabled = true;
            m_ptrUIlabelupgradeThree.enabled = false;
            m_ptrUIlabelupgradeFour.enabled = false;
            m_ptrUIlabelperSecondone.enabled = true;
            m_ptrUIlabelperSecondtwo.enabled = true;
            m_ptrUIlabelperSecondthree.enabled = false;
            m_ptrUIlabelperSecondfour.enabled = false;
            m_ptrUIlabelupgradeOne.color = Color.white;
            m_ptrUIlabelperSecondone.color = Color.white;
            m_ptrUIlabelupgradeTwo.color = nextUpgradeLevelLabelColor;
            m_ptrUIlabelperSecondtwo.color = nextUpgradeLevelLabelColor;
            return;
        }
        // Current level 2 shows columns two (white) and three (dark) and hides bar46.
        if (upgradeLevel == 3)
        {
            m_ptrRoomInfoProgressBartwo.transform.FindChild("bar46").gameObject.SetActive(false);
            m_ptrUIlabelupgradeOne.enabled = false;
            m_ptrUIlabelupgradeTwo.enabled = true;
            m_ptrUIlabelupgradeThree.enabled = true;
            m_ptrUIlabelupgradeFour.enabled = false;
            m_ptrUIlabelperSecondone.enabled = false;
            m_ptrUIlabelperSecondtwo.enabled = true;
            m_ptrUIlabelperSecondthree.enabled = true;
            m_ptrUIlabelperSecondfour.enabled = false;
            m_ptrUIlabelupgradeTwo.color = Color.white;
            m_ptrUIlabelperSecondtwo.color = Color.white;
            m_ptrUIlabelupgradeThree.color = nextUpgradeLevelLabelColor;
            m_ptrUIlabelperSecondthree.color = nextUpgradeLevelLabelColor;
            return;
        }
        // Current level 3 shows columns three (white) and four (dark); no segment is hidden by
        // name here.
        if (upgradeLevel == 4)
        {
            m_ptrUIlabelupgradeOne.enabled = false;
            m_ptrUIlabelupgradeTwo.enabled = false;
            m_ptrUIlabelupgradeThree.enabled = true;
            m_ptrUIlabelupgradeFour.enabled = true;
            m_ptrUIlabelperSecondone.enabled = false;
            m_ptrUIlabelperSecondtwo.enabled = false;
            m_ptrUIlabelperSecondthree.enabled = true;
            m_ptrUIlabelperSecondfour.enabled = true;
            m_ptrUIlabelupgradeThree.color = Color.white;
            m_ptrUIlabelperSecondthree.color = Color.white;
            m_ptrUIlabelupgradeFour.color = nextUpgradeLevelLabelColor;
            m_ptrUIlabelperSecondfour.color = nextUpgradeLevelLabelColor;
            return;
        }
        // A current level of 4 or more leaves only the top column, drawn white, because no next
        // level exists.
        if (upgradeLevel > 4)
        {
            m_ptrUIlabelupgradeOne.enabled = false;
            m_ptrUIlabelupgradeTwo.enabled = false;
            m_ptrUIlabelupgradeThree.enabled = false;
            m_ptrUIlabelupgradeFour.enabled = true;
            m_ptrUIlabelperSecondone.enabled = false;
            m_ptrUIlabelperSecondtwo.enabled = false;
            m_ptrUIlabelperSecondthree.enabled = false;
            m_ptrUIlabelperSecondfour.enabled = true;
            m_ptrUIlabelupgradeFour.color = Color.white;
            m_ptrUIlabelperSecondfour.color = Color.white;
        }
    }

    /// <summary>
    /// Returns value1 as a fraction of value2; for example, 150 and 600 give 0.25. A zero value2
    /// gives infinity or NaN under float division instead of throwing.
    /// </summary>
    private float GetFillAmount(int upgradeLevel, float value1, float value2)
    {
        return value1 / value2;
    }

    /// <summary>
    /// Hours come from TotalHours, so they are not capped at 23 and whole days are folded into
    /// them. Example: 90061 seconds formats as "25:01:01".
    /// </summary>
    private string GetFormattedTimeRemaining(int seconds)
    {
        TimeSpan timeSpan = new TimeSpan(0, 0, 0, seconds, 0);
        int hours = (int)timeSpan.TotalHours;
        return $"{hours:D2}:{timeSpan.Minutes:D2}:{timeSpan.Seconds:D2}";
    }

    /// <summary>
    /// Returns the static build-time label from the most recently constructed screen, which lets
    /// other code update the countdown text.
    /// </summary>
    public static UILabel GetTimerValuetoDisplay()
    {
        return m_ptrbuildtime;
    }
}
