/// <summary>
/// Collection of constant values which are used through out the game for different purpose.
/// </summary>
using UnityEngine;
/// <summary>
/// Every member is const or static, so no instance of this component is needed to read them; const
/// values are compiled into the code that reads them, while each static field is one shared,
/// writable copy for the whole program.
/// </summary>
public class Const : MonoBehaviour
{
	//Resolution constants
	public static float DEFAULT_SCREEN_WIDTH = 1024f;
	/// <summary>
	/// Width and height are static rather than const, so any code can reassign them and all later
	/// readers see the change; as given they describe a 1024 by 600 reference size, a
	/// width-to-height ratio of about 1.71.
	/// </summary>
	public static float DEFAULT_SCREEN_HEIGHT = 600f;

	/// <summary>
	/// The image time change.
	/// </summary>

	public const float IMAGE_CHANGE_TIME = 0.1f;

	/// <summary>
	/// The star speed.
	/// </summary>
	public const int STAR_SPEED = 150;

	/// <summary>
	/// The star depth.
	/// </summary>
	public const int STAR_DEPTH = 50;

	/// <summary>
	/// The star speed.
	/// </summary>
	public const int SHIP_VIEW_STAR_SPEED = 1000;

	/// <summary>
	/// The star depth for ship view.
	/// </summary>
	public const int SHIP_VIEW_STAR_DEPTH = 51;

	/// <summary>
	 /// The asteroid speed.
	 /// </summary>
	public const int ASTEROID_SPEED = 100;


	/// <summary>
	 /// The pirate speed.
	 /// </summary>
	public const int PIRATE_SPEED = 150;

	/// <summary>
	 /// The comet speed.
	 /// </summary>
	public const int COMET_SPEED = 100;

	/// <summary>
	 /// Asteroid speed.
	 /// </summary>
	public const int SELFASTEROID_SPEED = 500;


	/// <summary>
	/// The time gap asteroid generation.
	/// </summary>
	public const float TIME_GAP_ASTEROID_GENERATION = 1.5f;

	/// <summary>
	/// The time gap for rewards 
	/// </summary>
	public const float TIME_GAP_REWARDS = 2.0f;

	/// <summary>
	 /// The reward pull power.
	 /// </summary>
	public const int REWARD_PULL_POWER = 700;

	/// <summary>
	 /// The reward speed.
	 /// </summary>
	public const int REWARD_SPEED = 400;

	/// <summary>
	/// The large size for the reward
	/// </summary>
	public const float REWARD_SIZE_LARGE = 1.2f;

	/// <summary>
	/// The medium size for the reward
	/// </summary>
	public const float REWARD_SIZE_MEDIUM = 0.9f;

	/// <summary>
	/// The small size for the reward
	/// </summary>
	public const float REWARD_SIZE_SMALL = 0.6f;

	/// <summary>
	/// The collider size for the reward
	/// </summary>
	public const float REWARD_COLLIDER_SMALL_SIZE = 160f;

	/// <summary>
	/// The collider size for the Medium collider
	/// </summary>
	public const float REWARD_COLLIDER_MEDIUM_SIZE	= 130f;
	
	/// <summary>
	/// The collider size for the Large reward
	/// </summary>
	public const float REWARD_COLLIDER_LARGE_SIZE	= 100f;

	/// <summary>
	/// Laser speed.
	/// </summary>
	public const int LASER_SPEED = 1000;

	/// <summary>
	/// Score speed.
	/// </summary>
	public const int SCORE_SPEED = 100;

	/// <summary>
	/// Distance where the score message should be destroyed
	/// </summary>
	public const int SCORE_DESTROY_DISTANCE = 150;

	public const int SHAKE_RANGE = 3;
		
	public const int SHAKE_PERIOD = 1;

	/// <summary>
	/// Destroy railed spaceship if there's no child node after seconds
	/// </summary>
	public const int EMPTY_SPACESHIP_DESTROYTIME = 2;

	/// <summary>
	/// Point Move Speed
	/// </summary>
	public const int POINTS_MOVE_SPEED = 100;

	/// <summary>
	/// point's destroy time.
	/// </summary>
	public const int POINTS_DESTROY_TIME = 1;
	
	/// <summary>
	/// The depth of white rectangular cube.
	/// </summary>
	public const int WHITE_CUBE_DEPTH = -10;

