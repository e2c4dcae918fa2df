/*
 * Plays a scripted story of timed scenes over a background, with characters drawn from a list of
 * character codes and an optional challenge. LoadBackgroundAndCharacters builds the background and
 * its layers, then LoadAvatarData gathers or creates avatars for the codes and calls StartScene
 * for the first scene, which places each scene character and records it in a list of
 * SceneCharacterBind entries. Each frame the owner calls Update, which runs PlayScene to move
 * phaser shots and bound objects toward their targets and to attach speech bubbles. Scene changes
 * are driven by timer-destroyed events from the shared EventHandler: the end of the scene timer
 * starts the next scene, or raises the story-complete event after the last one. Construction
 * registers for events and sets the static playing flag, and Destroy must be called to undo both.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Implements IEventListener so that EventHandler can deliver EVENT_TIMER_DESTROYED and EVENT_FIRST
/// to Event_Handler_Callback. Scene timers, per-frame animation timers and skip requests all reach
/// this class that way.
/// </summary>
public class ChallengeStory : IEventListener
{
    /// <summary>
    /// May be null. When it is null, the story skips all officer and enemy list upkeep and all
    /// health-based checks, and StartScene picks avatars without the challenge rules.
    /// </summary>
    STChallenge m_Challenge;						// Pointer to the challenge object
    StoryData m_CurrentStory;						// The story being played
    StoryScene m_CurrentScene;						// The current scene being played
    /// <summary>
    /// Built once by LoadAvatarData, which leaves it unchanged while it is non-null. Its order
    /// matters, because LoadAvatarData reads the challenge health list at the same position as each
    /// avatar here.
    /// </summary>
    List<Avatar> m_pszChallengeCharacters;			// List of all the characters (Officers and Enemies) in the story
    /// <summary>
    /// A copy of the constructor's list. In a character-combat challenge LoadAvatarData removes
    /// surplus codes from it, and the copy keeps that trimming from reaching the caller's list.
    /// </summary>
    List<string> m_pszChallengeCharactersCode;		// List of all the characters 
    /// <summary>
    /// One entry per scene character id, found by ObjectCode and reused from scene to scene. It
    /// holds the object, its avatar (null for background objects), its animation, its start and
    /// target positions and its frame timer, and PlayScene reads all of these.
    /// </summary>
    List<SceneCharacterBind> m_SceneCharacterBind;	// A reference that binds character code, animation and avatar together fo the story characters
    GameObject m_ChallengeRoot;						// The Avatar Holder, ( like camera Satelite)
    /// <summary>
    /// Parent for the story avatars and for phaser sprites while the story runs.
    /// LoadBackgroundAndCharacters first moves any children it already holds back under
    /// MapRootObject/Avatars.
    /// </summary>
    GameObject m_Avatar;							// Main Avatar game object
    /// <summary>
    /// Holds the base background sprite, the background layers and the generic or screen animation
    /// objects. Those objects are named by the scene character's OfficerId, which is how StartScene
    /// finds and replaces them.
    /// </summary>
    GameObject m_Background;						// Background for the story

    /// <summary>
    /// Created by StartScene for the scene's duration. The callback sets it to null when its
    /// destroyed event arrives, so a second event for the same timer no longer matches.
    /// </summary>
    Timer m_SceneTimer;								// The current scene's timer

    /// <summary>
    /// Set by PauseScene and cleared by ResumeScene. While it is true, PlayScene moves nothing and
    /// adds no bubbles.
    /// </summary>
    bool m_bPaused;									// Boolean flag, true if the story is paused

    /// <summary>
    /// Shots still in flight. FirePhaser pauses the scene timer, and PlayScene resumes it once this
    /// list becomes empty.
    /// </summary>
    List<PhaserFire> m_PhaserFire;					// List of all the phaser fire in the scenario

    /// <summary>
    /// When true, StartScene no longer forces characters to begin at their end location in the
    /// first scene or when StartLoc is zero.
    /// </summary>
    public bool m_looping;							// Boolean flag, true if the story is looping
    /// <summary>
    /// Read by PlayScreenAnimation once a space-combat screen animation runs out of frames. It
    /// plays the explosion sequence once and then clears the flag.
    /// </summary>
    public bool m_PlayExplosion;					// Boolean flag, true if the explosion animation are in the story
    /// <summary>
    /// The bind of the most recent screen animation, set in StartScene and again whenever
    /// PlayScreenAnimation switches back to the idle animation.
    /// </summary>
    public SceneCharacterBind m_ScreenObject;		// The screen's animation object
    /// <summary>
    /// Code of the screen animation from the latest scene. PlayScreenAnimation reloads it after a
    /// space-combat sequence ends, which makes it the animation the screen returns to.
    /// </summary>
    string m_IdleAnimationCode;						// Idle animation code 

    /// <summary>
    /// When the timer held here is destroyed, the callback clears this field and reruns
    /// LoadAvatarData.
    /// </summary>
    Timer m_DelayToLoadAvatar;
    /// <summary>
    /// Static, so the first instance fills both lists and later instances reuse them. StartScene
    /// checks a character's AnimationType against list 1 before list 2.
    /// </summary>
    public static List<string> m_AnimationCodesToIgnore1 = null;
    public static List<string> m_AnimationCodesToIgnore2;
    /* If story animation belongs to these codes, then convert them to next the corresponding code
     * o853 -> o854
     * o861 -> o854
     * o1516 -> o854
     * o1517 -> o854
     * o1518 -> o854
     * o1519 -> o854
     * o1520 -> o854
     * o1521 -> o854
     * o2274 -> o854
     * o2275 -> o854
     * o2355 -> o854
     * o2365 -> o854
     * o2308 -> o854
     * o2298 -> o854
     */
      
    /*If story animation belongs to these codes, then convert them to next the corresponding code
     * o879 -> o637
     * o878 -> o637
     * o654 -> o637
     * o831 -> o637
     * o1284 -> o637
     * o639  -> o637
     */
    Timer _timerShake;
    /// <summary>
    /// A two-second hold that starts when the scene timer runs out while a speech bubble is still
    /// present. When it is destroyed, the bubble is removed and the story moves to the next scene.
    /// </summary>
    Timer m_ExtraSpeechBubbleTime;

    /// <summary>
    /// True from construction until Destroy. It is static, so it is shared by all instances and the
    /// last call wins.
    /// </summary>
    public static bool m_bIsStoryPlaying;
    /// <summary>
    /// _ChallengeCharacters holds the character codes for the story. "Crew" is a special code, and
    /// other codes are looked up in LoadAvatarData by the part after the first dash. Events are
    /// registered here, so timer events reach the instance before any story is loaded.
    /// </summary>
    public ChallengeStory( GameObject _ChallengeRoot, GameObject _Avatar, GameObject _BackGround, List<string> _ChallengeCharacters, STChallenge _Challenge = null)
    {
        m_PhaserFire = new List<PhaserFire>();		//Callback for phaser asset       
        m_Challenge = _Challenge;
        m_ChallengeRoot = _ChallengeRoot;
        m_Avatar = _Avatar;
        m_Background = _BackGround;
        // Copying keeps the trimming in LoadAvatarData from changing the list passed in.
        m_pszChallengeCharactersCode = new List<string>( _ChallengeCharacters );
        m_looping = false;
        // The null checks make the shared remap lists get built once per program run rather than
        // once per story.
        if( m_AnimationCodesToIgnore1 == null )
        {
            m_AnimationCodesToIgnore1 = new List<string>();
            m_AnimationCodesToIgnore1.Add( "o853" );
            m_AnimationCodesToIgnore1.Add( "o861" );
            m_AnimationCodesToIgnore1.Add( "o1516" );
            m_AnimationCodesToIgnore1.Add( "o1517" );
            m_AnimationCodesToIgnore1.Add( "o1518" );
            m_AnimationCodesToIgnore1.Add( "o1519" );
            m_AnimationCodesToIgnore1.Add( "o1520" );
            m_AnimationCodesToIgnore1.Add( "o1521" );
            m_AnimationCodesToIgnore1.Add( "o2274" );
            m_AnimationCodesToIgnore1.Add( "o2275" );
            m_AnimationCodesToIgnore1.Add( "o2355" );
            m_AnimationCodesToIgnore1.Add( "o2365" );
            m_AnimationCodesToIgnore1.Add( "o2308" );
            m_AnimationCodesToIgnore1.Add( "o2298" );
        }
        if( m_AnimationCodesToIgnore2 == null )
        {
            m_AnimationCodesToIgnore2 = new List<string>();
            m_AnimationCodesToIgnore2.Add( "o879" );
            m_AnimationCodesToIgnore2.Add( "o878" );
            m_AnimationCodesToIgnore2.Add( "o654" );
            m_AnimationCodesToIgnore2.Add( "o654" );
            m_AnimationCodesToIgnore2.Add( "o831" );
            m_AnimationCodesToIgnore2.Add( "o1284" );
            m_AnimationCodesToIgnore2.Add( "o639" );
        }
        // Set together with event registration, and both are cleared together in Destroy.
        m_bIsStoryPlaying = true;
        RegisterEvents();
    }

    /// <summary>
    /// Stops the global screen shake and destroys the current scene timer. Avatars, background
    /// objects and the other timers are left as they are.
    /// </summary>
    public void Destroy()
    {
        m_bIsStoryPlaying = false;
        UnRegisterEvents();
        Shake.getSharedInstance().stopShaking();
        if( m_SceneTimer != null )
        {
            m_SceneTimer.Destroy();
        }
    }

    /// <summary>
    /// Returns the live list, not a copy. It is null until LoadAvatarData has built it.
    /// </summary>
    public List<Avatar> GetStoryCharacters()
    {
        return m_pszChallengeCharacters;
    }

    public void LoadBackgroundAndCharacters( StoryData story )
    {
        // Runs from the last child down because reparenting removes each child from m_Avatar.
        // Going backward keeps the indices of the children not yet moved valid.
        for( int i = m_Avatar.transform.childCount - 1; i >= 0; i-- )
        {
            m_Avatar.transform.GetChild( i ).parent = GameObject.Find( "MapRootObject/Avatars" ).transform;
        }
        // Unity's Object.Destroy takes effect at the end of the frame, so childCount stays the
        // same during this loop and every existing child is reached.
        for( int i = 0; i < m_Background.transform.childCount; i++ )
        {
            if( m_Background.transform.GetChild( i ) != m_Background.transform )
            {
                UnityEngine.Object.Destroy( m_Background.transform.GetChild( i ).gameObject );
            }
        }
        // Resets the background to a fixed local position before the new story's sprite and layers
        // are attached.
        m_Background.transform.localPosition = new Vector3( -240, 50, 00 );

        // Raised before any sprite is loaded, so listeners learn about the new story before its
        // background exists.
        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_START_STORY );
        SpriteRenderer _background = m_Background.GetComponent<SpriteRenderer>();
        if( _background == null )
        {
            _background = m_Background.AddComponent<SpriteRenderer>();
        }
        // The base sprite is the "_1" image named by background_image_id, taken from the challenge
        // bundle for that id. A SpriteRenderer is added only if the background lacks one, so later
        // stories reuse it.
        _background.sprite = Utility.instantiateGameObjectFormBundle( BundleDownloader.GetSharedInstance().getChallengeBundleFomeCode( story.background_image_id ), story.background_image_id + "_1", 0 );
        _background.sortingOrder = 0;

        //Load other background layers
        for( int i = 0; i < story.BackgroundLayers.Count; i++ )
        {
            // Each layer uses the same bundle as the base image, picks its image by LayerCode,
            // draws at sorting order 1 above the base at 0, and gets a trigger BoxCollider.
            StoryBackGround _layer = story.BackgroundLayers[i];
            GameObject _LayerBackGround = new GameObject( "BackgroundLayer" );
            _LayerBackGround.transform.parent = m_Background.transform;
            _LayerBackGround.transform.localScale = new Vector3( 1, 1, 1 );

            SpriteRenderer _layerSprite = _LayerBackGround.AddComponent<SpriteRenderer>();
            _layerSprite.sprite = Utility.instantiateGameObjectFormBundle( BundleDownloader.GetSharedInstance().getChallengeBundleFomeCode( story.background_image_id ), _layer.LayerCode, 0 );
            BoxCollider _collider = _LayerBackGround.AddComponent<BoxCollider>() as BoxCollider;
            _collider.isTrigger = true;
            _layerSprite.sortingOrder = 1;

            // Places the layer at the camera's top-left viewport corner and then offsets it in
            // local space at 4 units per location unit. For Loc (10, 20) from local (a, b), x
            // becomes a + 40, y becomes b - 80 and z becomes b - 142.5, since z = y - 62.5.
            Vector3 _pos = Camera.main.ViewportToWorldPoint( new Vector3( 0, 1, Camera.main.nearClipPlane ) );
            _LayerBackGround.transform.position = _pos;
            Vector2 _LocationConstant = new Vector2( 4f, 4f );
            _pos = _LayerBackGround.transform.localPosition;
            _pos.y -= _layer.Loc.y * _LocationConstant.y;
            _pos.z = _pos.y - 62.5f;
            _pos.x += _layer.Loc.x * _LocationConstant.x;
            _LayerBackGround.transform.localPosition = _pos;
        }

        // Must be stored before LoadAvatarData, which reads Scenes[0] from this field.
        m_CurrentStory = story;

        LoadAvatarData();
    }

    /// <summary>
    /// Expects m_CurrentStory to have at least one scene. The first call builds the avatar list
    /// from the character codes. Every call then resets each avatar into challenge mode under
    /// m_Avatar and starts the first scene. Later calls, such as the one after the delay timer,
    /// skip the build and reuse the existing list.
    /// </summary>
    public void LoadAvatarData()
    {
        m_CurrentScene = m_CurrentStory.Scenes[0];

        if( m_pszChallengeCharacters == null )
        {
            if( m_SceneCharacterBind == null )
            {
                m_SceneCharacterBind = new List<SceneCharacterBind>();
            }
            m_pszChallengeCharacters = new List<Avatar>();

            // Counts the first scene's characters: ids containing "of" are treated as officers,
            // and other ids count only when their animation category is neither GenericAnimation
            // nor ScreenAnimation. These counts are compared with the number of "oc110" codes and
            // other codes in the list.
            int iOfficerInStoryScene = 0;
            int iOthersInStoryScene = 0;
            int iOfficerCodes = m_pszChallengeCharactersCode.FindAll( x => x.Contains( "oc110" ) ).Count;
            int iOtherCodes = m_pszChallengeCharactersCode.Count - iOfficerCodes;

            for( int iCurrentCharacter = 0; iCurrentCharacter < m_CurrentScene.Characters.Count; iCurrentCharacter++ )
            {
                if( m_CurrentScene.Characters[iCurrentCharacter].OfficerId.Contains( "of" ) )
                {
                    iOfficerInStoryScene++;
                }
                else
                {
                    // Animation data is looked up by "oc60-" followed by the character's
                    // AnimationType, the same key StartScene uses.
                    STAnimation _Animation = new STAnimation( HashTableRetrieval.GetHashTableFromStringCode( "oc60-" + m_CurrentScene.Characters[iCurrentCharacter].AnimationType ) );
                    if( !_Animation.animationCategory.Contains( "GenericAnimation" ) && !_Animation.animationCategory.Contains( "ScreenAnimation" ) )
                    {
                        iOthersInStoryScene++;
                    }
                }
            }

            // Trimming happens only after the intro mission and only in a CHARACTER_COMBAT
            // challenge. In other cases every code in the list gets an avatar.
            if( MainDriver.g_bIsIntroMissionFinished )
            {
                if( m_Challenge != null && m_Challenge.GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT )
                {
                    // Example: 3 "oc110" codes against 2 officer characters in the scene gives num
                    // = 1. The last "oc110" code is removed, and the first entry of the officers
                    // health list is removed.
                    if( iOfficerCodes > iOfficerInStoryScene )
                    {
                        int num = iOfficerCodes - iOfficerInStoryScene;
                        for( int i = 0; i < num; i++ )
                        {
                            // Codes are removed from the end of the list, while health entries are
                            // removed from the front.
                            m_pszChallengeCharactersCode.RemoveAt( m_pszChallengeCharactersCode.FindLastIndex( x => x.Contains( "oc110" ) ) );
                            m_Challenge.GetAllOfficersHealthList().RemoveAt( 0 );
                        }
                    }

                    if( iOtherCodes > iOthersInStoryScene )
                    {
                        int num = iOtherCodes - iOthersInStoryScene;
                        for( int i = 0; i < num; i++ )
                        {
                            // The same trimming for non-officer codes, paired with removals from
                            // the front of the enemies health list.
                            m_pszChallengeCharactersCode.RemoveAt( m_pszChallengeCharactersCode.FindLastIndex( x => !x.Contains( "oc110" ) ) );
                            m_Challenge.GetAllEnemiesHealthList().RemoveAt( 0 );
                        }
                    }
                }
            }

            for( int i = 0; i < m_pszChallengeCharactersCode.Count; i++ )
            {
                string _currentCharacterCode = m_pszChallengeCharactersCode[i];
                Avatar _avatar = null;
                // "Crew" is never looked up. Other codes are looked up only if they contain a
                // dash, using the second dash-separated part: "a-b-c" looks up "b". Codes without
                // a dash get a new avatar.
                if( _currentCharacterCode != "Crew" )
                {
                    _avatar = _currentCharacterCode.Contains( "-" ) ? Avatar.GetAvatarByOfficerCode( _currentCharacterCode.Split( new char[]{'-'} )[1] ) : null;
                }

                // For an existing avatar under an "oc110" code, the entry is skipped entirely,
                // with no avatar added, when any code in the list contains that avatar's own
                // avatarInfo code. The object name is logged first.
                if( _avatar != null && _currentCharacterCode.StartsWith( "oc110" ) )
                {
                    if( m_pszChallengeCharactersCode.Find( x => x.Contains( _avatar.GetOfficerInfo().avatarInfo.code ) ) != null )
                    {
                        Debug.Log( _avatar.GetAvatarGameObject().name );
                        continue;
                    }
                }

                // Avatars found with the ALIEN or CREW role are discarded here, which sends them
                // down the creation path below.
                if( _avatar != null )
                {
                    if( _avatar.GetAvatarRole() == EAvatarRole.ALIEN || _avatar.GetAvatarRole() == EAvatarRole.CREW )
                    {
                        _avatar = null;
                    }
                }

                if( _avatar == null )
                {
                    // Create new avatar
                    if( _currentCharacterCode != "Crew" )
                    {
                        // For "oc110" codes the new avatar becomes an INDIVIDUAL_AVATAR and is
                        // added to the challenge's officers list if missing. Other codes go to the
                        // enemies list.
                        _avatar = CharacterControl.SharedInstance().InitAvatar( _currentCharacterCode, true );

                        if( _currentCharacterCode.StartsWith( "oc110" ) )
                        {
                            // If Avatar is an Officer then set Avatar Role
                            _avatar.SetAvatarRole( EAvatarRole.INDIVIDUAL_AVATAR );
                            if( m_Challenge != null && !m_Challenge.GetAllOfficersList().Contains( _avatar ) )
                            {
                                for( int iSceneCharacterCounter = 0; iSceneCharacterCounter < m_CurrentStory.Characters.Count; iSceneCharacterCounter++ )
                                {
                                    if( m_CurrentStory.Characters[iSceneCharacterCounter].CharName.Contains( "Officer" ) )
                                    {
                                        SceneCharacterBind _TempSceneCharacterBind = new SceneCharacterBind();
                                        _TempSceneCharacterBind.ObjectCode = m_CurrentStory.Characters[iSceneCharacterCounter].id;
                                        _TempSceneCharacterBind.ObjectAvatar = _avatar;
                                        _TempSceneCharacterBind.Object = _avatar.GetAvatarGameObject();
                                    }
                                }
                                m_Challenge.GetAllOfficersList().Add( _avatar );
                            }
                        }
                        else
                        {
                            // If it is a enemy then set Avatar role accordingly and remove the Avatar from the Crew list (If the Avatar is a Crew Avatar)
                            if( m_Challenge != null && !m_Challenge.GetAllEnemiesList().Contains( _avatar ) )
                            {
                                // A new enemy in category "oc24" is taken out of all four
                                // CharacterControl avatar lists, and EVENT_CREW_REMOVED is raised,
                                // so the crew lists no longer hold it while the story runs.
                                if( _avatar.GetAvatarInfo().categoryCode == "oc24" )
                                {
                                    _avatar.SetAvatarRole( EAvatarRole.INDIVIDUAL_AVATAR );
                                    CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Remove( _avatar );
                                    CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Remove( _avatar );
                                    CharacterControl.SharedInstance().m_pszCrewAvatarList.Remove( _avatar );
                                    CharacterControl.SharedInstance().m_pszAvatarList.Remove( _avatar );
                                    EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_CREW_REMOVED );
                                }
                                for( int iSceneCharacterCounter = 0; iSceneCharacterCounter < m_CurrentStory.Characters.Count; iSceneCharacterCounter++ )
                                {
                                    if( m_CurrentStory.Characters[iSceneCharacterCounter].CharName.Contains( "Other" ) )
                                    {
                                        SceneCharacterBind _TempSceneCharacterBind = new SceneCharacterBind();
                                        _TempSceneCharacterBind.ObjectCode = m_CurrentStory.Characters[iSceneCharacterCounter].id;
                                        _TempSceneCharacterBind.ObjectAvatar = _avatar;
                                        _TempSceneCharacterBind.Object = _avatar.GetAvatarGameObject();
                                    }
                                }
                                m_Challenge.GetAllEnemiesList().Add( _avatar );
                            }
                        }
                    }
                    else
                    {
                        // Create default crew avatar
                        _avatar = CharacterControl.SharedInstance().InitAvatar( (Tile)null, EAvatarRole.CREW, "default", true );
                        // Set Avatar role as enemy
                        _avatar.SetAvatarRole( EAvatarRole.INDIVIDUAL_AVATAR );
                        // Avatar crew from the crew avatar list
                        CharacterControl.SharedInstance().m_pszCrewAvatarList.Remove( _avatar );
                        CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Remove( _avatar );
                        CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Remove( _avatar );
                        CharacterControl.SharedInstance().m_pszAvatarList.Remove( _avatar );
                        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_CREW_REMOVED );
                        if( m_Challenge != null && !m_Challenge.GetAllEnemiesList().Contains( _avatar ) )
                        {
                            for( int iSceneCharacterCounter = 0; iSceneCharacterCounter < m_CurrentStory.Characters.Count; iSceneCharacterCounter++ )
                            {
                                if( m_CurrentStory.Characters[iSceneCharacterCounter].CharName.Contains( "Other" ) )
                                {
                                    SceneCharacterBind _TempSceneCharacterBind = new SceneCharacterBind();
                                    _TempSceneCharacterBind.ObjectCode = m_CurrentStory.Characters[iSceneCharacterCounter].id;
                                    _TempSceneCharacterBind.ObjectAvatar = _avatar;
                                    _TempSceneCharacterBind.Object = _avatar.GetAvatarGameObject();
                                }
                            }

                            m_Challenge.GetAllEnemiesList().Add( _avatar );
                        }
                    }
                }
                else if( m_Challenge != null )
                {
                    // An existing avatar that a challenge does not yet list is saved to its holder
                    // first, and then added to the officers list for "oc110" codes or to the
                    // enemies list otherwise.
                    if( _currentCharacterCode.StartsWith( "oc110" ) && !m_Challenge.GetAllOfficersList().Contains( _avatar ) ) // Add avatar to the corresponding list
                    {
                        _avatar.SaveStateToHolder();
                        for( int iSceneCharacterCounter = 0; iSceneCharacterCounter < m_CurrentStory.Characters.Count; iSceneCharacterCounter++ )
                        {
                            if( m_CurrentStory.Characters[iSceneCharacterCounter].CharName.Contains( "Officer" ) )
                            {
                                SceneCharacterBind _TempSceneCharacterBind = new SceneCharacterBind();
                                _TempSceneCharacterBind.ObjectCode = m_CurrentStory.Characters[iSceneCharacterCounter].id;
                                _TempSceneCharacterBind.ObjectAvatar = _avatar;
                                _TempSceneCharacterBind.Object = _avatar.GetAvatarGameObject();
                            }
                        }
                        m_Challenge.GetAllOfficersList().Add( _avatar );
                    }
                    else if( !m_Challenge.GetAllEnemiesList().Contains( _avatar ) )
                    {
                        _avatar.SaveStateToHolder();
                        for( int iSceneCharacterCounter = 0; iSceneCharacterCounter < m_CurrentStory.Characters.Count; iSceneCharacterCounter++ )
                        {
                            if( m_CurrentStory.Characters[iSceneCharacterCounter].CharName.Contains( "Other" ) )
                            {
                                SceneCharacterBind _TempSceneCharacterBind = new SceneCharacterBind();
                                _TempSceneCharacterBind.ObjectCode = m_CurrentStory.Characters[iSceneCharacterCounter].id;
                                _TempSceneCharacterBind.ObjectAvatar = _avatar;
                                _TempSceneCharacterBind.Object = _avatar.GetAvatarGameObject();
                            }
                        }

                        m_Challenge.GetAllEnemiesList().Add( _avatar );
                    }
                }
                else
                {
                    // Without a challenge, an existing avatar is saved and added straight away.
                    // The Contains check below then keeps it from being added twice.
                    _avatar.SaveStateToHolder();

                    for( int iSceneCharacterCounter = 0; iSceneCharacterCounter < m_CurrentStory.Characters.Count; iSceneCharacterCounter++ )
                    {
                        SceneCharacterBind _TempSceneCharacterBind = new SceneCharacterBind();
                        _TempSceneCharacterBind.ObjectCode = m_CurrentStory.Characters[iSceneCharacterCounter].id;
                        _TempSceneCharacterBind.ObjectAvatar = _avatar;
                        _TempSceneCharacterBind.Object = _avatar.GetAvatarGameObject();
                    }

                    m_pszChallengeCharacters.Add( _avatar );
                }

                if( _avatar != null )
                {
                    // Every avatar kept by this loop is put in challenge mode and saved again,
                    // whichever branch produced it.
                    _avatar.SetIsAvatarInChallengeMode( true );
                    _avatar.SaveStateToHolder();

                    if( !m_pszChallengeCharacters.Contains( _avatar ) )
                    {
                        m_pszChallengeCharacters.Add( _avatar );
                    }

                    //If Avatar is in Officer story, pause it's officer story
                    foreach( OfficerStory _OfficerStory in OfficerStoryControl.SharedInstance().m_pszOfficerStories )
                    {
                        // Any officer story that uses this avatar has its loading and notification
                        // icons hidden and is paused, so the story avatar is not driven by two
                        // scripts at once.
                        if( _avatar == _OfficerStory.m_officerAvatar )
                        {
                            if( _OfficerStory.m_LoadingIcon != null )
                            {
                                _OfficerStory.m_LoadingIcon.SetActive( false );
                            }
                            if( _OfficerStory.m_NotificationIcon != null )
                            {
                                _OfficerStory.m_NotificationIcon.SetActive( false );
                            }
                            _OfficerStory.PauseStory();
                        }
                    }
                }
            }
        }
        //Initialize Avatars
        for( int iChallengeCharactersCounter = 0; iChallengeCharactersCounter < m_pszChallengeCharacters.Count; iChallengeCharactersCounter++ )
        {
            // This runs on every call, not only the first. It clears timers, sets the inactive
            // state, moves the avatar to the Default layer at sorting order 1 and reparents it
            // under m_Avatar.
            Avatar _avatar = m_pszChallengeCharacters[iChallengeCharactersCounter];
            _avatar.ClearTimer();
            _avatar.SetState( E_AVATAR_STATES.STATE_INACTIVE );
            _avatar.SetIsAvatarInChallengeMode( true );
            _avatar.ChangeAvatarLayer( _avatar.GetAvatarGameObject().transform, LayerMask.NameToLayer( "Default" ) );
            _avatar.ChangeAvatarSortingOrder( _avatar.GetAvatarGameObject().transform, 1 );
            _avatar.GetAvatarGameObject().SetActive( true );
            _avatar.GetAvatarGameObject().transform.parent = m_Avatar.transform;
            // The local position comes from the viewport point (1.5, 1.5), which lies outside the
            // visible 0 to 1 viewport range. StartScene then moves each character that is used
            // into place.
            _avatar.GetAvatarGameObject().transform.localPosition = _avatar.GetAvatarGameObject().transform.InverseTransformPoint( Camera.main.ViewportToWorldPoint( new Vector3( 1.5f, 1.5f, -5 ) ) );
            // Avatars with an OTAnimatingSprite keep their own scale. Others are set to 0.55,
            // which is the size StartScene's flipping code expects.
            if( _avatar.GetAvatarGameObject().GetComponent<OTAnimatingSprite>() == null )
            {
                _avatar.GetAvatarGameObject().transform.localScale = new Vector3( 0.55f, 0.55f, 0.55f );
            }

            // Reads challenge health at the avatar's position in this story's list, which relies
            // on both lists being in the same order. An avatar at 0 health or less starts the
            // story already fallen.
            int iChallengeCharacterIndex = m_pszChallengeCharacters.IndexOf( _avatar );
            if( m_Challenge != null && m_Challenge.GetAllChallengeCharactersHealthList()[iChallengeCharacterIndex] <= 0 )
            {
                _avatar.SetState( E_AVATAR_STATES.STATE_FALLEN_DOWN_IN_CHALLENGE );
            }
        }

        // Starts the first scene, which creates the scene timer that later moves the story on.
        StartScene( m_CurrentStory, m_CurrentScene );
    }

    /// <summary>
    /// Freezes the scene by pausing the scene timer and each bind's frame timer, pausing avatar
    /// animations and setting the flag that stops PlayScene. It walks both lists without null
    /// checks, so LoadAvatarData must have run first.
    /// </summary>
    public void PauseScene()
    {
        PauseSceneTimer();

        for( int iCharacterCounter = 0; iCharacterCounter < m_SceneCharacterBind.Count; iCharacterCounter++ )
        {
            if( m_SceneCharacterBind[iCharacterCounter].AnimationTimer != null )
            {
                m_SceneCharacterBind[iCharacterCounter].AnimationTimer.PauseTimer();
            }
        }

        for( int iChallengeCharacterCounter = 0; iChallengeCharacterCounter < m_pszChallengeCharacters.Count; iChallengeCharacterCounter++ )
        {
            m_pszChallengeCharacters[iChallengeCharacterCounter].PauseAnimation();
        }

        m_bPaused = true;
    }

    /// <summary>
    /// Mirrors PauseScene: it resumes the scene timer, every frame timer and every avatar
    /// animation, then lets PlayScene run again.
    /// </summary>
    public void ResumeScene()
    {
        ResumeSceneTimer();

        for( int iCharacterCounter = 0; iCharacterCounter < m_SceneCharacterBind.Count; iCharacterCounter++ )
        {
            if( m_SceneCharacterBind[iCharacterCounter].AnimationTimer != null )
            {
                m_SceneCharacterBind[iCharacterCounter].AnimationTimer.ResumeTimer( true );
            }
        }

        for( int iChallengeCharacterCounter = 0; iChallengeCharacterCounter < m_pszChallengeCharacters.Count; iChallengeCharacterCounter++ )
        {
            m_pszChallengeCharacters[iChallengeCharacterCounter].ResumeAnimation();
        }

        m_bPaused = false;
    }

    /// <summary>
    /// Creates a shot sprite at the shooter's position and puts the shooter into its fire state. It
    /// then pauses the scene timer, so the scene cannot end while shots are in flight. PlayScene
    /// moves the shot and resumes the timer when the last one lands.
    /// </summary>
    public void FirePhaser( Avatar from, Avatar to, int attackLevel = 1 )
    {
        // Play sound
        SoundManager.SharedInstance.playSound( SoundManager.ALLSOUNDS.ID_PhaserFIre, 1f, false, 1, -1 );

        // Create new phaser object
        PhaserFire _phaser = new PhaserFire();
        // Create the fire object
        GameObject _FireObject = new GameObject();
        // Add sprite image to the fire object
        _FireObject.AddComponent<SpriteRenderer>().sprite = Utility.instantiateGameObjectFormBundle( BundleDownloader.BUNDLEID.ANIMATION_PNG, "o853" + "_1", 0 );
        // Add the fire object to the challenge holder
        _FireObject.transform.parent = m_Avatar.transform;
        // Change the local scale of the fire object
        _FireObject.transform.localScale = Vector3.one;
        // Assign the start position
        _FireObject.transform.position = from.GetAvatarGameObject().transform.position;

        // Assign the angle of the fire object
        float xDiff = from.GetAvatarGameObject().transform.localPosition.x - to.GetAvatarGameObject().transform.localPosition.x;
        // The rotation is atan(yDiff / xDiff) in degrees. From local (0, 0) to (100, 100), xDiff
        // and yDiff are both -100, giving atan(1) = 45 degrees.
        float yDiff = from.GetAvatarGameObject().transform.localPosition.y - to.GetAvatarGameObject().transform.localPosition.y;
        _FireObject.transform.rotation = Quaternion.Euler( new Vector3( 0,
                                                                        0,
                                                                        Mathf.Atan( yDiff / xDiff ) * Mathf.Rad2Deg ) );

        
        from.SetState( E_AVATAR_STATES.STATE_STAND_AND_FIRE_PHASER );			// Play animation for the officer who just fired the phaser

        _phaser.fireObject = _FireObject;
        _phaser.source = from;
        _phaser.destination = to;
        // attackLevel defaults to 1 and is summed by PhaserDamageTowardsTarget for the target.
        _phaser.attackLevel = attackLevel;

        m_PhaserFire.Add( _phaser );											// Assign phaser fire object
        PauseSceneTimer();														// Stop the story
    }

    /// <summary>
    /// Adds the attackLevel of every shot in flight toward the target, compared by reference. Shots
    /// at levels 1 and 2 give 3. Shots that have landed were already removed by PlayScene and no
    /// longer count.
    /// </summary>
    public int PhaserDamageTowardsTarget( Avatar target )
    {
        int _totalDamage = 0;
        for( int i = 0; i < m_PhaserFire.Count; i++ )							//Get total damage towards the Target
        {
            if( m_PhaserFire[i].destination == target )
            {
                _totalDamage += m_PhaserFire[i].attackLevel;
            }
        }

        return _totalDamage;
    }

    /// <summary>
    /// The number of shots still in flight. The scene timer stays paused while this is above 0.
    /// </summary>
    public int PhaserCount()
    {
        return m_PhaserFire.Count;
    }

    /// <summary>
    /// Sets up one scene: it starts its timer and shake, carries earlier binds forward, and places
    /// each scene character. Generic and screen animations become background objects, and the other
    /// characters are given an avatar, positioned, and have their animation set. It is called from
    /// LoadAvatarData for the first scene and from the timer callback for each later one.
    /// </summary>
    void StartScene( StoryData story, StoryScene scene )
    {
        // Stops the previous scene's shake before this scene decides whether to shake.
        Shake.getSharedInstance().stopShaking();

        // Create new scene timer
        m_SceneTimer = TimerController.SharedInstance().AddTimer( scene.SceneDuration, Const.NOTIFICATION_TYPE.NONE, null );

        // If in this scene requires shaking, then shake
        string shakeScreenFlag = scene.isShakeEnable;
        // Shakes only when isShakeEnable is "1". Before the intro mission is finished, the
        // tutorial index must also be above 6.
        if (!MainDriver.g_bIsIntroMissionFinished)
        {
            if (shakeScreenFlag.Equals("1") && TutorialController.getSharedInstance().getCurrentTutorialIndex() > 6)
                shakeScreen(scene.SceneDuration);
        }
        else if (shakeScreenFlag.Equals("1"))
        {
            shakeScreen(scene.SceneDuration);
        }


        // The first scene creates the list. Later scenes make each bind's previous target its new
        // start, so movement continues from where the last scene left the object.
        if( m_SceneCharacterBind == null )
        {
            m_SceneCharacterBind = new List<SceneCharacterBind>();
        }
        else
        {
            for( int i = 0; i < m_SceneCharacterBind.Count; i++ )
            {
                m_SceneCharacterBind[i].StartPosition = m_SceneCharacterBind[i].TargetPosition;

                // A bound avatar whose code does not appear in the new scene is snapped to that
                // start position and set back to its stored animation. In a challenge this happens
                // only if its health is above 0.
                if( m_SceneCharacterBind[i].ObjectAvatar != null && scene.Characters.Find( x => x.OfficerId == m_SceneCharacterBind[i].ObjectCode ) == null )
                {
                    if( m_Challenge != null )
                    {
                        int _iAvatarIndex = m_Challenge.GetAllChallengeCharactersList().IndexOf( m_SceneCharacterBind[i].ObjectAvatar );
                        // The avatar's index in the challenge character list is used to read the
                        // health list, so both lists must stay in the same order.
                        if( m_Challenge.GetAllChallengeCharactersHealthList()[_iAvatarIndex] > 0 )
                        {
                            m_SceneCharacterBind[i].Object.transform.localPosition = m_SceneCharacterBind[i].StartPosition;
                            m_SceneCharacterBind[i].ObjectAvatar.SetState( m_SceneCharacterBind[i].ObjectAnimation );
                        }
                    }
                    else
                    {
                        m_SceneCharacterBind[i].Object.transform.localPosition = m_SceneCharacterBind[i].StartPosition;
                        m_SceneCharacterBind[i].ObjectAvatar.SetState( m_SceneCharacterBind[i].ObjectAnimation );
                    }
                }
            }
        }

        // A working copy. Each avatar claimed by a scene character is removed from it, so two
        // characters in one scene cannot take the same avatar.
        List<Avatar> _AvailableAvatar = new List<Avatar>( m_pszChallengeCharacters );

        // One location unit equals 4 local units for both axes, the same scale used for background
        // layers.
        Vector2 _LocationConstant = new Vector2( 4f, 4f );
        for( int iCurrentCharacter = 0; iCurrentCharacter < scene.Characters.Count; iCurrentCharacter++ )
        {
            // Rewrites the scene data itself, so the replaced AnimationType stays in the
            // StoryScene object after this call.
            if( m_AnimationCodesToIgnore1.Contains( scene.Characters[iCurrentCharacter].AnimationType ) )
            {
                scene.Characters[iCurrentCharacter].AnimationType = "o854";
            }
            else if( m_AnimationCodesToIgnore2.Contains( scene.Characters[iCurrentCharacter].AnimationType ) )
            {
                scene.Characters[iCurrentCharacter].AnimationType = "o637";
            }

            STAnimation _Animation = new STAnimation( HashTableRetrieval.GetHashTableFromStringCode( "oc60-" + scene.Characters[iCurrentCharacter].AnimationType ) );
            // The bind from an earlier scene with the same id, if there is one. It decides whether
            // a generic or screen animation is treated as a background object or as an avatar.
            SceneCharacterBind _TempSceneCharacterBind = m_SceneCharacterBind.Find( x => x.ObjectCode == scene.Characters[iCurrentCharacter].OfficerId );

            // Generic and screen animations with no avatar-bound entry are handled here as
            // background objects, and the loop then moves on to the next character. Ids containing
            // "of" in this case get nothing. If an entry with an avatar exists, the avatar path
            // below is used instead.
            if( _Animation.animationCategory.Contains( "GenericAnimation" ) || _Animation.animationCategory.Contains( "ScreenAnimation" ) )
            {
                if( _TempSceneCharacterBind == null || _TempSceneCharacterBind.ObjectAvatar == null )
                {
                    if( !scene.Characters[iCurrentCharacter].OfficerId.Contains( "of" ) )
                    {
                        // The object is created unless the current challenge is CHARACTER_COMBAT
                        // and the animation code is "o853".
                        if( ChallengeControl.SharedInstance().GetCurrentChallenge() == null || ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType != EChallengeType.CHARACTER_COMBAT || _Animation.code != "o853" )
                        {
                            // Either Screen or Officer animation
                            Transform _objectTransform = m_Background.transform.FindChild( scene.Characters[iCurrentCharacter].OfficerId );
                            if( _objectTransform != null )
                            {
                                UnityEngine.Object.Destroy( _objectTransform.gameObject );
                            }
                            // Create new Character Object
                            GameObject _Object = new GameObject( scene.Characters[iCurrentCharacter].OfficerId );
                            _Object.transform.parent = m_Background.transform;
                            _Object.transform.localScale = Vector3.one;

                            // Load First frame of the animation sprite
                            SpriteRenderer _ObjectSpriteRenderer = _Object.AddComponent<SpriteRenderer>();
                            // Shows frame "_1" of the animation at once. Any later frames are
                            // loaded below if frameCount is above 1.
                            _ObjectSpriteRenderer.sprite = Utility.instantiateGameObjectFormBundle( BundleDownloader.BUNDLEID.ANIMATION_PNG, _Animation.code + "_" + 1, 0 );
                            _ObjectSpriteRenderer.sortingOrder = 1;
                            // Set Collider Trigger
                            BoxCollider _ObjectCollider = _Object.AddComponent<BoxCollider>();

                            // Relocate the camera position
                            Vector3 _pos = Camera.main.ViewportToWorldPoint( new Vector3( 0, 1, Camera.main.nearClipPlane ) );

                            _Object.transform.position = _pos;
                            // Set it's start and end position and local position
                            _pos = _Object.transform.localPosition;
                            Vector3 _endPos = _Object.transform.localPosition;
                            if( scene.Characters[iCurrentCharacter].StartLoc == Vector2.zero )
                            {
                                _pos.y -= scene.Characters[iCurrentCharacter].EndLoc.y * _LocationConstant.y;
                                _pos.z = _pos.y - 75;
                                _pos.x += scene.Characters[iCurrentCharacter].EndLoc.x * _LocationConstant.x;

                                _endPos.y -= scene.Characters[iCurrentCharacter].EndLoc.y * _LocationConstant.y;
                                _endPos.z = _endPos.y - 75;
                                _endPos.x += scene.Characters[iCurrentCharacter].EndLoc.x * _LocationConstant.x;
                            }
                            else
                            {
                                _pos.y -= scene.Characters[iCurrentCharacter].StartLoc.y * _LocationConstant.y;
                                _pos.z = _pos.y - 75;
                                _pos.x += scene.Characters[iCurrentCharacter].StartLoc.x * _LocationConstant.x;

                                _endPos.y -= scene.Characters[iCurrentCharacter].EndLoc.y * _LocationConstant.y;
                                _endPos.z = _endPos.y - 75;
                                _endPos.x += scene.Characters[iCurrentCharacter].EndLoc.x * _LocationConstant.x;
                            }

                            _Object.transform.localPosition = _pos;

                            // Bind the data for future use
                            SceneCharacterBind _tempCharBind = m_SceneCharacterBind.Find( x => x.ObjectCode == scene.Characters[iCurrentCharacter].OfficerId );
                            if( _tempCharBind == null ) // Create new reference object if is null
                            {
                                _tempCharBind = new SceneCharacterBind();
                                m_SceneCharacterBind.Add( _tempCharBind );
                            }
                            _tempCharBind.ObjectCode = scene.Characters[iCurrentCharacter].OfficerId;
                            _tempCharBind.ObjectAvatar = null;
                            _tempCharBind.Object = _Object;
                            _tempCharBind.ObjectAnimation = _Animation;
                            _tempCharBind.StartPosition = _pos;
                            _tempCharBind.TargetPosition = _endPos;

                            // In SPACE_COMBAT, an animation whose parentAnimation is longer than
                            // one character is swapped for "oc60-o" plus that parent. Later checks
                            // then use the parent's category and frames.
                            if( m_Challenge != null && m_Challenge.GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT )
                            {
                                if( _Animation.parentAnimation.Length > 1 )
                                {
                                    _Animation = new STAnimation( HashTableRetrieval.GetHashTableFromStringCode( "oc60-o" + _Animation.parentAnimation ) );
                                    _tempCharBind.ObjectAnimation = _Animation;
                                }
                            }

                            // Records the screen object and its code as the idle animation that
                            // PlayScreenAnimation returns to after space-combat sequences.
                            if( _Animation.animationCategory.Contains( "ScreenAnimation" ) )
                            {
                                m_ScreenObject = _tempCharBind;
                                m_IdleAnimationCode = _tempCharBind.ObjectAnimation.code;
                            }

                            // Only multi-frame animations get frame playback. Each frame timer's
                            // destruction reaches PlayScreenAnimation through the callback.
                            if( _Animation.frameCount > 1 )
                            {
                                LoadAnimationSprites( _Animation, ref _tempCharBind );

                                PlayScreenAnimation( _tempCharBind );
                            }
                        }
                    }
                    continue;
                }
            }

            if( _Animation.animationCategory != null )
            {
                // Search for avatar (By finding any officer or judging it by its animation category)
                Avatar _AnimationOwner = null;
                // Finding no avatar sends control to the catch block. An index of -1 makes the
                // indexer below throw, and a missing bind in a later scene makes the Find result
                // null. The catch then reuses or creates a crew avatar.
                try
                {
                    int _iAvatarIndex = -1;

                    // Avatars are chosen fresh in the first scene or when there is no challenge.
                    // Later scenes in a challenge reuse the avatar bound to the same id.
                    if( scene.Index == m_CurrentStory.Scenes[0].Index || m_Challenge == null )
                    {
                        // Init avatar
                        if( _TempSceneCharacterBind != null && _TempSceneCharacterBind.ObjectAvatar != null )
                        {
                            _iAvatarIndex = _AvailableAvatar.IndexOf( _TempSceneCharacterBind.ObjectAvatar );
                        }
                        else if( scene.Characters[iCurrentCharacter].OfficerId.Contains( "of" ) || scene.Characters[iCurrentCharacter].OfficerId.Contains( "{0, 0}" ) )
                        {
                            for( int index = 0; index < _AvailableAvatar.Count; index++ )
                            {
                                if( _AvailableAvatar[index].GetAvatarRole() == EAvatarRole.OFFICER )
                                {
                                    _iAvatarIndex = index;
                                    break;
                                }
                            }
                        }
                        else
                        {
                            if( m_Challenge == null )
                            {
                                for( int index = 0; index < _AvailableAvatar.Count; index++ )
                                {
                                    if( _AvailableAvatar[index].GetAvatarRole() == EAvatarRole.OFFICER )
                                    {
                                        _iAvatarIndex = index;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // In a challenge, other ids take whichever comes first in list
                                // order: an ALIEN avatar, or an OFFICER avatar that the challenge
                                // lists as an enemy.
                                for( int index = 0; index < _AvailableAvatar.Count; index++ )
                                {
                                    if( _AvailableAvatar[index].GetAvatarRole() == EAvatarRole.ALIEN )
                                    {
                                        _iAvatarIndex = index;
                                        break;
                                    }
                                    else if( _AvailableAvatar[index].GetAvatarRole() == EAvatarRole.OFFICER && m_Challenge != null && m_Challenge.GetAllEnemiesList().Contains( _AvailableAvatar[index] ) )
                                    {
                                        _iAvatarIndex = index;
                                        break;
                                    }

                                }
                            }
                        }

                        // The chosen avatar is removed from the working copy, so later characters
                        // in this scene cannot claim it.
                        _AnimationOwner = _AvailableAvatar[_iAvatarIndex];
                        _AvailableAvatar.RemoveAt( _iAvatarIndex );
                    }
                    else
                    {
                        // Later scenes in a challenge reuse the avatar already bound to this id.
                        // Remove leaves the copy unchanged if the avatar was claimed earlier.
                        _AnimationOwner = m_SceneCharacterBind.Find( x => x.ObjectCode == scene.Characters[iCurrentCharacter].OfficerId ).ObjectAvatar;
                        _AvailableAvatar.Remove( _AnimationOwner );
                    }
                }
                catch( Exception )
                {
                    /*
                     * Create default crew avatar
                     */
                    bool _bCreateNewCrewAvatar = true;
                    for( int i = 0; i < _AvailableAvatar.Count; i++ )   //Check avatar list for a handy crew
                    {
                        // An available INDIVIDUAL_AVATAR, such as one made from a "Crew" code, is
                        // reused before a new one is created.
                        if( _AvailableAvatar[i].GetAvatarRole() == EAvatarRole.INDIVIDUAL_AVATAR )
                        {
                            _bCreateNewCrewAvatar = false;
                            _AnimationOwner = _AvailableAvatar[i];
                            _AvailableAvatar.RemoveAt( i );
                            break;
                        }
                    }

                    if( _bCreateNewCrewAvatar )
                    {
                        // Create default crew avatar
                        _AnimationOwner = CharacterControl.SharedInstance().InitAvatar( (Tile)null, EAvatarRole.CREW, "default", true );
                        // Set Avatar role as enemy
                        _AnimationOwner.SetAvatarRole( EAvatarRole.INDIVIDUAL_AVATAR );
                        // Avatar crew from the crew avatar list
                        CharacterControl.SharedInstance().m_pszCrewAvatarList.Remove( _AnimationOwner );
                        CharacterControl.SharedInstance().m_pszAvatarList.Remove( _AnimationOwner );
                        CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Remove( _AnimationOwner );
                        CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Remove( _AnimationOwner );
                        EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_CREW_REMOVED );


                        _AnimationOwner.SaveStateToHolder();
                        _AnimationOwner.ClearTimer();
                        _AnimationOwner.SetActive( false );
                        _AnimationOwner.SetIsAvatarInChallengeMode( true );
                        _AnimationOwner.ChangeAvatarLayer( _AnimationOwner.GetAvatarGameObject().transform, LayerMask.NameToLayer( "Default" ) );
                        _AnimationOwner.ChangeAvatarSortingOrder( _AnimationOwner.GetAvatarGameObject().transform, 1 );
                        _AnimationOwner.GetAvatarGameObject().SetActive( true );
                        _AnimationOwner.GetAvatarGameObject().transform.parent = m_Avatar.transform;
                        _AnimationOwner.GetAvatarGameObject().transform.localPosition = new Vector3( 0, 0, -5 );
                        _AnimationOwner.GetAvatarGameObject().transform.localScale = new Vector3( 0.55f, 0.55f, 0.55f );

                        // With more than 3 story characters, the new avatar is inserted at index
                        // 3, so 5 characters put it at index 3. With 2 it is appended at index 2.
                        // In a challenge, a health entry goes to the matching position in the
                        // officers health list.
                        if( m_pszChallengeCharacters.Count > 3 )
                        {
                            m_pszChallengeCharacters.Insert( 3, _AnimationOwner );
                            if( m_Challenge != null )
                            {
                                m_Challenge.GetAllOfficersList().Add( _AnimationOwner );
                                // An exact type comparison, so subclasses of Scenarios_1_5_0 get
                                // the default 100 health instead of officersHealthPoints.
                                if( (object)m_Challenge.GetScenario().GetType() == (object)typeof(Scenarios_1_5_0) )
                                {
                                    m_Challenge.GetAllOfficersHealthList().Insert( 3, ( (Scenarios_1_5_0)m_Challenge.GetScenario() ).officersHealthPoints );
                                }
                                else
                                {
                                    m_Challenge.GetAllOfficersHealthList().Insert( 3, 100 );
                                }
                            }
                        }
                        else
                        {
                            m_pszChallengeCharacters.Add( _AnimationOwner );
                            if( m_Challenge != null )
                            {
                                m_Challenge.GetAllOfficersList().Add( _AnimationOwner );
                                if( (object)m_Challenge.GetScenario().GetType() == (object)typeof(Scenarios_1_5_0) )
                                {
                                    m_Challenge.GetAllOfficersHealthList().Add( ( (Scenarios_1_5_0)m_Challenge.GetScenario() ).officersHealthPoints );
                                }
                                else
                                {
                                    m_Challenge.GetAllOfficersHealthList().Add( 100 );
                                }
                            }
                        }


                    }
                }
                if( _AnimationOwner != null )
                {
                    // Transform avatar direction
                    if( scene.Characters[iCurrentCharacter].isFlipped && _AnimationOwner.GetAvatarGameObject().transform.localScale.x > 0 )
                    {
                        if( _AnimationOwner.GetAvatarGameObject().GetComponent<OTAnimatingSprite>() == null )
                            _AnimationOwner.GetAvatarGameObject().transform.localScale = new Vector3( -0.55f, 0.55f, 0.55f );
                    }
                    else if( !scene.Characters[iCurrentCharacter].isFlipped && _AnimationOwner.GetAvatarGameObject().transform.localScale.x < 0 )
                    {
                        if( _AnimationOwner.GetAvatarGameObject().GetComponent<OTAnimatingSprite>() == null )
                            _AnimationOwner.GetAvatarGameObject().transform.localScale = new Vector3( 0.55f, 0.55f, 0.55f );
                    }

                    // In a challenge, fallen avatars are turned to face a fixed side. Enemies face
                    // positive x, except non-humanoid alien infos, which face negative x, as do
                    // all non-enemies.
                    if( _AnimationOwner.GetState() == E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE || _AnimationOwner.GetState() == E_AVATAR_STATES.STATE_FALLEN_DOWN_IN_CHALLENGE )
                    {
                        if( m_Challenge != null )
                        {
                            Vector3 _avatarScale = _AnimationOwner.GetAvatarGameObject().transform.localScale;
                            // Check if Avatar is enemy to make Avatar face the player
                            if( m_Challenge.GetAllEnemiesList().Contains( _AnimationOwner ) )
                            {
                                if( _AnimationOwner.GetAvatarInfo().GetType() == typeof( AvatarAlienInfo ) && !( (AvatarAlienInfo)_AnimationOwner.GetAvatarInfo() ).isHumanoid )
                                {
                                    _avatarScale.x = -1 * Mathf.Abs( _avatarScale.x );
                                }
                                else
                                {
                                    _avatarScale.x = Mathf.Abs( _avatarScale.x );
                                }
                            }
                            else
                            {
                                _avatarScale.x = -1 * Mathf.Abs( _avatarScale.x );
                            }
                            _AnimationOwner.GetAvatarGameObject().transform.localScale = _avatarScale;
                        }
                    }

                    // An avatar getting up faces negative x unless it is an enemy. Enemies keep
                    // their current facing.
                    if( _AnimationOwner.GetState() == E_AVATAR_STATES.STATE_GET_UP_GROUND )
                    {
                        if( m_Challenge != null )
                        {
                            Vector3 _avatarScale = _AnimationOwner.GetAvatarGameObject().transform.localScale;
                            //Check if Avatar is enemy to make Avatar face the player
                            if( !m_Challenge.GetAllEnemiesList().Contains( _AnimationOwner ) )
                            {
                                _avatarScale.x = -1 * Mathf.Abs( _avatarScale.x );

                            }
                            _AnimationOwner.GetAvatarGameObject().transform.localScale = _avatarScale;
                        }
                    }

                    // Check if it has Speech bubble (Destroy any bubble)
                    Transform _objectTransform = _AnimationOwner.GetAvatarGameObject().transform.FindChild( "BubbleText" );
                    if( _objectTransform != null )
                    {
                        UnityEngine.Object.Destroy( _objectTransform.gameObject );
                    }

                    // Bind information for future use
                    SceneCharacterBind _currentCharacter = m_SceneCharacterBind.Find( x => x.ObjectCode == scene.Characters[iCurrentCharacter].OfficerId );
                    // New binds keep index -1 and are placed from their start location below.
                    int _iCurrentCharacterIndex = -1;
                    if( _currentCharacter == null ) // Create new reference object if is null
                    {
                        _currentCharacter = new SceneCharacterBind();
                        m_SceneCharacterBind.Add( _currentCharacter );
                    }
                    else
                    {
                        _iCurrentCharacterIndex = m_SceneCharacterBind.IndexOf( _currentCharacter );
                    }

                    // Set up the object
                    // Relocate the camera position
                    Vector3 _pos = Camera.main.ViewportToWorldPoint( new Vector3( 0, 1, Camera.main.nearClipPlane ) );
                    _AnimationOwner.GetAvatarGameObject().transform.position = _pos;
                    // Set it's start and end position and local position
                    _pos = _AnimationOwner.GetAvatarGameObject().transform.localPosition;
                    Vector3 _endPos = _AnimationOwner.GetAvatarGameObject().transform.localPosition;
                    // Case one starts the avatar at its end location, so it does not walk. This
                    // applies when not looping and StartLoc is zero, or when not looping in the
                    // first scene. Animations "o644", "o854" and "o645" start at the end location
                    // even when looping.
                    if( ( !m_looping && scene.Characters[iCurrentCharacter].StartLoc == Vector2.zero ) ||
                        ( !m_looping && story.Scenes.IndexOf( scene ) == 0 ) ||
                        ( _Animation.code == "o644" || _Animation.code == "o854" || _Animation.code == "o645" ) )
                    {
                        _pos.y -= scene.Characters[iCurrentCharacter].EndLoc.y * _LocationConstant.y;
                        _pos.z = _pos.y - 77;
                        _pos.x += scene.Characters[iCurrentCharacter].EndLoc.x * _LocationConstant.x;

                        _endPos.y -= scene.Characters[iCurrentCharacter].EndLoc.y * _LocationConstant.y;
                        _endPos.z = _endPos.y - 77;
                        _endPos.x += scene.Characters[iCurrentCharacter].EndLoc.x * _LocationConstant.x;
                    }
                    else if( ( !m_looping && scene.Index == 1 ) || ( m_Challenge == null && scene.Index == 2 ) || _iCurrentCharacterIndex < 0 )
                    {
                        _pos.y -= scene.Characters[iCurrentCharacter].StartLoc.y * _LocationConstant.y;
                        _pos.z = _pos.y - 77;
                        _pos.x += scene.Characters[iCurrentCharacter].StartLoc.x * _LocationConstant.x;

                        _endPos.y -= scene.Characters[iCurrentCharacter].EndLoc.y * _LocationConstant.y;
                        _endPos.z = _endPos.y - 77;
                        _endPos.x += scene.Characters[iCurrentCharacter].EndLoc.x * _LocationConstant.x;
                    }
                    else
                    {
                        // Case three continues from where this id's bind ended in the previous
                        // scene and walks to the new EndLoc.
                        _pos = m_SceneCharacterBind[_iCurrentCharacterIndex].TargetPosition;

                        _endPos.y -= scene.Characters[iCurrentCharacter].EndLoc.y * _LocationConstant.y;
                        _endPos.z = _endPos.y - 77;
                        _endPos.x += scene.Characters[iCurrentCharacter].EndLoc.x * _LocationConstant.x;
                    }

                    // Without a challenge, every avatar is placed, bound and given its animation
                    // regardless of health.
                    if( m_Challenge == null )// If It is not challenge mode
                    {
                        _AnimationOwner.GetAvatarGameObject().transform.localPosition = _pos;
                        _currentCharacter.ObjectCode = scene.Characters[iCurrentCharacter].OfficerId;
                        _currentCharacter.ObjectAvatar = _AnimationOwner;
                        _currentCharacter.Object = _AnimationOwner.GetAvatarGameObject();
                        _currentCharacter.ObjectAnimation = _Animation;
                        _currentCharacter.StartPosition = _pos;
                        _currentCharacter.TargetPosition = _endPos;

                        _AnimationOwner.SetState( _Animation );
                    }
                    else if( m_Challenge != null )
                    {
                        // Avatars with health above 0 are placed and animated. For an
                        // OTAnimatingSprite, depth is the rounded z, so z = -97.6 gives depth -98.
                        int _iChallengeCharacterIndex = m_Challenge.GetAllChallengeCharactersList().IndexOf( _AnimationOwner );
                        if( m_Challenge.GetAllChallengeCharactersHealthList()[_iChallengeCharacterIndex] > 0 )
                        {
                            if( _AnimationOwner.GetAvatarGameObject().GetComponent<OTAnimatingSprite>() != null )
                            {
                                _AnimationOwner.GetAvatarGameObject().GetComponent<OTAnimatingSprite>().position = _pos;
                                _AnimationOwner.GetAvatarGameObject().GetComponent<OTAnimatingSprite>().depth = Mathf.RoundToInt( _pos.z );

                            }
                            _AnimationOwner.GetAvatarGameObject().transform.localPosition = _pos;

                            _AnimationOwner.SetState( _Animation );

                            _currentCharacter.ObjectCode = scene.Characters[iCurrentCharacter].OfficerId;
                            _currentCharacter.ObjectAvatar = _AnimationOwner;
                            _currentCharacter.Object = _AnimationOwner.GetAvatarGameObject();
                            _currentCharacter.ObjectAnimation = _Animation;
                            _currentCharacter.StartPosition = _pos;
                            _currentCharacter.TargetPosition = _endPos;
                        }
                        else
                        {
                            // An avatar at 0 health stays at its previous target, and its bind is
                            // left unchanged, so it keeps its old animation and does not move.
                            _pos = _currentCharacter.TargetPosition;
                            _endPos = _currentCharacter.TargetPosition;

                            if( _AnimationOwner.GetAvatarGameObject().GetComponent<OTAnimatingSprite>() != null )
                            {
                                _AnimationOwner.GetAvatarGameObject().GetComponent<OTAnimatingSprite>().position = _pos;
                                _AnimationOwner.GetAvatarGameObject().GetComponent<OTAnimatingSprite>().depth = Mathf.RoundToInt( _pos.z );

                            }
                            _AnimationOwner.GetAvatarGameObject().transform.localPosition = _currentCharacter.TargetPosition;
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// Loads frames "_1" up to "_frameCount" into the bind, replacing any earlier list. It sets the
    /// frame time so one pass takes 1.5 seconds, so 6 frames last 0.25 seconds each, and starts a
    /// frame timer.
    /// </summary>
    public void LoadAnimationSprites( STAnimation _Animation, ref SceneCharacterBind _Object )
    {

        _Object.ObjectAnimation = _Animation;
        _Object.AnimationFrames = new List<Sprite>();

        for( int i = 1; i <= _Object.ObjectAnimation.frameCount; i++ )
        {
            _Object.AnimationFrames.Add( Utility.instantiateGameObjectFormBundle( BundleDownloader.BUNDLEID.ANIMATION_PNG, _Object.ObjectAnimation.code + "_" + i, 0 ) );
        }
        _Object.TimerDuration = 1.5f / _Object.ObjectAnimation.frameCount; // Frame rate is hardcoded
        _Object.AnimationTimer = TimerController.SharedInstance().AddTimer( _Object.TimerDuration, Const.NOTIFICATION_TYPE.NONE, null );

    }

    /// <summary>
    /// Advances a frame animation by one step. It shows the first frame left, removes it from the
    /// list and starts a timer whose destruction calls this method again. When the frames run out,
    /// a screen animation in an active space-combat challenge picks the next sequence, and
    /// otherwise the last frame stays on screen.
    /// </summary>
    public void PlayScreenAnimation( SceneCharacterBind _Object )
    {
        if( _Object.AnimationFrames.Count > 0 )
        {
            _Object.Object.GetComponent<SpriteRenderer>().sprite = _Object.AnimationFrames[0];
            // Frames are used up as they are shown, so a sequence plays once. Replaying it needs
            // LoadAnimationSprites again.
            _Object.AnimationFrames.RemoveAt( 0 );
            _Object.AnimationTimer = TimerController.SharedInstance().AddTimer( _Object.TimerDuration, Const.NOTIFICATION_TYPE.NONE, null );
        }
        else if( _Object.ObjectAnimation.animationCategory == "ScreenAnimation" &&
                    ChallengeControl.SharedInstance().GetCurrentChallenge() != null &&
                    ChallengeControl.SharedInstance().GetCurrentChallenge().GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT &&
                    ChallengeControl.SharedInstance().GetCurrentChallenge().GetState() == EChallengeState.IN_CHALLENGE )
        {
            // After "o1260" ends, "o868" follows while enemies remain. With no enemies left, the
            // scene timer resumes and the challenge menu is told to run SetSuccess.
            if( _Object.ObjectAnimation.code == "o1260" )
            {
                if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetEnemyCount() > 0 )
                {
                    LoadAnimationSprites( new STAnimation( HashTableRetrieval.GetHashTableFromStringCode( "oc60-" + "o868" ) ), ref _Object );
                    PlayScreenAnimation( _Object );
                }
                else
                {
                    ResumeSceneTimer();
                    // m_bIsTrainingChallenge chooses which challenge menu object receives the
                    // result.
                    GameObject characterPtrRef = MainDriver.GetSharedInstance().m_bIsTrainingChallenge == true ? UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_3 : UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_0;
                    characterPtrRef.GetComponent<ChallengeUI2014>().InvokeResult( "SetSuccess" );
                }
            }
            else if( _Object.ObjectAnimation.code == "o868" ||
                _Object.ObjectAnimation.code == "o2187" )
            {
                // The crosshair is shown only when the cube manager exists and holds at least 5
                // attack cubes. Showing it is allowed in either case.
                if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager() != null && ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetAttackCubesCount() >= 5 )
                {
                    GameObject crossHair = ( MainDriver.GetSharedInstance().m_bIsTrainingChallenge == true ? UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_3 : UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_0 ).transform.FindChild( "RightAnchor" ).FindChild( "CrossHair" ).gameObject;
                    if( crossHair != null )
                    {
                        crossHair.GetComponent<UISprite>().enabled = true;
                        crossHair.GetComponent<BoxCollider>().enabled = true;
                    }
                }
                ChallengeControl.SharedInstance().GetCurrentChallenge().m_AllowShowCrosshair = true;

                // Goes back to the idle screen animation recorded in StartScene and makes it the
                // current screen object.
                LoadAnimationSprites( new STAnimation( HashTableRetrieval.GetHashTableFromStringCode( "oc60-" + m_IdleAnimationCode ) ), ref _Object );
                m_ScreenObject = _Object;
                PlayScreenAnimation( _Object );

            }
            else
            {
                // A pending explosion hides and disables the crosshair, plays the explosion sound
                // once, clears the flag and runs "o1260". That sequence then leads to "o868" or to
                // success, as handled above.
                if( m_PlayExplosion )
                {
                    GameObject crossHair = ( MainDriver.GetSharedInstance().m_bIsTrainingChallenge == true ? UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_3 : UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_0 ).transform.FindChild( "RightAnchor" ).FindChild( "CrossHair" ).gameObject;
                    if( crossHair != null )
                    {
                        crossHair.GetComponent<UISprite>().enabled = false;
                        crossHair.GetComponent<BoxCollider>().enabled = false;
                        ChallengeControl.SharedInstance().GetCurrentChallenge().m_AllowShowCrosshair = false;
                    }

                    SoundManager.SharedInstance.playSound( SoundManager.ALLSOUNDS.ID_ShipExplosion, 1f, false, 1, 0 );
                    m_PlayExplosion = false;
                    LoadAnimationSprites( new STAnimation( HashTableRetrieval.GetHashTableFromStringCode( "oc60-" + "o1260" ) ), ref _Object );
                    PlayScreenAnimation( _Object );
                }
                else if( _Object.ObjectAnimation.parentAnimation.Length > 0 )
                {
                    // Start gathering cube
                    if( ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager() != null && ChallengeControl.SharedInstance().GetCurrentChallenge().GetCubeManager().GetAttackCubesCount() >= 5 )
                    {
                        GameObject crossHair = ( MainDriver.GetSharedInstance().m_bIsTrainingChallenge == true ? UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_3 : UIController.GetSharedInstance().m_ptrChallengeMenu_1_5_0 ).transform.FindChild( "RightAnchor" ).FindChild( "CrossHair" ).gameObject;
                        if( crossHair != null )
                        {
                            crossHair.GetComponent<UISprite>().enabled = true;
                            crossHair.GetComponent<BoxCollider>().enabled = true;
                        }
                    }

                    LoadAnimationSprites( new STAnimation( HashTableRetrieval.GetHashTableFromStringCode( "oc60-" + m_IdleAnimationCode ) ), ref _Object );
                    m_ScreenObject = _Object;
                    PlayScreenAnimation( _Object );
                    ResumeSceneTimer();
                }
            }
        }
    }

    // Pause the current scene timer
    public void PauseSceneTimer()
    {
        // Does nothing before the first scene has created a timer, or after the callback has
        // cleared it.
        if( m_SceneTimer != null )
        {
            m_SceneTimer.PauseTimer();
        }
    }

    // Resume the current scene timer
    public void ResumeSceneTimer()
    {
        // ResumeTimer is called with true, the same argument ResumeScene passes to the frame
        // timers.
        if( m_SceneTimer != null )
        {
            m_SceneTimer.ResumeTimer( true );
        }
    }



    /// <summary>
    /// Does nothing while _timerShake holds a timer. Otherwise it doubles the duration, vibrates
    /// the device, starts the shared shake and stores a timer for that doubled time, so a 3-second
    /// scene gives a 6-second timer.
    /// </summary>
    public void shakeScreen( int duration )
    {
        if( _timerShake == null )
        {
            duration *= 2;
            Handheld.Vibrate();
            Shake _shake = Shake.getSharedInstance();
            _shake.startShaking();
            _timerShake = TimerController.SharedInstance().AddTimer( duration, Const.NOTIFICATION_TYPE.NONE, null );
        }
    }
    /// <summary>
    /// The per-frame step behind Update. It moves phaser shots, updates crew avatars, moves binds
    /// toward their targets and attaches speech bubbles, and it does nothing while paused.
    /// </summary>
    void PlayScene( StoryScene scene )
    {
        if( !m_bPaused )
        {
            for( int i = 0; i < m_PhaserFire.Count; i++ )
            {
                // Shots move at 6500 world units per second toward the target's current position,
                // so they follow a moving target. Within 1 unit they count as landed.
                if( Vector3.Distance( m_PhaserFire[i].fireObject.transform.position, m_PhaserFire[i].destination.GetAvatarGameObject().transform.position ) > 1 )
                {
                    // Move the fire towards it's destination
                    m_PhaserFire[i].fireObject.transform.position = Vector3.MoveTowards( m_PhaserFire[i].fireObject.transform.position,
                                                                                        m_PhaserFire[i].destination.GetAvatarGameObject().transform.position,
                                                                                        6500 * Time.deltaTime );
                }
                else // Fire reached it's destination
                {
                    // The landed shot is sent with the event before its sprite is destroyed and it
                    // leaves the list. The i-- makes sure the next shot, which moved into this
                    // index, is not skipped.
                    EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_PHASER_REACHED, m_PhaserFire[i] );
                    UnityEngine.Object.Destroy( m_PhaserFire[i].fireObject );
                    m_PhaserFire.RemoveAt( i );
                    i--;
                    // Resume the scene if there are no more phaser fire
                    if( m_PhaserFire.Count == 0 )
                    {
                        ResumeSceneTimer();
                    }
                }
            }

            // Move characters/Screen
            for( int i = 0; m_SceneCharacterBind != null && i < m_SceneCharacterBind.Count; i++ )
            {
                //Control CREW Animation for the bind object
                if( m_SceneCharacterBind[i] != null && m_SceneCharacterBind[i].ObjectAvatar != null && m_SceneCharacterBind[i].ObjectAvatar.GetAvatarInfo().categoryCode == "oc24" )
                {
                    // A bound "oc24" avatar that is not in the crew avatar list has its Update
                    // called from here.
                    if( !CharacterControl.SharedInstance().m_pszCrewAvatarList.Contains( m_SceneCharacterBind[i].ObjectAvatar ) )
                    {
                        m_SceneCharacterBind[i].ObjectAvatar.Update();
                    }
                }
                // For non-humanoid alien infos, the first child's local position is reset to zero
                // every frame.
                if( m_SceneCharacterBind[i] != null && m_SceneCharacterBind[i].ObjectAvatar != null && m_SceneCharacterBind[i].ObjectAvatar.GetAvatarInfo().GetType() == typeof( AvatarAlienInfo ) && !( (AvatarAlienInfo)m_SceneCharacterBind[i].ObjectAvatar.GetAvatarInfo() ).isHumanoid )
                {
                    m_SceneCharacterBind[i].Object.transform.GetChild( 0 ).localPosition = Vector3.zero;
                }

                // Move the animation around the screen
                if( m_SceneCharacterBind[i] != null && m_SceneCharacterBind[i].Object != null &&
                    m_SceneCharacterBind[i].StartPosition != m_SceneCharacterBind[i].TargetPosition &&
                    Vector3.Distance( m_SceneCharacterBind[i].Object.transform.localPosition, m_SceneCharacterBind[i].TargetPosition ) > 1 )
                {

                    // Speed is path length divided by SceneDuration, so the full path takes one
                    // scene duration. From (0, 0) to (120, 0) over 4 seconds that is 30 units per
                    // second. Only x and y are stepped, and z is set to the target's z.
                    float _MovingSpeed = ( Vector3.Distance( m_SceneCharacterBind[i].StartPosition, m_SceneCharacterBind[i].TargetPosition ) / scene.SceneDuration ) * Time.deltaTime;
                    Vector2 _Position = new Vector2( m_SceneCharacterBind[i].Object.transform.localPosition.x, m_SceneCharacterBind[i].Object.transform.localPosition.y );
                    _Position = Vector2.MoveTowards( _Position, m_SceneCharacterBind[i].TargetPosition, _MovingSpeed );
                    // Without a challenge, every bind moves, and bound avatars switch to the walk
                    // state. In a challenge, only binds with a living avatar move, so background
                    // objects stay still.
                    if( m_Challenge == null )
                    {
                        if( m_SceneCharacterBind[i].ObjectAvatar != null && m_SceneCharacterBind[i].ObjectAvatar.GetState() != E_AVATAR_STATES.STATE_WALK )
                        {
                            m_SceneCharacterBind[i].ObjectAvatar.SetState( E_AVATAR_STATES.STATE_WALK );
                        }
                        if( m_SceneCharacterBind[i].Object.GetComponent<OTAnimatingSprite>() != null )
                        {
                            m_SceneCharacterBind[i].Object.GetComponent<OTAnimatingSprite>().position = _Position;
                        }
                        m_SceneCharacterBind[i].Object.transform.localPosition = new Vector3( _Position.x,
                                                                                            _Position.y,
                                                                                            m_SceneCharacterBind[i].TargetPosition.z );
                    }
                    else if( m_Challenge != null && m_SceneCharacterBind[i].ObjectAvatar != null )
                    {
                        int _iAvatarIndex = m_Challenge.GetAllChallengeCharactersList().IndexOf( m_SceneCharacterBind[i].ObjectAvatar );

                        if( m_Challenge.GetAllChallengeCharactersHealthList()[_iAvatarIndex] > 0 )
                        {
                            if( m_SceneCharacterBind[i].ObjectAvatar.GetState() != E_AVATAR_STATES.STATE_WALK )
                            {
                                m_SceneCharacterBind[i].ObjectAvatar.SetState( E_AVATAR_STATES.STATE_WALK );
                            }
                            if( m_SceneCharacterBind[i].Object.GetComponent<OTAnimatingSprite>() != null )
                            {
                                m_SceneCharacterBind[i].Object.GetComponent<OTAnimatingSprite>().position = _Position;
                            }
                            m_SceneCharacterBind[i].Object.transform.localPosition = new Vector3( _Position.x,
                                                                                                _Position.y,
                                                                                                m_SceneCharacterBind[i].TargetPosition.z );
                        }
                    }

                }

                // Bubbles are skipped for avatars at 0 health. Otherwise a bubble is added once
                // per object, when this scene's character for the id has text and the object has
                // no BubbleText child.
                if(m_SceneCharacterBind[i]!=null && m_SceneCharacterBind[i].Object!=null)
                {
                    if(m_SceneCharacterBind[i].ObjectAvatar != null && m_Challenge != null)
                    {
                        int _iAvatarIndex = m_Challenge.GetAllChallengeCharactersList().IndexOf( m_SceneCharacterBind[i].ObjectAvatar );

                        if(m_Challenge.GetAllChallengeCharactersHealthList()[_iAvatarIndex] <= 0)
                        {
                            continue;
                        }
                    }

                    StorySceneCharacter _SpeechBubbleTarget = scene.FindCharacterByStringID( m_SceneCharacterBind[i].ObjectCode);
                    if( _SpeechBubbleTarget != null && _SpeechBubbleTarget.OfficerId == m_SceneCharacterBind[i].ObjectCode &&
                        _SpeechBubbleTarget.BubbleText.Length > 0 &&
                        m_SceneCharacterBind[i].Object.transform.FindChild( "BubbleText" ) == null  )
                    {
                        // Create speechbubble
                        GameObject _SpeechBubbleObject = new GameObject( "BubbleText" );
                        _SpeechBubbleObject.transform.parent = m_SceneCharacterBind[i].Object.transform;
                        // The bubble is a child of the object, squashed to 0.75 height and placed
                        // 1 unit lower in z than its owner before the offsets below.
                        _SpeechBubbleObject.transform.localScale = new Vector3( 1, 0.75f, 1 );
                        _SpeechBubbleObject.transform.position = new Vector3( m_SceneCharacterBind[i].Object.transform.position.x,
                                                                                m_SceneCharacterBind[i].Object.transform.position.y,
                                                                                m_SceneCharacterBind[i].Object.transform.position.z - 1 );

                        // Set speechbubble position
                        if( m_SceneCharacterBind[i].ObjectAnimation.animationCategory != "ScreenAnimation" && m_SceneCharacterBind[i].ObjectAnimation.code != "o854" )
                        {
                            Vector3 _SpeechBubbleTargetPosition = new Vector3( _SpeechBubbleObject.transform.localPosition.x,
                                                                                _SpeechBubbleObject.transform.localPosition.y + m_SceneCharacterBind[i].Object.transform.lossyScale.y + 15,
                                                                                _SpeechBubbleObject.transform.localPosition.z );
                            if( m_SceneCharacterBind[i].ObjectAvatar != null && m_Challenge != null )
                            {
                                if( m_Challenge.GetState() == EChallengeState.IN_CHALLENGE )
                                {
                                    if( m_Challenge.GetChallengeInfo().challengeType == EChallengeType.CHARACTER_COMBAT || m_Challenge.GetChallengeInfo().challengeType == EChallengeType.SPACE_COMBAT )
                                    {
                                        _SpeechBubbleTargetPosition.y += 15;
                                    }
                                }
                            }
                            _SpeechBubbleObject.transform.localPosition = _SpeechBubbleTargetPosition;
                        }
                        else if( m_SceneCharacterBind[i].ObjectAnimation.code != "o854" )
                        {
                            _SpeechBubbleObject.transform.localPosition = new Vector3( _SpeechBubbleObject.transform.localPosition.x - ( m_SceneCharacterBind[i].Object.transform.lossyScale.x ),
                                                                                        _SpeechBubbleObject.transform.localPosition.y + 15,
                                                                                        _SpeechBubbleObject.transform.localPosition.z );
                        }
                        else
                        {
                            _SpeechBubbleObject.transform.localPosition = new Vector3( _SpeechBubbleObject.transform.localPosition.x - 15,
                                                                                        _SpeechBubbleObject.transform.localPosition.y + 30,
                                                                                        _SpeechBubbleObject.transform.localPosition.z );
                        }

                        SpeechBubble _SpeechBubbleObjectScript = _SpeechBubbleObject.AddComponent<SpeechBubble>();
                        _SpeechBubbleObjectScript.addNewMessage( _SpeechBubbleTarget.BubbleText, _SpeechBubbleObject.transform );
                    }
                }
            }
        }
    }

    /// <summary>
    /// A linear search by object reference that returns the first match, or null when none matches.
    /// It expects m_SceneCharacterBind to exist.
    /// </summary>
    public SceneCharacterBind FindSceneCharacterBindByGameObject( GameObject _object )
    {
        foreach( SceneCharacterBind _bind in m_SceneCharacterBind )
        {
            if( _bind.Object == _object )
            {
                return _bind;
            }
        }
        return null;

    }

    public List<SceneCharacterBind> GetSceneCharacterBind()
    {
        return m_SceneCharacterBind;
    }

    /// <summary>
    /// Must be called each frame by the owner, since it is the only thing that drives PlayScene.
    /// </summary>
    public void Update()
    {
        PlayScene( m_CurrentScene );
    }

    #region EventHandler
    /// <summary>
    /// Called by the constructor and undone by UnRegisterEvents from Destroy. Without that call,
    /// the shared EventHandler keeps delivering events to this instance.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener( EventId.EVENT_TIMER_DESTROYED, this );
        EventHandler.SharedInstance().AddListener( EventId.EVENT_FIRST, this );
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_TIMER_DESTROYED, this );
        EventHandler.SharedInstance().RemoveListener( EventId.EVENT_FIRST, this );
    }

    public void Event_Handler_Callback( EventId type, System.Object data )
    {
        switch( type )
        {
            // Each destroyed timer is checked against the scene timer, the avatar-load delay and
            // the bubble hold in that order. Independently of those checks, every bind's frame
            // timer is checked, so one event can advance a frame as well as a scene.
            case EventId.EVENT_TIMER_DESTROYED:
                {
                    if( (Timer)data == m_SceneTimer )
                    {
                        // Check if the scene is last scene and is the scene playing a speech bubble
                        SpeechBubble _SpeechBubbleInScene = UnityEngine.Object.FindObjectOfType<SpeechBubble>();
                        // FindObjectOfType finds any one SpeechBubble. If the scene time ran out
                        // with a bubble present, the story waits 2 more seconds. If time was left,
                        // which happens when EVENT_FIRST raised this event early, the bubble is
                        // removed and the story moves on at once. With no bubble, it moves on.
                        if( _SpeechBubbleInScene != null && m_SceneTimer.GetTimeRemaining() <= 0 )
                        {
                            m_SceneTimer = null;
                            m_ExtraSpeechBubbleTime = TimerController.SharedInstance().AddTimer( 2, Const.NOTIFICATION_TYPE.NONE, null );

                        }
                        else if( _SpeechBubbleInScene != null && m_SceneTimer.GetTimeRemaining() > 0 ) // If the scene is not the last scene and is still playing a speech bubble. Destroy the speechbubble and progress to next scene
                        {
                            m_SceneTimer = null;
                            UnityEngine.Object.Destroy( _SpeechBubbleInScene.gameObject );
                            // The next index is one past the current scene. Past the last scene,
                            // EVENT_STORY_COMPLETE is raised with the challenge, which may be
                            // null.
                            int _iSceneIndex = m_CurrentStory.Scenes.IndexOf( m_CurrentScene ) + 1;
                            if( _iSceneIndex < m_CurrentStory.Scenes.Count )
                            {
                                m_CurrentScene = m_CurrentStory.Scenes[_iSceneIndex];
                                StartScene( m_CurrentStory, m_CurrentScene );
                            }
                            else
                            {
                                EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_STORY_COMPLETE, m_Challenge );
                            }
                        }
                        else // Story scene has finished and it is not the last scene. Progress to next scene. If it is the last scene. Story has ended
                        {
                            m_SceneTimer = null;
                            int _iSceneIndex = m_CurrentStory.Scenes.IndexOf( m_CurrentScene ) + 1;
                            if( _iSceneIndex < m_CurrentStory.Scenes.Count )
                            {
                                m_CurrentScene = m_CurrentStory.Scenes[_iSceneIndex];
                                StartScene( m_CurrentStory, m_CurrentScene );
                            }
                            else
                            {
                                EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_STORY_COMPLETE, m_Challenge );
                            }
                        }
                    }
                    else if( (Timer)data == m_DelayToLoadAvatar )
                    {
                        // Cleared before LoadAvatarData runs, so a repeated event for this timer
                        // is ignored.
                        m_DelayToLoadAvatar = null;
                        LoadAvatarData();
                    }
                    else if( (Timer)data == m_ExtraSpeechBubbleTime )
                    {
                        m_ExtraSpeechBubbleTime = null;
                        SpeechBubble _SpeechBubbleInScene = UnityEngine.Object.FindObjectOfType<SpeechBubble>();
                        // check for speech bubble in scene and then destroy it
                        if( _SpeechBubbleInScene != null )
                        {
                            UnityEngine.Object.Destroy( _SpeechBubbleInScene.gameObject );
                        }
                        int _iSceneIndex = m_CurrentStory.Scenes.IndexOf( m_CurrentScene ) + 1;
                        if( _iSceneIndex < m_CurrentStory.Scenes.Count )
                        {
                            m_CurrentScene = m_CurrentStory.Scenes[_iSceneIndex];
                            StartScene( m_CurrentStory, m_CurrentScene );
                        }
                        else
                        {
                            EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_STORY_COMPLETE, m_Challenge );
                        }
                    }

                    // Runs for every timer event. A matching frame timer shows the next frame, or
                    // ends or chains the screen sequence.
                    if( m_SceneCharacterBind != null )
                    {
                        for( int i = 0; i < m_SceneCharacterBind.Count; i++ )
                        {
                            if( m_SceneCharacterBind[i].AnimationTimer != null && (Timer)data == m_SceneCharacterBind[i].AnimationTimer )
                            {
                                PlayScreenAnimation( m_SceneCharacterBind[i] );
                            }
                        }
                    }
                    break;
                }
            // A skip request. In a challenge it is ignored while the challenge is IN_CHALLENGE or
            // PAUSED. If another scene exists, it raises the destroyed event for the scene timer,
            // or else for the bubble hold, which moves the story on early. The timer itself keeps
            // running, but the handler has already cleared the field, so the timer's real
            // destruction no longer matches it.
            case EventId.EVENT_FIRST:
                {
                    if( m_Challenge != null )
                    {
                        if( m_Challenge.GetState() != EChallengeState.IN_CHALLENGE && m_Challenge.GetState() != EChallengeState.PAUSED )
                        {
                            int _iSceneIndex = m_CurrentStory.Scenes.IndexOf( m_CurrentScene ) + 1;
                            if( _iSceneIndex < m_CurrentStory.Scenes.Count )
                            {
                                if( m_SceneTimer != null )
                                {
                                    EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_TIMER_DESTROYED, m_SceneTimer );
                                }
                                else if( m_ExtraSpeechBubbleTime != null )
                                {
                                    EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_TIMER_DESTROYED, m_ExtraSpeechBubbleTime );

                                }
                            }
                            else
                            {
                                // On the last scene, the bubble is removed and the story
                                // completes, unless a ChallengeOverlay object exists.
                                SpeechBubble _SpeechBubbleInScene = UnityEngine.Object.FindObjectOfType<SpeechBubble>();
                                if( _SpeechBubbleInScene != null )
                                {
                                    UnityEngine.Object.Destroy( _SpeechBubbleInScene.gameObject );
                                }
                                if( UnityEngine.GameObject.Find( "ChallengeOverlay" ) == null )
                                {
                                    EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_STORY_COMPLETE, m_Challenge );

                                }
                            }
                        }
                    }
                    else
                    {
                        int _iSceneIndex = m_CurrentStory.Scenes.IndexOf( m_CurrentScene ) + 1;
                        if( _iSceneIndex < m_CurrentStory.Scenes.Count )
                        {
                            // Without a challenge, the scene timer or else the bubble hold timer
                            // is re-raised, as in the challenge path.
                            if( m_SceneTimer != null )
                            {
                                EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_TIMER_DESTROYED, m_SceneTimer );
                            }
                            else if( m_ExtraSpeechBubbleTime != null )
                            {
                                EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_TIMER_DESTROYED, m_ExtraSpeechBubbleTime );
                            }
                        }
                        else
                        {
                            SpeechBubble _SpeechBubbleInScene = UnityEngine.Object.FindObjectOfType<SpeechBubble>();
                            if( _SpeechBubbleInScene != null )
                            {
                                UnityEngine.Object.Destroy( _SpeechBubbleInScene.gameObject );
                            }
                            // Without a challenge, the story-complete event carries null as its
                            // data.
                            EventHandler.SharedInstance().TriggerEvent( EventId.EVENT_STORY_COMPLETE, null );

                        }
                    }
                    break;
                }
        }
    }
    #endregion
}
