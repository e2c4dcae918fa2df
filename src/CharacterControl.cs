/*
 * Keeps the game's avatars in shared lists (all avatars, free, busy and sick crew, officers, owned
 * VIPs) and moves crew between them as jobs are handed out. A lazily created singleton subscribes
 * to the event hub when it is built. When the map-ready event arrives, it builds officers and VIPs
 * from the saved session, or from the default officer catalogue on a fresh start, and raises
 * loader-progress events as it goes. After that, callers take crew through
 * SetClosestFreeCrewMemberOnPath, GetFreeCrewMemeber or AssignAvatarToQuickTask. Update ticks
 * every avatar each frame, and Destroy tears the controller down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CharacterControl : IEventListener {

    /// <summary>
    /// Backing field for SharedInstance; it stays null until the first call to SharedInstance.
    /// </summary>
    private static CharacterControl m_instance;

    public List<Avatar> m_pszAvatarList = new List<Avatar>();

    public List<Avatar> m_pszCrewAvatarList = new List<Avatar>();

    /// <summary>
    /// A crew avatar handed a job is moved from the free list to the busy list, and the busy list
    /// is what CheckisCrewbusy tests.
    /// </summary>
    public List<Avatar> m_pszFreeCrewAvatarList = new List<Avatar>();
    public List<Avatar> m_pszBusyCrewAvatarList = new List<Avatar>();
    public List<Avatar> m_pszOfficerAvatarList = new List<Avatar>();

    public List<Avatar> m_pszOwnedVIPList = new List<Avatar>();
    public List<Avatar> m_pszSickAvatarList = new List<Avatar>();
    public List<Avatar> m_pszSickOfficerList = new List<Avatar>();
    private Timer m_AsyncLoadTimer;
    /// <summary>
    /// Caches one display-only crew avatar per gender so that GetTempCrew builds each one only
    /// once.
    /// </summary>
    private Dictionary<EAvatarGender, Avatar> m_tempCrewForDisplay = new Dictionary<EAvatarGender, Avatar>();
    private List<string> officersLeft;
    private bool processLoadedOnce = false;

    public CharacterControl() {
        // Subscribing here means the map-ready handler is live from the moment SharedInstance
        // first creates the controller.
        RegisterEvents();
    }

    /// <summary>
    /// Lazily creates the single controller on first use. Nothing here guards against two threads
    /// calling at once, so callers are expected to use it from one thread.
    /// </summary>
    public static CharacterControl SharedInstance() {
        if (m_instance == null) {
            m_instance = new CharacterControl();
        }

        return m_instance;
    }

    public List<Avatar> GetFreeCrewAvatarList() {
        return m_pszFreeCrewAvatarList;
    }

    /// <summary>
    /// Same as the tile-based InitAvatar, except that the session's crew position details are
    /// passed on to the Avatar constructor.
    /// </summary>
    public Avatar InitCrewFromSession(
        Tile startTile,
        EAvatarRole avatarRole,
        string avatarCode,
        SessionCrewPositionCodeInfo crewDetails = null
    )
    {
        Avatar avatar = new Avatar(startTile, avatarRole, avatarCode, true, crewDetails);
        return avatar;
    }

    public Avatar InitAvatar(Tile startTile, EAvatarRole avatarRole, string avatarCode, bool addToList = true) {
        Avatar avatar = new Avatar(startTile, avatarRole, avatarCode, true, null);
        return avatar;
    }

    /// <summary>
    /// The loop keeps creating default crew avatars until one comes out with the requested gender,
    /// destroying each unsuitable one. Every candidate is taken back out of the four crew lists and
    /// a crew-removed event is raised, so the display avatar is never counted or assigned as real
    /// crew. For example, if the first candidate is of the other gender and the second matches, the
    /// first is destroyed and the second is cached.
    /// </summary>
    public Avatar GetTempCrew(EAvatarGender _gender) {
        if (!m_tempCrewForDisplay.ContainsKey(_gender)) {
            Avatar tempCrew = null;
            do {
                if (tempCrew != null)
                    tempCrew.Destroy();
                tempCrew = new Avatar(null, EAvatarRole.CREW, "default", false, null);
                SharedInstance().m_pszAvatarList.Remove(tempCrew);
                SharedInstance().m_pszCrewAvatarList.Remove(tempCrew);
                SharedInstance().m_pszFreeCrewAvatarList.Remove(tempCrew);
                SharedInstance().m_pszBusyCrewAvatarList.Remove(tempCrew);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_REMOVED);
            } while (_gender != tempCrew.m_eAvatarGender);
            m_tempCrewForDisplay.Add(_gender, tempCrew);
        }

        return m_tempCrewForDisplay[_gender];
    }

    /// <summary>
    /// Builds an avatar from its catalogue code alone, with no start tile. The map-ready handler
    /// uses this with "oc110-" codes for officers and VIPs.
    /// </summary>
    public Avatar InitAvatar(string avatarCode, bool addToList = true) {
        Avatar avatar = new Avatar(avatarCode, null, true);
        return avatar;
    }

    /// <summary>
    /// Unsubscribes first so no event reaches a controller being torn down. The while loop always
    /// destroys element 0, so it ends only if each Avatar.Destroy call removes that avatar from
    /// m_pszAvatarList. Afterwards the lists are null, and Update recreates only the main list.
    /// </summary>
    public void Destroy() {
        UnRegisterEvents();

        while (m_pszAvatarList.Count > 0) {
            m_pszAvatarList[0].Destroy();
        }
        m_pszAvatarList = null;
        m_pszBusyCrewAvatarList = null;
        m_pszCrewAvatarList = null;
        m_pszFreeCrewAvatarList = null;
        m_pszOfficerAvatarList = null;
    }

    /// <summary>
    /// Picks the healthy free crew member with the shortest route to destinationTile, moves it to
    /// the busy list and returns it. It returns null when the free list is empty or every free
    /// member is sick.
    /// </summary>
    public Avatar SetClosestFreeCrewMemberOnPath(Tile destinationTile, bool ignoreRoomExistence = false) {
        // Every healthy free member is first given the destination as a trial target so its path
        // finder solves a route, and the old target is kept so it can be restored.
        foreach (Avatar avatar in m_pszFreeCrewAvatarList) {
            if (!avatar.GetAvatarIsSick()) {
                avatar.SetPreviousTargetTile(avatar.GetTargetTile());
                avatar.SetTargetTile(destinationTile, ignoreRoomExistence, false);
            }
        }
        if (m_pszFreeCrewAvatarList.Count > 0) {
            Avatar closestAvatar = null;
            // Compares solved path lengths with a strict less-than, so on a tie the earlier member
            // wins. With paths of 7, 4 and 4 steps, the second member is chosen.
            foreach (Avatar avatar in m_pszFreeCrewAvatarList) {
                if (!avatar.GetAvatarIsSick()) {
                    if (closestAvatar == null || avatar.GetAvatarPathFinder().solvedPath.Count < closestAvatar.GetAvatarPathFinder().solvedPath.Count) {
                        closestAvatar = avatar;
                    }
                }
            }
            if (closestAvatar == null) {
                return null;
            }
            // The members who lost have their trial route cleared. They are sent back to their
            // earlier target, or, if they had none or it was this same destination, told to stay
            // on their current tile.
            foreach (Avatar avatar in m_pszFreeCrewAvatarList) {
                if (!avatar.GetAvatarIsSick()) {
                    if (closestAvatar != avatar) {
                        avatar.GetAvatarPathFinder().solvedPath.Clear();
                        avatar.GetAvatarPathFinder().end = null;
                        if (avatar.GetPreviousTargetTile() != null && avatar.GetPreviousTargetTile() != destinationTile) {
                            avatar.SetTargetTile(avatar.GetPreviousTargetTile(), false, true);
                        } else {
                            avatar.SetPreviousTargetTile(null);
                            avatar.SetTargetTile(avatar.GetCurrentOccupiedTile(), false, true);
                        }
                    }
                }
            }
            // Moving the winner between lists before raising the assigned event means listeners
            // already see the new free and busy counts.
            m_pszFreeCrewAvatarList.Remove(closestAvatar);
            m_pszBusyCrewAvatarList.Add(closestAvatar);
            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_ASSIGNED);
            if (closestAvatar != null) {
                // Logs a crew-assignment analytics event tagged with the current HUD level.
                Hashtable apsalarDict = new Hashtable();
                apsalarDict.Add("Current_level", HUDdisplay.GetCurrentLevel());
                Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Assign_Crew", apsalarDict);
                apsalarDict.Clear();
                // Registers the winner as walking to the destination and takes it off the walking
                // list of the tile it was previously headed for.
                destinationTile.m_AvatarsWalkingList.Add(closestAvatar);
                if (closestAvatar.GetPreviousTargetTile() != null) {
                    closestAvatar.GetPreviousTargetTile().m_AvatarsWalkingList.Remove(closestAvatar);
                }
            }
            return closestAvatar;
        }
        return null;
    }

    /// <summary>
    /// Despite the local's name, this returns the last free member in list order whose avatar timer
    /// reads more than 30, not the most distant one. With timers of 40, 10 and 35, the third member
    /// is taken. Members with no timer are skipped. If none qualifies it returns null and leaves
    /// the lists unchanged.
    /// </summary>
    public Avatar GetFreeCrewMemeber() {
        if (m_pszFreeCrewAvatarList.Count > 0) {
            Avatar farthestAvatar = null;
            foreach (Avatar avatar in m_pszFreeCrewAvatarList) {
                if (avatar.GetAvatarTimer() != null && avatar.GetAvatarTimer().GetCurrentTime() > 30) {
                    farthestAvatar = avatar;
                }
            }
            if (farthestAvatar != null) {
                m_pszFreeCrewAvatarList.Remove(farthestAvatar);
                m_pszBusyCrewAvatarList.Add(farthestAvatar);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_ASSIGNED);
            }
            return farthestAvatar;
        }
        return null;
    }

    /// <summary>
    /// Moves the given avatar from free to busy without any path or timer checks. List.Remove
    /// returns false for an avatar that is not free, but the Add still runs, so such an avatar
    /// would also end up in the busy list.
    /// </summary>
    public void AssignAvatarToQuickTask(Avatar avatar) {
        m_pszFreeCrewAvatarList.Remove(avatar);
        m_pszBusyCrewAvatarList.Add(avatar);
        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_ASSIGNED);
    }

    /// <summary>
    /// Listens for map-ready, which this class's callback handles, and for timer-destroyed.
    /// </summary>
    public void RegisterEvents() {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_MAP_READY, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
    }

    public void UnRegisterEvents() {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_MAP_READY, this);
    }

    /// <summary>
    /// An avatar counts as busy only while it sits in the busy list, which the three assignment
    /// methods fill.
    /// </summary>
    public bool CheckisCrewbusy(Avatar avatar) {
        if (m_pszBusyCrewAvatarList.Contains(avatar)) {
            return true;
        } else {
            return false;
        }
    }
    /// <summary>
    /// Only the map-ready event is acted on; any other event id falls through the switch and does
    /// nothing.
    /// </summary>
    public void Event_Handler_Callback(EventId type, System.Object data) {
        switch (type) {
            case EventId.EVENT_MAP_READY:
                // Progress is the share of the officer catalogue processed so far, as a float. For
                // example, 3 of 12 entities gives 0.25 in the loader event.
                float totalNumberOfEntities = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups["oc110"])["entities"]).Keys.Count;
                float currentNumOfEntities = 0;
                float processValue = 0;
                Hashtable officersSession = SessionManager.SharedInstance().GetOfficerDetailsSession();
                Hashtable activeOfficers = officersSession["ActiveOfficers"] as Hashtable;
                Hashtable reserveOfficers = officersSession["ReserveOfficers"] as Hashtable;
                Hashtable sickOfficers = officersSession["SickOfficers"] as Hashtable;
                // These session tables hold owned VIP codes and the VIP officers already unlocked,
                // grouped by officer class.
                Hashtable vipCodes = officersSession["OwnedVIPCodes"] as Hashtable;

                Hashtable unlockedVIPs = officersSession["UnlockedVIPsOfficers"] as Hashtable;
                // Each owned VIP is built and flagged as a VIP. If its introductory challenge has
                // a saved story session, that story is resumed. Trim removes any leading and
                // trailing 's' characters from the challenge code before the session lookup.
                if (vipCodes != null) {
                    foreach (string code in vipCodes.Keys) {
                        Avatar vip = null;
                        try {                            
                            vip = SharedInstance().InitAvatar("oc110-" + code, false);
                            m_pszOwnedVIPList.Add(vip);
                            vip.SetVIP(true);
                            if (vip.GetOfficerInfo().introductoryChallenge != null) {
                                Hashtable storySession = SessionManager.SharedInstance().GetStorySession(vip.GetOfficerInfo().introductoryChallenge.code.Trim(new char[] { 's' }));
                                if (storySession != null) {
                                    OfficerStoryControl.SharedInstance().StartOfficerStory(vip.GetOfficerInfo().introductoryChallenge, null, null, storySession);
                                    vip.SetIsVIPStoryRunning(true);
                                }
                            }
                        } catch (Exception) {
                            if (vip != null) {
                                vip.Destroy();
                                m_pszOwnedVIPList.Remove(vip);
                            }
                        }
                    }
                }

                // A VIP is marked story-complete when its code appears in the unlocked list stored
                // under its officer class code.
                foreach (Avatar vip in m_pszOwnedVIPList) {
                    string officerClassCode = vip.GetOfficerInfo().officerClassCode;
                    string officerCode = vip.GetOfficerInfo().code;
                    if (unlockedVIPs != null && unlockedVIPs.ContainsKey(officerClassCode)) {
                        ArrayList vipOfficers = unlockedVIPs[officerClassCode] as ArrayList;
                        if (vipOfficers.Contains(officerCode)) {
                            vip.SetIsVIPStoryComplete(true);
                        }
                    }
                }

                // A saved game has at least one active officer. In that case active, reserve and
                // sick officers are rebuilt from the session. Otherwise, the branch below seeds
                // the default officers.
                if (activeOfficers.Keys.Count > 0) { 
                    foreach (string officerClass in activeOfficers.Keys) {
                        string officerCode = activeOfficers[officerClass].ToString();
                        // The Contains checks keep an officer from being listed twice in either
                        // list.
                        Avatar officer = SharedInstance().InitAvatar("oc110-" + officerCode, true);                        
                        if (!m_pszOfficerAvatarList.Contains(officer)) {
                            m_pszOfficerAvatarList.Add(officer);
                        }
                        if (!m_pszAvatarList.Contains(officer)) {
                            m_pszAvatarList.Add(officer);
                        }
                        // Active officers take their rank slot straight away; the false argument
                        // differs from the true passed on a fresh start.
                        Avatar.SetAssignedOfficerAtRank(officer, false);

                        currentNumOfEntities++;
                        processValue = currentNumOfEntities / totalNumberOfEntities;
                        // Process type 1 means the officer was mid-training when saved. A
                        // train-officer event carrying the officer, training code, location tile,
                        // start time and an isLoading flag restarts that training.
                        if (officer.GetOfficerInfo().currentProcessType == 1) {
                            Hashtable hashOfficer = new Hashtable();
                            hashOfficer.Add("OfficerId", officer.GetOfficerInfo().code);
                            hashOfficer.Add("TrainingId", officer.GetOfficerInfo().trainingCode);
                            // The officer's location key is turned into a "grid" catalogue entry,
                            // and its row and column give the tile.
                            GridInfo tempGridInfo = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode("grid " + officer.GetOfficerInfo().OfficerLocatonPointKey));
                            Tile temptile = Tile.getTilePtr(tempGridInfo.row, tempGridInfo.col);
                            hashOfficer.Add("tile", temptile);
                            hashOfficer.Add("TrainingStartTime", officer.GetOfficerInfo().currentProcessTime);
                            hashOfficer.Add("isLoading", true);
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TRAINOFFICER_CLICK, hashOfficer);
                        }
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INCREASE_PROCESS_LOADER, processValue);
                    }
                    // Reserve officers are stored as lists of codes under each session key. They
                    // are built and listed like active officers but are not given a rank slot.
                    foreach (string sessionKey in reserveOfficers.Keys) {
                        ArrayList officerList = (ArrayList)reserveOfficers[sessionKey];
                        for (int i = 0; i < officerList.Count; i++) {
                            string officerCode = officerList[i].ToString();
                            Avatar officer = SharedInstance().InitAvatar("oc110-" + officerCode, true);
                            if (!m_pszOfficerAvatarList.Contains(officer)) {
                                m_pszOfficerAvatarList.Add(officer);
                            }
                            if (!m_pszAvatarList.Contains(officer)) {
                                m_pszAvatarList.Add(officer);
                            }
                            currentNumOfEntities++;
                            processValue = currentNumOfEntities / totalNumberOfEntities;

                            if (officer.GetOfficerInfo().currentProcessType == 1) {
                                Hashtable hashOfficer = new Hashtable();
                                hashOfficer.Add("OfficerId", officer.GetOfficerInfo().code);
                                hashOfficer.Add("TrainingId", officer.GetOfficerInfo().trainingCode);
                                GridInfo tempGridInfo = new GridInfo(HashTableRetrieval.GetHashTableFromStringCode("grid " + officer.GetOfficerInfo().OfficerLocatonPointKey));
                                Tile temptile = Tile.getTilePtr(tempGridInfo.row, tempGridInfo.col);
                                hashOfficer.Add("tile", temptile);
                                hashOfficer.Add("TrainingStartTime", officer.GetOfficerInfo().currentProcessTime);
                                hashOfficer.Add("isLoading", true);
                                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_TRAINOFFICER_CLICK, hashOfficer);
                            }
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INCREASE_PROCESS_LOADER, processValue);
                        }
                    }
                    // Sick officers are built the same way and marked sick only on their first
                    // entry into the sick-officer list, so a repeated code does not mark one
                    // twice.
                    foreach (string sessionKey in sickOfficers.Keys) {
                        ArrayList officerList = (ArrayList)sickOfficers[sessionKey];
                        for (int i = 0; i < officerList.Count; i++) {
                            string officerCode = officerList[i].ToString();
                            Avatar officer = SharedInstance().InitAvatar("oc110-" + officerCode, true);
                            if (!m_pszOfficerAvatarList.Contains(officer)) {
                                m_pszOfficerAvatarList.Add(officer);
                            }
                            if (!m_pszAvatarList.Contains(officer)) {
                                m_pszAvatarList.Add(officer);
                            }
                            if (!m_pszSickOfficerList.Contains(officer)) {
                                officer.SetAvatarAsSick();
                                m_pszSickOfficerList.Add(officer);
                            }
                            currentNumOfEntities++;
                            processValue = currentNumOfEntities / totalNumberOfEntities;
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INCREASE_PROCESS_LOADER, processValue);
                        }
                    }
                } else {
                    // On a fresh start, officers are created only when the catalogue lists them as
                    // default unlocks, the first cost entry equals Cost.zero, and they have no
                    // associatedRoom.
                    foreach (string officerCode in ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups["oc110"])["entities"]).Keys) {
                        Hashtable officerDetails = HashTableRetrieval.GetHashTableFromStringCode("oc110-" + officerCode);
                        if (officerDetails["unlocktype"].ToString() == "Default") {
                            if (new Cost(((officerDetails["cost"] as ArrayList)[0] as Hashtable)["cost"] as Hashtable) == Cost.zero) {
                                if (!officerDetails.ContainsKey("associatedRoom")) {
                                    SharedInstance().InitAvatar("oc110-" + officerCode, true);
                                }
                            }
                        }
                        currentNumOfEntities++;
                        processValue = currentNumOfEntities / totalNumberOfEntities;
                        EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_INCREASE_PROCESS_LOADER, processValue);
                    }
                    // The first officer found for each officer class fills that class's rank slot.
                    // Any later one for the same class is saved to the session as a reserve.
                    for (int i = 0; i < m_pszOfficerAvatarList.Count; i++) {
                        Avatar officer = m_pszOfficerAvatarList[i];
                        if (Avatar.GetAssignedOfficerAtRank(officer.GetOfficerInfo().officerClass) == null) {
                            Avatar.SetAssignedOfficerAtRank(officer, true);
                        } else {
                            SessionManager.SharedInstance().SaveReservedOfficer(officer);
                        }
                    }
                }
                #region tutorial
                // The opening-mission tutorial counts as running when the opening mission is
                // active, the ship tutorial is not running, and the tutorial status is below 1 but
                // not -1.
                bool isOpeningMission = SessionManager.SharedInstance().getOpeningMissionStatus();
                bool isOpeningMissionTutorial = false;
                if (isOpeningMission && !MainDriver.g_bIsShipTutorialRunning) {
                    if (SessionManager.SharedInstance().getCurrentTutorialStatus() != -1) {
                        if (SessionManager.SharedInstance().getCurrentTutorialStatus() < 1) {
                            isOpeningMissionTutorial = true;
                        }
                    }
                }
                // During an early tutorial (ship tutorial at step 1 or earlier, or the
                // opening-mission tutorial) the rank assignment is called with a null officer.
                if ((MainDriver.g_bIsShipTutorialRunning && TutorialController.getSharedInstance().getCurrentTutorialStepCount() <= 1) || (isOpeningMissionTutorial)) {
                    Avatar.SetAssignedOfficerAtRank(null, true);
                }
                #endregion
                // Loading ends with the final progress value, and the loader is closed before
                // officer-purchase achievements are checked for each of the five currency types.
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_AVATAR_LOADED, processValue);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_DESTROY_LOADER);
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.SCIENCE);
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.DIPLOMACY);
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.ENGINEERING);
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.COMBAT);
                AchievementManager.GetSharedInstance().CheckAchievements(Achievements.ACHIEVEMENT_TYPE.OFFICER, Achievements.ACHIEVEMENT_SUB_TYPE.PURCHASE, Achievements.ACHIEVEMENT_CURRENCY_TYPE.UNKNOWN);
                break;
        }
    }

    /// <summary>
    /// Recreates the main list when Destroy has nulled it, so a per-frame call after teardown does
    /// not throw. Then it updates every avatar in list order by index.
    /// </summary>
    public void Update() {
        if (m_pszAvatarList == null)
            m_pszAvatarList = new List<Avatar>();

        for (int i = 0; i < m_pszAvatarList.Count; i++) {
            m_pszAvatarList[i].Update();
        }
    }
}