	/// <summary>
	/// The cube generation gap.
	/// </summary>
	public const float CUBE_GENERATION_GAP = 0.4f;

	/// <summary>
	/// The cube move time interval.
	/// </summary>
	public const float CUBE_MOVE_TIME_INTERVAL = 0.2f;

	/// <summary>
	/// The cube generation starting timegap.
	/// </summary>
	public const float CUBE_GENERATION_STARTING_TIMEGAP = 0.5f;

	/// <summary>
	/// The minimum move.
	/// </summary>
	public const int CUBE_MIN_MOVE = 10;
	
	/// <summary>
	/// The max move.
	/// </summary>
	public const int CUBE_MAX_MOVE = 50;

	/// <summary>
	/// The max cubes.
	/// </summary>

	public const int MAX_CUBES = 20;
	/// <summary>
	/// The cube stable timegap.
	/// </summary>
	public const int CUBE_STABLE_TIME = 2;
	
	/// <summary>
	/// Depths of background objects
	/// </summary>
	public const float layer0Depth = -0.1f; // stars behind
	/// <summary>
	/// Each layer sits 0.1 below the one before, from -0.1 down to -0.6, so layer1 at -0.2 falls
	/// between layer0 at -0.1 and layer2 at -0.3; keeping the even step keeps the layers in the
	/// same order.
	/// </summary>
	public const float layer1Depth = -0.2f; // stars in between
	public const float layer2Depth = -0.3f; // stars infront
	public const float layer3Depth = -0.4f; // far away
	public const float layer4Depth = -0.5f; // mid distance
	public const float layer5Depth = -0.6f; // near
	
	/// <summary>
	/// These shared object slots start as null and hold whatever object was stored last, so readers
	/// must check for null; a stored object that Unity has since destroyed also compares equal to
	/// null through UnityEngine.Object equality.
	/// </summary>
	public static GameObject g_ptrTouchedAsteroid;
	public static GameObject g_ptrTouchedReward;
	public static GameObject g_ptrSpaceShipTrigger;

	/// <summary>
	/// Vector3 is a struct, so each field holds its own value, (0,0,0) until something assigns it,
	/// and reading one out gives an independent copy.
	/// </summary>
	public static Vector3 g_v3OutOfScreenRight;
	public static Vector3 g_v3OutOfScreenLeft;
	public static Vector3 g_v3OutOfScreenUp;
	public static Vector3 g_v3OutOfScreenDown;

	/// <summary>
	/// This second set of four off-screen positions is separate from the g_v3 set above, so writing
	/// one set leaves the other unchanged.
	/// </summary>
	public static Vector3 v3OutOfScreenRight;
	public static Vector3 v3OutOfScreenLeft;
	public static Vector3 v3OutOfScreenUp;
	public static Vector3 v3OutOfScreenDown;

	/// <summary>
	/// All four are compile-time zero.
	/// </summary>
	public const int TOTAL_ROW_ADDED = 0;
	public const int TOTAL_COL_ADDED = 0;
	public const int MAX_ROW_ADDED = 0;
	public const int MAX_COL_ADDED = 0;
	
	/// <summary>
	/// The tile codes -1, 0, 1 and 2 are distinct, so a tile value can be tested against each one;
	/// a value outside this set matches none of them.
	/// </summary>
	public const int TILE_TRANSPARENT = -1;
	public const int TILE_SHIP_BOUNDARY = 0;
	public const int TILE_ROOM_EMPTY = 1;
	public const int TILE_ROOM_FIXED = 2;
	
	/// <summary>
	/// Both are slash-separated paths with no file extension and share the same folder prefix, so
	/// moving that folder means changing both strings.
	/// </summary>
	public const string POINT_PATH = "GamePlay/Prefabs/ChallengeGamePrefabs/Point";
	public const string WHITE_CUBE_PATH = "GamePlay/Prefabs/ChallengeGamePrefabs/WhiteCubes";
	
	/// <summary>
	/// A tile is 180 wide by 120 high, a 3:2 ratio, so scaling one dimension without the other
	/// changes the tile's shape.
	/// </summary>
	public const int TILE_WIDTH = 180;
	public const int TILE_HEIGHT = 120;
	public const int TILE_DEPTH = -3;
	public const int MAX_EXPANSION = 24;
	public const int MAX_ALLOWED_ROWS = 20;
	/// <summary>
	/// The starting orthographic size of 2760 lies inside the 200 to 3600 range set by
	/// MIN_ORHTO_SIZE and MAX_ORTHO_SIZE below.
	/// </summary>
	public const int INITIAL_ORTHOGRAPHIC_SIZE = 2760;
	public const int INITIAL_XPOS = -3250;
	public const int INITIAL_YPOS = -1000;
	public const int INITIAL_ZPOS = 0;
	public const int LIFT_ONE_ROW = 16;
	public const int LIFT_TWO_ROW = 27;
	
