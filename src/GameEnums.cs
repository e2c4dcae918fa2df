/*
 * Enumerations that the rest of the game uses to name categories and states. Most of them reserve
 * -1 for a none value and end with a Count-style member. With default numbering, that last member
 * equals the number of real entries, so it can size arrays or bound loops.
 */
using UnityEngine;
using Prime31;

public enum ECongratulationType
{
    None = -1,
    LevelUp = 0,
    MissionCompleted = 1,
    ExplorationCompleted = 2,
    UnCategorized = 3,
    AssignmentCompleted = 4,
    VIP_Unlocked = 5,
    Count = 6
}

/// <summary>
/// DIPLOMACY is 0 through COMMAND at 7, so COUNT is 8.
/// </summary>
public enum EChallengeType
{
    NONE = -1,
    DIPLOMACY,
    ENGINEERING,
    SPACE_COMBAT,
    CHARACTER_COMBAT,
    MEDICAL,
    SCIENCE,
    CHANCE,
    COMMAND,
    COUNT
}

public enum ECubeType
{
    NONE = -1,
    ATTACK_CUBE,
    DEFENSE_CUBE,
    NEUTRAL_CUBE,
    COUNT
}

public enum EOfficerRank
{
    NONE = -1,
    captain,
    firstofficer,
    comm,
    counselor,
    engineer,
    helmsman,
    medical,
    security,
    crew,
    COUNT
}

public enum ERewardType
{
    None = -1,
    Command = 0,
    Research = 1,
    Power = 2,
    Dilithium = 3,
    Xp = 4,
    Count = 5
}

public enum ETextAnimType
{
    None = -1,
    StoryCompleted = 0,
    TrainingSuccess = 1,
    MissionCompleted = 2,
    RoomsDamaged = 3,
    ProbeLaunched = 4,
    ExplorationCompleted = 5,
    NewEpisode = 6,
    NewMission = 7,
    SystemComplete = 8,
    Count = 9
}

/// <summary>
/// Ship1 and Ship2 are 0 and 1, so the implicit Count is 2.
/// </summary>
public enum ESpaceShip
{
    Null = -1,
    Ship1 = 0,
    Ship2 = 1,
    Count
}

/// <summary>
/// Numbering starts at 1 here, so PENDING_ASSIGNMENT is 2 and VIP_UNLOCK is 13. A
/// default-initialised field holds 0, which matches no named member.
/// </summary>
public enum EHintLoopType
{
    NONE = 1,
    PENDING_ASSIGNMENT,
    NEW_ASSIGNMENT,
    ASSIGN_CREW,
    LAUNCH_PROBE,
    NEW_PROBE,
    SICK_CREW,
    SICK_OFFICER,
    NEW_MISSION,
    TRAIN_OFFICER,
    IDLE_OFFICER,
    UPGRADE_ROOMS,
    VIP_UNLOCK
}

/// <summary>
/// None is 1 rather than -1, so an unset value is 0 and is not None.
/// </summary>
public enum EHintLoop
{
    None = 1,
    Started = 2,
    Running = 3,
    Completed = 4,
    Count = 5
}

public enum ENotificationType
{
    None = -1,
    ImageBox = 0,
    SpeechBox = 1,
    Count = 2,
}

/// <summary>
/// Every value is explicit, so reordering these lines leaves the numbers unchanged.
/// </summary>
public enum EVidStatus
{
    None = -1,
    PremiumUser_ShowClaim = 0,   
    PremiumUser_ClaimAccepted = 1,
    FreeUser_PlayVideo = 2,
    PremiumUser_PlayVideoOnceInLifeTime = 3,
    FreeUser_VideoNotAvailable = 4,
    VideoLimitCrossed = 5,
    FreeUser_DailyIncomError = 6,
    Count = 7
}

public enum EOfficerUniformType
{
    NONE = -1,
    captain,
    communication,
    counselor,
    engineering,
    helmsman,
    medical,
    science,
    security,
    COUNT
}