	/// <summary>
	/// The mini-game size (500) and the challenge size (384) also fall inside 200 to 3600. Read as
	/// Unity's Camera.orthographicSize, which is half the visible height, 3600 would show 7200
	/// units vertically and 200 only 400.
	/// </summary>
	public const float MAX_ORTHO_SIZE = 3600;
	public const float MIN_ORHTO_SIZE = 200;
	public const float MINI_GAME_ORTHO_SIZE = 500;
	public const float CHALLENGE_ORHTO_SIZE = 384;
	
	public const float MAP_EXPANSION_ORTHOSZ_DIFF = 23;
	
	/// <summary>
	/// The left and right wall offsets are the same (40, 23) pair, so changing one without the
	/// other makes the two sides differ.
	/// </summary>
	public const int WALL_DIFFX = 40;
	public const int WALL_DIFFY = 23;
	public const int WALLRIGHT_DIFFX = 40;
	public const int WALLRIGHT_DIFFY = 23;
	
	/// <summary>
	/// WALL_LEFTX and WALL_RIGHTX mirror each other around zero (-28 and 28) at the same Y of -17.
	/// </summary>
	public const int WALL_LEFTX = -28;
	public const int WALL_LEFTY = -17;
	
	public const int WALL_RIGHTX = 28;
	public const int WALL_RIGHTY = -17;
		
	/// <summary>
	/// These Vector3 fields are static but not readonly, so an assignment anywhere replaces the
	/// value for every later reader.
	/// </summary>
	public static Vector3 v3InitCameraPos = new Vector3(-1400,325,-1000);
	public static Vector3 v3TileScale = new Vector3(0.02f,0.06f,1);
	/// <summary>
	/// v3LiftTileScale keeps v3TileScale's Y and Z but is a quarter as wide in X (0.005 against
	/// 0.02).
	/// </summary>
	public static Vector3 v3LiftTileScale = new Vector3(0.005f,0.06f,1);
	
	public const int TOTAL_CABINETS = 1; 
	public const int TOTAL_GAMERS = 6;
	/// <summary>
	/// RESETWAKABLE and ENABLETAP hold the same 0.5 but are separate constants, so either can
	/// change without the other.
	/// </summary>
	public const float RESETWAKABLE = 0.5f;
	public const float ENABLETAP = 0.5f;
	
	public const int TILEYOFFSET = 5;
	public const float TILEMOVEOFFSET = 15f;
	
	/// <summary>
	/// The grid size and start cell are static ints, not const, so they can change at runtime; as
	/// given the grid holds 42 × 21 = 882 cells, starting at row 0, column 0.
	/// </summary>
	public static int g_sTotalRows = 42;
	public static int g_sTotalCols = 21;
	public static int g_sStrtRow = 0;
	public static int g_sStrtCol = 0;
	
	/// <summary>
	/// Scales a room to 0.99 on every axis, one percent under full size. DOORPATCH_DEPTH below is
	/// static and writable rather than const.
	/// </summary>
	public static Vector3 ROOM_SCALE = new Vector3(0.99f,0.99f,0.99f);
	public static int DOORPATCH_DEPTH = -150;
	
	/// <summary>
	/// Construct and upgrade share a depth of -260, while move uses -250, 10 units apart on Z.
	/// </summary>
	public const int TILE_CONSTRUCT_DEPTH = -260;
	public const int TILE_UPGRADE_DEPTH = -260;
	public const int TILE_MOVE_DEPTH = -250;
	
	/// <summary>
	/// C# string == compares by value and by case, so "move" would not match MOVE.
	/// </summary>
	public const string CONSTRUCT = "Construct";
	public const string UPGRADE = "Upgrade";
	public const string DAMAGE = "Damage";
	public const string MOVE = "Move";
	public const string ROOM = "Room";
	public const string REPAIR = "Repair";
	
	public static Vector3 ADDMOVEPANEL_SCALE = new Vector3(0.2f,0.3f,1);
	public static Vector3 POPUP_POSITION = new Vector3(0,50,0);
	public static Vector3 POPUP_SCALE = new Vector3(0.75f,0.75f,1);
	
	public static Vector3 POPUP1_POSITION = new Vector3(0,-40,0);
	public static Vector3 POPUP2_POSITION = new Vector3(0,-18,0);
	/// <summary>
	/// POPUP_NO_NETWORK_POSITION shares POPUP1_POSITION's X and Y of (0, -40) and differs only by a
	/// Z of 200.
	/// </summary>
	public static Vector3 POPUP_NO_NETWORK_POSITION = new Vector3(0,-40,200f);
	public static Vector3 MOVE_PANELSCALE = new Vector3(1.2f,1.3f,1);
	
	/// <summary>
	/// Row 31 and column 4 fall inside the default 42-row, 21-column grid given by g_sTotalRows and
	/// g_sTotalCols.
	/// </summary>
	public const int TRANSPORTER_ROOM_ROW = 31;
	public const int TRANSPORTER_ROOM_COL = 4;
	
	public static Vector3 EXPANDPOPUP_POSITION = new Vector3(0,-180,0);
	public static Vector3 EXPANDPOPUP_POSITIONONE = new Vector3(0,-75,0);
	
	public const string ASSIGNMENT_NAME = "Assignment";
	
	/// <summary>
	/// The values are multiples of 45 from 0 to 315, each used once, and each diagonal sits halfway
	/// between its two neighbours; for example K_ARROW_URDIAGONAL at 135 lies between K_ARROW_RIGHT
	/// at 90 and K_ARROW_UP at 180.
	/// </summary>
	public enum ARROW_DIRECTION_ANIMATION
	{
		K_ARROW_UP = 180,
		K_ARROW_DOWN = 0,
		K_ARROW_LEFT = 270,
		K_ARROW_RIGHT = 90,
		K_ARROW_URDIAGONAL = 135,
		K_ARROW_ULDIAGONAL = 225,
		K_ARROW_BRDIAGONAL = 45,
		K_ARROW_BLDIAGONAL = 315
	}
	public const float CHARACTERSIZE = 0.05f;
	public const string CHARACTERNAME = "BonusText";
	public const string XPNAME = "XPText";
	public const string BONUS = "ExtraEarned";
	public const int CHARACTERFONT = 50;
	public const float CHARACTEROFFSET = -50;
	public static Vector3 BONUSTEXT_SCALE = new Vector3(0.75f,1.25f,1);
	public const int RESOURCETEXTFONT = 44;
	public const float RESOURCETEXTOFFSETZ = -350;
	/// <summary>
	/// 21600 equals 6 × 60 × 60, the number of seconds in six hours.
	/// </summary>
	public const float BOOST6HDURATION = 21600f;
	
	/// <summary>
	/// Members take implicit values from 0 in declaration order, running from
	/// k_EPISODE_VIDEO_FINISH at 0 to k_EPISODE_FOURTH_CHALLEGNE_20_SEC_LEFT_POPUP at 25; inserting
	/// or reordering a member shifts every later value and breaks any step number stored as an int.
	/// </summary>
	public enum EPISODE_TUTORIAL_STEPS
	{
		k_EPISODE_VIDEO_FINISH,
		k_EPISODE_CAPTAINS_ACCPET_ACTION,
		k_EPISODE_FIRST_OFFICER_SELECTION,
		k_EPISODE_SECOND_OFFICER_SELECTION,
		k_EPISODE_ENERGIZE_ACTION,
		k_EPISODE_START_BEHAVIOUR_FINISH,
		k_EPISODE_FIRST_NODE_TAP,
		k_EPISODE_KLINGONS_ATTACK_POPUP_ACTION,
		k_EPISODE_FIRST_CHALLEGNE_START_BUTTON,
		k_EPISODE_FIRST_CHALLEGNE_COLLECT_RED_CUBS,
		k_EPISODE_FIRST_CHALLEGNE_FIRST_ENEMY_ATTACK,
		K_EPISODE_FIRST_CHALLEGNE_TAP_ANYWARE,
		k_EPISODE_FIRST_CHALLEGNE_TAP_ADDITION_RED_CUBS,
		k_EPISODE_FIRST_CHALLEGNE_SECOND_ENEMY_ATTACK,
		k_EPISODE_SECOND_CHALLEGNE_START_BUTTON,
		k_EPISODE_SECOND_CHALLEGNE_COLLECT_BLUE_CUBS,
		k_EPISODE_SECOND_CHALLEGNE_OFFICER_HEAL,
		K_EPISODE_SECOND_CHALLEGNE_TAP_ANYWARE,
		k_EPISODE_SECOND_CHALLEGNE_TAP_ADDITION_BLUE_CUBS,
		k_EPISODE_SECOND_CHALLEGNE_OFFICER_HEAL_AGAIN,
		k_EPISODE_THIRD_CHALLEGNE_INTENSE_NEGOTIATIONS_TAP,
		k_EPISODE_THIRD_CHALLEGNE_INTENSE_NEGOTIATIONS_ARROW_SHOW,
		k_EPISODE_THIRD_CHALLEGNE_20_SEC_LEFT_POPUP,
		k_EPISODE_FOURTH_CHALLEGNE_ANALYSIS_TAP,
		k_EPISODE_FOURTH_CHALLEGNE_ANALYSIS_ARROW_SHOW,
		k_EPISODE_FOURTH_CHALLEGNE_20_SEC_LEFT_POPUP
	}
	