/// <summary>
/// There is no count member here; LEAVE_ROOM is the highest value at 5.
/// </summary>
public enum EMoveType
{
	NONE = -1,
	APPROACHING_ROOM = 0,
	ENTERED_ROOM = 1,
	MOVE_BETWEEN_HOTSPOT_IN_ROOM = 2,
	STAY_IN_ROOM = 3,
    ACTION_AT_HOTSPOT = 4,
    LEAVE_ROOM = 5,
}

/// <summary>
/// Values are implicit from STATE_SHAKE_FIST at 0, which puts STATE_MAX_COUNT at 51. Inserting a
/// state mid-list renumbers every later state and raises that count.
/// </summary>
public enum E_AVATAR_STATES
{
	NONE = -1,
	STATE_SHAKE_FIST,
	STATE_WALK,
	STATE_KNEEL_AND_FIRE_PHASER,
	STATE_KNEEL_AND_USE_TOOL,
	STATE_THROW_GRENADE,
	STATE_EXTENDED_GESTURES,
	STATE_STAND_AND_GESTURE,
	STATE_STAND_AND_USE_CONSOLE,
	STATE_STAND_AND_SCRATCH_HEAD,
	STATE_STAND_AND_SCAN_WITH_TRICORDER,
	STATE_STAND_WITH_ARMS_CROSSED,
	STATE_STAND_AND_FIRE_PHASER,
	STATE_STAND_AND_HEAD_TURN,
	STATE_STAND_AND_USE_WALL_MOUNTED_CONSOLE,
	STATE_STAND_AND_TURN_HEAD,
	STATE_STAND_AND_RAISE_ARM,
	STATE_STAND_WITH_HANDS_ON_HIPS,
    STATE_STAND_FACING_AWAY,
    STATE_SIT,
    STATE_SIT_AND_MAKE_COMMAND_GESTURE,
	STATE_SIT_AND_USE_CONSOLE,
	STATE_SIT_AND_POUND_TABLE,
	STATE_SIT_WITH_ARMS_CROSSED,
	STATE_SIT_AND_HEAD_TURN,
	STATE_SIT_AND_TURN_HEAD,
	STATE_SIT_AND_RAISE_ARM,
	STATE_SIDE_SIT,
	STATE_SIDE_SIT_RIGHT_COMMAND,
	STATE_SIDE_SIT_LEFT_COMMAND,
	STATE_SIDE_SIT_USE_CONSOLE,
	STATE_SIDE_SIT_TURN_HEAD,
	STATE_SIDE_SIT_GESTURE,
	STATE_SIDE_SIT_TURNED_TALK,
	STATE_ACTIVITY_FROM_BEHIND,
	STATE_THROW_HANDS_UP_IN_A_EUREKA_MOMENT,
	STATE_FADE_IN,
    STATE_FADE_OUT,
    STATE_BEAM_ANIM,
    STATE_FALL_DOWN,
    STATE_DISINTEGRATE_ONE,
    STATE_DISINTEGRATE_TWO,
    STATE_SICK_OR_DYING_BED,
    STATE_SICK_OR_DYING_GROUND,
    STATE_GET_UP_GROUND,
    STATE_GET_UP_BED,
	STATE_ANGRY_POSE,
	STATE_EMERGE_FROM_GROUND,
    STATE_TALK,
    STATE_INACTIVE,
    STATE_FALL_DOWN_IN_CHALLENGE,
    STATE_FALLEN_DOWN_IN_CHALLENGE,
	STATE_MAX_COUNT

}

public enum EQuickTaskState
{
    None = -1,
    SelectFreeAvatar,
    FindQuickTaskFreeRoom,
    QuickTaskAssigned,
    QuickTaskCompleted,
    Count
}

public enum EQuickTaskType
{
    None = -1,
    Hungry,
    Thirsty,
    Complaint,
    MiniRepair,
    Entertainment,
    Count
}

/// <summary>
/// SEND_PROBE is 0 through COMPLETE at 6, so COUNT is 7.
/// </summary>
public enum ESystemStatus
{
	NONE = -1,
	SEND_PROBE,
	PROBING_SYSTEM,
	MISSION_READY,
	REPORT_READY,
	MISSION_ACTIVE,
	COLLECT_REWARDS,
	COMPLETE,
	COUNT
}