	/// <summary>
	/// Where a tutorial step's pop-up stands (the steps' popupStyle).
	/// </summary>
	public enum TUTORIAL_POPUP_DIRECTION
	{
		/// <summary>
		/// BOTTOM, LEFT and TOP take 0, 1 and 2.
		/// </summary>
		BOTTOM,
		LEFT,
		TOP
	}
	/// <summary>
	/// K_NONE is pinned to -1, so the rest count on from 0: K_LEFTTORIGHT 0, K_BOTTOMTOTOP 1,
	/// K_TOPTOBOTTOM 2 and K_UNDER_DISMISS 3. The enum's default value, 0, is therefore
	/// K_LEFTTORIGHT, not K_NONE.
	/// </summary>
	public enum POPUP_DIRECTION_TYPE{
	K_NONE = -1, 
	K_LEFTTORIGHT, 
	K_BOTTOMTOTOP, 
	K_TOPTOBOTTOM, 
	K_UNDER_DISMISS
	
	};
	/// <summary>
	/// Steps are numbered from 0 across all groups rather than per group: captain steps 0–7,
	/// hydroponics 8–13, work schedule 14–19, level 2 20–21 and exploration 22–31. A step added to
	/// an early group renumbers every later one.
	/// </summary>
	public enum SHIP_TUTORIAL_STEPS{
		
		K_CAPTAIN_SELECTING_POPUP,
		
		K_CAPTAIN_OFFICER_BUTTON_ACTION,
		K_CAPTAIN_BUTTON_ACTION,
		k_CAPTAIN_RIGHT_ARROW_TAPPED,
		K_CAPTAIN_ASSIGN_BUTTON_ACTION,
		K_CAPTAIN_OFFICER_STORE_EXIT,
		K_CAPTAIN_ASSIGNMENT_REWARDS_BUTTON_TAP,
		K_CAPTAIN_CONGRATULATION_SCREEN_TAP_ASSIGNMENT_REWARDS,
		
		K_HYDROPONICS_EMPTY_SPACE_TAP,
		K_HYDROPONICS_TAP_ON_STORE,
		K_HYDROPONICS_TAP_AT_CONSTRUCTION_STAGE,
		K_HYDROPONICS_CONSTRUCTION_SPEED_UP,
		K_HYDROPONICS_ASSIGNMENT_REWARDS_BUTTON_TAP,
		K_HYDROPONICS_CONGRATULATION_SCREEN_TAP_ASSIGNMENT_REWARDS,
		
		K_WORKSCHEDULE_HYDROPONICS_TAP,
		K_WORKSCHEDULE_ASSIGN_ACTION_TAP,
		K_HYDROPONICS_TAP_AT_WORKSCHEDULE_STAGE,
		K_WORKSCHEDULE_COLLECT_COMMANDS,
		K_WORKSCHEDULE_ASSIGNMENT_REWARDS_BUTTON_TAP,
		K_WORKSCHEDULE_CONGRATULATION_SCREEN_TAP_ASSIGNMENT_REWARDS,
		
		
		K_LEVEL_2_SCREEN_TAP,
		K_LEVEL_2_CONGRATULATION_SCREEN_TAP_REWARDS,
		
		
		k_EXPLORATION_TAP,
		k_EXPLORATION_TAP_ANYWARE,
		k_EXPLORATION_LANDAU_VII_SYSTEM_TAP,
		k_EXPLORATION_LANDAU_VII_ENGAGE_ACTION_FOR_EXPLORE,
		k_EXPLORATION_LANDAU_VII_SPEEDUP_TAP,
		k_EXPLORATION_LANDAU_VII_SYSTEM_COMPLETION_SUCCESS_POPUP,
		k_EXPLORATION_LANDAU_VII_ASSIGNMENT_REWARDS_BUTTON_TAP,
		k_EXPLORATION_LANDAU_VII_CONGRATULATION_SCREEN_TAP_ASSIGNMENT_REWARDS,
		
		k_EXPLORATION_LANDAU_VII_MISSION_READY_TAP,
		k_EXPLORATION_LANDAU_VII_ENGAGE_ACTION_FOR_EPISODE
	
	};
	
	/// <summary>
	/// These members match the stepNo notes only while their order stays unchanged.
	/// </summary>
	public enum INTRO_CHALLENGE_TUTORIAL_STEPS{
		k_INTRO_VIDEO_START, 			/// stepNo = 0
		k_INTRO_VIDEO_FINISHED, 			/// stepNo = 1
		K_INTRO_CAPTAINS_LOG_CONTINUE_ACTION, /// stepNo = 2
		K_INTRO_START_BUTTON_TAP, 		/// stepNo = 3
		k_INTRO_RED_CUBES_COLLECTION, 		/// stepNo = 4
		k_INTRO_FIRE_PHASER_TAP_ONE, 		/// stepNo = 5
		k_INTRO_TAP_ANYWARE, 			/// stepNo = 6
		k_INTRO_ADDITIONAL_RED_CUBS_COLLECTION,	/// stepNo = 7
		k_INTRO_FIRE_PHASER_TAP_TWO, 		/// stepNo = 8
		k_INTRO_FIRE_PHASER_TAP_THREE		/// stepNo = 9
	};
	
	/// <summary>
	/// The challenge game constants.
	/// </summary>
	public static string FREE_CREW_MESSAGE = "To get a crew:\n- Build an additional crew quarter    [or]\n- Heal any sick crew in Sickbay       [or]\n- Reassign any working crew";
	
	///<summary>
	/// The specific constants for holodeck mission offciers
	///</summary>
	public const int VERTICAL_SCROLL_OFFSET = -80;
	public const int SCROLL_OFFSET = 335;
	public const int OFFICER_SCROLLOFFSET = 225;
	public const int MISSION_OFFICER_SCROLL_OFFSET = 280;
	public const int HOLODECK_SCROLLOFFSET_X = 440;
	public const int HOLODECK_SCROLLOFFSER_Y = 140;
	/// <summary>
	/// These tag and name strings match only on exact, case-sensitive value.
	/// </summary>
	public const string OFFICERSCATAG = "OfficerCatg";
	public const string OFFICERSNAME = "OfficerName";
	public const int MAX_TRAITSVALUE = 300;
	public const int ASSIGNMENT_OFFSET = -75;
	
	//bonus string constants for resource collectors
	public const string commandString = "PRODUCES COMMAND";
	public const string researchString = "PRODUCES RESEARCH";
	public const string powerString = "PRODUCES POWER";
	
	/// <summary>
	/// Values run from K_OFFICER_SELECTION at 0 to K_ASSIGNMENT_LIST_TAP at 5.
	/// </summary>
	public enum SHIP_TUTORIAL_TYPE
	{
		K_OFFICER_SELECTION,
		K_BUILD_HYDROPONICS,
		K_ASSIGN_WORKSCHEDULE,
		K_EXPLORE_SYSTEM,
	  	K_PLAY_EPISODE,
		K_ASSIGNMENT_LIST_TAP
	};
	
	
		
	/// <summary>
	/// K_NO_TUTORIAL at -1 leaves K_SHOW_POPUP at 0, K_DISMISS_POPUP at 1 and K_REMOVE_HIGHLIGHT at
	/// 2. An unassigned field of this enum therefore holds 0, which is K_SHOW_POPUP, not
	/// K_NO_TUTORIAL.
	/// </summary>
	public enum TUTORIAL_STAGES
	{
		K_NO_TUTORIAL = -1,
		K_SHOW_POPUP,
		K_DISMISS_POPUP,
		K_REMOVE_HIGHLIGHT
	};

	/// <summary>
	/// NONE is set to 0 explicitly, so it is also the enum's default; the rest count on from
	/// ROOM_CONSTRUCTION at 1 to ALL_CREW_FREE at 15, with HOUR_1 at 11 and HOUR_24 at 12.
	/// </summary>
	public enum NOTIFICATION_TYPE
	{
		NONE = 0,
		ROOM_CONSTRUCTION,
		ROOM_UPGRADE,
		ROOM_REPAIR,
		PLANET_PROBING,		
		OFFICER_STORY,
		EXPLORATION_MISSION,
		TRAINING,
		OFFICER_HEALING,
		CREW_HEALING,
		OFFICER_ASSIGN,
		HOUR_1,
		HOUR_24,
		DAILY_BONUS,
		MISSED_DAILY_BONUS,
		ALL_CREW_FREE
	}
	
	/// <summary>
	/// The two IDs differ from each other; both are static and writable, so any reassignment is
	/// seen by every later reader.
	/// </summary>
	public static int NOTIFICATION_HOUR_1_ID 				= 99991;
	public static int NOTIFICATION_HOUR_24_ID 				= 999924;
	
	/// <summary>
	/// With K_NONE at -1, a default (0) value is K_NETWORK, not K_NONE; the others run K_FB 1, K_TW
	/// 2 and K_QUIT_GAME 3.
	/// </summary>
	public enum NATIVE_POPUP_TYPE
	{
		K_NONE = -1,
		K_NETWORK,
		K_FB,
		K_TW,
		K_QUIT_GAME
	}
	
	public static int NETWORK_CONNECTION_STATUS_CHECK_TIME = 40;
	public static string PLAY_STORE_LINK = "https://play.google.com/store/apps/details?id=com.fenrerio.startrek";
	public static string GAME_NAME = "Star Trek Trexels";
	public static string UNIFORM_IAP_IDENTIFIER = "com.fenrerio.trexels.uniform";
	public static string UNIFORM_IAP_IDENTIFIER_NEW = "com.fenrerio.trexels.uniform.299";
	
	/// <summary>
	/// Starts false; because it is static and writable, setting it anywhere changes it for all
	/// readers.
	/// </summary>
	public static bool IS_FB_STORY_POSTING_ON			= false;
	/// <summary>
	/// These alert titles and messages are static strings, not const, so code can replace any of
	/// them at runtime and every later reader gets the new text.
	/// </summary>
	public static string NO_NETWORK_ALERT_TITLE 		= "No Network Connection";
	public static string NO_NETWORK_ALERT_MESSAGE 		= "There is a network connectivity issue. Please check your internet connection and try again.";
	public static string NETWORK_LOGIN_ALERT_TITLE 		= "Login To Network";
	public static string NETWORK_LOGIN_ALERT_MESSAGE 	= "There is a network connectivity issue. Please login to your internet portal and try again.";
	
	public static string FB_LOGIN_ALERT_TITLE 			= "Facebook Login Required";
	public static string FB_LOGIN_ALERT_MESSAGE			= "Do you want to login now?";
	
	public static string TW_LOGIN_ALERT_TITLE 			= "Twitter Login Required";

	
	public static string TW_LOGIN_ALERT_MESSAGE			= "Do you want to login now?";
	
	public static string INSUFFICIENT_RESOURCES 		= "INSUFFICIENT RESOURCES";
	public static string INSUFFICIENT_DILITHIUM			= "INSUFFICIENT DILITHIUM";
	
	//KlingonA Repair Cost
	public static string g_SRepairCost_Time;
	/// <summary>
	/// Like g_SRepairCost_Time above, these strings are null until some code assigns them; because
	/// costs are held as strings, callers must parse them before doing arithmetic.
	/// </summary>
	public static string g_SRepairCost_Crew;
	public static string g_SRepairCost_Dilithium;
	public static string g_SRepairCost_Power;
	public static string g_SRepairCost_Research;
	public static string g_SRepairCost_Command;
	public static string g_SRepairCost_CheatDilithium;
	
	//KlingonA Healing Cost
	public static int g_SOfficerHealing_Time;
	/// <summary>
	/// Both healing times are ints that stay 0 until assigned.
	/// </summary>
	public static int g_SCrewHealing_Time;
	
	/// <summary>
	/// Members are numbered by order, from kExploration at 0 to kOfficerTraining at 8.
	/// </summary>
	public enum k_Dilithium_Type
	{
		kExploration,
		kInjuredOfficer,
		kMission,
		kRepair,
		kUpgrade,
		kBuild,
		kSickCrew,
		kStory,
		kOfficerTraining
	};
	/// <summary>
	/// These are opaque codes matched by value, and their order does not follow the order of the
	/// names (ELEVEN is o201 while FIFTEEN is o197), so look each one up by name rather than
	/// working it out from a neighbour.
	/// </summary>
	public static string EXPANSION_ONE 						= "o8";
	public static string EXPANSION_TWO 						= "o187";
	public static string EXPANSION_THREE					= "o189";
	public static string EXPANSION_FOUR						= "o190";
	public static string EXPANSION_FIVE 					= "o191";
	public static string EXPANSION_SIX 						= "o192";
	public static string EXPANSION_SEVEN 					= "o193";
	public static string EXPANSION_EIGHT 					= "o194";
	public static string EXPANSION_NINE 					= "o195";
	public static string EXPANSION_TEN 						= "o196";
	public static string EXPANSION_ELEVEN 					= "o201";
	public static string EXPANSION_TWELEVE 					= "o200";
	public static string EXPANSION_THIRTEEN 				= "o199";
	public static string EXPANSION_FOURTEEN 				= "o198";
	public static string EXPANSION_FIFTEEN 					= "o197";
	
	/// <summary>
	/// Category and ship codes are opaque strings matched only by exact value.
	/// </summary>
	public static string DILITHIUM_PURCHASE_CATEGORY_CODE 	= "oc82";
	public static string SERIES_PACKS_CATEGORY_CODE 		= "oc128";
	public static string GENERATION_UNIFORM_PACKS_CATEGORY_CODE = "oc89";
	
	public static string SHIP_TOS_CODE						= "o2444";
	public static string SHIP_TNG_CODE						= "o2445";
	
	/// <summary>
	/// The ship pack buttons map to zero-based slots: ONE 0, TWO 1, THREE 2.
	/// </summary>
	public static int IAP_CODE_SHIPPACK_BUTTON_THREE 		= 2;
	public static int IAP_CODE_SHIPPACK_BUTTON_TWO			= 1;
	public static int IAP_CODE_SHIPPACK_BUTTON_ONE			= 0;
	/// <summary>
	/// The dilithium slots run 0 to 5 but not in the order of the code suffixes: o749 is 0, o751 is
	/// 1, o752 is 2 and o750 is 3.
	/// </summary>
	public static int IAP_CODE_DILITHIUM_o749				= 0;
	public static int IAP_CODE_DILITHIUM_o751				= 1;
	public static int IAP_CODE_DILITHIUM_o752				= 2;
	public static int IAP_CODE_DILITHIUM_o750				= 3;
	public static int IAP_CODE_DILITHIUM_o1799				= 4;
	public static int IAP_CODE_DILITHIUM_o1800				= 5;
	
	/// <summary>
	/// Color32 takes byte components from 0 to 255 in red, green, blue, alpha order, and every
	/// color here has alpha 255, fully opaque. Each dull variant dims its partner; for example
	/// colorRedDull keeps red at 148 instead of 255, with green and blue still 0.
	/// </summary>
	public static Color32 colorYellow = new Color32(255,255,0,255);
	public static Color32 colorYellowDull = new Color32(148,142,0,255);
	public static Color32 colorOrange = new Color32(241,139,0,255);
	public static Color32 colorRed = new Color32(255,0,0,255);
	public static Color32 colorRedDull = new Color32(148,0,0,255);
	public static Color32 colorYellowfooter = new Color32(241,217,0,255);
	public static Color32 timerBarPowerColor = new Color32(225,32,55,255);
	public static Color32 timerBarResearchColor = new Color32(0,116,179,255);
	public static Color32 colorBlue = new Color32(68,114,144,255);
	public static Color32 colorBlueDull = new Color32(38,61,83,255);
	public static Color32 colorBluefooter = new Color32(2,141,202,255);
		
	/// <summary>
	/// An offset of -400 on X and 50 on Y; like the other vectors it is static and writable.
	/// </summary>
	public static Vector3 SICKOFFICER_OFFSET = new Vector3(-400f,50f,0f);
}
