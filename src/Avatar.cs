/*
 * Builds and drives one on-ship character: an officer, a crew member, an individually defined
 * human or an alien. Each is backed by an entity hashtable from MainDriver.g_hashEntityGroups and
 * a sprite GameObject built from prefabs, Resources containers or downloaded bundles. The
 * constructor picks assets by role, tints sprites, places the avatar on a tile and records a first
 * state snapshot. Update, called from outside each frame, then fades, walks the PathFinder path
 * and runs the MoveInRoom hotspot cycle, while SetState routes every animation change through
 * OnStateChange. CharacterControl lists, EventHandler events, TimerController timers and
 * SessionManager saves link the avatars together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Implements IEventListener so that Event_Handler_Callback receives the five events subscribed in
/// RegisterEvents. Destroy has to be called to unsubscribe and to release OT containers and
/// animations that no other listed avatar uses.
/// </summary>
public class Avatar : IEventListener{

    /*m_OfficerRole is to identify which officer type this is - captain, communications, engineers etc. */
    private EAvatarRole m_eAvatarRole;

    /// <summary>
    /// Set once in the constructor. It comes from the officer or human info for those roles, from a
    /// random roll or the saved crew details for crew, and is NONE for aliens. Prefab choice and
    /// the animation borrowing in OnStateChange both key on it.
    /// </summary>
    public readonly EAvatarGender m_eAvatarGender;

    /*This variable keeps track of which tile(door) the avatars are currently positioned at, foremost during the start of any new
     * game, which makes pathfinding easier & can also be initialised by the Pathfinder script whenever the avatar's position is
     * moved externally to some other tile. */
    private Tile m_ptrCurrentOccupiedTile;
    /// <summary>
    /// May be null for avatars built without a start tile until Update's raycast or SetCurrentTile
    /// assigns one. SetCurrentTile, SetTargetTile and the walk code dereference it directly.
    /// </summary>
    public  Tile GetCurrentOccupiedTile()
    {
        return m_ptrCurrentOccupiedTile;
    }

    public void SetCurrentOccupiedTile(Tile _tile)
    {
        m_ptrCurrentOccupiedTile = _tile;
    }

    /*TargetTile works just like OriginTile & is assigned to a tile that is about to be occupied.*/
	private Tile m_ptrTargetTile;

    /*OriginTile is the position when the game is started, it gets assigned first - it is of type Door. */
    private Tile m_ptrOriginTile;

    /// <summary>
    /// Identifier of the origin tile's room. Officers keep 0, which makes GetOriginTile return
    /// m_ptrOriginTile directly. Other avatars store their start room's identifier, so their origin
    /// is looked up through Room.g_RoomMap and follows that room.
    /// </summary>
    private int m_OriginTileUniqueIdentifier;

    /// <summary>
    /// Update clears this to null on every frame in which the avatar steps along a solved path.
    /// </summary>
    public Tile GetPreviousTargetTile()
    {
        return m_ptrPreviousTargetTile;
    }

    public void SetPreviousTargetTile(Tile tile)
    {
        m_ptrPreviousTargetTile = tile;
    }

    private Tile m_ptrPreviousTargetTile;
    private int m_TargetTileUniqueIdentifier;

    /// <summary>
    /// Puts the avatar on _Target. With _TeleportToTile it also moves the GameObject onto the tile
    /// and reparents it. It resets the PathFinder to start at this tile with no path and no end,
    /// which stops Update's walk. Without teleporting, only the tile, name, layer and PathFinder
    /// start change and the GameObject stays where it is; SetTargetTile uses this when the avatar
    /// already stands on its target. Both paths mark ENTERED_ROOM and set state NONE, so the next
    /// MoveInRoom chooses a hotspot in the new tile.
    /// </summary>
    public void SetCurrentTile(Tile _Target,bool _TeleportToTile = true)
    {
        if (_TeleportToTile)
        {
            // Requires a current tile: the avatar leaves the walking list of the tile it stood on
            // before the switch.
            m_ptrCurrentOccupiedTile.m_AvatarsWalkingList.Remove(this);
            m_ptrCurrentOccupiedTile = _Target;
            Vector3 position = m_ptrCurrentOccupiedTile.getPosition();
            if (m_OfficerInfo != null)
            {
                // Officers use their per-rank m_zDepth. When the constructor calls this before its
                // rank switch, the value is still 0, and the constructor overwrites the position
                // right after.
                position.z = m_zDepth;
            }
            else
            {
                // Every non-officer is placed at z -15, the same value the constructor uses for
                // them.
                position.z = -15;
            }
            m_ptrGameObject.transform.position = position;
            // The entity hashtable must hold a 'label' key, otherwise ToString on the missing
            // value throws.
            m_ptrGameObject.name = m_hashAvatarData["label"].ToString();
            // The layer change recurses through the children but leaves the notification and
            // beam-effect children on their own layer; see ChangeAvatarLayer.
            ChangeAvatarLayer(m_ptrGameObject.transform, LayerMask.NameToLayer("Player"));
            // Requires a scene object named MapRootObject with a child named Avatars.
            m_ptrGameObject.transform.parent = GameObject.Find("MapRootObject").transform.FindChild("Avatars");
            m_ptrPathFinder = m_ptrGameObject.GetComponent<PathFinder>();
            m_ptrPathFinder.start = m_ptrCurrentOccupiedTile.getTileGameObject();
            m_ptrPathFinder.solvedPath.Clear();
            m_ptrPathFinder.end = null;
            // _Target is now the current tile, so this takes the avatar off the walking list that
            // SetTargetTile may have put it on.
            _Target.m_AvatarsWalkingList.Remove(this);
            // ENTERED_ROOM together with state NONE makes the next Update call MoveInRoom, which
            // then picks a hotspot.
            currentMoveTypeState = EMoveType.ENTERED_ROOM;
            SetState(E_AVATAR_STATES.NONE);
        }
        else
        {
            m_ptrCurrentOccupiedTile = _Target;
            m_ptrGameObject.name = m_hashAvatarData["label"].ToString();
            ChangeAvatarLayer(m_ptrGameObject.transform, LayerMask.NameToLayer("Player"));
            m_ptrPathFinder = m_ptrGameObject.GetComponent<PathFinder>();
            m_ptrPathFinder.start = m_ptrCurrentOccupiedTile.getTileGameObject();
            currentMoveTypeState = EMoveType.ENTERED_ROOM;
            SetState(E_AVATAR_STATES.NONE);
        }

        // Frees the origin tile's crew slot whenever the avatar is set onto any other tile.
        if (m_ptrCurrentOccupiedTile != GetOriginTile())
        GetOriginTile().setAssignedCrew(null);
    }

    /*m_eAvatarGender specifies the gender of the avatar, to apply different animations - currently only for humans.*/


    /*Active - Avatars get activated the moment they are in the room, otherwise get deactivated by the room(un-occupy)*/

    public Avatar(string hashTableCode, Tile startTile = null, bool addToList = true) : this(startTile, hashTableCode.Split('-')[0].Trim() == "oc110" ? EAvatarRole.OFFICER : hashTableCode.Split('-')[0].Trim() == "oc24" ? EAvatarRole.CREW :  hashTableCode.Split('-')[0].Trim() == "oc100" ? EAvatarRole.ALIEN : EAvatarRole.INDIVIDUAL_AVATAR, hashTableCode.Split('-')[1].Trim(), addToList,null)
    {

    }

    /// <summary>
    /// Entity codes that, prefixed with 'oc55-', resolve through HashTableRetrieval to STColor
    /// tables. A crew avatar draws one at random for its hair tint, m_HeadColor, when no saved
    /// color applies.
    /// </summary>
    private static string[] hairColors = { "o136", "o137", "o138", "o139", "o140", "o141" };
    /// <summary>
    /// Same scheme for the skin tint in m_BodyColor, which is applied to head, hands, legs, and at
    /// half brightness to nose and mouth.
    /// </summary>
    private static string[] headColors = {"o142", "o143", "o144", "o145"};
    /// <summary>
    /// Static, so all avatars share one Generation. Each constructor and each SetUniformCode call
    /// replaces it, and SetUniformColor and SetUniformAnimation read whichever one was set last.
    /// When the officer branch swaps in an officer's own generation, that one stays current for
    /// every later reader until something replaces it.
    /// </summary>
    private static Generation m_generation;

    #region INITIALISATION

    /// <summary>
    /// Builds the avatar in three phases: the role switch loads data, info object and GameObject;
    /// the start-tile block places it; the tail registers it, saves its first snapshot and
    /// subscribes to events. The string overload above splits its code at '-'. Prefix oc110 selects
    /// OFFICER, oc24 CREW, oc100 ALIEN and any other prefix INDIVIDUAL_AVATAR, and the text after
    /// the dash is the entity code, so 'oc24-o22' builds crew entity o22. A code without '-' throws
    /// when index 1 is read.
    /// </summary>
    public Avatar(Tile startTile = null, EAvatarRole avatarRole = EAvatarRole.CREW, string entityCode = "default", bool addToList = true, SessionCrewPositionCodeInfo crewDetails = null)
    {
        /*When reconnected after the app gets paused, the player setting might get lost, so the uniform is set again
             * based on how it was saved in session. */

        string uniformFromSession = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["officersDressCode"].ToString();
        // The session's officersDressCode names a Generation entity in group oc89. It is loaded
        // before the role switch for every role, so crew uniforms also follow the saved dress
        // code.
        m_generation = null;
        Hashtable generationHashTable = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups["oc89"])["entities"])[uniformFromSession] as Hashtable;
        m_generation = new Generation(generationHashTable);
        // Each case has to leave m_hashAvatarData, m_AvatarInfo and m_ptrGameObject set, because
        // the code after the switch reads all three.
        switch (avatarRole)
        {
            case EAvatarRole.OFFICER:
                // Officers use -1 as crew id. GetCrewByUniqueId only searches the crew list in any
                // case.
                m_CrewUniqueId = -1;
                    Hashtable hashTableAvatar = MainDriver.g_hashEntityGroups["oc110"] as Hashtable;
                    // Entity code 'default' falls back to o1829. The Hashtable indexer returns the
                    // stored table itself, so the saved skill values written below go into
                    // MainDriver's shared entity data.
                    m_hashAvatarData = ((Hashtable)hashTableAvatar["entities"])[entityCode == "default"? "o1829": entityCode] as Hashtable;
                    string officerGeneration = null;
                    if (m_hashAvatarData.ContainsKey("officerGeneration"))
                    {
                        officerGeneration = m_hashAvatarData["officerGeneration"].ToString();
                    }

                    // An officer whose data names a generation other than the session one is drawn
                    // in its own generation. Because m_generation is static, the replacement stays
                    // in effect until the next avatar constructor or SetUniformCode reloads it.
                    if (officerGeneration != null && officerGeneration.CompareTo(uniformFromSession) != 0)
                    {
                        m_generation = null;
                        Hashtable generationOfficerHashTable = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups["oc89"])["entities"])[officerGeneration] as Hashtable;
                        m_generation = new Generation(generationOfficerHashTable);
                    }

                    Hashtable session = SessionManager.SharedInstance().GetOfficerDetailsSession();
                    // Purchased officers have saved stats, process time and type, training code
                    // and location key in the session. These are copied over the entity data so
                    // that the OfficerInfo built below reads them. An officer with no saved entry
                    // makes the Hashtable indexer return null and keeps the entity defaults.
                    Hashtable purchasedOfficersInfo = session["PurchasedOfiicerCodes"] as Hashtable;

                    Hashtable officerHahTable = purchasedOfficersInfo[entityCode] as Hashtable;
                    if (officerHahTable != null)
                    {
                        string Combat = officerHahTable["Combat"].ToString();
                        string Diplomacy = officerHahTable["Diplomacy"].ToString();
                        string Engineering = officerHahTable["Engineering"].ToString();
                        string Science = officerHahTable["Science"].ToString();
                        string ProcessTime = "0";
                        int ProcessType = 0;
                        string trainingCode = "0";
                        string officerLocationPoint = "0";
                        // Optional keys default to the string '0', and the process type defaults
                        // to the integer 0.
                        if (officerHahTable.ContainsKey("OfficerCurrentProcessTime"))
                        {
                             ProcessTime = officerHahTable["OfficerCurrentProcessTime"].ToString();
                        }
                        if (officerHahTable.ContainsKey("OfficerCurrentProcessType"))
                        {
                          // The process type is parsed to int, while the other saved fields stay
                          // strings. A non-numeric value throws FormatException and ends the
                          // construction.
                          ProcessType =  int.Parse(officerHahTable["OfficerCurrentProcessType"].ToString());
                        }
                        if (officerHahTable.ContainsKey("trainingCode"))
                        {
                            trainingCode = officerHahTable["trainingCode"].ToString();
                        }
                        if (officerHahTable.ContainsKey("OfficerLocatonPointKey"))
                        {
                            officerLocationPoint = officerHahTable["OfficerLocatonPointKey"].ToString();
                        }

                        m_hashAvatarData["Combat"] = Combat;
                        m_hashAvatarData["Diplomacy"] = Diplomacy;
                        m_hashAvatarData["Engineering"] = Engineering;
                        m_hashAvatarData["Science"] = Science;
                        m_hashAvatarData["OfficerCurrentProcessTime"] = ProcessTime;
                        m_hashAvatarData["OfficerCurrentProcessType"] = ProcessType;
                        m_hashAvatarData["trainingCode"] = trainingCode;
                        m_hashAvatarData["OfficerLocatonPointKey"] = officerLocationPoint; 
                    }



               
                // OfficerInfo is built only after the overwrite, so its Combat, Diplomacy,
                // Engineering and Science fields carry the saved values that
                // GetOfficerSkillForType returns.
                m_AvatarInfo = new OfficerInfo(m_hashAvatarData);
                m_OfficerInfo = m_AvatarInfo as OfficerInfo;
                m_CrewInfo = null;
                m_eAvatarGender = m_OfficerInfo.gender;
                // A human officer gets the layered male or female prefab and a head atlas of its
                // own. Any other avatarInfo type takes the single-sprite VIP setup in the else
                // branch.
                if (m_OfficerInfo.avatarInfo.GetType() == typeof(AvatarHumanInfo))
                {
                    m_ptrGameObject = m_eAvatarGender == EAvatarGender.MALE ? Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/OfficerMale") : Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/OfficerFemale");
                    // OT runtime creation mode stays on while the head container and animation are
                    // created, and is switched off at the end of this block.
                    OT.RuntimeCreationMode(true);

                    //Officer Head
                    GameObject go = null;

                    // A prebuilt container prefab under Resources/Avatars/AvatarContainers is
                    // preferred. Otherwise a container is assembled from the individual-avatar
                    // plist and png bundles keyed by the avatar code, and reset so it loads its
                    // frames.
                    GameObject prefab = Resources.Load<GameObject>("Avatars/AvatarContainers/" + ((AvatarHumanInfo)m_OfficerInfo.avatarInfo).code);
                    if (prefab != null)
                    {
                        go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                        m_OTContainer = go.GetComponent<OTSpriteAtlasCocos2D>();
                    }
                    else
                    {
                        go = new GameObject("OfficerHead");
                        m_OTContainer = go.AddComponent<OTSpriteAtlasCocos2D>();
                        m_OTContainer.atlasDataFile = (BundleDownloader.GetSharedInstance()).getTextAsset(BundleDownloader.BUNDLEID.AVATAR_INDIVISUAL_PLIST, ((AvatarHumanInfo)m_OfficerInfo.avatarInfo).code);
                        m_OTContainer.SetTexture(Utility.getTextureFromBundle(BundleDownloader.BUNDLEID.AVATAR_INDIVISUAL_PNG, ((AvatarHumanInfo)m_OfficerInfo.avatarInfo).code));
                        m_OTContainer.reloadData = true;
                        m_OTContainer.ResetContainer(true);
                    }
                    // All containers are parented under OT/Containers, which GameObject.Find must
                    // locate.
                    go.transform.parent = GameObject.Find("OT/Containers").transform;

                    // The animating sprite under the prefab's Head child is pointed at this
                    // officer's own atlas.
                    OTAnimatingSprite head_OTSprites = m_ptrGameObject.transform.FindChild("Head").GetComponentInChildren<OTAnimatingSprite>();
                    head_OTSprites.spriteContainer = m_OTContainer;
                    // If the container is not ready yet, no head animation is bound here, and
                    // OnStateChange's layered branch later borrows one from another officer of the
                    // same gender.
                    if (m_OTContainer.isReady)
                    {
                        // The scene's officer_head animation is cloned, and the clone is renamed
                        // to the avatar code and pointed at this officer's container.
                        GameObject instance = (UnityEngine.Object.Instantiate(GameObject.Find("OT/Animations/officer_head"))) as GameObject;
                        instance.transform.parent = GameObject.Find("OT/Animations").transform;
                        m_OTAnimation = instance.GetComponent<OTAnimation>();
                        m_OTAnimation.name = ((AvatarHumanInfo)m_OfficerInfo.avatarInfo).code;

                        for (var i = 0; i < m_OTAnimation.framesets.Length; i++)
                        {
                            var frameset = m_OTAnimation.framesets[i];
                            frameset.container = m_OTContainer;

                            for (var j = 0; j < frameset.frameNames.Length; j++)
                            {
                                string frameName = frameset.frameNames[j];
                                // The text before the first '_' of each frame name is replaced by
                                // the avatar code, so a frame 'tmpl_talk_2' becomes
                                // '<code>_talk_2' and resolves in this officer's atlas.
                                // string.Replace swaps every occurrence of that prefix in the
                                // name, not only the leading one.
                                frameName = frameName.Replace(frameName.Split('_')[0], ((AvatarHumanInfo)m_OfficerInfo.avatarInfo).code);
                                frameset.frameNames[j] = frameName;
                            }
                        }

                        head_OTSprites.animation = m_OTAnimation;
                        if (head_OTSprites.GetComponent<MeshRenderer>() == null)
                        {
                            m_ptrGameObject.AddComponent<MeshRenderer>();
                        }
                        // The head renders with OT's transparent material carrying this atlas's
                        // texture.
                        head_OTSprites.GetComponent<MeshRenderer>().material = OT.GetMaterial("transparent");
                        head_OTSprites.GetComponent<MeshRenderer>().material.mainTexture = m_OTContainer.texture;
                    }

                    OT.RuntimeCreationMode(false);
                }
                else
                {
                    // Non-human officers are VIPs. They get a root named after the label with one
                    // 'Body' child and a single animating sprite, instead of the layered prefab.
                    SetVIP(true);
                    m_ptrGameObject = new GameObject(((AvatarAlienInfo)m_OfficerInfo.avatarInfo).label);
                    try
                    {
                        GameObject headObject = new GameObject("Body");
                        headObject.transform.parent = m_ptrGameObject.transform;
                        headObject.transform.localPosition = Vector3.zero;
                        // The scale starts at zero, so nothing is visible until the container is
                        // ready and the scale is set from the frame size further down. If the
                        // container never becomes ready here, the sprite stays invisible.
                        headObject.transform.localScale = Vector3.zero;
                        // Entity o2064 gets a fixed downward offset here. OnStateChange applies
                        // its own offset for the same code on every state change.
                        if(((AvatarAlienInfo)m_OfficerInfo.avatarInfo).code == "o2064")
                        {
                            headObject.transform.localPosition = new Vector3(0, -10, 0);
                        }
                        headObject.AddComponent<OTAnimatingSprite>();                        
                        headObject.GetComponent<OTAnimatingSprite>().depth = 1;

                        AvatarAlienInfo info = m_OfficerInfo.avatarInfo as AvatarAlienInfo;
                        // OT.ContainerByName lets VIPs with the same code share one container. On
                        // a miss the search is: the vipContainers prefab by avatar code, then by
                        // officer code, then the alien update bundles.
                        m_OTContainer = OT.ContainerByName(info.code) as OTSpriteAtlasCocos2D;
                        string vipCode = string.Empty;

                        if (m_OTContainer == null)
                        {
                            GameObject go = null;
                            GameObject prefab = Resources.Load<GameObject>("Avatars/vipContainers/" + info.code);
                            if (prefab != null)
                            {
                                vipCode = info.code;
                                go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                                m_OTContainer = go.GetComponent<OTSpriteAtlasCocos2D>();
                            }
                            else
                            {
                                prefab = Resources.Load<GameObject>("Avatars/vipContainers/" + m_OfficerInfo.code);
                                vipCode = m_OfficerInfo.code;
                            }

                            if (prefab != null)
                            {
                                go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                                m_OTContainer = go.GetComponent<OTSpriteAtlasCocos2D>();
                            }
                            else
                            {
                            
                                go = new GameObject();
                                m_OTContainer = go.AddComponent<OTSpriteAtlasCocos2D>();

                                Texture2D texture = Utility.getTextureFromBundle(BundleDownloader.BUNDLEID.AVATAR_ALIEN_PNG_UPDATE, info.code);
                                m_OTContainer.SetTexture(texture);
                                m_OTContainer.atlasDataFile = (BundleDownloader.GetSharedInstance()).getTextAsset(BundleDownloader.BUNDLEID.AVATAR_ALIEN_PLIST_UPDATE, info.code);
                                m_OTContainer.reloadData = true;
                                m_OTContainer.ResetContainer(true);
                            }

                            go.transform.parent = GameObject.Find("OT/Containers").transform;
                            // The container takes the avatar code when the first prefab exists,
                            // and the officer code otherwise. OnStateChange builds frameset names
                            // from this name, so it has to match the frame name prefixes inside
                            // the atlas.
                            m_OTContainer.name = vipCode;
                        }

                        if (m_OTContainer.isReady)
                        {
                            // An animation already registered under the avatar code is reused;
                            // otherwise one is generated from the container's frames.
                            m_OTAnimation = OT.AnimationByName(info.code);
                            if (m_OTAnimation == null)
                            {
                                GameObject instance = new GameObject();
                                m_OTAnimation = instance.AddComponent<OTAnimation>();
                                instance.transform.parent = GameObject.Find("OT/Animations").transform;
                                m_OTAnimation.name = vipCode;
                                // Framesets come from frame order. Every frame whose name ends in
                                // '_0' starts a frameset that runs to the frame before the next
                                // start, and the last one runs to the final frame. With 10 frames
                                // and starts at 0, 4 and 7, the framesets are 0-3, 4-6 and 7-9.
                                // Frames before the first '_0' belong to no frameset.
                                List<int> prefix_00Indices = new List<int>();
                                for (int i = 0; i < m_OTContainer.frameCount; i++)
                                {
                                    if (m_OTContainer.GetFrame(i).name.EndsWith("_0"))
                                    {
                                        prefix_00Indices.Add(i);
                                    }
                                }

                                m_OTAnimation.framesets = new OTAnimationFrameset[prefix_00Indices.Count];
                                for (int i = 0; i < m_OTAnimation.framesets.Length; i++)
                                {
                                    OTAnimationFrameset dictionary = new OTAnimationFrameset();
                                    dictionary.container = m_OTContainer;
                                    dictionary.name = m_OTContainer.GetFrame(prefix_00Indices[i]).name;
                                    dictionary.startFrame = prefix_00Indices[i];
                                    dictionary.endFrame = (i + 1 != m_OTAnimation.framesets.Length) ? prefix_00Indices[i + 1] - 1 : m_OTContainer.frameCount - 1;
                                    m_OTAnimation.framesets[i] = dictionary;
                                }
                                // Every animation generated in this file plays at 4 frames per
                                // second.
                                m_OTAnimation.fps = 4;
                            }

                            headObject.GetComponent<OTAnimatingSprite>().spriteContainer = m_OTContainer;
                            headObject.GetComponent<OTAnimatingSprite>().animation = m_OTAnimation;

                            // A 30 x 40 x 1 trigger box collider is added to the root.
                            m_ptrGameObject.AddComponent<BoxCollider>().isTrigger = true;
                            m_ptrGameObject.GetComponent<BoxCollider>().size = new Vector3(30,40,1);

                            // Playing state NONE before sizing makes OnStateChange attach the
                            // MeshRenderer and start a frameset on the sprite.
                            SetState(E_AVATAR_STATES.NONE);
                            headObject.GetComponent<OTAnimatingSprite>().ForceUpdate();

                            // Size and scale come from the '<container>_o637_0' frame divided by
                            // 2.5, so a 100 x 150 frame is shown at 40 x 60.
                            OTContainer.Frame frame = m_OTContainer.FrameByName(m_OTContainer.name + "_o637_0");
                            headObject.GetComponent<OTAnimatingSprite>().size = new Vector2(frame.size.x / 2.5f, frame.size.y / 2.5f);
                            headObject.transform.localScale = new Vector3(frame.size.x / 2.5f, frame.size.y / 2.5f, 1);
                        }

                    }
                    catch (System.Exception )
                    {
                        // Any failure in the VIP setup destroys the half-built GameObject and
                        // throws a new generic exception. The original exception is not passed on,
                        // and the avatar is not added to any list.
                        Debug.Log("Cannot initialize avatar");
                        UnityEngine.Object.Destroy(m_ptrGameObject);
                        throw new System.Exception("Cannot initialize avatar");
                    }

                }
            // quickTaskNeedTime is readonly and assigned only here and in the crew case;
            // startQuickTaskTimer multiplies it by 60. A missing or non-numeric master value
            // throws here.
            quickTaskNeedTime = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["OfficerNeedTime"].ToString());
            break;
            case EAvatarRole.CREW:
                    Hashtable crewMembers = MainDriver.g_hashEntityGroups["oc24"] as Hashtable;
                    // Crew fall back to entity o22 in group oc24.
                    m_hashAvatarData = ((Hashtable)crewMembers["entities"])[entityCode == "default" ? "o22" : entityCode] as Hashtable;
                    m_AvatarInfo = new CrewInfo(m_hashAvatarData);
                    m_CrewInfo = m_AvatarInfo as CrewInfo;
                    m_OfficerInfo = null;
                    // Without saved crewDetails the look is rolled: gender is 50/50 because
                    // Range(0,100) < 50 covers half the values, and hair and skin colors are
                    // random. With saved details, the stored gender and colors are reused.
                    if (crewDetails == null)
                    {
                        m_eAvatarGender = UnityEngine.Random.Range(0, 100) < 50 ? EAvatarGender.MALE : EAvatarGender.FEMALE;
                        m_ptrGameObject = m_eAvatarGender == EAvatarGender.MALE ? Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/CrewMale") : Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/CrewFemale");

                        Transform bodyParent = m_ptrGameObject.transform.FindChild("Head");
                        // m_HeadColor holds the hair tint taken from hairColors. m_BodyColor holds
                        // the skin tint taken from headColors and is used for head, hands and
                        // legs.
                        m_HeadColor = new STColor(HashTableRetrieval.GetHashTableFromStringCode("oc55-" + hairColors[UnityEngine.Random.Range(0, hairColors.Length)]));
                        m_BodyColor = new STColor(HashTableRetrieval.GetHashTableFromStringCode("oc55-" + headColors[UnityEngine.Random.Range(0, headColors.Length)]));
                        // Head children are matched by substring. A child can match several tests,
                        // and the last matching assignment wins, so a name containing both 'head'
                        // and 'mouth' ends with the darkened tint.
                        for (int i = 0; i < bodyParent.childCount; i++)
                        {
                            Transform trans = bodyParent.GetChild(i);
                            if (trans.name.Contains("hair"))
                            {
                                trans.GetComponent<OTAnimatingSprite>().tintColor = m_HeadColor.color;
                            }

                            if (trans.name.Contains("head"))
                            {
                                trans.GetComponent<OTAnimatingSprite>().tintColor = m_BodyColor.color;
                            }

                            if (trans.name.Contains("nose")|| trans.name.Contains("mouth"))
                            {
                                // Nose and mouth use the skin tint at half brightness with alpha
                                // unchanged; (0.8, 0.6, 0.4) becomes (0.4, 0.3, 0.2).
                                Color tempColor = m_BodyColor.color;
                                tempColor.r /= 2;
                                tempColor.g /= 2;
                                tempColor.b /= 2;
                                trans.GetComponent<OTAnimatingSprite>().tintColor = tempColor;
                            }
                        }
                        // Hands and legs under the Body child take the same skin tint as the head.
                        Transform bodyParent2 = m_ptrGameObject.transform.FindChild("Body");
                        for (int i = 0; i < bodyParent2.childCount; i++)
                        {
                            Transform trans = bodyParent2.GetChild(i);
                            if (trans.name.Contains("hand"))
                            {
                                trans.GetComponent<OTAnimatingSprite>().tintColor = m_BodyColor.color;
                            }

                            if (trans.name.Contains("leg"))
                            {
                                trans.GetComponent<OTAnimatingSprite>().tintColor = m_BodyColor.color;
                            }
                        }
                    }
                    else
                    {
                        // Any saved gender string other than exactly 'Male' gives FEMALE.
                        m_eAvatarGender = crewDetails.gender == "Male" ? EAvatarGender.MALE : EAvatarGender.FEMALE;
                        m_ptrGameObject = m_eAvatarGender == EAvatarGender.MALE ? Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/CrewMale") : Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/CrewFemale");

                        Transform bodyParent = m_ptrGameObject.transform.FindChild("Head");

                        // Saved slot 2 is used for hair and slot 0 for skin, but only when the
                        // value starts with 'oc'; such values go to HashTableRetrieval unchanged.
                        // Otherwise a fresh random color is drawn, so that part of the look can
                        // differ from the saved one.
                        if(crewDetails.headColors[2].StartsWith("oc"))
                        {
                            m_HeadColor = new STColor(HashTableRetrieval.GetHashTableFromStringCode(crewDetails.headColors[2]));
                        }
                        else
                        {
                            m_HeadColor = new STColor(HashTableRetrieval.GetHashTableFromStringCode("oc55-" + hairColors[UnityEngine.Random.Range(0, hairColors.Length)]));
                        }

                        if (crewDetails.headColors[0].StartsWith("oc"))
                        {
                            m_BodyColor = new STColor(HashTableRetrieval.GetHashTableFromStringCode(crewDetails.headColors[0]));
                        }
                        else
                        {
                            m_BodyColor = new STColor(HashTableRetrieval.GetHashTableFromStringCode("oc55-" + headColors[UnityEngine.Random.Range(0, headColors.Length)]));
                        }

                        for (int i = 0; i < bodyParent.childCount; i++)
                        {
                            Transform trans = bodyParent.GetChild(i);
                            if (trans.name.Contains("hair"))
                            {
                                trans.GetComponent<OTAnimatingSprite>().tintColor = m_HeadColor.color;
                            }

                            if (trans.name.Contains("head"))
                            {
                                trans.GetComponent<OTAnimatingSprite>().tintColor = m_BodyColor.color;
                            }

                            if (trans.name.Contains("nose") || trans.name.Contains("mouth"))
                            {
                                Color tempColor = m_BodyColor.color;
                                tempColor.r /= 2;
                                tempColor.g /= 2;
                                tempColor.b /= 2;
                                trans.GetComponent<OTAnimatingSprite>().tintColor = tempColor;
                            }
                        }
                        Transform bodyParent2 = m_ptrGameObject.transform.FindChild("Body");
                        for (int i = 0; i < bodyParent2.childCount; i++)
                        {
                            Transform trans = bodyParent2.GetChild(i);
                            if (trans.name.Contains("hand"))
                            {
                                trans.GetComponent<OTAnimatingSprite>().tintColor = m_BodyColor.color;
                            }

                            if (trans.name.Contains("leg"))
                            {
                                trans.GetComponent<OTAnimatingSprite>().tintColor = m_BodyColor.color;
                            }
                        }
                    }

                    // Every crew avatar starts in both the all-crew and the free-crew lists and
                    // raises EVENT_CREW_ADDED before its position is set.
                    CharacterControl.SharedInstance().m_pszCrewAvatarList.Add(this);
                    CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Add(this);
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_ADDED);
                    // Crew use the CrewNeedTime master value for the quick-task timer.
                    quickTaskNeedTime = int.Parse(MainDriver.GetSharedInstance().g_hashMasterValue["CrewNeedTime"].ToString());
                    break;
            case EAvatarRole.VIP:
                break;

            case EAvatarRole.INDIVIDUAL_AVATAR:
                Hashtable vips = MainDriver.g_hashEntityGroups["oc90"] as Hashtable;
                // Individual avatars read group oc90, and 'default' maps to entity code 'o'. No
                // sprites are configured here, so SetUniformColor only caches the prefab's sprite
                // arrays.
                m_hashAvatarData = ((Hashtable)vips["entities"])[entityCode == "default" ? "o" : entityCode] as Hashtable;
                m_AvatarInfo = new AvatarHumanInfo(m_hashAvatarData);
                m_CrewInfo = null;
                m_OfficerInfo = null;
                m_eAvatarGender = ((AvatarHumanInfo)m_AvatarInfo).gender;

                // isCrew picks the crew or the officer prefab for the avatar's gender.
                if (((AvatarHumanInfo)m_AvatarInfo).isCrew)
                {
                    m_ptrGameObject = m_eAvatarGender == EAvatarGender.MALE ? Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/CrewMale") : Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/CrewFemale");
                }
                else
                {
                    m_ptrGameObject = m_eAvatarGender == EAvatarGender.MALE ? Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/OfficerMale") : Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/OfficerFemale");
                }
                break;
            case EAvatarRole.ALIEN:
                Hashtable Aliens32 = MainDriver.g_hashEntityGroups["oc100"] as Hashtable;
                // Aliens have no 'default' fallback; entityCode is looked up in group oc100 as
                // given.
                m_hashAvatarData = ((Hashtable)Aliens32["entities"])[entityCode] as Hashtable;
                m_AvatarInfo = new AvatarAlienInfo(m_hashAvatarData);
                m_CrewInfo = null;
                m_OfficerInfo = null;
                m_eAvatarGender = EAvatarGender.NONE;
                // Humanoid aliens with a uniform get the two-part Alien prefab with separate head
                // and body atlases. Humanoids without one reuse the male officer prefab.
                // Non-humanoids get a single generated sprite, set up like a VIP's.
                if (((AvatarAlienInfo)m_AvatarInfo).isHumanoid)
                {
                    AvatarAlienInfo info = m_AvatarInfo as AvatarAlienInfo;
                    if (info.uniformCode != null)
                    {
                        m_OTContainerBody = OT.ContainerByName(info.uniformCode.code) as OTSpriteAtlasCocos2D;
                        if (m_OTContainerBody == null)
                        {
                            GameObject go_body = null;
                            // Uniform o1359 is loaded as o1358. The change is written into
                            // info.uniformCode, so later reads of that code also see o1358.
                            if(info.uniformCode.code == "o1359")
                            {
                                info.uniformCode.code = "o1358";
                            }
                            GameObject prefabBody = Resources.Load<GameObject>("Avatars/AlienContainers/" + info.uniformCode.code);
                            if (prefabBody != null)
                            {
                                go_body = UnityEngine.Object.Instantiate(prefabBody) as GameObject;
                                m_OTContainerBody = go_body.GetComponent<OTSpriteAtlasCocos2D>();
                            }
                            else
                            {
                                go_body = new GameObject();
                                m_OTContainerBody = go_body.AddComponent<OTSpriteAtlasCocos2D>();
                                // TrimStart('o') removes every leading 'o' to select the png and
                                // plist bundles, while the asset name inside keeps the full code.
                                Texture2D texture = Utility.getTextureFromBundle(BundleDownloader.GetSharedInstance().getAvatarPngBundleFromCode(info.uniformCode.code.TrimStart('o')), info.uniformCode.code);
                                m_OTContainerBody.SetTexture(texture);
                                m_OTContainerBody.atlasDataFile = (BundleDownloader.GetSharedInstance()).getTextAsset(BundleDownloader.GetSharedInstance().getAvatarPlistBundleFromCode(info.uniformCode.code.TrimStart('o')), info.uniformCode.code);
                                m_OTContainerBody.reloadData = true;
                                m_OTContainerBody.ResetContainer(true);
                            }

                            go_body.transform.parent = GameObject.Find("OT/Containers").transform;
                            // Naming the container after the uniform code lets the next avatar
                            // wearing this uniform find it through ContainerByName instead of
                            // loading it again.
                            m_OTContainerBody.name = info.uniformCode.code;
                        }

                        // The body animation is reused by name or generated with the same '_0'
                        // frameset rule used elsewhere in this file.
                        if (m_OTContainerBody.isReady)
                        {
                            m_OTAnimationBody = OT.AnimationByName(info.uniformCode.code);
                            if (m_OTAnimationBody == null)
                            {
                                GameObject instance = new GameObject();
                                m_OTAnimationBody = instance.AddComponent<OTAnimation>();
                                instance.transform.parent = GameObject.Find("OT/Animations").transform;
                                m_OTAnimationBody.name = info.uniformCode.code;
                                List<int> prefix_00Indices = new List<int>();
                                for (int i = 0; i < m_OTContainerBody.frameCount; i++)
                                {
                                    if (m_OTContainerBody.GetFrame(i).name.EndsWith("_0"))
                                    {
                                        prefix_00Indices.Add(i);
                                    }
                                }

                                m_OTAnimationBody.framesets = new OTAnimationFrameset[prefix_00Indices.Count];
                                for (int i = 0; i < m_OTAnimationBody.framesets.Length; i++)
                                {
                                    OTAnimationFrameset dictionary = new OTAnimationFrameset();
                                    dictionary.container = m_OTContainerBody;
                                    dictionary.name = m_OTContainerBody.GetFrame(prefix_00Indices[i]).name;
                                    dictionary.startFrame = prefix_00Indices[i];
                                    dictionary.endFrame = (i + 1 != m_OTAnimationBody.framesets.Length) ? prefix_00Indices[i + 1] - 1 : m_OTContainerBody.frameCount - 1;
                                    m_OTAnimationBody.framesets[i] = dictionary;
                                }
                                m_OTAnimationBody.fps = 4;
                            }
                        }

                        // The head atlas is the avatar code unless headCode is non-blank; in that
                        // case the part after its first '-' is used. A non-blank headCode without
                        // '-' throws.
                        string headCode = m_AvatarInfo.code;
                        if(((AvatarAlienInfo)m_AvatarInfo).headCode.Trim().Length > 0)
                        {
                            headCode = ((AvatarAlienInfo)m_AvatarInfo).headCode.Split('-')[1];
                        }
                        m_OTContainer = OT.ContainerByName(headCode) as OTSpriteAtlasCocos2D;
                        if (m_OTContainer == null)
                        {
                            GameObject go = null;
                            GameObject prefab = Resources.Load<GameObject>("Avatars/AlienContainers/" + headCode);
                            if (prefab != null)
                            {
                                go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                                m_OTContainer = go.GetComponent<OTSpriteAtlasCocos2D>();
                            }
                            else
                            {
                                go = new GameObject();
                                m_OTContainer = go.AddComponent<OTSpriteAtlasCocos2D>();
                                // The bundle is chosen from the avatar code, while the asset
                                // inside it is looked up by headCode.
                                Texture2D texture = Utility.getTextureFromBundle(BundleDownloader.GetSharedInstance().getAvatarPngBundleFromCode(m_AvatarInfo.code.TrimStart('o')), headCode);
                                m_OTContainer.SetTexture(texture);
                                m_OTContainer.atlasDataFile = (BundleDownloader.GetSharedInstance()).getTextAsset(BundleDownloader.GetSharedInstance().getAvatarPlistBundleFromCode(m_AvatarInfo.code.TrimStart('o')), headCode);
                                m_OTContainer.reloadData = true;
                                m_OTContainer.Reset(true);
                            }

                            go.transform.parent = GameObject.Find("OT/Containers").transform;
                            m_OTContainer.name = headCode;
                        }

                        if (m_OTContainer.isReady)
                        {
                            m_OTAnimation = OT.AnimationByName(headCode);
                            if (m_OTAnimation == null)
                            {
                                GameObject instance = new GameObject();
                                m_OTAnimation = instance.AddComponent<OTAnimation>();
                                instance.transform.parent = GameObject.Find("OT/Animations").transform;
                                m_OTAnimation.name = headCode;
                                List<int> prefix_00Indices = new List<int>();
                                for (int i = 0; i < m_OTContainer.frameCount; i++)
                                {
                                    if (m_OTContainer.GetFrame(i).name.EndsWith("_0"))
                                    {
                                        prefix_00Indices.Add(i);
                                    }
                                }

                                m_OTAnimation.framesets = new OTAnimationFrameset[prefix_00Indices.Count];
                                for (int i = 0; i < m_OTAnimation.framesets.Length; i++)
                                {
                                    OTAnimationFrameset dictionary = new OTAnimationFrameset();
                                    dictionary.container = m_OTContainer;
                                    dictionary.name = m_OTContainer.GetFrame(prefix_00Indices[i]).name;
                                    dictionary.startFrame = prefix_00Indices[i];
                                    dictionary.endFrame = (i + 1 != m_OTAnimation.framesets.Length) ? prefix_00Indices[i + 1] - 1 : m_OTContainer.frameCount - 1;
                                    m_OTAnimation.framesets[i] = dictionary;
                                }
                                m_OTAnimation.fps = 4;
                            }
                        }
                        // The prefab is instantiated only after both atlases are prepared. Its
                        // head and body sprites are bound to them and stopped, so nothing plays
                        // until a state is set.
                        m_ptrGameObject = Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/Alien");
                        m_ptrGameObject.transform.FindChild("Head").GetChild(0).GetComponent<OTAnimatingSprite>().spriteContainer = m_OTContainer;
                        m_ptrGameObject.transform.FindChild("Head").GetChild(0).GetComponent<OTAnimatingSprite>().animation = m_OTAnimation;
                        m_ptrGameObject.transform.FindChild("Body").GetChild(0).GetComponent<OTAnimatingSprite>().spriteContainer = m_OTContainerBody;
                        m_ptrGameObject.transform.FindChild("Body").GetChild(0).GetComponent<OTAnimatingSprite>().animation = m_OTAnimationBody;
                        m_ptrGameObject.transform.FindChild("Head").GetChild(0).GetComponent<OTAnimatingSprite>().Stop();
                        m_ptrGameObject.transform.FindChild("Body").GetChild(0).GetComponent<OTAnimatingSprite>().Stop();
                    }
                    else
                    {
                        m_ptrGameObject = Utility.instantiateGameObjectFormBundle(null, "Avatars/Prefabs/OfficerMale");
                    }
                }
                else
                {
                    // Non-humanoid aliens get a root named after the label with one 'Body' child
                    // at zero scale, mirroring the VIP setup but without the try/catch around it.
                    m_ptrGameObject = new GameObject(((AvatarAlienInfo)m_AvatarInfo).label);
                    GameObject bodyObject = new GameObject("Body");
                    bodyObject.transform.parent = m_ptrGameObject.transform;
                    bodyObject.transform.localPosition = Vector3.zero;
                    bodyObject.transform.localScale = Vector3.zero;
                    bodyObject.AddComponent<OTAnimatingSprite>();

                    AvatarAlienInfo info = m_AvatarInfo as AvatarAlienInfo;
                    m_OTContainer = OT.ContainerByName(info.code) as OTSpriteAtlasCocos2D;
                    // Container search order: AlienContainers by code, then vipContainers, then
                    // the fallback alien o1410. The fallback also sets isDefaultAlien, and the
                    // container is then named o1410, so OnStateChange builds o1410 frame names.
                    if (m_OTContainer == null)
                    {
                        GameObject go = null;
                        GameObject prefab = Resources.Load<GameObject>("Avatars/AlienContainers/" + info.code);
                        if (prefab != null)
                        {
                            go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                            m_OTContainer = go.GetComponent<OTSpriteAtlasCocos2D>();
                        }
                        else
                        {
                            prefab = Resources.Load<GameObject>("Avatars/vipContainers/" + info.code);
                            if (prefab != null)
                            {
                                go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                                m_OTContainer = go.GetComponent<OTSpriteAtlasCocos2D>();
                            }
                            else
                            {
                                prefab = Resources.Load<GameObject>("Avatars/AlienContainers/o1410");
                                isDefaultAlien = true;
                                if (prefab != null)
                                {
                                    go = UnityEngine.Object.Instantiate(prefab) as GameObject;
                                    m_OTContainer = go.GetComponent<OTSpriteAtlasCocos2D>();
                                }
                            }
                        }

                        go.transform.parent = GameObject.Find("OT/Containers").transform;
                        m_OTContainer.name = isDefaultAlien ? "o1410" : info.code;
                    }

                    if (m_OTContainer.isReady)
                    {
                        // The animation is looked up and named by info.code even when the o1410
                        // container is in use.
                        m_OTAnimation = OT.AnimationByName(info.code);
                        if (m_OTAnimation == null)
                        {
                            GameObject instance = new GameObject();
                            m_OTAnimation = instance.AddComponent<OTAnimation>();
                            instance.transform.parent = GameObject.Find("OT/Animations").transform;
                            m_OTAnimation.name = info.code;
                            List<int> prefix_00Indices = new List<int>();
                            for (int i = 0; i < m_OTContainer.frameCount; i++)
                            {
                                if (m_OTContainer.GetFrame(i).name.EndsWith("_0"))
                                {
                                    prefix_00Indices.Add(i);
                                }
                            }

                            m_OTAnimation.framesets = new OTAnimationFrameset[prefix_00Indices.Count];
                            for (int i = 0; i < m_OTAnimation.framesets.Length; i++)
                            {
                                OTAnimationFrameset dictionary = new OTAnimationFrameset();
                                dictionary.container = m_OTContainer;
                                dictionary.name = m_OTContainer.GetFrame(prefix_00Indices[i]).name;
                                dictionary.startFrame = prefix_00Indices[i];
                                dictionary.endFrame = (i + 1 != m_OTAnimation.framesets.Length) ? prefix_00Indices[i + 1] - 1 : m_OTContainer.frameCount - 1;
                                // Framesets whose name contains o654 play ping-pong. o654 is the
                                // code that GetStringCodeFromState returns for
                                // STATE_STAND_AND_FIRE_PHASER.
                                if (dictionary.name.Contains("o654"))
                                {
                                    dictionary.pingPong = true;
                                }
                                m_OTAnimation.framesets[i] = dictionary;
                            }
                            m_OTAnimation.fps = 4;
                        }

                        bodyObject.GetComponent<OTAnimatingSprite>().spriteContainer = m_OTContainer;
                        bodyObject.GetComponent<OTAnimatingSprite>().animation = m_OTAnimation;

                        m_ptrGameObject.AddComponent<BoxCollider>().isTrigger = true;
                        m_ptrGameObject.GetComponent<BoxCollider>().size = new Vector3(30, 40, 1);

                        // State NONE is set before sizing, so CurrentFrame below reads a frame of
                        // the frameset that was just started.
                        SetState(E_AVATAR_STATES.NONE);

                        OTAnimatingSprite sprite = bodyObject.GetComponent<OTAnimatingSprite>();
                        // The sprite size is the current frame's size divided by 2.5. The Body
                        // child's transform scale stays at zero here.
                        sprite.size = new Vector2(bodyObject.GetComponent<OTAnimatingSprite>().CurrentFrame().size.x / 2.5f, bodyObject.GetComponent<OTAnimatingSprite>().CurrentFrame().size.y / 2.5f);
                        bodyObject.GetComponent<OTAnimatingSprite>().ForceUpdate();
                    }
                }
                break;
        }

        // SetUniformColor fills m_OTHead, m_OTBody and m_OTLeg. OnStateChange, the pause helpers
        // and the fades iterate these arrays, so this call has to come before the first SetState
        // on a layered avatar.
        SetUniformColor();
        
        // The role is stored only now. SetCurrentTile and SetState calls inside the switch still
        // saw the field's default value.
        m_eAvatarRole = avatarRole;

        // Avatars start outside challenge mode, so state NONE maps to 'walk' frames and code o135
        // until the mode is switched.
        m_IsInChallenge = false;

        // With a start tile the avatar is placed and active at once. Without one it is parked
        // hidden in STATE_INACTIVE, except officers, which are placed when the map is not loading.
        if (startTile != null)
        {
            m_IsActive = true;
            // The PathFinder must exist before SetCurrentTile, which reads and resets it.
            m_ptrPathFinder = m_ptrGameObject.AddComponent<PathFinder>() as PathFinder;
            m_ptrGameObject.SetActive(true);
            if (m_eAvatarRole == EAvatarRole.OFFICER)
            {
                // Officers ignore startTile. Their origin is the lowest grid point of the room
                // registered for their rank in OfficerRoomHotSpots. Nothing is placed when the map
                // has no tiles or when that point has no index (-1).
                if (Map.m_pszTileArray.Count > 0)
                {
                    if (OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].room.GetType() == typeof(StaticRoomInfo))
                    {
                        GridInfo loadingPoint = ((StaticRoomInfo)OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].room).lowestPoint;
                        int index = Map.getIndexfromRowandColumn(loadingPoint.row, loadingPoint.col);
                        if (index != -1)
                        {
                            m_ptrOriginTile = Map.m_pszTileArray[index];
                            // The current tile is set before SetCurrentTile, because that method
                            // first removes the avatar from the current tile's walking list and
                            // needs a non-null tile.
                            m_ptrCurrentOccupiedTile = m_ptrOriginTile;
                            SetCurrentTile(m_ptrOriginTile);
                            // Officers keep identifier 0, so GetOriginTile returns this stored
                            // tile rather than a Room.g_RoomMap lookup.
                            m_OriginTileUniqueIdentifier = 0;
                            // A random hotspot of the rank's room becomes the first destination,
                            // and the avatar is placed directly on it.
                            int random = UnityEngine.Random.Range(0, OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].roomHotSpots.Count);
                            m_CurrentTargetHotspot = OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].roomHotSpots[random];
                            m_v2RoomHotspotDestination = m_ptrOriginTile.getHotSpotToTilePosition(m_CurrentTargetHotspot);

                            // The eight listed ranks each get their own z, 5 apart from captain at
                            // -120 to medical at -85. Any other class keeps the current m_zDepth.
                            switch (m_OfficerInfo.officerClass)
                            {
                                case EOfficerRank.captain:
                                    m_zDepth = -120;
                                    break;
                                case EOfficerRank.firstofficer:
                                    m_zDepth = -115; ;
                                    break;
                                case EOfficerRank.helmsman:
                                    m_zDepth = -110; ;
                                    break;
                                case EOfficerRank.security:
                                    m_zDepth = -105; ;
                                    break;
                                case EOfficerRank.engineer:
                                    m_zDepth = -100; ;
                                    break;
                                case EOfficerRank.comm:
                                    m_zDepth = -95; ;
                                    break;
                                case EOfficerRank.counselor:
                                    m_zDepth = -90; ;
                                    break;
                                case EOfficerRank.medical:
                                    m_zDepth = -85; ;
                                    break;
                            }
                            Vector3 pos = m_v2RoomHotspotDestination;
                            pos.z = m_zDepth;
                            m_ptrGameObject.transform.position = pos;


                            SetState(E_AVATAR_STATES.NONE);

                        }
                    }
                    else if (OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].room.GetType() == typeof(MedicalRoomInfo))
                    {
                        // Officers whose room is a medical room are placed on the tile position
                        // itself with no initial hotspot; MoveInRoom picks one later.
                        GridInfo loadingPoint = ((MedicalRoomInfo)OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].room).lowestPoint;
                        int index = Map.getIndexfromRowandColumn(loadingPoint.row, loadingPoint.col);
                        if (index != -1)
                        {
                            m_ptrOriginTile = Map.m_pszTileArray[index];
                            m_ptrCurrentOccupiedTile = m_ptrOriginTile;
                            SetCurrentTile(m_ptrOriginTile);
                            m_OriginTileUniqueIdentifier = 0;

                            switch (m_OfficerInfo.officerClass)
                            {
                                case EOfficerRank.captain:
                                    m_zDepth = -120;
                                    break;
                                case EOfficerRank.firstofficer:
                                    m_zDepth = -115; ;
                                    break;
                                case EOfficerRank.helmsman:
                                    m_zDepth = -110; ;
                                    break;
                                case EOfficerRank.security:
                                    m_zDepth = -105; ;
                                    break;
                                case EOfficerRank.engineer:
                                    m_zDepth = -100; ;
                                    break;
                                case EOfficerRank.comm:
                                    m_zDepth = -95; ;
                                    break;
                                case EOfficerRank.counselor:
                                    m_zDepth = -90; ;
                                    break;
                                case EOfficerRank.medical:
                                    m_zDepth = -85; ;
                                    break;
                            }

                            Vector3 pos = m_ptrCurrentOccupiedTile.getPosition();
                            pos.z = m_zDepth;
                            m_ptrGameObject.transform.position = pos;
                          
                        }
                    }
               
                }

                // Officers are built hidden. SetAssignedOfficerAtRank, or a restored snapshot,
                // shows the officer that holds the rank.
                m_ptrGameObject.SetActive(false);
            }

            else
            {
                m_ptrOriginTile = startTile;
                m_ptrCurrentOccupiedTile = startTile;

                
                // Non-officers remember their start room's identifier. GetOriginTile then follows
                // that room through Room.g_RoomMap, and EVENT_CREW_UNASSIGNED sends them back
                // there.
                m_OriginTileUniqueIdentifier = m_ptrOriginTile.m_ptrICurrentRoom.GetIdentifier();

                if (m_CrewInfo != null)
                {
                    // The crew id is 20 * row + column of the origin grid cell. The text after the
                    // first space of the grid code, for example '3,7', gives row 3 and column 7,
                    // so the id is 67. GetCrewByUniqueId searches by this value.
                    GridInfo gridInfo = GridInfo.GetGridInfoFromTile(m_ptrOriginTile);
                    string positionInGrid = gridInfo.code.Substring(gridInfo.code.IndexOf(' ') + 1);
                    int row = int.Parse(positionInGrid.Split(',')[0]);
                    int col = int.Parse(positionInGrid.Split(',')[1]);        //         row * 20 + column
                    m_CrewUniqueId = 20 * row + col;
                }
                Vector3 pos = m_ptrCurrentOccupiedTile.getPosition();
                pos.z = -15;
                m_ptrGameObject.transform.position = pos;
            }

            // The name, layer and parent are set again after placement, so they also apply to
            // officers whose placement was skipped.
            m_ptrGameObject.name = m_hashAvatarData["label"].ToString();
            m_ptrGameObject.layer = LayerMask.NameToLayer("Player");
            m_ptrGameObject.transform.parent = GameObject.Find("MapRootObject").transform.FindChild("Avatars");
            // The path starts from the current tile. For an officer whose placement was skipped,
            // that tile is still null here.
            m_ptrPathFinder.start = m_ptrCurrentOccupiedTile.getTileGameObject();
            currentMoveTypeState = EMoveType.ENTERED_ROOM;

            SetState(E_AVATAR_STATES.NONE);
        }
        else
        {
            // Avatars built without a tile have no crew id, no origin and no current tile.
            // Update's raycast fills in the current tile once such an avatar is active.
            m_CrewUniqueId = -1;
            m_IsActive = false;
            m_ptrPathFinder = m_ptrGameObject.AddComponent<PathFinder>() as PathFinder;

            m_ptrOriginTile = null;
            m_ptrCurrentOccupiedTile = null;

            m_ptrGameObject.name = m_hashAvatarData["label"].ToString();
            m_ptrGameObject.layer = LayerMask.NameToLayer("Player");
            m_ptrGameObject.transform.parent = GameObject.Find("MapRootObject").transform.FindChild("Avatars");
            m_ptrGameObject.SetActive(false);

            currentMoveTypeState = EMoveType.ENTERED_ROOM;

            // In the single-sprite and layered branches of OnStateChange, STATE_INACTIVE pauses
            // the hotspot timer and sets m_IsActive to false.
            SetState(E_AVATAR_STATES.STATE_INACTIVE);

            if (m_eAvatarRole == EAvatarRole.OFFICER)
            {
                // Officers are flagged active even while hidden, and are placed as in the
                // start-tile case when the map is not loading. During loading they stay unplaced.
                m_IsActive = true;
                if (!Map.GetSharedInstance().GetLoading())
                {
                    if (OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].room.GetType() == typeof(StaticRoomInfo))
                    {
                        GridInfo loadingPoint = ((StaticRoomInfo)OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].room).lowestPoint;
                        int index = Map.getIndexfromRowandColumn(loadingPoint.row, loadingPoint.col);
                        if (index != -1)
                        {
                            m_ptrOriginTile = Map.m_pszTileArray[index];
                            m_ptrCurrentOccupiedTile = m_ptrOriginTile;
                            SetCurrentTile(m_ptrOriginTile);
                            m_OriginTileUniqueIdentifier = 0;
                            int random = UnityEngine.Random.Range(0, OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].roomHotSpots.Count);
                            m_CurrentTargetHotspot = OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].roomHotSpots[random];
                            m_v2RoomHotspotDestination = m_ptrOriginTile.getHotSpotToTilePosition(m_CurrentTargetHotspot);

                            switch (m_OfficerInfo.officerClass)
                            {
                                case EOfficerRank.captain:
                                    m_zDepth = -120;
                                    break;
                                case EOfficerRank.firstofficer:
                                    m_zDepth = -115; ;
                                    break;
                                case EOfficerRank.helmsman:
                                    m_zDepth = -110; ;
                                    break;
                                case EOfficerRank.security:
                                    m_zDepth = -105; ;
                                    break;
                                case EOfficerRank.engineer:
                                    m_zDepth = -100; ;
                                    break;
                                case EOfficerRank.comm:
                                    m_zDepth = -95; ;
                                    break;
                                case EOfficerRank.counselor:
                                    m_zDepth = -90; ;
                                    break;
                                case EOfficerRank.medical:
                                    m_zDepth = -85; ;
                                    break;
                            }
                            Vector3 pos = m_v2RoomHotspotDestination;
                            pos.z = m_zDepth;
                            m_ptrGameObject.transform.position = pos;

                            SetState(E_AVATAR_STATES.NONE);                           
                        }
                    }
                    else if (OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].room.GetType() == typeof(MedicalRoomInfo))
                    {
                        GridInfo loadingPoint = ((MedicalRoomInfo)OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].room).lowestPoint;

                        int index = Map.getIndexfromRowandColumn(loadingPoint.row, loadingPoint.col);
                        if (index != -1)
                        {
                            m_ptrOriginTile = Map.m_pszTileArray[index];
                            m_ptrCurrentOccupiedTile = m_ptrOriginTile;
                            SetCurrentTile(m_ptrOriginTile);
                            m_OriginTileUniqueIdentifier = 0;
                            switch (m_OfficerInfo.officerClass)
                            {
                                case EOfficerRank.captain:
                                    m_zDepth = -120;
                                    break;
                                case EOfficerRank.firstofficer:
                                    m_zDepth = -115; ;
                                    break;
                                case EOfficerRank.helmsman:
                                    m_zDepth = -110; ;
                                    break;
                                case EOfficerRank.security:
                                    m_zDepth = -105; ;
                                    break;
                                case EOfficerRank.engineer:
                                    m_zDepth = -100; ;
                                    break;
                                case EOfficerRank.comm:
                                    m_zDepth = -95; ;
                                    break;
                                case EOfficerRank.counselor:
                                    m_zDepth = -90; ;
                                    break;
                                case EOfficerRank.medical:
                                    m_zDepth = -85; ;
                                    break;
                            }
                            Vector3 pos = m_ptrCurrentOccupiedTile.getPosition();
                            pos.z = m_zDepth;
                            m_ptrGameObject.transform.position = pos;
                            SetState(E_AVATAR_STATES.NONE);
                        }
                        
                    }
                }
            }
        }


        // addToList false keeps the avatar out of m_pszAvatarList, and below also out of the
        // officer list and the purchase save. Crew still join the crew lists inside the switch.
        if (addToList)
        {
        CharacterControl.SharedInstance().m_pszAvatarList.Add(this);
        }

        // VIP status is recomputed here for all roles: it is true only for officers whose
        // avatarInfo is not AvatarHumanInfo. This gives the same result as the earlier
        // SetVIP(true) for such officers.
        m_bIsVIP = m_OfficerInfo != null && m_OfficerInfo.avatarInfo.GetType() != typeof(AvatarHumanInfo);
        m_bIsVIPStoryComplete = false;
        m_bIsVIPStoryRunning = false;

        // The snapshot list is created only now, so nothing earlier in the constructor may save or
        // restore snapshots.
        m_AvatarStateHolderList = new List<EAvatarStateHolder>();

        if (m_OfficerInfo != null)
        {
            if (m_OfficerInfo.unlockType != "Reward" && m_OfficerInfo.associatedRoom == null && m_OfficerInfo.cost != Cost.zero)
            {
            }

            // && binds tighter than ||. An officer therefore qualifies when it is a free default
            // (unlockType Default, no associated room, zero cost) or when it is any Reward
            // officer. Only those join m_pszOfficerAvatarList and are saved as purchased here.
            if (m_OfficerInfo.unlockType == "Default" && m_OfficerInfo.associatedRoom == null && m_OfficerInfo.cost == Cost.zero || m_OfficerInfo.unlockType == "Reward")
            {
                if (addToList)
                {
                CharacterControl.SharedInstance().m_pszOfficerAvatarList.Add(this);
                SessionManager.SharedInstance().AddPurchasedOfficers(this);
                }
            }
        }

        // This first snapshot becomes the oldest entry, which RestoreSpecificState keeps when the
        // list would otherwise be emptied.
        SaveStateToHolder();

        // The HUD details key is refreshed after every avatar construction.
        SessionManager.SharedInstance().UpdateHUDDetailsKey();
        // Listeners are added last; Destroy removes the same five.
        RegisterEvents();
    }

    #endregion

    public void AddSelectedQuickTask(QuickTasksInfo selectedQuickTaskCode)
    {
        // Tasks are recorded once each, in first-use order.
        if (!m_pszUsedQuickTaskList.Contains(selectedQuickTaskCode))
        {
            m_pszUsedQuickTaskList.Add(selectedQuickTaskCode);
        }
    }

    private List<QuickTasksInfo> m_pszUsedQuickTaskList = new List<QuickTasksInfo>();

    public List<QuickTasksInfo> PrevSelectedQuickTaskList()
    {
        // The live list is returned, so changes made by callers affect this avatar.
        return m_pszUsedQuickTaskList;
    }

    public void SetReset(bool flag)
    {
        m_bIsResetted = flag;
    }

    public bool GetReset()
    {
        return m_bIsResetted;
    }

    public void SetVIP(bool flag)
    {
        // Marks the avatar as a VIP and resets both VIP story flags to false.
        m_bIsVIP = true;
        m_bIsVIPStoryComplete = false;
        m_bIsVIPStoryRunning = false;
    }

    public void SetIsVIPStoryComplete(bool flag)
    {
        m_bIsVIPStoryComplete = flag;
    }

    public bool GetVip()
    {
        return m_bIsVIP;
    }

    public void UpdateCrewUniqueId()
    {
        // Recomputes the crew id from the origin tile's grid code with the same 20 * row + column
        // rule as the constructor; '12,3' gives 243. Call it after the origin room moves so
        // GetCrewByUniqueId stays in step.
        GridInfo gridInfo = GridInfo.GetGridInfoFromTile(GetOriginTile());
        string positionInGrid = gridInfo.code.Substring(gridInfo.code.IndexOf(' ') + 1);
        int row = int.Parse(positionInGrid.Split(',')[0]);
        int col = int.Parse(positionInGrid.Split(',')[1]);        //         row * 20 + column
        m_CrewUniqueId = 20 * row + col;
    }

    public int GetCrewUniqueId()
    {
        return m_CrewUniqueId;
    }

    private void PlayBeamAnimation()
    {
        // Only one beam effect child exists at a time. An existing 'BeamAnimation' child makes
        // this call do nothing, which lets Update call it on every frame of a fade-in.
        if (m_ptrGameObject.transform.FindChild("BeamAnimation") != null)
        {
            return;
        }
        GameObject beamAnimation = Utility.instantiateGameObjectFormBundle(null, "Avatars/Animation/BeamAnimation");
        beamAnimation.name = "BeamAnimation";
        beamAnimation.layer = m_ptrGameObject.layer;
        // The effect uses the Character sorting layer, sits at (-1, -2) from the avatar and is
        // scaled to 0.4. ChangeAvatarLayer skips children named BeamAnimation, so the layer copied
        // here is the one the effect keeps.
        beamAnimation.GetComponent<SpriteRenderer>().sortingLayerName = "Character";
        beamAnimation.transform.parent = m_ptrGameObject.transform;
        beamAnimation.transform.localPosition = new Vector3(-1, -2, 0);
        beamAnimation.transform.localScale = new Vector3(0.4f, 0.4f, 0.4f);        
    }

    private void StopBeamAnimation()
    {
        // Unity delays Object.Destroy until after the current update loop, so a PlayBeamAnimation
        // call later in the same frame still finds the child and does nothing.
        Transform beamAnimation = m_ptrGameObject.transform.FindChild("BeamAnimation");
        if (beamAnimation != null)
        {
            UnityEngine.Object.Destroy(beamAnimation.gameObject);
        }
    }

    #region Get-Set IS_STORY_COMPLETE

    /* IS_STORY_COMPLETE is setting the avatar as now an VIP avatar*/

    public bool GetIsVIPStoryComplete()
    {
        // True once EVENT_OFFICER_STORY_COMPLETED has arrived for this VIP's introductory
        // challenge, or after SetIsVIPStoryComplete(true).
        return m_bIsVIPStoryComplete;
    }

    public bool GetIsVIPStoryRunning()
    {
        return m_bIsVIPStoryRunning;
    }

    public void SetIsVIPStoryRunning(bool isRunning)
    {
        // While this is true, RestoreSpecificState shows the GameObject even for an unassigned
        // officer.
        m_bIsVIPStoryRunning = isRunning;
    }

    #endregion

    #region IS_LOADING_COMPLETED

    /* IS_LOADING_COMPLETED is setting flag to check if the avatar has completed its
     * loading animation
     */

    public void SetIsLoadingCompleted(bool isCompleted)
    {
        m_bIsLoaderRingCompleted = isCompleted;
    }

    public bool GetIsLoadingCompleted()
    {
        return m_bIsLoaderRingCompleted;
    }

    #endregion

    #region Get-Set Speech-Bubble

    public void SetSpeechBubble(GameObject speechBubble)
    {
        m_ptrISpeechBubble = speechBubble;
    }

    public GameObject GetSpeechBubble()
    {
        return m_ptrISpeechBubble;
    }

    #endregion

    #region Get-Set Loader-Ring

    public void SetLoaderRing(GameObject loaderRing)
    {
        m_ptrILoaderRing = loaderRing;
    }

    public GameObject GetLoaderRing()
    {
        return m_ptrILoaderRing;
    }

    #endregion

    #region Get-Set Rewards

    public void SetRewards(GameObject rewards, Cost costReward)
    {
        // The reward object and its cost are stored together; GetQuickTaskCostReward returns this
        // cost until the next call.
        m_ptrIRewards = rewards;
        m_QuickTaskCostReward = costReward;
    }

    public GameObject GetRewards()
    {
        return m_ptrIRewards;
    }

    public Cost GetQuickTaskCostReward()
    {
        return m_QuickTaskCostReward;
    }

    #endregion

    #region Get-Set quickTask-Tile

    public void SetQuickTaskTile(Tile quickTaskTile)
    {
        m_ptrIQuickTaskTile = quickTaskTile;
        // The tile code is '<roomCategoryCode>-<roomCode>' of the tile's current room. Clearing
        // the tile sets the code to an empty string, not null.
        if (quickTaskTile != null)
        {
            m_QuickTaskTileCode = quickTaskTile.m_ptrICurrentRoom.m_ptrIRoomInfo.roomCategoryCode + "-" + quickTaskTile.m_ptrICurrentRoom.m_ptrIRoomInfo.roomCode;
        }
        else
        {
            m_QuickTaskTileCode = string.Empty;
        }
    }

    public Tile GetQuickTaskTile()
    {
        return m_ptrIQuickTaskTile;
    }

    public string GetQuickTaskTileCode()
    {
        return m_QuickTaskTileCode;
    }

    public Room GetQuickTaskRoom()
    {
        // Requires a quick-task tile; with none set this throws NullReferenceException.
        return m_ptrIQuickTaskTile.m_ptrICurrentRoom;
    }

    #endregion

    #region Quick-Task-Ring-Timer

    public Timer GetAvatarTimer()
    {
        // Same timer as GetQuickTaskTimer: the one started by startQuickTaskTimer. It is set to
        // null when that timer is destroyed, when the avatar targets a tile other than its origin,
        // or when the officer is replaced at its rank.
        return m_ptrIAvatarTimer;
    }

    public void SetQuickTaskRingTimer(Timer timer)
    {
        m_ptrIQuickTaskRingTimer = timer;
    }

    public Timer GetQuickTaskRingTimer()
    {
        return m_ptrIQuickTaskRingTimer;
    }

    #endregion

    #region Get-Set quickTask

    public void SetQuickTask(QuickTasksInfo quickTask)
    {
        m_ptrIQuickTask = quickTask;
    }

    public QuickTasksInfo GetQuickTask()
    {
        return m_ptrIQuickTask;
    }

    #endregion

    #region Get-Set quickTaskState

    public void SetAvatarQuickTaskState(EAvatarMoveState state)
    {
        m_eAvatarQuickTaskState = state;
    }

    public EAvatarMoveState GetAvatarQuickTaskState()
    {
        return m_eAvatarQuickTaskState;
    }


    #endregion

    #region Get-Set NextTileDoor

    private Transform GetNextTileDoor()
    {
        // Only while walking to a target tile. The next path node, or PathFinder.end when one node
        // is left, is the tile whose door is used; when that tile lies left of the avatar, the
        // current tile's door is used instead. The door is the child named 'Door1(Clone)', or null
        // if that child is absent.
        if (!m_bAvatarMovingToTargetTile)
        {
            return null;
        }

        GameObject nextTile = null;
        if (m_ptrPathFinder.solvedPath.Count > 1)
        {
            nextTile = m_ptrPathFinder.solvedPath[0].gameObject;

            if (nextTile.transform.position.x < m_ptrGameObject.transform.position.x)
            {
                nextTile = GetCurrentOccupiedTile().getTileGameObject();
            }
        }

        else if (m_ptrPathFinder.solvedPath.Count == 1)
        {
            nextTile = m_ptrPathFinder.end;

            if (nextTile.transform.position.x < m_ptrGameObject.transform.position.x)
            {
                nextTile = GetCurrentOccupiedTile().getTileGameObject();
            }
        }

        if (nextTile != null)
        {
            Transform trans = nextTile.transform.FindChild("Door1(Clone)");
            return trans;
        }

        return null;
    }

    private void CheckAndPlayNextDoorAnim()
    {
        m_ptrNextTileDoor = GetNextTileDoor();

        if (m_ptrNextTileDoor != null)
        {
            // The door plays when the avatar is within a quarter of the door's world x scale
            // horizontally; a scale of 40 gives 10 units. The reference is looked up again each
            // frame, so the door animation is requested on every frame the avatar stays in range.
            float distance = Mathf.Abs(m_ptrNextTileDoor.position.x - m_ptrGameObject.transform.position.x);

            if (distance <= m_ptrNextTileDoor.lossyScale.x / 2 / 2)
            {
                m_ptrNextTileDoor.GetComponent<DoorAnim>().PlayDoorAnim();
                m_ptrNextTileDoor = null;
            }
        }
    }

    #endregion

    public void SetUniformAnimation()
    {
        
        // Binds uniform atlases by the static m_generation's code. For o882, o932 and o1826 it
        // picks gender-specific animation and container names. Slots 0-3 of m_OTBody get the
        // container, its texture and the body, hands, leg and logo animations, and slot 4 gets the
        // sleeve animation. The slots follow GetComponentsInChildren order under 'Body', so the
        // prefab needs at least five sprites in that order. Any other code leaves the sprites
        // untouched.
        string uniformCode = m_generation.code;
        switch (uniformCode)
        {
            case "o882" :
                if (m_eAvatarGender == EAvatarGender.MALE)
                {
                    OTAnimation CombinedMaleUnifromBodyOTAnimation = OT.AnimationByName("officer_body");
                    OTAnimation CombinedMaleUnifromHandOTAnimation = OT.AnimationByName("officer_hands");
                    OTAnimation CombinedMaleUnifromLegsOTAnimation = OT.AnimationByName("officer_leg");
                    OTAnimation CombinedMaleUnifromShirtOTAnimation = OT.AnimationByName("officer_logo");
                    OTAnimation CombinedMaleUnifromSleeveOTAnimation = OT.AnimationByName("officer_sleeves");

                    // This should have been in a function after changing the Generation Uniform type, Also need not change the container EVERY time
                    OTSpriteAtlasCocos2D container = OT.ContainerByName("officer_body") as OTSpriteAtlasCocos2D;
                    m_OTBody[0].spriteContainer = container;
                    m_OTBody[1].spriteContainer = container;
                    m_OTBody[2].spriteContainer = container;
                    m_OTBody[3].spriteContainer = container;

                    m_OTBody[0].texture = container.texture;
                    m_OTBody[1].texture = container.texture;
                    m_OTBody[2].texture = container.texture;
                    m_OTBody[3].texture = container.texture;

                    m_OTBody[0].animation = CombinedMaleUnifromBodyOTAnimation;
                    m_OTBody[1].animation = CombinedMaleUnifromHandOTAnimation;
                    m_OTBody[2].animation = CombinedMaleUnifromLegsOTAnimation;
                    m_OTBody[3].animation = CombinedMaleUnifromShirtOTAnimation;
                    // Slot 4 keeps its own container; only its animation changes. The sleeve
                    // object is shown for o882 and hidden for o932 and o1826.
                    m_OTBody[4].animation = CombinedMaleUnifromSleeveOTAnimation;
                    m_OTBody[4].gameObject.SetActive(true);
                }
                else
                {
                    OTAnimation CombinedMaleUnifromBodyOTAnimation = OT.AnimationByName("femaleofficer_body");
                    OTAnimation CombinedMaleUnifromHandOTAnimation = OT.AnimationByName("femaleofficer_hands");
                    OTAnimation CombinedMaleUnifromLegsOTAnimation = OT.AnimationByName("femaleofficer_leg");
                    OTAnimation CombinedMaleUnifromShirtOTAnimation = OT.AnimationByName("femaleofficer_logo");
                    OTAnimation CombinedMaleUnifromSleeveOTAnimation = OT.AnimationByName("femaleofficer_sleeves");

                    // This should have been in a function after changing the Generation Uniform type, Also need not change the container EVERY time
                    OTSpriteAtlasCocos2D container = OT.ContainerByName("femaleofficer_body") as OTSpriteAtlasCocos2D;
                    m_OTBody[0].spriteContainer = container;
                    m_OTBody[1].spriteContainer = container;
                    m_OTBody[2].spriteContainer = container;
                    m_OTBody[3].spriteContainer = container;

                    m_OTBody[0].texture = container.texture;
                    m_OTBody[1].texture = container.texture;
                    m_OTBody[2].texture = container.texture;
                    m_OTBody[3].texture = container.texture;

                    m_OTBody[0].animation = CombinedMaleUnifromBodyOTAnimation;
                    m_OTBody[1].animation = CombinedMaleUnifromHandOTAnimation;
                    m_OTBody[2].animation = CombinedMaleUnifromLegsOTAnimation;
                    m_OTBody[3].animation = CombinedMaleUnifromShirtOTAnimation;
                    m_OTBody[4].animation = CombinedMaleUnifromSleeveOTAnimation;
                    m_OTBody[4].gameObject.SetActive(true);
                }
                break;
            case "o932":
                if (m_eAvatarGender == EAvatarGender.MALE)
                {
                    OTAnimation CombinedMaleUnifromBodyOTAnimation = OT.AnimationByName("TNG_male_body");
                    OTAnimation CombinedMaleUnifromHandOTAnimation = OT.AnimationByName("TNG_male_hands");
                    OTAnimation CombinedMaleUnifromLegsOTAnimation = OT.AnimationByName("TNG_male_leg");
                    OTAnimation CombinedMaleUnifromShirtOTAnimation = OT.AnimationByName("TNG_male_logo");
                    // The o932 and o1826 branches reuse the o882 sleeve animations for slot 4, and
                    // then hide that slot.
                    OTAnimation CombinedMaleUnifromSleeveOTAnimation = OT.AnimationByName("officer_sleeves");

                    // This should have been in a function after changing the Generation Uniform type, Also need not change the container EVERY time
                    OTSpriteAtlasCocos2D container = OT.ContainerByName("TNG_male") as OTSpriteAtlasCocos2D;
                    m_OTBody[0].spriteContainer = container;
                    m_OTBody[1].spriteContainer = container;
                    m_OTBody[2].spriteContainer = container;
                    m_OTBody[3].spriteContainer = container;

                    m_OTBody[0].texture = container.texture;
                    m_OTBody[1].texture = container.texture;
                    m_OTBody[2].texture = container.texture;
                    m_OTBody[3].texture = container.texture;

                    m_OTBody[0].animation = CombinedMaleUnifromBodyOTAnimation;
                    m_OTBody[1].animation = CombinedMaleUnifromHandOTAnimation;
                    m_OTBody[2].animation = CombinedMaleUnifromLegsOTAnimation;
                    m_OTBody[3].animation = CombinedMaleUnifromShirtOTAnimation;
                    m_OTBody[4].animation = CombinedMaleUnifromSleeveOTAnimation;
                    m_OTBody[4].gameObject.SetActive(false);
                }
                else
                {
                    OTAnimation CombinedMaleUnifromBodyOTAnimation = OT.AnimationByName("TNG_female_body");
                    OTAnimation CombinedMaleUnifromHandOTAnimation = OT.AnimationByName("TNG_female_hands");
                    OTAnimation CombinedMaleUnifromLegsOTAnimation = OT.AnimationByName("TNG_female_leg");
                    OTAnimation CombinedMaleUnifromShirtOTAnimation = OT.AnimationByName("TNG_female_logo");
                    OTAnimation CombinedMaleUnifromSleeveOTAnimation = OT.AnimationByName("femaleofficer_sleeves");

                    // This should have been in a function after changing the Generation Uniform type, Also need not change the container EVERY time
                    OTSpriteAtlasCocos2D container = OT.ContainerByName("TNG_female") as OTSpriteAtlasCocos2D;
                    m_OTBody[0].spriteContainer = container;
                    m_OTBody[1].spriteContainer = container;
                    m_OTBody[2].spriteContainer = container;
                    m_OTBody[3].spriteContainer = container;

                    m_OTBody[0].texture = container.texture;
                    m_OTBody[1].texture = container.texture;
                    m_OTBody[2].texture = container.texture;
                    m_OTBody[3].texture = container.texture;

                    m_OTBody[0].animation = CombinedMaleUnifromBodyOTAnimation;
                    m_OTBody[1].animation = CombinedMaleUnifromHandOTAnimation;
                    m_OTBody[2].animation = CombinedMaleUnifromLegsOTAnimation;
                    m_OTBody[3].animation = CombinedMaleUnifromShirtOTAnimation;
                    m_OTBody[4].animation = CombinedMaleUnifromSleeveOTAnimation;
                    m_OTBody[4].gameObject.SetActive(false);
                }
                break;
            case "o1826":
                if (m_eAvatarGender == EAvatarGender.MALE)
                {
                    OTAnimation CombinedMaleUnifromBodyOTAnimation = OT.AnimationByName("WOK_male_body");
                    OTAnimation CombinedMaleUnifromHandOTAnimation = OT.AnimationByName("WOK_male_hands");
                    OTAnimation CombinedMaleUnifromLegsOTAnimation = OT.AnimationByName("WOK_male_leg");
                    OTAnimation CombinedMaleUnifromShirtOTAnimation = OT.AnimationByName("WOK_male_logo");
                    OTAnimation CombinedMaleUnifromSleeveOTAnimation = OT.AnimationByName("officer_sleeves");

                    // This should have been in a function after changing the Generation Uniform type, Also need not change the container EVERY time
                    OTSpriteAtlasCocos2D container = OT.ContainerByName("WOK_male") as OTSpriteAtlasCocos2D;
                    m_OTBody[0].spriteContainer = container;
                    m_OTBody[1].spriteContainer = container;
                    m_OTBody[2].spriteContainer = container;
                    m_OTBody[3].spriteContainer = container;

                    m_OTBody[0].texture = container.texture;
                    m_OTBody[1].texture = container.texture;
                    m_OTBody[2].texture = container.texture;
                    m_OTBody[3].texture = container.texture;

                    m_OTBody[0].animation = CombinedMaleUnifromBodyOTAnimation;
                    m_OTBody[1].animation = CombinedMaleUnifromHandOTAnimation;
                    m_OTBody[2].animation = CombinedMaleUnifromLegsOTAnimation;
                    m_OTBody[3].animation = CombinedMaleUnifromShirtOTAnimation;
                    m_OTBody[4].animation = CombinedMaleUnifromSleeveOTAnimation;
                    m_OTBody[4].gameObject.SetActive(false);
                }
                else
                {
                    OTAnimation CombinedMaleUnifromBodyOTAnimation = OT.AnimationByName("WOK_female_body");
                    OTAnimation CombinedMaleUnifromHandOTAnimation = OT.AnimationByName("WOK_female_hands");
                    OTAnimation CombinedMaleUnifromLegsOTAnimation = OT.AnimationByName("WOK_female_leg");
                    OTAnimation CombinedMaleUnifromShirtOTAnimation = OT.AnimationByName("WOK_female_logo");
                    OTAnimation CombinedMaleUnifromSleeveOTAnimation = OT.AnimationByName("femaleofficer_sleeves");

                    // This should have been in a function after changing the Generation Uniform type, Also need not change the container EVERY time
                    OTSpriteAtlasCocos2D container = OT.ContainerByName("WOK_female") as OTSpriteAtlasCocos2D;
                    m_OTBody[0].spriteContainer = container;
                    m_OTBody[1].spriteContainer = container;
                    m_OTBody[2].spriteContainer = container;
                    m_OTBody[3].spriteContainer = container;

                    m_OTBody[0].texture = container.texture;
                    m_OTBody[1].texture = container.texture;
                    m_OTBody[2].texture = container.texture;
                    m_OTBody[3].texture = container.texture;

                    m_OTBody[0].animation = CombinedMaleUnifromBodyOTAnimation;
                    m_OTBody[1].animation = CombinedMaleUnifromHandOTAnimation;
                    m_OTBody[2].animation = CombinedMaleUnifromLegsOTAnimation;
                    m_OTBody[3].animation = CombinedMaleUnifromShirtOTAnimation;
                    m_OTBody[4].animation = CombinedMaleUnifromSleeveOTAnimation;
                    m_OTBody[4].gameObject.SetActive(false);
                }
                break;

            default:
                break;
        }

      
        
    }

    public void SetUniformCode()
    {
        // Reloads the shared m_generation from the session dress code, or from this avatar's own
        // officerGeneration when that differs. These are the same steps the constructor starts
        // with, so calling this before SetUniformColor redraws an avatar in the current dress
        // code.
        string uniformFromSession = SessionManager.SharedInstance().RetrieveHUDDetailsValue()["officersDressCode"].ToString();
        m_generation = null;
        Hashtable generationHashTable = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups["oc89"])["entities"])[uniformFromSession] as Hashtable;
        m_generation = new Generation(generationHashTable);
        string officerGeneration = null;
        if (m_hashAvatarData.ContainsKey("officerGeneration"))
        {
            officerGeneration = m_hashAvatarData["officerGeneration"].ToString();
        }

        if (officerGeneration != null && officerGeneration.CompareTo(uniformFromSession) != 0)
        {
            m_generation = null;
            Hashtable generationOfficerHashTable = ((Hashtable)((Hashtable)MainDriver.g_hashEntityGroups["oc89"])["entities"])[officerGeneration] as Hashtable;
            m_generation = new Generation(generationOfficerHashTable);
        }
    }
    public Generation GetGeneration()
    {
        return m_generation;
    }

    public void SetUniformColor()
    {
        // Caches the head, body and leg sprite arrays and tints them. Crew use the generation's
        // crewUniformCode, non-VIP officers use the generation's uniform for their uniform type,
        // and other avatars are only cached. Tests go by lower-cased child names, and the first
        // matching branch wins, so a child named 'BodyLogo' gets the body color.
        if (m_CrewInfo != null)
        {
            Transform body = m_ptrGameObject.transform.FindChild("Body");
            Transform head = m_ptrGameObject.transform.FindChild("Head");
            Transform legs = m_ptrGameObject.transform.FindChild("Legs");
            if (body != null)
            {
                m_OTBody = body.GetComponentsInChildren<OTAnimatingSprite>(true);
                // The animations are bound before tinting, so both the container swap and the
                // colors apply to the same sprites.
                SetUniformAnimation();
                foreach (OTAnimatingSprite sprite in m_OTBody)
                {
                    if (sprite.name.ToLower().Contains("body"))
                    {
                        // Body, logo and sleeve take bodyColors entries 0, 2 and 4, so each
                        // uniform needs at least five entries.
                        sprite.tintColor = m_generation.crewUniformCode.bodyColors[0].color;
                    }
                    else if (sprite.name.ToLower().Contains("logo"))
                    {
                        sprite.tintColor = m_generation.crewUniformCode.bodyColors[2].color;
                    }
                    else if (sprite.name.ToLower().Contains("sleeve"))
                    {
                        sprite.tintColor = m_generation.crewUniformCode.bodyColors[4].color;
                    }
                }
            }

            if (head != null)
            {
                m_OTHead = head.GetComponentsInChildren<OTAnimatingSprite>(true);
            }

            if (legs != null)
            {
                m_OTLeg = legs.GetComponentsInChildren<OTAnimatingSprite>(true);

                foreach (OTAnimatingSprite sprite in m_OTLeg)
                {
                    sprite.tintColor = ((AvatarHumanInfo)((OfficerInfo)m_AvatarInfo).avatarInfo).skinColor.color;
                }
            }
        }
        else if (m_OfficerInfo != null)
        {
            Transform body = m_ptrGameObject.transform.FindChild("Body");
            Transform head = m_ptrGameObject.transform.FindChild("Head");
            Transform legs = m_ptrGameObject.transform.FindChild("Legs");


            // VIPs are skipped entirely, which keeps their single sprite untinted and leaves
            // m_OTHead and m_OTBody null. PauseAnimation, ResumeAnimation and OnStateChange take
            // the single-sprite path for VIPs before they would touch those arrays.
            if (body != null && !m_bIsVIP)
            {
                m_OTBody = body.GetComponentsInChildren<OTAnimatingSprite>(true);

                SetUniformAnimation();

                Uniform tempUniform = null;
                // The uniform type picks which of the generation's eight uniforms colors the body;
                // any other type leaves tempUniform null.
                switch (m_OfficerInfo.officerUniformType)
                {
                    case EOfficerUniformType.captain:
                        tempUniform = m_generation.captain;
                        break;
                    case EOfficerUniformType.communication:
                        tempUniform = m_generation.communication;
                        break;
                    case EOfficerUniformType.counselor:
                        tempUniform = m_generation.counselor;
                        break;
                    case EOfficerUniformType.engineering:
                        tempUniform = m_generation.engineering; ;
                        break;
                    case EOfficerUniformType.helmsman:
                        tempUniform = m_generation.helmsman;
                        break;
                    case EOfficerUniformType.medical:
                        tempUniform = m_generation.medical;
                        break;
                    case EOfficerUniformType.science:
                        tempUniform = m_generation.science;
                        break;
                    case EOfficerUniformType.security:
                        tempUniform = m_generation.security;
                        break;
                    default:
                        tempUniform = null;
                        break;
                }


                foreach (OTAnimatingSprite sprite in m_OTBody)
                {

                    if (m_OfficerInfo.avatarInfo.GetType() == typeof(AvatarHumanInfo))
                    {
                        // Human officers keep their skin color on hands and legs. 'hand' is tested
                        // first, so it wins over every other name match.
                        if (sprite.name.ToLower().Contains("hand"))
                        {
                            sprite.tintColor = ((AvatarHumanInfo)m_OfficerInfo.avatarInfo).skinColor.color;
                        }
                        else if (sprite.name.ToLower().Contains("body"))
                        {
                            sprite.tintColor = tempUniform.bodyColors[0].color;
                        }
                        else if (sprite.name.ToLower().Contains("logo"))
                        {
                            sprite.tintColor = tempUniform.bodyColors[2].color;
                        }
                        else if (sprite.name.ToLower().Contains("sleeve"))
                        {
                            sprite.tintColor = tempUniform.bodyColors[4].color;
                        }
                        else if (sprite.name.ToLower().Contains("leg"))
                        {
                            sprite.tintColor = ((AvatarHumanInfo)m_OfficerInfo.avatarInfo).skinColor.color;
                        }
                    }
                    // Alien officers use their own uniform's colors when they have them, with legs
                    // taking legColors[0]. This test runs separately from the human one, but the
                    // two info types exclude each other.
                    if (m_OfficerInfo.avatarInfo.GetType() == typeof(AvatarAlienInfo) && ((AvatarAlienInfo)m_OfficerInfo.avatarInfo).uniformCode != null && ((AvatarAlienInfo)m_OfficerInfo.avatarInfo).uniformCode.bodyColors != null)
                    {
                        if (sprite.name.ToLower().Contains("body"))
                        {
                            sprite.tintColor = ((AvatarAlienInfo)(m_OfficerInfo.avatarInfo)).uniformCode.bodyColors[0].color;
                        }
                        else if (sprite.name.ToLower().Contains("logo"))
                        {
                            sprite.tintColor = ((AvatarAlienInfo)(m_OfficerInfo.avatarInfo)).uniformCode.bodyColors[2].color;
                        }
                        else if (sprite.name.ToLower().Contains("sleeve"))
                        {
                            sprite.tintColor = ((AvatarAlienInfo)(m_OfficerInfo.avatarInfo)).uniformCode.bodyColors[4].color;
                        }
                        else if (sprite.name.ToLower().Contains("leg"))
                        {
                            sprite.tintColor = ((AvatarAlienInfo)(m_OfficerInfo.avatarInfo)).uniformCode.legColors[0].color;
                        }
                    }
                }
            }

            if (head != null && !m_bIsVIP)
            {
                m_OTHead = head.GetComponentsInChildren<OTAnimatingSprite>(true);
            }

            if (legs != null && !m_bIsVIP)
            {
                m_OTLeg = legs.GetComponentsInChildren<OTAnimatingSprite>(true);
                
                    foreach (OTAnimatingSprite sprite in m_OTLeg)
                    {
                        sprite.tintColor = ((AvatarHumanInfo)m_OfficerInfo.avatarInfo).skinColor.color;
                    }
                
            }
        }
        else
        {
            // Other avatars only get the sprite arrays; their prefab colors stay as authored.
            Transform body = m_ptrGameObject.transform.FindChild("Body");
            Transform head = m_ptrGameObject.transform.FindChild("Head");
            Transform legs = m_ptrGameObject.transform.FindChild("Legs");

            if (body != null)
            {
                m_OTBody = body.GetComponentsInChildren<OTAnimatingSprite>(true);
            }

            if (head != null)
            {
                m_OTHead = head.GetComponentsInChildren<OTAnimatingSprite>(true);
            }

            if (legs != null)
            {
                m_OTLeg = legs.GetComponentsInChildren<OTAnimatingSprite>(true);
            }
        }
    }



    #region Save-Avatar-In-Session-As-Sick

    /*SetAvatarAsSick method is to set the Avatar on Sick mode when returning from challenges */

    /* SetAvatarAsSick & GetAvatarIsSick methods are to set & get the Sick information of the Avatar */

    #endregion

    #region Save-Avatar-State-In-Session

    /*RestoreToPreviousState restores the avatar state to the one it was before the new state has been set, used primarily when the
     * avatar returns from the challenge so that the state(animation) can be set back to what it was before entering challenge*/
    public bool RestoreToPreviousState()
    {
        // Reapplies the newest snapshot and removes it, but keeps it when it is the only entry:
        // [A, B, C] becomes [A, B] after restoring C, and [A] stays [A]. An empty list throws
        // inside the try, and the method returns false.
        try
        {
            return RestoreSpecificState(m_AvatarStateHolderList[m_AvatarStateHolderList.Count - 1]);
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    public bool RestoreSpecificState(EAvatarStateHolder _state)
    {
        try
        {
            // Applies snapshot _state to this avatar: parent, layer, local transform, state,
            // challenge and active flags, GameObject activity, move type and hotspot. A snapshot
            // missing from this avatar's list comes from another avatar, as
            // SetAssignedOfficerAtRank passes the previous holder's; this avatar then takes a copy
            // of that avatar's whole history. Either way the history is cut back to just before
            // _state, keeping the oldest entry if nothing would remain. Any exception returns
            // false, and steps already applied stay applied.
            if (!m_AvatarStateHolderList.Contains(_state))
            {
                EAvatarStateHolder storedEntry = _state;

                m_ptrGameObject.transform.parent = storedEntry.parent;

                ChangeAvatarLayer(m_ptrGameObject.transform, storedEntry.layer);

                m_ptrGameObject.transform.localPosition = storedEntry.position;

                m_ptrGameObject.transform.localRotation = storedEntry.rotation;

                m_ptrGameObject.transform.localScale = storedEntry.scale;

                // SetState runs the full animation change, which can itself toggle m_IsActive and
                // the hotspot timer. The stored isActive is written after it, so the snapshot's
                // value wins.
                SetState(storedEntry.state);

                m_IsInChallenge = storedEntry.isInChallenge;

                m_IsActive = storedEntry.isActive;

                // The snapshot's activeSelf is applied here, and may be overridden below for
                // assigned or story-running avatars.
                GetAvatarGameObject().SetActive(_state.isGameObjectActive);
                currentMoveTypeState = storedEntry.moveType;
                m_CurrentTargetHotspot = storedEntry.currentTargetHotspot;
                m_v2RoomHotspotDestination = storedEntry.currentTargetHotspotPos;

                foreach (Avatar avatar in CharacterControl.SharedInstance().m_pszAvatarList)
                {
                    if (avatar.m_AvatarStateHolderList.Contains(_state))
                    {
                        // The copied history is that of the last avatar in m_pszAvatarList whose
                        // list holds _state. Copying makes a new list, so later truncation does
                        // not change the other avatar's history.
                        m_AvatarStateHolderList = new List<EAvatarStateHolder>(avatar.m_AvatarStateHolderList);
                    }
                }

                // Back in the Player layer outside a challenge, assigned or story-running avatars
                // are forced visible at sorting order 0. An officer story with a destination room
                // also teleports the avatar there and resumes, unless the avatar is walking.
                if (m_ptrGameObject.layer == LayerMask.NameToLayer("Player") && !m_IsInChallenge)
                {
                    if (m_IsAssigned || m_bIsVIPStoryRunning)
                    {
                        
                        m_ptrGameObject.SetActive(true);
                        m_IsInChallenge = false;
                        ChangeAvatarSortingOrder(m_ptrGameObject.transform, 0);
                    }

                    OfficerStory officerStory = OfficerStoryControl.SharedInstance().m_pszOfficerStories.Find(x => x.m_officerAvatar == this);
                    if (officerStory != null && officerStory.m_DestinationRoom != null && m_eCurrentAvatarState != E_AVATAR_STATES.STATE_WALK)
                    {
                        SetCurrentTile(officerStory.m_DestinationRoom);
                        officerStory.ResumeStory();
                        if (officerStory.m_LoadingIcon != null)
                        {
                            officerStory.m_LoadingIcon.SetActive(true);
                        }

                        if (officerStory.m_NotificationIcon != null)
                        {
                            officerStory.m_NotificationIcon.SetActive(true);
                        }
                    }
                }

                // Truncation: with history [A, B, C] and _state B, every entry from B on is
                // removed, leaving [A]. With _state A the list empties and A is added back, so the
                // oldest snapshot survives.
                EAvatarStateHolder oldest = m_AvatarStateHolderList[0];
                int index = m_AvatarStateHolderList.IndexOf(_state);
                m_AvatarStateHolderList.RemoveRange(index, m_AvatarStateHolderList.Count - index);
                if (m_AvatarStateHolderList.Count == 0)
                {
                    m_AvatarStateHolderList.Add(oldest);
                }
                return true;
            }
            else
            {
                // Same restore for a snapshot from this avatar's own history. Here the move type
                // and hotspot are restored after the story check, so they overwrite the
                // ENTERED_ROOM that a resumed story's SetCurrentTile sets.
                EAvatarStateHolder storedEntry = _state;

                m_ptrGameObject.transform.parent = storedEntry.parent;

                ChangeAvatarLayer(m_ptrGameObject.transform, storedEntry.layer);

                m_ptrGameObject.transform.localPosition = storedEntry.position;

                m_ptrGameObject.transform.localRotation = storedEntry.rotation;

                m_ptrGameObject.transform.localScale = storedEntry.scale;

                SetState(storedEntry.state);

                m_IsInChallenge = storedEntry.isInChallenge;

                m_IsActive = storedEntry.isActive;

                GetAvatarGameObject().SetActive(_state.isGameObjectActive);

                if (m_ptrGameObject.layer == LayerMask.NameToLayer("Player") && !m_IsInChallenge)
                {

                    if (m_IsAssigned || m_bIsVIPStoryRunning)
                    {
                        m_ptrGameObject.SetActive(true);
                        m_IsInChallenge = false;
                        ChangeAvatarSortingOrder(m_ptrGameObject.transform, 0);
                    }

                    OfficerStory officerStory = OfficerStoryControl.SharedInstance().m_pszOfficerStories.Find(x => x.m_officerAvatar == this);
                    // Unlike the branch above, this story resume also requires the story to be
                    // unfinished.
                    if (officerStory != null && !officerStory.m_IsStoryComplete && officerStory.m_DestinationRoom != null && m_eCurrentAvatarState != E_AVATAR_STATES.STATE_WALK)
                    {
                        SetCurrentTile(officerStory.m_DestinationRoom);
                        officerStory.ResumeStory();
                        if (officerStory.m_LoadingIcon != null)
                        {
                            officerStory.m_LoadingIcon.SetActive(true);
                        }

                        if (officerStory.m_NotificationIcon != null)
                        {
                            officerStory.m_NotificationIcon.SetActive(true);
                        }
                    }
                }

                currentMoveTypeState = storedEntry.moveType;
                m_CurrentTargetHotspot = storedEntry.currentTargetHotspot;
                m_v2RoomHotspotDestination = storedEntry.currentTargetHotspotPos;

                EAvatarStateHolder oldest = m_AvatarStateHolderList[0];
                int index = m_AvatarStateHolderList.IndexOf(_state);
                m_AvatarStateHolderList.RemoveRange(index, m_AvatarStateHolderList.Count - index);
                if (m_AvatarStateHolderList.Count == 0)
                {
                    m_AvatarStateHolderList.Add(oldest);
                }
                return true;
            }
        }
        catch (Exception e)
        {
            return false;
        }
    }

    /*SaveStateToHolder saves the current state of the avatar's different components - parent, position, rotation, scale, etc,.. so
     * that the configuration can be set back to the previous setting */
    public bool SaveStateToHolder()
    {
        try
        {
            // Appends a snapshot of the current transform, state and flags. The list grows with
            // every save and shrinks only through the restore and remove methods. If capturing
            // throws, for example on a destroyed GameObject, the method returns false.
            m_AvatarStateHolderList.Add(new EAvatarStateHolder(this));
            return true;
        }
        catch (Exception)
        {
            return false;
        }
    }

    public int GetStateCount()
    {
        return m_AvatarStateHolderList.Count;
    }

    public EAvatarStateHolder GetCurrentStateFromHolder()
    {
        // The newest snapshot; an empty list throws ArgumentOutOfRangeException.
        return m_AvatarStateHolderList[m_AvatarStateHolderList.Count - 1];
    }

    public void RemoveCurrentStateFromHolder()
    {
        // Drops the newest snapshot without applying it; the same empty-list rule holds.
        m_AvatarStateHolderList.RemoveAt(m_AvatarStateHolderList.Count - 1);
    }

    #endregion

    /*These are additional methods that are used during the game, for easy frequent searching through the list of officers */
    #region Additional-Methods

    #region Access methods for Officer search

    /*GetAllOfficerList returns all the officers present in the scene/game irrespective of whether active or waiting for resource/under training*/
    public static List<Avatar> GetAllOfficerList()
    {
        // Returns CharacterControl's live list. The constructor adds only free default or reward
        // officers built with addToList.
        return CharacterControl.SharedInstance().m_pszOfficerAvatarList;
    }

    /*GetAllOfficersBasedOnRank - returns all the avatars that have the same officer rank, (e.g engineer, communication, ...) */
    public static List<Avatar> GetAllOfficersBasedOnRank(EOfficerRank _rank)
    {
        // Filters by exact rank; entries without OfficerInfo are skipped.
        List<Avatar> tempOfficerList = new List<Avatar>();

        foreach (Avatar officer in Avatar.GetAllOfficerList())
        {
            if (officer.m_OfficerInfo != null && officer.m_OfficerInfo.officerClass == _rank)
            {
                tempOfficerList.Add(officer);
            }
        }

        return tempOfficerList;
    }

    public static List<Avatar> GetAllOfficersBasedOnRank(string _rankCode)
    {
        List<Avatar> tempOfficerList = new List<Avatar>();

        foreach (Avatar officer in Avatar.GetAllOfficerList())
        {
            // Matches a case-insensitive substring of officerClassCode, so a short code can match
            // several ranks.
            if (officer.m_OfficerInfo.officerClassCode.ToLower().Contains(_rankCode.ToLower()))
            {
                tempOfficerList.Add(officer);
            }
        }

        return tempOfficerList;
    }

    /*GetAssignedOfficerAtRank returns the officer from a specific rank that is currently assigned during the game play */
    public static Avatar GetAssignedOfficerAtRank(EOfficerRank _rank)
    {
        // Returns the first assigned officer of the rank in list order, or null.
        // SetAssignedOfficerAtRank unassigns the previous holder, so normally only one is
        // assigned.
        foreach (Avatar officer in GetAllOfficersBasedOnRank(_rank))
        {
            if (officer.m_IsAssigned)
            {
                return officer;
            }
        }
        return null;
    }

    public bool GetIsAvatarAssigned()
    {
        return m_IsAssigned;
    }

    private static List<Avatar> AssignedofficersList;
    public static List<Avatar> GetAllAssignedOfficers()
    {
        // A new list is built on every call and cached in the static field. It covers rank values
        // 0 through 8 except EOfficerRank.crew, in numeric order, with null for any rank nobody
        // holds.
        AssignedofficersList = new List<Avatar>();
        for (int i = 0; i < 9; i++)
        {
            if (i != (int)EOfficerRank.crew)
                AssignedofficersList.Add(GetAssignedOfficerAtRank((EOfficerRank)i));
        }
        return AssignedofficersList;
    }

    /*GetAllSickOfficers - returns all the officers that are marked as 'sick/injured' */
    public static List<Avatar> GetAllSickOfficers()
    {
        List<Avatar> sickOfficerList = new List<Avatar>();

        // Uses the m_IsSick flag, not m_pszSickOfficerList, so officers marked sick through the
        // parameterless SetAvatarAsSick are included.
        foreach (Avatar officer in GetAllOfficerList())
        {
            if (officer.m_IsSick)
            {
                sickOfficerList.Add(officer);
            }
        }

        return sickOfficerList;
    }



    /*GetAssignedOfficerAtRank returns the officer from a specific rank code that is currently assigned during the game play */
    public static Avatar GetAssignedOfficerAtRank(string _rankCode)
    {
        // Same lookup as the rank overload, but the rank is matched by officerClassCode substring.
        foreach (Avatar officer in GetAllOfficersBasedOnRank(_rankCode))
        {
            if (officer.m_IsAssigned)
            {
                return officer;
            }
        }
        return null;
    }

    /*SetAssignedOfficerAtRank sets the officer as assigned for its rank, unassigning the officer that previously held it */
    public static void SetAssignedOfficerAtRank(Avatar _officer, bool save = true)
    {
        // Makes _officer the assigned holder of its rank. A null argument only unassigns and hides
        // the current captain and saves it as reserved. Otherwise the current holder is dropped
        // from quick tasks, loses its quick-task timer and assignment, snapshots its state and is
        // hidden, and the new officer takes that snapshot, inheriting the holder's place, layer
        // and animation. Finally the new officer's path is cleared, its current tile is reset to
        // its origin, and it is marked assigned and shown.
        if (_officer == null)
        {
            Avatar avatar = GetAssignedOfficerAtRank(EOfficerRank.captain);
            if(avatar != null)
            {
                SessionManager.SharedInstance().SaveReservedOfficer(avatar);
                avatar.m_IsAssigned = false;
                avatar.GetAvatarGameObject().SetActive(false);
            }
            return;
        }
        else
        {
        foreach (Avatar officer in GetAllOfficersBasedOnRank(_officer.m_OfficerInfo.officerClass))
        {
            if (officer.m_IsAssigned)
            {
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REMOVE_AVATAR_FROM_QUICKTASK, officer);
                officer.m_ptrIAvatarTimer = null;
                officer.m_IsAssigned = false;
                // The snapshot is taken after unassigning but before hiding, so the new officer
                // inherits the holder's visible state.
                officer.SaveStateToHolder();
                EAvatarStateHolder officerState = officer.GetCurrentStateFromHolder();
                officer.GetAvatarGameObject().SetActive(false);
                if (save)
                    SessionManager.SharedInstance().SaveReservedOfficer(officer);
                _officer.RestoreSpecificState(officerState);
                break;
            }
        }
        }

       

        // Also reached when no previous holder exists; a first assignment keeps the officer's own
        // state and only resets its path. The officer's origin tile has to be set.
        _officer.m_ptrPathFinder.solvedPath.Clear();
        _officer.m_ptrPathFinder.end = null;
        _officer.m_ptrPathFinder.start = _officer.m_ptrOriginTile.getTileGameObject();
        _officer.m_ptrCurrentOccupiedTile = _officer.m_ptrOriginTile;


        _officer.m_IsAssigned = true;
        _officer.GetAvatarGameObject().SetActive(true);

        if (save)
            SessionManager.SharedInstance().SaveAssignedOfficer(_officer);
    }

    /*GetReservedOfficerList - returns all the officers that are not assigned as an officer at the moment, so that the Avatars can
     * be frequently enabled/disabled*/
    public static List<Avatar> GetReservedOfficersList()
    {
        // Officers from the live officer list that are not currently assigned.
        List<Avatar> officerList = new List<Avatar>();
        foreach (Avatar officer in GetAllOfficerList())
        {
            if (!officer.m_IsAssigned)
            {
                officerList.Add(officer);
            }
        }

        return officerList;
    }

    /*GetReservedOfficerListFromRank - returns all the avatars that are not assigned as officer from a particular rank (eg, second officer,
     * captain, comm, engineer), so that all of the avatars can be deactivated once another avatar is assigned as an officer*/
    public static List<Avatar> GetReservedOfficersListAtRank(EOfficerRank _rank)
    {
        List<Avatar> officerList = new List<Avatar>();

        // The unassigned officers of the rank; the string overload below matches the rank by
        // officerClassCode substring.
        foreach (Avatar officer in GetAllOfficersBasedOnRank(_rank))
        {
            if (!officer.m_IsAssigned)
            {
                officerList.Add(officer);
            }
        }

        return officerList;
    }

    public static List<Avatar> GetReservedOfficersListAtRank(string _rankCode)
    {
        List<Avatar> officerList = new List<Avatar>();

        foreach (Avatar officer in GetAllOfficersBasedOnRank(_rankCode))
        {
            if (!officer.m_IsAssigned)
            {
                officerList.Add(officer);
            }
        }

        return officerList;
    }
    #endregion

    /*Accessor methods to get the Avatar from the _code/_NAME parameters, which represents the avatar information of the officer. */
    #region Get-Avatar-By-Avatar-Or-Officer-Code
    public static Avatar GetCrewByUniqueId(int _uniqueId)
    {
        // Linear search of the crew list; returns the first crew member with that id, or null.
        for (int i = 0; i < CharacterControl.SharedInstance().m_pszCrewAvatarList.Count; i++)
        {
            if (CharacterControl.SharedInstance().m_pszCrewAvatarList[i].GetCrewUniqueId() == _uniqueId)
            {
                return CharacterControl.SharedInstance().m_pszCrewAvatarList[i];
            }
        }
        return null;
    }

    public static Avatar GetAvatarByOfficerCode(string _code)
    {
        // Accepts 'group-entity' or bare entity codes: a value starting with 'oc' keeps only the
        // text after its first '-', so 'oc110-o5' becomes 'o5'. Avatars are tested in list order
        // against their officer, crew, human or alien code by lower-cased substring, so 'o5' also
        // matches 'o512', and the first hit wins. _code itself is not lower-cased.
        if (_code.StartsWith("oc"))
        {
            _code = _code.Split('-')[1];
        }
        for (int i = 0; i < CharacterControl.SharedInstance().m_pszAvatarList.Count; i++)
        {
            if (CharacterControl.SharedInstance().m_pszAvatarList[i].m_OfficerInfo != null && CharacterControl.SharedInstance().m_pszAvatarList[i].m_OfficerInfo.code.ToLower().Contains(_code))
            {
                return CharacterControl.SharedInstance().m_pszAvatarList[i];
            }
            else if(CharacterControl.SharedInstance().m_pszAvatarList[i].m_CrewInfo != null && CharacterControl.SharedInstance().m_pszAvatarList[i].m_CrewInfo.code.ToLower().Contains(_code))
            {
                return CharacterControl.SharedInstance().m_pszAvatarList[i];
            }
            else if (CharacterControl.SharedInstance().m_pszAvatarList[i].m_AvatarInfo.GetType() == typeof(AvatarHumanInfo) && ((AvatarHumanInfo)CharacterControl.SharedInstance().m_pszAvatarList[i].m_AvatarInfo).code.ToLower().Contains(_code))
            {
                return CharacterControl.SharedInstance().m_pszAvatarList[i];
            }
            else if (CharacterControl.SharedInstance().m_pszAvatarList[i].m_AvatarInfo.GetType() == typeof(AvatarAlienInfo) && ((AvatarAlienInfo)CharacterControl.SharedInstance().m_pszAvatarList[i].m_AvatarInfo).code.ToLower().Contains(_code))
            {
                return CharacterControl.SharedInstance().m_pszAvatarList[i];
            }
            // A VIP can also match through its officer's alien avatar code; this test is
            // case-sensitive.
            if (CharacterControl.SharedInstance().m_pszAvatarList[i].GetVip() == true && CharacterControl.SharedInstance().m_pszAvatarList[i].m_OfficerInfo.avatarInfo.GetType() == typeof(AvatarAlienInfo) && ((AvatarAlienInfo)CharacterControl.SharedInstance().m_pszAvatarList[i].m_OfficerInfo.avatarInfo).code.Contains(_code))
            {
                return CharacterControl.SharedInstance().m_pszAvatarList[i];
            }
        }

        return null;
    }

    public static string trimOfficerName(string fullName)
    {
        // Shortens a label to 'initial.rest'. One word stays as it is, 'Alpha Beta' becomes
        // 'A.Beta', and three or more words keep only the first three, so 'Alpha Beta Gamma Delta'
        // becomes 'A.Beta Gamma'. Labels containing 'The ' are returned whole. Repeated spaces
        // produce empty parts, and an empty first part throws when its first character is read.
        string trimmedName = null;

        if (fullName.Contains("The "))
        {
            return fullName;
        }

        string[] names = fullName.Split(' ');
        int namesCount = 0;
        if (names == null)
        {
            namesCount = 1;
        }
        else
        {
            namesCount = names.Length;
        }

        if (namesCount == 1)
        {
            trimmedName = fullName;
        }
        else if (namesCount == 2)
        {
            trimmedName = names[0][0] + "." + names[1];
        }
        else
        {
            trimmedName = names[0][0] + "." + names[1] + " " + names[2];
        }

        return trimmedName;
    }

    public static Avatar GetAvatarByOfficerName(string _name)
    {
        // Each officer's label is shortened with trimOfficerName and searched for _name
        // case-insensitively; the first officer in list order wins. A shortened form such as
        // 'A.Beta' therefore finds the officer labeled 'Alpha Beta'.
        foreach (Avatar avatar in GetAllOfficerList())
        {
            _name = _name.Trim();
            string trimmedName = trimOfficerName(avatar.m_OfficerInfo.label);

            if (trimmedName.ToLower().Contains(_name.ToLower()))
            {
                return avatar;
            }
        }
        return null;
    }
    #endregion

    /*ChangeAvatarLayer - is a method to change the layer of the avatar gameobject, so that it is possible to check which
     * avatar has been selected */
    public void ChangeAvatarLayer(Transform trans, LayerMask _layer)
    {
        // Sets the layer on the avatar and all its children recursively, but stops at objects
        // named QuickTaskNotification(Clone), NotificationIcon or BeamAnimation, so those overlays
        // and everything under them keep their own layer.
        if(trans.gameObject.name != "QuickTaskNotification(Clone)" && trans.gameObject.name != "NotificationIcon" && trans.gameObject.name != "BeamAnimation")
        {
        trans.gameObject.layer = _layer;
        for (int i = 0; i < trans.childCount; i++)
        {
            ChangeAvatarLayer(trans.GetChild(i), _layer);
        }
        }
        
    }

    public void ChangeAvatarSortingOrder(Transform trans, int sortingOrder)
    {
        // Recurses through every child and sets the order on each one that has a renderer;
        // RestoreSpecificState uses order 0 when it shows an avatar.
        if (trans.renderer != null)
        {
            trans.renderer.sortingOrder = sortingOrder;
        }

        for (int i = 0; i < trans.childCount; i++)
        {
            ChangeAvatarSortingOrder(trans.GetChild(i), sortingOrder);
        }
    }

    public void ChangeAvatarSortingLayer(Transform trans, int sortingLayer)
    {
        // Same recursion, setting the sorting layer id instead.
        if (trans.renderer != null)
        {
            trans.renderer.sortingLayerID = sortingLayer;
        }

        for (int i = 0; i < trans.childCount; i++)
        {
            ChangeAvatarSortingLayer(trans.GetChild(i), sortingLayer);
        }
    }

    #region ChallengeExtras - Get-Set Is_In_Challenge
    /*Accessor methods to get/set whether the avatar is in the challenge (bridge) or in the gameplay*/
    #region Challenge related

    /*Is_In_Challenge switches between the avatar being used within the game or being used for the challenge, since the Avatar is
     * being used in both scenes*/
    public bool ToggleIsAvatarInChallengeMode()
    {
        // Flips challenge mode and returns the new value. In challenge mode, state NONE maps to
        // standing frames (o637, 'stand'), and Update skips tile tracking, walking and hotspot
        // roaming.
        m_IsInChallenge = !m_IsInChallenge;
        return m_IsInChallenge;
    }

    public bool GetIsAvatarInChallengeMode()
    {
        return m_IsInChallenge;
    }

    public void SetIsAvatarInChallengeMode(bool _Value)
    {
        m_IsInChallenge = _Value;
    }
    #endregion
    #endregion

    public static EOfficerRank GetRankByStringCode(string _Code)
    {
        // Maps rank group codes oc66 to oc73 onto the eight officer ranks and oc24 onto crew by
        // exact match. Any other string, including a longer 'oc66-...' form, gives NONE.
        switch (_Code)
        {
            case "oc66":
                return EOfficerRank.captain;
            case "oc67":
                return EOfficerRank.firstofficer;
            case "oc68":
                return EOfficerRank.helmsman;
            case "oc69":
                return EOfficerRank.comm;
            case "oc70":
                return EOfficerRank.medical;
            case "oc71":
                return EOfficerRank.engineer;
            case "oc72":
                return EOfficerRank.counselor;
            case "oc73":
                return EOfficerRank.security;
            case "oc24":
                return EOfficerRank.crew;
        }

        return EOfficerRank.NONE;

    }

    public EAvatarRole GetAvatarRole()
    {
        return m_eAvatarRole;
    }

    public void SetAvatarRole(EAvatarRole _Role)
    {
        m_eAvatarRole = _Role;
    }

    public int GetOfficerSkillForType(EChallengeType _Type)
    {
        // Space and character combat read Combat, science and medical read Science, and diplomacy
        // and engineering read their own skills. Non-officers and all other challenge types score
        // 0.
        if (m_OfficerInfo != null)
        {
            switch (_Type)
            {
                case EChallengeType.SPACE_COMBAT:
                case EChallengeType.CHARACTER_COMBAT:
                    return m_OfficerInfo.Combat;

                case EChallengeType.DIPLOMACY:
                    return m_OfficerInfo.Diplomacy;

                case EChallengeType.ENGINEERING:
                    return m_OfficerInfo.Engineering;

                case EChallengeType.SCIENCE:
                case EChallengeType.MEDICAL:
                    return m_OfficerInfo.Science;
                default:
                    break;
            }
        }
        return 0;
    }

    public EOfficerRank GetOfficerRank()
    {
        // Officers report their class, crew report crew, and everything else reports NONE.
        if (m_OfficerInfo != null)
        {
            return m_OfficerInfo.officerClass;
        }

        if (m_CrewInfo != null)
        {
            return EOfficerRank.crew;
        }

        return EOfficerRank.NONE;
    }

    public string GetOfficerRankString()
    {
        // Officers whose class is not one of the eight listed, and avatars with neither officer
        // nor crew info, get 'ALIEN'.
        if (m_OfficerInfo != null)
        {
            switch (m_OfficerInfo.officerClass)
            {
                case EOfficerRank.captain:
                    return "CAPTAIN";
                case EOfficerRank.firstofficer:
                    return "1ST OFFICER";
                case EOfficerRank.medical:
                    return "MEDICAL";
                case EOfficerRank.engineer:
                    return "ENGINEER";
                case EOfficerRank.helmsman:
                    return "HELMSMAN";
                case EOfficerRank.security:
                    return "SECURITY";
                case EOfficerRank.comm:
                    return "COMM";
                case EOfficerRank.counselor:
                    return "COUNSELOR";
            }
        }

        if (m_CrewInfo != null)
        {
            return "CREW";
        }

        return "ALIEN";
    }

    public Tile GetOriginTile()
    {
        // A non-zero identifier resolves through Room.g_RoomMap to that room's current tile, so
        // the origin follows the room. Zero, which officers use, returns the stored tile.
        if (m_OriginTileUniqueIdentifier != 0)
        {
            return Room.g_RoomMap[m_OriginTileUniqueIdentifier].m_ptrITile;
        }
        return m_ptrOriginTile;
    }

    public OfficerInfo GetOfficerInfo()
    {
        return m_OfficerInfo;
    }

    public AvatarInfo GetAvatarInfo()
    {
        return m_AvatarInfo;
    }


    public void Destroy()
    {
        // Removes the avatar from all five CharacterControl lists first, so the sharing check
        // below sees only other avatars, and then destroys the GameObject. Non-crew avatars
        // release each head or body container and animation that no remaining avatar in
        // m_pszAvatarList references. Crew skip this step, because their constructor creates no OT
        // containers of its own.
        CharacterControl.SharedInstance().m_pszCrewAvatarList.Remove(this);
        CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Remove(this);
        CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Remove(this);
        CharacterControl.SharedInstance().m_pszOfficerAvatarList.Remove(this);
        CharacterControl.SharedInstance().m_pszAvatarList.Remove(this);

        UnityEngine.Object.Destroy(m_ptrGameObject);

        if (m_CrewInfo == null)
        {
            bool sprite = true;
            bool container = true;
            bool sprite_body = true;
            bool container_body = true;
            // sprite tracks m_OTContainer, container tracks m_OTAnimation, and the _body pair
            // tracks the body atlas. Each flag turns false when another listed avatar holds the
            // same object; avatars built with addToList false are not counted.
            for (int i = 0; i < CharacterControl.SharedInstance().m_pszAvatarList.Count; i++)
            {
                if (m_OTContainer == CharacterControl.SharedInstance().m_pszAvatarList[i].m_OTContainer)
                {
                    sprite = false;
                }

                if (m_OTAnimation == CharacterControl.SharedInstance().m_pszAvatarList[i].m_OTAnimation)
                {
                    container = false;
                }

                if (m_OTContainerBody == CharacterControl.SharedInstance().m_pszAvatarList[i].m_OTContainerBody)
                {
                    sprite_body = false;
                }

                if (m_OTAnimationBody == CharacterControl.SharedInstance().m_pszAvatarList[i].m_OTAnimationBody)
                {
                    container_body = false;
                }
            }

            if (m_OTContainer != null && sprite == true)
            {
                OT.DestroyContainer(m_OTContainer);
                m_OTContainer = null;
            }

            if (m_OTAnimation != null && container == true)
            {
                OT.DestroyAnimation(m_OTAnimation);
                m_OTAnimation = null;
            }

            if (m_OTContainerBody != null && sprite_body == true)
            {
                OT.DestroyContainer(m_OTContainerBody);
                m_OTContainerBody = null;
            }

            if (m_OTAnimationBody != null && container_body == true)
            {
                OT.DestroyAnimation(m_OTAnimationBody);
                m_OTAnimationBody = null;
            }
        }

        UnRegisterEvents();
    }

    public void RegisterEvents()
    {
        // The five subscriptions here must stay in step with UnRegisterEvents, which Destroy
        // calls.
        EventHandler.SharedInstance().AddListener(EventId.EVENT_PATH_FOUND, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_CREW_UNASSIGNED, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALHEAL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_OFFICER_STORY_COMPLETED, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_PATH_FOUND, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_TIMER_DESTROYED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_CREW_UNASSIGNED, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALHEAL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_OFFICER_STORY_COMPLETED, this);
    }

    public void Event_Handler_Callback(EventId type, object data)
    {
        // Acts only on events about this avatar: the payload is compared with this avatar's
        // GameObject, timers or instance before anything happens. The casts assume the payload
        // type; EVENT_TIMER_DESTROYED must carry a Timer, for example, or the cast throws
        // InvalidCastException.
        switch (type)
        {
            case EventId.EVENT_PATH_FOUND:
                if (m_ptrGameObject == (GameObject)data)
                {
                    // Path found for this GameObject: the walk animation starts, and Update then
                    // follows the solved path.
                    SetState(E_AVATAR_STATES.STATE_WALK);
                }
                break;
            case EventId.EVENT_TIMER_DESTROYED:
                // One destroyed timer is checked against all five timer fields. The hotspot
                // timer's end moves the avatar toward the hotspot already chosen, and the
                // quick-task timer's end asks to add the avatar to a quick task.
                if ((Timer)data == m_HotSpotTimer)
                {
                    m_HotSpotTimer = null;
                    currentMoveTypeState = EMoveType.MOVE_BETWEEN_HOTSPOT_IN_ROOM;
                    MoveInRoom();
                }
                if ((Timer)data == m_ptrIAvatarTimer)
                {
                    m_ptrIAvatarTimer = null;
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ADD_AVATAR_TO_QUICKTASK, this);
                }
                if ((Timer)data == m_ptrIQuickTaskRingTimer)
                {
                    m_ptrIQuickTaskRingTimer = null;
                }
                if ((Timer)data == m_ptrHealtimer)
                {
                    m_ptrHealtimer = null;
                    // The crew heal timer only ends the healing flag here.
                    m_bIshealing = false;
                
                }
                if ((Timer)data == m_ptrOfficerHealtimer)
                {
                    // The officer heal timer ends sickness, logs Officer_Heal with a Dilithium
                    // cost of zero, and tells the sick officers screen to heal if that screen is
                    // open.
                    m_ptrOfficerHealtimer = null;
                    SetAvatarAsSick(false);
                    Hashtable table = new Hashtable();
                    table.Add("Officer_code", GetOfficerInfo().code);
                    table.Add("Officer_name", GetOfficerInfo().label);
                    table.Add("Officer_type", GetOfficerInfo().officerClass.ToString());
                    table.Add("Dilithiumcost", "0");
                    table.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
                    Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "Officer_Heal", table);


                    if (UIController.GetSharedInstance().GetCurrentUIState() == UIController.EUIState.SickOfficersScreen)
                    {
                        GameObject.Find("GameUI/Camera/Anchor/SickOfficersScreen").GetComponent<SickCrewPanelMenuAction>().HealOfficer();
                    }
                }
                break;
            case EventId.EVENT_CREW_UNASSIGNED:
                // When this crew member is unassigned, it returns to the free list and releases
                // its current tile's crew slot, unless that tile is assigning resources,
                // upgrading, repairing or training. It then walks back to its origin room and
                // reclaims that room's crew slot.
                if(this == (Avatar)data)
                {
                    CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Add(this);
                    CharacterControl.SharedInstance().m_pszBusyCrewAvatarList.Remove(this);
                    Debug.Log("Tile State: " + GetCurrentOccupiedTile().m_eTileState);
                    if (GetCurrentOccupiedTile().getTileState() != Tile.ETileState.ResourceAssign &&
                        GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Upgrading &&
                        GetCurrentOccupiedTile().getTileState() != Tile.ETileState.Repairing &&
                        GetCurrentOccupiedTile().getTileState() != Tile.ETileState.UnderTraining)
                        GetCurrentOccupiedTile().setAssignedCrew(null);
                    SetTargetTile(m_OriginTileUniqueIdentifier);

                    // The origin slot is claimed at once, before the walk finishes; SetTargetTile
                    // does not free it because the target is the origin.
                    Room.g_RoomMap[m_OriginTileUniqueIdentifier].m_ptrITile.setAssignedCrew(this);

                    SessionManager.SharedInstance().UpdateHUDDetailsKey();
                }
                break;
            case EventId.EVENT_SICKCREWPANEL_CLICKINDIVIDUALHEAL:
                break;

            case EventId.EVENT_OFFICER_STORY_COMPLETED:
                // Only a VIP whose introductory challenge matches the completed story reacts. It
                // is saved as unlocked and analytics are logged. Each assignment of type
                // A_COMPLETE_VIP naming this officer's code is then reported with its index.
                if (m_bIsVIP && (OfficerStoryInfo)data == m_OfficerInfo.introductoryChallenge)
                {
                    m_bIsVIPStoryComplete = true;
                    m_bIsVIPStoryRunning = false;
                    SessionManager.SharedInstance().AddUnlockedVip(this);
                    Hashtable table = new Hashtable();
                    table.Add("Officer_name", GetOfficerInfo().label);
                    table.Add("Officer_type", GetOfficerInfo().officerClass.ToString());
                    table.Add("Officer_code", GetOfficerInfo().code);
                    table.Add("Category", GetOfficerInfo().categoryCode); 
                    table.Add("Current_level", HUDdisplay.g_icurrentLevel.ToString());
                    Analytics.Instance.onLogEvent(Analytics.ANALYTICS_TYPE.SK_ANALYTICS, "VIP_Story_Completed", table);

                    for (int i = 0; i < UIController.GetSharedInstance().m_pszAssignmentsData.Count; i++)
                    {
                        if (UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.actionType == AssignmentManager.ASSIGNMENT_TYPE.A_COMPLETE_VIP && UIController.GetSharedInstance().m_pszAssignmentsData[i].entities.code == m_OfficerInfo.code)
                        {
                            Hashtable data2 = new Hashtable();
                            data2.Add("Avatar", this);
                            data2.Add("OfficerInfo", m_OfficerInfo);
                            data2.Add("Code", UIController.GetSharedInstance().m_pszAssignmentsData[i].code);
                            data2.Add("Assignment", UIController.GetSharedInstance().m_pszAssignmentsData[i]);
                            data2.Add("Index", i);
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_ASSIGNMENT_ACTIONTYPE_VIP_STORY_COMPLETE, data2);
                        }
                    }
                }
                break;

        }
    }


    public void PauseAnimation()
    {
        // Fallen states are left alone so that their held last frame is not disturbed. VIPs and
        // non-humanoid aliens pause their single sprite; every other avatar pauses each head and
        // body sprite, so those arrays must have been filled by SetUniformColor.
        if (m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALLEN_DOWN_IN_CHALLENGE &&
                 m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE)
        {
            if (m_bIsVIP || m_AvatarInfo.GetType() == typeof(AvatarAlienInfo) && !((AvatarAlienInfo)m_AvatarInfo).isHumanoid)
            {
                m_ptrGameObject.GetComponentInChildren<OTAnimatingSprite>().Pauze();
                return;
            }
            foreach (OTAnimatingSprite head in m_OTHead)
            {
                head.Pauze();
            }
            foreach (OTAnimatingSprite body in m_OTBody)
            {
                body.Pauze();
            }
        }
    }

    public void ResumeAnimation()
    {
        // Mirror of PauseAnimation with the same exclusions.
        if (m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALLEN_DOWN_IN_CHALLENGE &&
                 m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE)
        {
            if (m_bIsVIP || m_AvatarInfo.GetType() == typeof(AvatarAlienInfo) && !((AvatarAlienInfo)m_AvatarInfo).isHumanoid)
            {
                m_ptrGameObject.GetComponentInChildren<OTAnimatingSprite>().Resume();
                return;
            }
            foreach (OTAnimatingSprite head in m_OTHead)
            {
                head.Resume();
            }
            foreach (OTAnimatingSprite body in m_OTBody)
            {
                body.Resume();
            }
        }
    }

    private void OnStateChange(E_AVATAR_STATES state)
    {
        // Applies the state stored by SetState to the sprites. It first resumes the hotspot timer
        // and marks the avatar active, and states that must stop roaming undo both below. Three
        // layouts are handled: one sprite for VIPs and non-humanoid aliens, separate head and body
        // atlases for aliens with a uniform, and layered human sprites whose framesets have
        // plain-text names.
        ResumeTimer();
        SetActive(true);
        if (m_bIsVIP || m_AvatarInfo.categoryCode == "oc100" && !((AvatarAlienInfo)m_AvatarInfo).isHumanoid)
        {
            if(state == E_AVATAR_STATES.STATE_INACTIVE)
            {
                ClearTimer();
                SetActive(false);
            }
            // The single sprite is the root's first child, the 'Body' object created in the
            // constructor. A MeshRenderer with the transparent material and the atlas texture is
            // added once, if it is missing.
            GameObject tempGameObject = m_ptrGameObject.transform.GetChild(0).gameObject;
            if (tempGameObject.GetComponent<MeshRenderer>() == null)
            {
                tempGameObject.AddComponent<MeshRenderer>();
                tempGameObject.GetComponent<MeshRenderer>().material = OT.GetMaterial("transparent");
                tempGameObject.GetComponent<MeshRenderer>().material.mainTexture = m_OTContainer.texture;
            }

            string stateName = GetStringCodeFromState(m_eCurrentAvatarState);
            if (stateName != string.Empty && m_OTContainer != null)
            {
                // Frameset names follow '<container>_<state code>_0'. When one is missing, the bed
                // and ground sick codes o829 and o855 try each other and then the standing code
                // o637; any other missing code drops straight to o637.
                string animation = m_OTContainer.name + "_" + stateName + "_0";
                if (tempGameObject.GetComponent<OTAnimatingSprite>().animation.GetFrameset(animation) == null)
                {
                    if (stateName == "o829")
                    {
                        animation = m_OTContainer.name + "_o855_0";
                        if(tempGameObject.GetComponent<OTAnimatingSprite>().animation.GetFrameset(animation) == null)
                        {
                            animation = m_OTContainer.name + "_o637_0";
                        }
                    }
                    else if (stateName == "o855")
                    {
                        animation = m_OTContainer.name + "_o829_0";
                        if (tempGameObject.GetComponent<OTAnimatingSprite>().animation.GetFrameset(animation) == null)
                        {
                            animation = m_OTContainer.name + "_o637_0";
                        }
                    }
                    else
                    {
                        animation = m_OTContainer.name + "_o637_0";
                    }
                }
                // Most states loop. Phaser firing, getting up and falling play once. The
                // fallen-in-challenge state plays once and jumps to its last frame to hold the
                // pose, or uses o637 if it has no frameset. Fade states skip this; STATE_BEAM_ANIM
                // is not excluded and loops before its backward play below.
                if (m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FADE_IN &&
                      m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FADE_OUT && m_eCurrentAvatarState != E_AVATAR_STATES.STATE_STAND_AND_FIRE_PHASER
                      && m_eCurrentAvatarState != E_AVATAR_STATES.STATE_GET_UP_GROUND && m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE &&
                      m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALLEN_DOWN_IN_CHALLENGE && m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALL_DOWN)
                {
                    tempGameObject.GetComponent<OTAnimatingSprite>().Play(animation);
                }
                else
                {
                    if (m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FADE_IN &&
                      m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FADE_OUT && m_eCurrentAvatarState != E_AVATAR_STATES.STATE_BEAM_ANIM)
                    {
                        if (m_eCurrentAvatarState == E_AVATAR_STATES.STATE_STAND_AND_FIRE_PHASER ||
                    m_eCurrentAvatarState == E_AVATAR_STATES.STATE_GET_UP_GROUND || m_eCurrentAvatarState == E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE || m_eCurrentAvatarState == E_AVATAR_STATES.STATE_FALL_DOWN)
                        {
                            tempGameObject.GetComponent<OTAnimatingSprite>().PlayOnce(animation);
                        }
                        else
                        {
                            if (tempGameObject.GetComponent<OTAnimatingSprite>().animation.GetFrameset(animation) != null)
                            {
                                tempGameObject.GetComponent<OTAnimatingSprite>().PlayOnce(animation);
                                tempGameObject.GetComponent<OTAnimatingSprite>().ShowFrame(tempGameObject.GetComponent<OTAnimatingSprite>().animation.GetFrameset(animation).frameCount - 1);
                            }
                            else
                            {
                                animation = m_OTContainer.name + "_o637_0";
                                tempGameObject.GetComponent<OTAnimatingSprite>().PlayOnce(animation);
                            }
                        }
                    }
                }

                // Officer entity o2064 is moved to (0, -15, 1) on every state change, and every
                // other avatar is reset to zero. The cast assumes that an officer reaching this
                // branch has alien avatar info, as VIPs do.
                if (m_OfficerInfo != null && ((AvatarAlienInfo)m_OfficerInfo.avatarInfo).code == "o2064")
                {
                    tempGameObject.transform.localPosition = new Vector3(0, -15, 1);
                }
                else
                {
                    tempGameObject.transform.localPosition = Vector3.zero;
                }

                if (state == E_AVATAR_STATES.STATE_INACTIVE)
                {
                }
                else if (state == E_AVATAR_STATES.STATE_FADE_OUT)
                {
                    // Fade out plays the frameset backward once and lets Update lower the alpha.
                    tempGameObject.GetComponent<OTAnimatingSprite>().PlayOnceBackward(animation);
                    m_bFadeOut = true;
                }
                else if (state == E_AVATAR_STATES.STATE_FADE_IN || state == E_AVATAR_STATES.STATE_BEAM_ANIM)
                {
                    // Fade in and beam also play backward, but start at alpha 0 so that Update can
                    // raise it.
                    tempGameObject.GetComponent<OTAnimatingSprite>().PlayOnceBackward(animation);
                    m_bFadeIn = true;
                    tempGameObject.GetComponent<OTAnimatingSprite>().alpha = 0;
                }
                tempGameObject.GetComponent<OTAnimatingSprite>().ForceUpdate();
            }
        }
        else if (m_AvatarInfo.categoryCode == "oc100" && ((AvatarAlienInfo)m_AvatarInfo).uniformCode != null)
        {
            // Uniformed aliens: the head and the body sprite each get the transparent material
            // with their own atlas texture the first time that texture is empty.
            if (m_ptrGameObject.transform.FindChild("Head").GetChild(0).GetComponent<MeshRenderer>().material.mainTexture == null)
            {
                m_ptrGameObject.transform.FindChild("Head").GetChild(0).gameObject.GetComponent<MeshRenderer>().material = OT.GetMaterial("transparent");
                m_ptrGameObject.transform.FindChild("Head").GetChild(0).GetComponent<MeshRenderer>().material.mainTexture = m_OTContainer.texture;
            }

            if (m_ptrGameObject.transform.FindChild("Body").GetChild(0).GetComponent<MeshRenderer>().material.mainTexture == null)
            {
                m_ptrGameObject.transform.FindChild("Body").GetChild(0).gameObject.GetComponent<MeshRenderer>().material = OT.GetMaterial("transparent");
                m_ptrGameObject.transform.FindChild("Body").GetChild(0).GetComponent<MeshRenderer>().material.mainTexture = m_OTContainerBody.texture;
            }

            string stateName = GetStringCodeFromState(m_eCurrentAvatarState);
            if (stateName != string.Empty)
            {
                string headAnimationName = string.Empty;
                // Head and body names are '<container>_<mapped code>_0_0', where
                // AvatarHeadAnimation and AvatarBodyAnimation map a state code to each part's own
                // code. A mapped name without a frameset falls back to the NONE state's mapping,
                // which depends on challenge mode. An unmapped state whose enum name contains
                // STAND uses that fallback directly, and other unmapped states leave the name
                // empty.
                if (AvatarHeadAnimation.SharedInstance().animationCodes.ContainsKey(stateName))
                {
                    headAnimationName = m_OTContainer.name + "_" + AvatarHeadAnimation.SharedInstance().animationCodes[stateName] + "_0_0";
                    if (m_OTAnimation.GetFrameset(headAnimationName) == null)
                    {
                        headAnimationName = m_OTContainer.name + "_" + AvatarHeadAnimation.SharedInstance().animationCodes[GetStringCodeFromState(E_AVATAR_STATES.NONE)] + "_0_0";
                    }
                }
                else if (m_eCurrentAvatarState.ToString().Contains("STAND"))
                {
                    headAnimationName = m_OTContainer.name + "_" + AvatarHeadAnimation.SharedInstance().animationCodes[GetStringCodeFromState(E_AVATAR_STATES.NONE)] + "_0_0";
                }

                string bodyAnimationName = string.Empty;
                if (AvatarBodyAnimation.SharedInstance().animationCodes.ContainsKey(stateName))
                {
                    bodyAnimationName = m_OTContainerBody.name + "_" + AvatarBodyAnimation.SharedInstance().animationCodes[stateName] + "_0_0";
                    if (m_OTAnimationBody.GetFrameset(bodyAnimationName) == null)
                    {
                        bodyAnimationName = m_OTContainerBody.name + "_" + AvatarBodyAnimation.SharedInstance().animationCodes[GetStringCodeFromState(E_AVATAR_STATES.NONE)] + "_0_0";
                    }
                }
                else if (m_eCurrentAvatarState.ToString().Contains("STAND"))
                {
                    bodyAnimationName = m_OTContainerBody.name + "_" + AvatarBodyAnimation.SharedInstance().animationCodes[GetStringCodeFromState(E_AVATAR_STATES.NONE)] + "_0_0";
                }

                // Fall-down states flip the root horizontally on every entry and play once.
                // FALLEN_DOWN_IN_CHALLENGE plays once and then shows each part's last frame to
                // hold the pose. All other states loop.
                if (m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE &&
                      m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALLEN_DOWN_IN_CHALLENGE && m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALL_DOWN)
                {
                    m_ptrGameObject.transform.FindChild("Head").GetChild(0).GetComponent<OTAnimatingSprite>().Play(headAnimationName);
                    m_ptrGameObject.transform.FindChild("Body").GetChild(0).GetComponent<OTAnimatingSprite>().Play(bodyAnimationName);
                }
                else if (m_eCurrentAvatarState == E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE ||
                      m_eCurrentAvatarState == E_AVATAR_STATES.STATE_FALL_DOWN)
                {
                    m_ptrGameObject.transform.localScale = new Vector3(-m_ptrGameObject.transform.localScale.x, m_ptrGameObject.transform.localScale.y, m_ptrGameObject.transform.localScale.z);
                    m_ptrGameObject.transform.FindChild("Head").GetChild(0).GetComponent<OTAnimatingSprite>().PlayOnce(headAnimationName);
                    m_ptrGameObject.transform.FindChild("Body").GetChild(0).GetComponent<OTAnimatingSprite>().PlayOnce(bodyAnimationName);
                }
                else
                {
                    OTAnimatingSprite head = m_ptrGameObject.transform.FindChild("Head").GetChild(0).GetComponent<OTAnimatingSprite>();
                    OTAnimatingSprite body = m_ptrGameObject.transform.FindChild("Body").GetChild(0).GetComponent<OTAnimatingSprite>();

                    head.PlayOnce(headAnimationName);
                    body.PlayOnce(bodyAnimationName);

                    head.ShowFrame(head.animation.GetFrameset(headAnimationName).frameCount - 1);
                    body.ShowFrame(body.animation.GetFrameset(bodyAnimationName).frameCount - 1);
                }
            }
        }
        else
        {
            // Layered human sprites use framesets named with plain strings. This switch maps each
            // state to such a name; an empty name, as for fade in, fade out and beam, skips
            // playback.
            string stateName = string.Empty;
            switch (state)
            {
                case E_AVATAR_STATES.STATE_TALK:
                    stateName = "talk";
                    break;
                case E_AVATAR_STATES.STATE_INACTIVE:

                    // Inactive avatars are reset to full alpha, pause the hotspot timer, stop
                    // roaming and stand.
                    foreach (OTAnimatingSprite head in m_OTHead)
                    {
                        head.alpha = 1;
                    }
                    foreach (OTAnimatingSprite body in m_OTBody)
                    {
                        body.alpha = 1;
                    }

                    ClearTimer();
                    SetActive(false);
                    stateName = "stand";
                    break;
                case E_AVATAR_STATES.NONE:
                    // Outside challenges, state NONE is the roaming state and loops the 'walk'
                    // frames; inside them it stands.
                    if (m_IsInChallenge)
                    {
                        stateName = "stand";
                    }
                    else
                    {
                        stateName = "walk";
                    }
                    break;
                case E_AVATAR_STATES.STATE_SHAKE_FIST:
                    stateName = "shake fist";
                    break;
                case E_AVATAR_STATES.STATE_WALK:
                    stateName = "walk";
                    break;
                case E_AVATAR_STATES.STATE_KNEEL_AND_FIRE_PHASER:
                    stateName = "kneel and fire phaser";
                    break;
                case E_AVATAR_STATES.STATE_KNEEL_AND_USE_TOOL:
                    stateName = "kneel and use tool";
                    break;
                case E_AVATAR_STATES.STATE_THROW_GRENADE:
                    stateName = "throw grenade";
                    break;
                case E_AVATAR_STATES.STATE_EXTENDED_GESTURES:
                    stateName = "extended gestures";
                    break;
                case E_AVATAR_STATES.STATE_STAND_AND_GESTURE:                    
                    stateName = "stand and gesture";
                    break;
                case E_AVATAR_STATES.STATE_STAND_AND_USE_CONSOLE:
                    stateName = "stand and use console";
                    break;
                case E_AVATAR_STATES.STATE_STAND_AND_SCRATCH_HEAD:
                    stateName = "body stand and scratch head";
                    break;
                case E_AVATAR_STATES.STATE_STAND_AND_SCAN_WITH_TRICORDER:
                    stateName = "scan with tricorder";
                    break;
                case E_AVATAR_STATES.STATE_STAND_WITH_ARMS_CROSSED:
                    stateName = "stand with arm crossed";
                    break;
                case E_AVATAR_STATES.STATE_STAND_AND_FIRE_PHASER:
                    stateName = "stand and fire phaser";
                    break;
                case E_AVATAR_STATES.STATE_STAND_AND_HEAD_TURN:
                    stateName = "stand and turn head";
                    break;

                case E_AVATAR_STATES.STATE_STAND_AND_USE_WALL_MOUNTED_CONSOLE:
                    stateName = "stand use wall mntd consl";
                    break;
                case E_AVATAR_STATES.STATE_STAND_AND_TURN_HEAD:
                    stateName = "stand and turn head";
                    break;


                case E_AVATAR_STATES.STATE_STAND_AND_RAISE_ARM:
                    stateName = "stand and raise arm";
                    break;
                case E_AVATAR_STATES.STATE_STAND_WITH_HANDS_ON_HIPS:
                    stateName = "stand with hands on hips";
                    break;
                case E_AVATAR_STATES.STATE_STAND_FACING_AWAY:
                    stateName = "stand facing away";
                    break;


                case E_AVATAR_STATES.STATE_SIT:
                    stateName = "sit";
                    break;
                case E_AVATAR_STATES.STATE_SIT_AND_MAKE_COMMAND_GESTURE:
                    stateName = "sit and command gesture";
                    break;
                case E_AVATAR_STATES.STATE_SIT_AND_USE_CONSOLE:
                    stateName = "sit and use console";
                    break;
                case E_AVATAR_STATES.STATE_SIT_AND_POUND_TABLE:
                    stateName = "sit and pound table";
                    break;
                case E_AVATAR_STATES.STATE_SIT_WITH_ARMS_CROSSED:
                    stateName = "sit with arm crossed";
                    break;
                case E_AVATAR_STATES.STATE_SIT_AND_HEAD_TURN:
                    stateName = "sit and turn head";
                    break;

                case E_AVATAR_STATES.STATE_SIT_AND_TURN_HEAD:
                    stateName = "sit and turn head";
                    break;


                case E_AVATAR_STATES.STATE_SIT_AND_RAISE_ARM:
                    stateName = "sit and raise arm";
                    break;

                case E_AVATAR_STATES.STATE_THROW_HANDS_UP_IN_A_EUREKA_MOMENT:
                    stateName = "eureka";
                    break;
                case E_AVATAR_STATES.STATE_SIDE_SIT:
                    stateName = "side sit";
                    break;
                case E_AVATAR_STATES.STATE_SIDE_SIT_RIGHT_COMMAND:
                    stateName = "side sit right command";
                    break;
                case E_AVATAR_STATES.STATE_SIDE_SIT_LEFT_COMMAND:
                    stateName = "side sit left command";
                    break;
                case E_AVATAR_STATES.STATE_SIDE_SIT_USE_CONSOLE:
                    stateName = "side sit use console";
                    break;
                case E_AVATAR_STATES.STATE_SIDE_SIT_TURN_HEAD:
                    stateName = "side sit turn head";
                    break;
                case E_AVATAR_STATES.STATE_SIDE_SIT_GESTURE:
                    stateName = "side sit gesture";
                    break;

                case E_AVATAR_STATES.STATE_SIDE_SIT_TURNED_TALK:
                    stateName = "side sit turn talk";
                    break;

                case E_AVATAR_STATES.STATE_ACTIVITY_FROM_BEHIND:
                    stateName = "activity from behind";
                    break;

                case E_AVATAR_STATES.STATE_FADE_IN:
                    stateName = string.Empty;
                    break;
                case E_AVATAR_STATES.STATE_FADE_OUT:
                    // Fade out starts from full alpha, stops roaming, adds the beam effect and
                    // sets m_bFadeOut so Update lowers the alpha.
                    foreach (OTAnimatingSprite head in m_OTHead)
                    {
                        head.alpha = 1;
                    }
                    foreach (OTAnimatingSprite body in m_OTBody)
                    {
                        body.alpha = 1;
                    }
                    
                    SetActive(false);
                    ClearTimer();

                    PlayBeamAnimation();
                    
                    m_bFadeOut = true;
                    
                    stateName = string.Empty;
                    break;
                case E_AVATAR_STATES.STATE_BEAM_ANIM:
                    
                    // Beam-in starts fully transparent with the beam effect. Update raises the
                    // alpha and removes the effect once body sprite 0 reaches 1.
                    foreach (OTAnimatingSprite head in m_OTHead)
                    {
                        head.alpha = 0;
                    }
                    foreach (OTAnimatingSprite body in m_OTBody)
                    {
                        body.alpha = 0;
                    }

                    PlayBeamAnimation();
                    
                    m_bFadeIn = true;
                    
                    stateName = string.Empty;
                    break;
                case E_AVATAR_STATES.STATE_FALL_DOWN:
                    stateName = "fall down";
                    break;
                case E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE:
                    stateName = "fall down";
                    ClearTimer();
                    SetActive(false);
                    // Falling in a challenge mirrors the avatar horizontally every time this state
                    // is entered.
                    Vector3 temp = m_ptrGameObject.transform.localScale;
                    temp.x *= -1;
                    m_ptrGameObject.transform.localScale = temp;
                    break;
                case E_AVATAR_STATES.STATE_FALLEN_DOWN_IN_CHALLENGE:
                    stateName = "fall down";
                    ClearTimer();
                    SetActive(false);
                    break;
                case E_AVATAR_STATES.STATE_DISINTEGRATE_ONE:
                    stateName = "talk";
                    break;
                case E_AVATAR_STATES.STATE_DISINTEGRATE_TWO:
                    stateName = "talk";
                    break;
                case E_AVATAR_STATES.STATE_SICK_OR_DYING_BED:
                    // Bed states raise the avatar 13 units each time they are set, so entering
                    // STATE_SICK_OR_DYING_BED and then STATE_GET_UP_BED lifts it 26 units in
                    // total.
                    m_ptrGameObject.transform.localPosition = new Vector3(m_ptrGameObject.transform.localPosition.x, m_ptrGameObject.transform.localPosition.y + 13, m_ptrGameObject.transform.localPosition.z);
                    stateName = "sick or dying";
                    ClearTimer();
                    SetActive(false);
                    break;
                
                case E_AVATAR_STATES.STATE_SICK_OR_DYING_GROUND:
                    stateName = "sick or dying";
                    break;
                
                case E_AVATAR_STATES.STATE_GET_UP_GROUND:
                    stateName = "get up";
                    break;
                case E_AVATAR_STATES.STATE_GET_UP_BED:
                    m_ptrGameObject.transform.localPosition = new Vector3(m_ptrGameObject.transform.localPosition.x, m_ptrGameObject.transform.localPosition.y + 13, m_ptrGameObject.transform.localPosition.z);
                    stateName = "get up";
                    break;

                case E_AVATAR_STATES.STATE_ANGRY_POSE:
                    stateName = "angry pose";
                    break;
                case E_AVATAR_STATES.STATE_EMERGE_FROM_GROUND:
                    stateName = "get up";
                    break;

            }

            if (stateName != string.Empty)
            {
                // A head sprite without an animation borrows the one in the same slot of another
                // officer with the same gender, or, for individual avatars, of the first crew
                // avatar. This works only when the slot order matches across prefabs.
                for (int i = 0; i < m_OTHead.Length; i++)
                {
                    OTAnimatingSprite head = m_OTHead[i];

                    if (m_OfficerInfo != null && head.animation == null)
                    {
                        Avatar tempAvatar = CharacterControl.SharedInstance().m_pszOfficerAvatarList.Find(x => x != this && x.m_eAvatarGender == this.m_eAvatarGender);
                        if (tempAvatar != null)
                        {
                            head.animation = tempAvatar.m_OTHead[i].animation;
                        }
                    }
                    else if (m_eAvatarRole == EAvatarRole.INDIVIDUAL_AVATAR && head.animation == null)
                    {
                        // Indexing [0] needs at least one crew avatar; an empty list throws.
                        Avatar tempAvatar = CharacterControl.SharedInstance().m_pszCrewAvatarList[0];
                        if (tempAvatar != null)
                        {
                            head.animation = tempAvatar.m_OTHead[i].animation;
                        }
                    }

                    // A known frameset loops, plays once for falls, or holds the last 'fall down'
                    // frame when fallen. An unknown one falls back to looping 'sit' for names
                    // containing 'sit' and 'stand' otherwise.
                    if (head.animation != null && head.animation.GetFrameset(stateName) != null)
                    {
                        if (m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALLEN_DOWN_IN_CHALLENGE &&
                   m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALL_DOWN && m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE)
                        {
                            head.PlayLoop(stateName);
                        }
                        else if (m_eCurrentAvatarState == E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE ||
                                  m_eCurrentAvatarState == E_AVATAR_STATES.STATE_FALL_DOWN)
                        {
                            head.PlayOnce(stateName);
                        }
                        else
                        {
                            head.PlayOnce(stateName);
                            head.ShowFrame(head.animation.GetFrameset("fall down").frameCount - 1);
                        }
                    }
                    else if (head.animation != null)
                    {
                        if (stateName.Contains("sit"))
                        {
                            head.PlayLoop("sit");
                        }
                        else
                        {
                            head.PlayLoop("stand");
                        }
                    }
                    head.ForceUpdate();

                    // The head's material is set only when it is missing.
                    if (head.GetComponent<MeshRenderer>().material == null)
                    {
                        head.GetComponent<MeshRenderer>().material = OT.GetMaterial("transparent");
                        head.material.mainTexture = m_OTContainer.texture;
                    }
                }

                for (int i = 0; i < m_OTBody.Length; i++)
                {
                    OTAnimatingSprite body = m_OTBody[i];

                    if (m_OfficerInfo != null && body.animation == null)
                    {
                        Avatar tempAvatar = CharacterControl.SharedInstance().m_pszOfficerAvatarList.Find(x => x != this && x.m_eAvatarGender == this.m_eAvatarGender);
                        if (tempAvatar != null)
                        {
                            body.animation = tempAvatar.m_OTBody[i].animation;
                        }
                    }
                    else if (m_eAvatarRole == EAvatarRole.INDIVIDUAL_AVATAR && body.animation == null)
                    {
                        Avatar tempAvatar = CharacterControl.SharedInstance().m_pszCrewAvatarList[0];
                        if (tempAvatar != null)
                        {
                            body.animation = tempAvatar.m_OTBody[i].animation;
                        }
                    }

                    if (body.animation != null && body.animation.GetFrameset(stateName) != null)
                    {
                        if (m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALLEN_DOWN_IN_CHALLENGE &&
                  m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALL_DOWN && m_eCurrentAvatarState != E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE)
                        {
                            body.PlayLoop(stateName);
                        }
                        else if (m_eCurrentAvatarState == E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE ||
                                  m_eCurrentAvatarState == E_AVATAR_STATES.STATE_FALL_DOWN)
                        {
                            body.PlayOnce(stateName);
                        }
                        else
                        {
                            body.PlayOnce(stateName);
                            body.ShowFrame(body.animation.GetFrameset("fall down").frameCount - 1);
                        }
                    }
                    else if (body.animation != null)
                    {
                        // Body sprites fall back the same way, but play 'sit' or 'stand' once
                        // instead of looping.
                        if (stateName.Contains("sit"))
                        {
                            body.PlayOnce("sit");
                        }
                        else
                        {
                            body.PlayOnce("stand");
                        }
                    }
                    body.ForceUpdate();
                }
            }
        }
    }


    public void SetState(E_AVATAR_STATES state)
    {
        // The field is stored before OnStateChange runs, because the animation code reads
        // m_eCurrentAvatarState as well as the parameter.
        m_eCurrentAvatarState = state;
        OnStateChange(state);
    }

    public string GetStringCodeFromState(E_AVATAR_STATES state)
    {
        // Maps a state to the entity code of its animation, which single-sprite and
        // uniformed-alien avatars use in frameset names. Several states share a code: FADE_IN,
        // FADE_OUT and BEAM_ANIM all give o644, and the three fall states give o650. NONE depends
        // on challenge mode. States not listed, such as STATE_TALK, return an empty string, and
        // OnStateChange then skips playback.
        switch (state)
        {
            case E_AVATAR_STATES.STATE_SHAKE_FIST:
                return "o133";
            case E_AVATAR_STATES.STATE_EXTENDED_GESTURES:
                return "o134";
            case E_AVATAR_STATES.STATE_STAND_AND_GESTURE:
                return "o134";
            case E_AVATAR_STATES.NONE:
                if (m_IsInChallenge)
                {
                    return "o637"; //3D animation is codenamed o135, my challenge is codenamed o637;
                }
                else
                {
                    return "o135"; //3D animation is codenamed o135, my challenge is codenamed o637
                }
            case E_AVATAR_STATES.STATE_INACTIVE:
                return "o637";
            case E_AVATAR_STATES.STATE_WALK:
                return "o135";
            case E_AVATAR_STATES.STATE_STAND_AND_USE_CONSOLE:
                return "o638";
            case E_AVATAR_STATES.STATE_KNEEL_AND_FIRE_PHASER:
                return "o639";
            case E_AVATAR_STATES.STATE_KNEEL_AND_USE_TOOL:
                return "o640";
            case E_AVATAR_STATES.STATE_STAND_AND_SCRATCH_HEAD:
                return "o641";
            case E_AVATAR_STATES.STATE_THROW_GRENADE:
                return "o642";
            case E_AVATAR_STATES.STATE_BEAM_ANIM:
                return "o644";
            case E_AVATAR_STATES.STATE_SIT_AND_MAKE_COMMAND_GESTURE:
                return "o646";
            case E_AVATAR_STATES.STATE_SIT_AND_USE_CONSOLE:
                return "o647";
            case E_AVATAR_STATES.STATE_STAND_AND_SCAN_WITH_TRICORDER:
                return "o648";
            case E_AVATAR_STATES.STATE_STAND_WITH_ARMS_CROSSED:
                return "o649";
            case E_AVATAR_STATES.STATE_SIT:
                return "o651";
            case E_AVATAR_STATES.STATE_SIT_AND_POUND_TABLE:
                return "o652";
            case E_AVATAR_STATES.STATE_SIT_WITH_ARMS_CROSSED:
                return "o653";
            case E_AVATAR_STATES.STATE_STAND_AND_FIRE_PHASER:
                return "o654";
            case E_AVATAR_STATES.STATE_THROW_HANDS_UP_IN_A_EUREKA_MOMENT:
                return "o656";
            case E_AVATAR_STATES.STATE_SIT_AND_HEAD_TURN:
                return "o831";
            case E_AVATAR_STATES.STATE_STAND_AND_HEAD_TURN:
                return "o833";
            case E_AVATAR_STATES.STATE_SIDE_SIT:
                return "o862";
            case E_AVATAR_STATES.STATE_SIDE_SIT_RIGHT_COMMAND:
                return "o863";
            case E_AVATAR_STATES.STATE_SIDE_SIT_USE_CONSOLE:
                return "o864";
            case E_AVATAR_STATES.STATE_SIDE_SIT_TURN_HEAD:
                return "o866";
            case E_AVATAR_STATES.STATE_SIDE_SIT_GESTURE:
                return "o867";
            case E_AVATAR_STATES.STATE_ACTIVITY_FROM_BEHIND:
                return "o835";


            case E_AVATAR_STATES.STATE_SIT_AND_TURN_HEAD:
                return "o1284";


            case E_AVATAR_STATES.STATE_STAND_AND_USE_WALL_MOUNTED_CONSOLE:
                return "o1285";

            case E_AVATAR_STATES.STATE_STAND_AND_TURN_HEAD:
                return "o1286";


            case E_AVATAR_STATES.STATE_SIDE_SIT_LEFT_COMMAND:
                return "o1348";
            case E_AVATAR_STATES.STATE_SIDE_SIT_TURNED_TALK:
                return "o865";
            case E_AVATAR_STATES.STATE_FADE_IN:
                return "o644";
            case E_AVATAR_STATES.STATE_FADE_OUT:
                return "o644";
            case E_AVATAR_STATES.STATE_FALL_DOWN:
                return "o650";
            case E_AVATAR_STATES.STATE_FALL_DOWN_IN_CHALLENGE:
                return "o650";
            case E_AVATAR_STATES.STATE_FALLEN_DOWN_IN_CHALLENGE:
                return "o650";
            case E_AVATAR_STATES.STATE_DISINTEGRATE_ONE:
                return "o827";
            case E_AVATAR_STATES.STATE_DISINTEGRATE_TWO:
                return "o828";
            case E_AVATAR_STATES.STATE_SICK_OR_DYING_BED:
                return "o829";

            case E_AVATAR_STATES.STATE_SIT_AND_RAISE_ARM:
                return "o832";
            case E_AVATAR_STATES.STATE_STAND_AND_RAISE_ARM:
                return "o834";
            case E_AVATAR_STATES.STATE_STAND_WITH_HANDS_ON_HIPS:
                return "o837";
            case E_AVATAR_STATES.STATE_STAND_FACING_AWAY:
                return "o851";        
            case E_AVATAR_STATES.STATE_SICK_OR_DYING_GROUND:
                return "o855";     
            case E_AVATAR_STATES.STATE_GET_UP_GROUND:
                return "o857";          
            case E_AVATAR_STATES.STATE_GET_UP_BED:
                return "o858";

            case E_AVATAR_STATES.STATE_ANGRY_POSE:
                return "o1510";
            case E_AVATAR_STATES.STATE_EMERGE_FROM_GROUND:
                return "o1626";
            default:
                return string.Empty;

        }
    }

    #region Set-Get Animation State

    public void SetState(STAnimation animationState)
    {
        // Reverse mapping used for hotspot animations. Code o864 is rewritten to o866 before the
        // switch and so selects STATE_SIDE_SIT_TURN_HEAD; o835 and o1283 both select
        // STATE_ACTIVITY_FROM_BEHIND; unknown codes select NONE. The two mappings do not
        // round-trip: STATE_FADE_IN gives o644, but o644 selects STATE_BEAM_ANIM and o645 selects
        // STATE_FADE_IN.
        if (animationState.code == "o864")
        {
            animationState.code = "o866";
        }
        switch (animationState.code)
                {
                    case "o133":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SHAKE_FIST;
                        break;
                    case "o134":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_AND_GESTURE;
                        break;
                    case "o135":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_WALK;
                        break;
                    case "o638":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_AND_USE_CONSOLE;
                        break;
                    case "o639":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_KNEEL_AND_FIRE_PHASER;
                        break;
                    case "o640":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_KNEEL_AND_USE_TOOL;
                        break;
                    case "o641":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_AND_SCRATCH_HEAD;
                        break;
                    case "o642":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_THROW_GRENADE;
                        break;
                    case "o643":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_EXTENDED_GESTURES;
                        break;
                    case "o644":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_BEAM_ANIM;
                        break;
                    case "o646":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIT_AND_MAKE_COMMAND_GESTURE;
                        break;
                    case "o647":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIT_AND_USE_CONSOLE;
                        break;
                    case "o648":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_AND_SCAN_WITH_TRICORDER;
                        break;
                    case "o649":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_WITH_ARMS_CROSSED;
                        break;
                    case "o651":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIT;
                        break;
                    case "o652":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIT_AND_POUND_TABLE;
                        break;
                    case "o653":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIT_WITH_ARMS_CROSSED;
                        break;
                    case "o654":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_AND_FIRE_PHASER;
                        break;
                    case "o656":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_THROW_HANDS_UP_IN_A_EUREKA_MOMENT;
                        break;
                    case "o831":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIT_AND_HEAD_TURN;
                        break;
                    case "o833":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_AND_HEAD_TURN;
                        break;
                    case "o862":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIDE_SIT;
                        break;
                    case "o863":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIDE_SIT_RIGHT_COMMAND;
                        break;
                    case "o864":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIDE_SIT_USE_CONSOLE;
                        break;
                    case "o866":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIDE_SIT_TURN_HEAD;
                        break;
                    case "o867":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIDE_SIT_GESTURE;
                        break;
                    case "o835":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_ACTIVITY_FROM_BEHIND;
                        break;
                    case "o1283":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_ACTIVITY_FROM_BEHIND;
                        break;


                    case "o1284":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIT_AND_TURN_HEAD;
                        break;

                    case "o1285":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_AND_USE_WALL_MOUNTED_CONSOLE;
                        break;

                    case "o1286":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_AND_TURN_HEAD;
                        break;

                    case "o1348":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIDE_SIT_LEFT_COMMAND;
                        break;
                    case "o865":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIDE_SIT_TURNED_TALK;
                        break;
                    case "o645":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_FADE_IN;
                        break;
                    case "o650":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_FALL_DOWN;
                        break;
                    case "o827":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_DISINTEGRATE_ONE;
                        break;
                    case "o828":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_DISINTEGRATE_TWO;
                        break;
                    case "o829":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SICK_OR_DYING_BED;
                        break;                   
                    case "o832":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SIT_AND_RAISE_ARM;
                        break;
                    case "o834":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_AND_RAISE_ARM;
                        break;
                    case "o837":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_WITH_HANDS_ON_HIPS;
                        break;
                    case "o851":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_STAND_FACING_AWAY;
                        break;
                    case "o855":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_SICK_OR_DYING_GROUND;
                        break;
                    case "o857":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_GET_UP_GROUND;
                        break;
                    case "o858":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_GET_UP_BED;
                        break;

                    case "o1510":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_ANGRY_POSE;
                        break;

                    case "o1626":
                        m_eCurrentAvatarState = E_AVATAR_STATES.STATE_EMERGE_FROM_GROUND;
                        break;


                    default:
                        m_eCurrentAvatarState = E_AVATAR_STATES.NONE;
                        break;
                }

        // The field is set directly and then OnStateChange runs, with the same effect as
        // SetState(E_AVATAR_STATES).
        OnStateChange(m_eCurrentAvatarState);
    }

    public E_AVATAR_STATES GetState()
    {
        return m_eCurrentAvatarState;
    }

    #endregion

    public void SetDirection(int direction)
    {
        m_currentDirection = direction;
    }

    public int GetDirection()
    {
        return m_currentDirection;
    }



    /* SetTargetTile is the method that is used to set the destination for the avatars to move towards,
     * which takes in as a parameter a tile type (the tile can be derived from the uniqueIconifier code using
     * the Room.g_RoomMap.ContainsKey & ElementAt() methods). */
    public void SetTargetTile(Tile targetTile, bool ignoreRoomExistence = false, bool addToTileWalkingList = true)
    {
        // Starts a walk to targetTile. The tile needs room data unless ignoreRoomExistence is set;
        // otherwise nothing happens. The avatar switches to the walk state, joins the target's
        // walking list if asked, and raises EVENT_SET_END_TARGET with its GameObject as 'Avatar',
        // a 'Start' tile and the 'Target' tile.
        if (targetTile.m_RoomData != null || ignoreRoomExistence)
        {
            m_bAvatarMovingToTargetTile = true;
            SetState(E_AVATAR_STATES.STATE_WALK);
            m_ptrTargetTile = targetTile;

            if (addToTileWalkingList)
            {
                m_ptrTargetTile.m_AvatarsWalkingList.Add(this);
            }

            UIController.GetSharedInstance().SetHullShip1Zorder(-160f);
            Hashtable parameters = new Hashtable();
            parameters.Add("Avatar", GetAvatarGameObject());

            if (m_IsAssigned)
            {
                // Assigned avatars whose origin is an engineering room or shuttle bay, and who
                // still stand on it, take 'Start' from the tile a raycast into TileLayer finds
                // under them. Without a hit, no 'Start' key is added.
                if (m_ptrOriginTile.getTileType() == Tile.ETileType.EngineeringRoom || m_ptrOriginTile.getTileType() == Tile.ETileType.ShuttleBay)
                {
                    if (GetCurrentOccupiedTile() == m_ptrOriginTile)
                    {
                        RaycastHit hit;

                        if (Physics.Raycast(m_ptrGameObject.transform.position, Vector3.forward, out hit, 1000, 1 << LayerMask.NameToLayer("TileLayer")) && hit.collider)
                        {
                            foreach (Tile tile in Map.m_pszTileArray)
                            {
                                if (tile == null)
                                    continue;
                                if (tile.IsTouched(hit.collider))
                                {
                                    parameters.Add("Start", tile.getTileGameObject());
                                }
                            }
                        }
                    }
                    else
                    {
                        parameters.Add("Start", GetCurrentOccupiedTile().getTileGameObject());
                    }
                }

                else
                {
                    parameters.Add("Start", GetCurrentOccupiedTile().getTileGameObject());
                }
            }
            else
            {
                parameters.Add("Start", GetCurrentOccupiedTile().getTileGameObject());
            }

            parameters.Add("Target", targetTile.getTileGameObject());

            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_SET_END_TARGET, parameters);
            // Already on the target: the avatar is settled in place without teleporting and taken
            // off the walking list again.
            if (GetCurrentOccupiedTile() == GetTargetTile())
            {
                SetCurrentTile(GetTargetTile(), false);
                m_ptrTargetTile.m_AvatarsWalkingList.Remove(this);
            }

            // Any target other than the origin frees the origin's crew slot, removes the avatar
            // from quick tasks and cancels its quick-task timer.
            if (targetTile != GetOriginTile())
            {
                GetOriginTile().setAssignedCrew(null);
                EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REMOVE_AVATAR_FROM_QUICKTASK, this);
                if (m_ptrIAvatarTimer != null)
                {
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_REMOVE_TIMER, m_ptrIAvatarTimer);
                    m_ptrIAvatarTimer = null;
                }
            }

        }
        else
        {
            return;
        }
    }

    public void SetTargetTile(int identifier)
    {
        // Resolves a room identifier to the room's tile. Identifiers not in Room.g_RoomMap are
        // ignored. Room data is required, and the avatar joins the tile's walking list.
        if (Room.g_RoomMap.ContainsKey(identifier))
        {
            SetTargetTile(Room.g_RoomMap[identifier].m_ptrITile, false, true);
        }
    }

    public void SetActive(bool _isActive)
    {
        // m_IsActive gates Update's door, tile and movement logic; fades still run while it is
        // false.
        m_IsActive = _isActive;
    }


    public void SetPreoccupiedtileb4sick(Tile tile)
    {
        if (tile != m_ptrPreoccupiedtile)
            m_ptrPreoccupiedtile = tile;
    }
    public Tile GetPreoccupiedTileb4sick()
    {
        return m_ptrPreoccupiedtile;
    }

    public Tile GetTargetTile()
    {
        return m_ptrTargetTile;
    }

    public GameObject GetAvatarGameObject()
    {
        return m_ptrGameObject;
    }

    public PathFinder GetAvatarPathFinder()
    {
        return m_ptrPathFinder;
    }

    public void SetAvatarAsSick(bool _isSick)
    {
        // Crew and other non-officers move between the sick list and the free crew list, and join
        // the sick list at most once. Officers join or leave m_pszSickOfficerList. The officers'
        // UI color turns green on sickness and back once no officer has m_IsSick set. Officer
        // sickness is saved with the healed flag as the inverse, and the HUD details are always
        // updated.
        m_IsSick = _isSick;
        if (m_OfficerInfo == null)
        {
            if (m_IsSick)
            {
                if (!CharacterControl.SharedInstance().m_pszSickAvatarList.Contains(this))
                {
                    CharacterControl.SharedInstance().m_pszSickAvatarList.Add(this);
                    CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Remove(this);
                }
            }
            else
            {
                CharacterControl.SharedInstance().m_pszSickAvatarList.Remove(this);
                CharacterControl.SharedInstance().m_pszFreeCrewAvatarList.Add(this);
            }
        }

        if (m_OfficerInfo != null)
        {
           // Record sick/healed officers
            if (_isSick)
            {
                UIController.GetSharedInstance().ChangeOfficersColorToGreen(true);
                
                if (!CharacterControl.SharedInstance().m_pszSickOfficerList.Contains(this))
                {
                    CharacterControl.SharedInstance().m_pszSickOfficerList.Add(this);
                }
            }
            else
            {
                CharacterControl.SharedInstance().m_pszSickOfficerList.Remove(this);
                if(GetAllSickOfficers().Count == 0)
                    UIController.GetSharedInstance().ChangeOfficersColorToGreen(false);
            }
            SessionManager.SharedInstance().SaveSickOfficers(this, !m_IsSick);
        }
        SessionManager.SharedInstance().UpdateHUDDetailsKey();
    }
    public void SetAvatarAsSick()
    {
        // Restores an officer's sickness from the saved process time, read as an absolute
        // timestamp. With time 1000 and a current stamp of 940, a 60-unit heal timer starts; a
        // time at or before now heals at once. Only m_IsSick and the UI color are set here, not
        // the sick list, and a non-numeric time throws.
        int timerTime = int.Parse(GetOfficerInfo().currentProcessTime);

     
        int diff = timerTime - TimerController.SharedInstance().GetTimeStamp();

        if (diff <= 0)
        {
            SetAvatarAsSick(false);
            return;
        }

       
            m_ptrOfficerHealtimer = TimerController.SharedInstance().AddTimer(diff, Const.NOTIFICATION_TYPE.OFFICER_HEALING, m_AvatarInfo.code);

            m_IsSick = true;
        UIController.GetSharedInstance().ChangeOfficersColorToGreen(true);
    }
    public bool GetAvatarIsSick()
    {
        return m_IsSick;
    }

    public static List<Avatar> GetSickAvatarList()
    {
        return CharacterControl.SharedInstance().m_pszSickAvatarList;
    }

    public static List<Avatar> GetSickCrewList()
    {
        // Filters the shared sick list to crew members that are still flagged sick.
        return CharacterControl.SharedInstance().m_pszSickAvatarList.FindAll(_avatar => _avatar.m_CrewInfo != null && _avatar.m_IsSick == true);
    }
    #endregion

    public static List<Avatar> GetSickOfficerList()
    {
        return CharacterControl.SharedInstance().m_pszSickOfficerList;
    }

    public void UpdateHotspotPosition(bool isTileMoving)
    {
        // During hotspot movement the destination is recomputed from the current tile, so a moving
        // tile carries the target with it.
        if (currentMoveTypeState == EMoveType.MOVE_BETWEEN_HOTSPOT_IN_ROOM)
            m_v2RoomHotspotDestination = m_ptrCurrentOccupiedTile.getHotSpotToTilePosition(m_CurrentTargetHotspot);
    }

    private void startQuickTaskTimer()
    {
        // Starts the quick-task timer for crew or assigned officers only, with quickTaskNeedTime
        // scaled by 60, so 5 becomes 300 passed to AddTimer. When that timer is destroyed,
        // Event_Handler_Callback raises EVENT_ADD_AVATAR_TO_QUICKTASK.
        int minute = 60;
        int ten_second = minute * 10;
        float time = quickTaskNeedTime * minute;
        if (m_CrewInfo != null || m_IsAssigned)
        {
            m_ptrIAvatarTimer = TimerController.SharedInstance().AddTimer(time, Const.NOTIFICATION_TYPE.NONE);

        }

    }
    /// <summary>
    /// Readonly and set only in the constructor from the master values; other roles keep 0.
    /// </summary>
    private readonly int quickTaskNeedTime = 0;

    #region Animation-Related

    public void SetCurrentMoveTypeState(EMoveType type)
    {
        currentMoveTypeState = type;
    }

    /// <summary>
    /// Runs the roaming cycle in a room as a state machine on currentMoveTypeState. ENTERED_ROOM
    /// picks a hotspot, MOVE_BETWEEN_HOTSPOT_IN_ROOM walks to it, STAY_IN_ROOM starts a wait timer
    /// for the hotspot's time, and ACTION_AT_HOTSPOT plays the hotspot animation and picks the next
    /// hotspot. Update calls this method only in state NONE, and the wait timer's destruction calls
    /// it again with MOVE_BETWEEN. Playing the hotspot animation leaves NONE, which keeps the
    /// action from repeating every frame.
    /// </summary>
    private void MoveInRoom()
    {
        switch (currentMoveTypeState)
        {
            case EMoveType.APPROACHING_ROOM:
                break;
            case EMoveType.ENTERED_ROOM:
                // Assigned officers in tiles without their own hotspots use the rank room's
                // hotspot list, positioned relative to the origin tile; otherwise the tile's own
                // hotspots are used. A tile with neither leaves the move type unchanged.
                if (m_OfficerInfo != null && m_IsAssigned && m_ptrCurrentOccupiedTile.m_HotSpots == null)
                {
                    int random = UnityEngine.Random.Range(0, OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].roomHotSpots.Count);
                    m_CurrentTargetHotspot = OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].roomHotSpots[random];
                    m_v2RoomHotspotDestination = m_ptrOriginTile.getHotSpotToTilePosition(m_CurrentTargetHotspot);
                    currentMoveTypeState = EMoveType.MOVE_BETWEEN_HOTSPOT_IN_ROOM;

                    startQuickTaskTimer();
                }
                else if (m_ptrCurrentOccupiedTile.m_HotSpots != null)
                {

                    int random = UnityEngine.Random.Range(0, m_ptrCurrentOccupiedTile.m_HotSpots.Count);
                    m_CurrentTargetHotspot = m_ptrCurrentOccupiedTile.m_HotSpots[random];
                    m_v2RoomHotspotDestination = m_ptrCurrentOccupiedTile.getHotSpotToTilePosition(m_CurrentTargetHotspot);
                    currentMoveTypeState = EMoveType.MOVE_BETWEEN_HOTSPOT_IN_ROOM;
                    // Entering the origin starts the quick-task timer for crew and officers.
                    if (m_ptrCurrentOccupiedTile == m_ptrOriginTile)
                    {
                        if (m_eAvatarRole == EAvatarRole.CREW || m_eAvatarRole == EAvatarRole.OFFICER)
                        {
                            startQuickTaskTimer();
                        }
                    }
                    // Arriving in a tile with hotspots ends the target walk, which also turns off
                    // the door checks.
                    m_bAvatarMovingToTargetTile = false;
                }

                // On the tile at row 31, column 4 the destination is replaced by UIController's
                // m_TransporterPadPosition. ACTION_AT_HOTSPOT on that tile fades the avatar out
                // instead of playing an animation.
                if (m_ptrCurrentOccupiedTile == Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)])
                {
                    m_CurrentTargetHotspot = UIController.GetSharedInstance().m_TransporterPadPosition;
                    m_v2RoomHotspotDestination = m_ptrCurrentOccupiedTile.getHotSpotToTilePosition(m_CurrentTargetHotspot);
                    currentMoveTypeState = EMoveType.MOVE_BETWEEN_HOTSPOT_IN_ROOM;
                }

                break;

            case EMoveType.MOVE_BETWEEN_HOTSPOT_IN_ROOM:
                UpdateHotspotPosition(true);
                // Walking between hotspots always uses the unflipped facing, and the speech bubble
                // is flipped together with the avatar.
                if (m_ptrGameObject.transform.localScale.x < 0)
                {
                    Vector3 newScale = m_ptrGameObject.transform.localScale;
                    newScale.x *= -1;
                    m_ptrGameObject.transform.localScale = newScale;

                    if (m_ptrISpeechBubble != null)
                    {
                        Vector3 iconScale = m_ptrISpeechBubble.transform.localScale;
                        iconScale.x *= -1;
                        m_ptrISpeechBubble.transform.localScale = iconScale;
                    }
                }

                Vector2 temp = new Vector2(m_ptrGameObject.transform.position.x, m_ptrGameObject.transform.position.y);

                // Moves at half the walking speed, 25 units per second with the default 50. Within
                // 0.1 units the avatar counts as arrived, switches to STAY_IN_ROOM and recurses to
                // start the wait timer at once.
                temp = Vector2.MoveTowards(m_ptrGameObject.transform.position, m_v2RoomHotspotDestination, (m_currentSpeed / 2) * Time.deltaTime);
                m_ptrGameObject.transform.position = new Vector3(temp.x, temp.y, m_ptrGameObject.transform.position.z);
                if ((m_v2RoomHotspotDestination - (Vector2)m_ptrGameObject.transform.position).magnitude < 0.1f)
                {
                    SetState(E_AVATAR_STATES.NONE);
                    currentMoveTypeState = EMoveType.STAY_IN_ROOM;
                    MoveInRoom();
                }
                else if (m_eCurrentAvatarState != E_AVATAR_STATES.NONE)
                {
                    // Returning from a hotspot animation, the state goes back to NONE so that
                    // Update keeps calling this method, and the immediate recursion takes one
                    // extra step this frame.
                    SetState(E_AVATAR_STATES.NONE);
                    MoveInRoom();
                }

                break;

            case EMoveType.STAY_IN_ROOM:

                // The hotspot's time sets the wait. When this timer is destroyed, the callback
                // resumes movement toward the next hotspot, which ACTION_AT_HOTSPOT has already
                // chosen.
                m_HotSpotTimer = TimerController.SharedInstance().AddTimer((m_CurrentTargetHotspot.time), Const.NOTIFICATION_TYPE.NONE);

                currentMoveTypeState = EMoveType.ACTION_AT_HOTSPOT;
                break;

            case EMoveType.LEAVE_ROOM:
                break;

            case EMoveType.ACTION_AT_HOTSPOT:
                // The action runs once per visit: the first call sees NONE, and SetState moves the
                // avatar into the hotspot animation, so later Update calls skip MoveInRoom until
                // the timer fires.
                if (m_eCurrentAvatarState == E_AVATAR_STATES.NONE)
                {
                    if (m_ptrCurrentOccupiedTile == Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)])
                    {
                        // On the row 31, column 4 tile the action is to fade out; Update then
                        // hides the avatar there.
                        SetState(E_AVATAR_STATES.STATE_FADE_OUT);
                    }
                    else if (m_CurrentTargetHotspot.animations != null)
                    {
                        // At the origin the quick-task timer is restarted only when none is
                        // running.
                        if (m_ptrCurrentOccupiedTile == m_ptrOriginTile && m_ptrIAvatarTimer == null)
                        {
                            if (m_eAvatarRole == EAvatarRole.CREW || m_eAvatarRole == EAvatarRole.OFFICER)
                            {
                                startQuickTaskTimer();
                            }
                        }

                        // Turns to the facing the hotspot asks for, flipping the speech bubble
                        // along with the avatar.
                        if ((m_CurrentTargetHotspot.isFlipped && m_ptrGameObject.transform.localScale.x > 0) || (!m_CurrentTargetHotspot.isFlipped && m_ptrGameObject.transform.localScale.x < 0))
                        {
                            Vector3 newScale = m_ptrGameObject.transform.localScale;
                            newScale.x *= -1;
                            m_ptrGameObject.transform.localScale = newScale;

                            if (m_ptrISpeechBubble != null)
                            {
                                Vector3 iconScale = m_ptrISpeechBubble.transform.localScale;
                                iconScale.x *= -1;
                                m_ptrISpeechBubble.transform.localScale = iconScale;
                            }
                        }

                        SetState(m_CurrentTargetHotspot.animations);
                        if (m_OfficerInfo != null && m_IsAssigned && m_ptrCurrentOccupiedTile.m_HotSpots == null)
                        {
                            int random;
                            string codeSave;
                            HotSpots hotSpot;
                            // Draws again until the new hotspot differs from the current one. With
                            // a single hotspot in the list that hotspot is kept.
                            do
                            {
                                random = UnityEngine.Random.Range(0, OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].roomHotSpots.Count);
                                codeSave = m_CurrentTargetHotspot.code;
                                hotSpot = OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].roomHotSpots[random];
                            }
                            while (codeSave == hotSpot.code && OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].roomHotSpots.Count > 1);

                            // The next hotspot is chosen now, but the avatar walks to it only
                            // after the wait timer ends.
                            m_CurrentTargetHotspot = OfficerRoomHotSpots.GetAllOfficersHotSpots()[m_OfficerInfo.officerClass].roomHotSpots[random];
                            m_v2RoomHotspotDestination = m_ptrOriginTile.getHotSpotToTilePosition(m_CurrentTargetHotspot);
                        }
                        else if (m_ptrCurrentOccupiedTile.m_HotSpots != null)
                        {
                            int random;
                            string codeSave;
                            HotSpots hotSpot;
                            do
                            {
                                random = UnityEngine.Random.Range(0, m_ptrCurrentOccupiedTile.m_HotSpots.Count);
                                codeSave = m_CurrentTargetHotspot.code;
                                hotSpot = m_ptrCurrentOccupiedTile.m_HotSpots[random];
                            }
                            while (codeSave == hotSpot.code && m_ptrCurrentOccupiedTile.m_HotSpots.Count > 1);

                            m_CurrentTargetHotspot = m_ptrCurrentOccupiedTile.m_HotSpots[random];
                            m_v2RoomHotspotDestination = m_ptrCurrentOccupiedTile.getHotSpotToTilePosition(m_CurrentTargetHotspot);
                        }
                    }
                }
                break;

            default:
                break;
        }
    }

    #region Start-Quick-Task-Timer

    public Timer GetQuickTaskTimer()
    {
        return m_ptrIAvatarTimer;
    }

    public void ClearTimer()
    {
        // Pauses the hotspot timer rather than removing it. OnStateChange resumes it on every
        // state change, so ClearTimer holds only until the next SetState.
        if (m_HotSpotTimer != null)
        {
            m_HotSpotTimer.PauseTimer();
        }
    }

    public void ResumeTimer()
    {
        if (m_HotSpotTimer != null)
        {
            m_HotSpotTimer.ResumeTimer(true);
        }
    }
    #endregion
    #endregion
    #region AvatarLogic

    public void Update()
    {
            
        // Dont show any thing till the map loads completely
        if (Map.GetSharedInstance().GetLoading())
        {
            return;
        }

        // When the bubble's parent is mirrored, the bubble's x scale is negated and multiplied by
        // the avatar's x scale on every frame.
        if (m_ptrISpeechBubble != null && m_ptrISpeechBubble.transform.parent.localScale.x < 0)
        {
            Vector3 iconScale = m_ptrISpeechBubble.transform.localScale;
            iconScale.x *= -1f;
            iconScale.x *= m_ptrGameObject.transform.localScale.x;
            m_ptrISpeechBubble.transform.localScale = iconScale;
        }

        if (m_bFadeIn)
        {

            // Fade in raises alpha by 0.5 per second, so a full fade from 0 takes 2 seconds.
            // EVENT_AVATAR_BEAMED_IN fires once the alpha reaches 1.
            if (m_bIsVIP || m_AvatarInfo.categoryCode == "oc100" && !((AvatarAlienInfo)m_AvatarInfo).isHumanoid)
            {
                GameObject tempGameObject = m_ptrGameObject.transform.GetChild(0).gameObject;
                OTAnimatingSprite temp = tempGameObject.GetComponent<OTAnimatingSprite>();
                temp.alpha += 0.5f * Time.deltaTime;
                if (temp.alpha >= 1.0f)
                {
                    m_bFadeIn = false;
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_AVATAR_BEAMED_IN, this);
                    // On the row 31, column 4 tile, a beamed-in avatar starts walking and becomes
                    // active.
                    if (m_ptrCurrentOccupiedTile == Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)])
                    {
                        SetState(E_AVATAR_STATES.STATE_WALK);
                        SetActive(true);

                        m_ptrGameObject.SetActive(true);
                    }
                }
            }
            else
            {
                // Called on every frame of the fade; the name check in PlayBeamAnimation keeps it
                // to one effect.
                PlayBeamAnimation();    
                for (int i = 0; i < m_OTBody.Length; i++)
                {
                    m_OTBody[i].alpha += 0.5f * Time.deltaTime;
                }
                for (int i = 0; i < m_OTHead.Length; i++)
                {
                    m_OTHead[i].alpha += 0.5f * Time.deltaTime;
                }
                // Body sprite 0 decides when the fade is done; every sprite changes at the same
                // rate.
                if (m_OTBody[0].alpha >= 1.0f)
                {
                    m_bFadeIn = false;
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_AVATAR_BEAMED_IN, this);
                    
                    StopBeamAnimation();
                    if (m_ptrCurrentOccupiedTile == Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)])
                    {
                        SetState(E_AVATAR_STATES.STATE_WALK);
                        SetActive(true);
                    }
                    else
                    {
                        SetState(E_AVATAR_STATES.NONE);
                    }
                }
            }
        }

        if (m_bFadeOut)
        {

            if (m_bIsVIP || m_AvatarInfo.categoryCode == "oc100" && !((AvatarAlienInfo)m_AvatarInfo).isHumanoid)
            {
                GameObject tempGameObject = m_ptrGameObject.transform.GetChild(0).gameObject;
                OTAnimatingSprite temp = tempGameObject.GetComponent<OTAnimatingSprite>();
                // Fade out lowers alpha at the same rate, and EVENT_AVATAR_BEAMED_OUT fires with
                // no payload once it reaches 0.
                temp.alpha -= 0.5f * Time.deltaTime;

                if (temp.alpha <= 0.0f)
                {
                    m_bFadeOut = false;
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_AVATAR_BEAMED_OUT);
                    // Only on that tile is the avatar then reset to full alpha and hidden as
                    // inactive; elsewhere it stays transparent.
                    if (m_ptrCurrentOccupiedTile == Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)])
                    {
                        temp.alpha = 1.0f;
                        SetActive(false);
                        SetState(E_AVATAR_STATES.STATE_INACTIVE);
                        m_ptrGameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_OTBody.Length; i++)
                {
                    m_OTBody[i].alpha -= 0.5f * Time.deltaTime;
                }

                for (int i = 0; i < m_OTHead.Length; i++)
                {
                    m_OTHead[i].alpha -= 0.5f * Time.deltaTime;
                }

                if (m_OTBody[0].alpha <= 0.0f)
                {
                    m_bFadeOut = false;
                    StopBeamAnimation();
                    Debug.Log(":/");
                    EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_AVATAR_BEAMED_OUT);
                    // Layered avatars return to NONE after fading out, and on that tile also get
                    // full alpha back and are hidden as inactive.
                    SetState(E_AVATAR_STATES.NONE);
                    if (m_ptrCurrentOccupiedTile == Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)])
                    {
                        for (int i = 0; i < m_OTBody.Length; i++)
                        {
                            m_OTBody[i].alpha = 1;
                        }

                        for (int i = 0; i < m_OTHead.Length; i++)
                        {
                            m_OTHead[i].alpha = 1;
                        }

                        SetActive(false);
                        SetState(E_AVATAR_STATES.STATE_INACTIVE);
                        m_ptrGameObject.SetActive(false);

                    }
                }
            }
        }

        if (m_IsActive)
        {
            // Door checks run for every active avatar, including in challenges, but they act only
            // while the avatar walks to a target.
            CheckAndPlayNextDoorAnim();

            if (!m_IsInChallenge)
            {
                #region CheckTileCollision

                RaycastHit tempHit;

                // An avatar without a current tile adopts the tile a raycast into TileLayer hits.
                // If several tiles report the hit, the last one in the array wins.
                if (m_ptrCurrentOccupiedTile == null)
                {
                    if (Physics.Raycast(m_ptrGameObject.transform.position, Vector3.forward, out tempHit, 1000, 1 << LayerMask.NameToLayer("TileLayer")) && tempHit.collider)
                    {
                        foreach (Tile tile in Map.m_pszTileArray)
                        {
                            if (tile == null)
                                continue;

                            if (tile.IsTouched(tempHit.collider))
                            {
                                m_ptrCurrentOccupiedTile = tile;
                                currentMoveTypeState = EMoveType.ENTERED_ROOM;
                            }
                        }
                    }
                }

                #endregion

                // An unfinished path forces the walk state by writing the field directly;
                // OnStateChange does not run, so the animation is not changed by this line.
                if (m_ptrPathFinder.start != m_ptrPathFinder.end && m_ptrPathFinder.end != null)
                {
                    m_eCurrentAvatarState = E_AVATAR_STATES.STATE_WALK;
                }

                switch (m_eCurrentAvatarState)
                {
                    case E_AVATAR_STATES.STATE_WALK:

                        // Walks toward the first path node, aimed 13 units below the node's
                        // position, at m_currentSpeed units per second, keeping the avatar's z.
                        if (m_ptrPathFinder.solvedPath.Count > 0)
                        {
                            SetPreviousTargetTile(null);
                            Vector3 tilePosition = m_ptrPathFinder.solvedPath[0].transform.position;

                            tilePosition.y -= 13;
                            Vector3 temp = Vector2.MoveTowards(m_ptrGameObject.transform.position, (Vector2)tilePosition, m_currentSpeed * Time.deltaTime);
                            temp.z = m_ptrGameObject.transform.position.z;
                            m_ptrGameObject.transform.position = temp;

                            // Facing follows the node's x: a node to the left makes the x scale
                            // negative, a node to the right makes it positive, and an equal x
                            // keeps the current facing.
                            if (m_ptrGameObject.transform.position.x > m_ptrPathFinder.solvedPath[0].transform.position.x)
                            {
                                if (m_ptrGameObject.transform.localScale.x > 0)
                                {
                                    Vector3 newScale = m_ptrGameObject.transform.localScale;
                                    newScale.x *= -1;
                                    m_ptrGameObject.transform.localScale = newScale;
                                }
                            }
                            else if (m_ptrGameObject.transform.position.x < m_ptrPathFinder.solvedPath[0].transform.position.x)
                            {
                                if (m_ptrGameObject.transform.localScale.x < 0)
                                {
                                    Vector3 newScale = m_ptrGameObject.transform.localScale;
                                    newScale.x *= -1;
                                    m_ptrGameObject.transform.localScale = newScale;
                                }
                            }

                            // A node is consumed within 1 unit of the aim point, or at once when
                            // the current tile is the path's end tile.
                            if (Vector2.Distance(m_ptrGameObject.transform.position, tilePosition) < 1f
                                || m_ptrCurrentOccupiedTile.getTileGameObject() == m_ptrPathFinder.end)
                            {
                                m_ptrPathFinder.solvedPath.RemoveAt(0);
                                m_ptrPathFinder.start = m_ptrCurrentOccupiedTile.getTileGameObject();
                            }

                        }
                        else
                        {
                            if (m_ptrCurrentOccupiedTile == Map.m_pszTileArray[Map.getIndexfromRowandColumn(31, 4)])
                            {
                                currentMoveTypeState = EMoveType.ENTERED_ROOM;
                            }
                            // An empty path means arrival. The avatar leaves the target's walking
                            // list, ends the target walk, returns to NONE so MoveInRoom runs next
                            // frame, and raises EVENT_CREW_REACHED_DESTINATION with its tile.
                            // m_ptrTargetTile must be set at this point.
                            m_ptrTargetTile.m_AvatarsWalkingList.Remove(this);
                            m_bAvatarMovingToTargetTile = false;
                            SetState(E_AVATAR_STATES.NONE);
                            EventHandler.SharedInstance().TriggerEvent(EventId.EVENT_CREW_REACHED_DESTINATION, m_ptrCurrentOccupiedTile);
                        }

                        // The tile under the avatar is read again on every walking frame, and each
                        // read sets ENTERED_ROOM. After arrival, MoveInRoom therefore picks a
                        // hotspot in whichever tile the avatar ended on.
                        if (Physics.Raycast(m_ptrGameObject.transform.position, Vector3.forward, out tempHit, 1000, 1 << LayerMask.NameToLayer("TileLayer")) && tempHit.collider)
                        {
                            foreach (Tile tile in Map.m_pszTileArray)
                            {
                                if (tile == null)
                                    continue;

                                if (tile.IsTouched(tempHit.collider))
                                {
                                    m_ptrCurrentOccupiedTile = tile;
                                    currentMoveTypeState = EMoveType.ENTERED_ROOM;
                                }
                            }
                        }
                        break;
                    case E_AVATAR_STATES.STATE_INACTIVE:
                        break;
                    case E_AVATAR_STATES.NONE:
                        MoveInRoom();
                        break;
                    default:
                        break;
                }
            }
        }
    }
    public void SetOTDepth(int pos)
    {
        // Sets the root's world z to pos and the sprite depths. Head-group sprites whose name
        // contains 'head' get pos and the others pos - 5, while every body sprite gets pos; with
        // pos -100, a hair sprite ends at -105.
        m_ptrGameObject.transform.position = new Vector3(m_ptrGameObject.transform.position.x, m_ptrGameObject.transform.position.y, pos);
        foreach (OTAnimatingSprite head in m_OTHead)
        {
            if (head.name.ToLower().Contains("head")) head.depth = pos;
            else head.depth = pos - 5;
        }

        foreach (OTAnimatingSprite body in m_OTBody)
        {
            body.depth = pos;
        }
    }

    #region Sprite And Animation Properties
    // Sprite and its container - Common for all avatars (Official)
    private OTAnimatingSprite[] m_OTHead = null;

    /// <summary>
    /// Sprites under the 'Body' child, in GetComponentsInChildren order. SetUniformAnimation
    /// addresses slots 0 to 4 by index, and the fades read slot 0.
    /// </summary>
    private OTAnimatingSprite[] m_OTBody = null;

    /// <summary>
    /// Sprites under 'Legs'; this file only tints them.
    /// </summary>
    private OTAnimatingSprite[] m_OTLeg = null;

    /// <summary>
    /// Atlas for the head, or for the single sprite of VIPs and non-humanoid aliens. OT containers
    /// are shared by name between avatars, and Destroy releases one only when no other listed
    /// avatar holds it.
    /// </summary>
    private OTSpriteAtlasCocos2D m_OTContainer = null;

    // The animation for this container - Common for all avatars (Definition)
    private OTAnimation m_OTAnimation = null;

    /// <summary>
    /// Body atlas, used only by humanoid aliens with a uniform.
    /// </summary>
    private OTSpriteAtlasCocos2D m_OTContainerBody = null;

    private OTAnimation m_OTAnimationBody = null;

    #endregion


    #region Data Properties


    //Avatar - GameObject
    private GameObject m_ptrGameObject;


    //Avatar - State of the avatar
    private E_AVATAR_STATES m_eCurrentAvatarState;

    /// <summary>
    /// Added to the GameObject in the constructor. Update reads its start, end and solvedPath, and
    /// SetCurrentTile resets them.
    /// </summary>
    private PathFinder m_ptrPathFinder;

    /// <summary>
    /// The entity hashtable from MainDriver's groups. Its 'label' names the GameObject, and for
    /// purchased officers it also holds the saved skill values copied in by the constructor.
    /// </summary>
    private Hashtable m_hashAvatarData;

    /// <summary>
    /// Info built from the hashtable. For officers and crew it is the same object as m_OfficerInfo
    /// or m_CrewInfo, and at most one of those two is non-null.
    /// </summary>
    private AvatarInfo m_AvatarInfo;

    private OfficerInfo m_OfficerInfo;

    private CrewInfo m_CrewInfo;

    #endregion



    #region AVATAR_STATE_HOLDER
    // Used to clone the entire data of the avatar using this structure
    public struct EAvatarStateHolder
    {
        public Transform parent;
        public LayerMask layer;
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 scale;
        public E_AVATAR_STATES state;
        public bool isInChallenge;
        public bool isActive;
        public bool isSick;
        public bool isGameObjectActive;
        public EMoveType moveType;
        public HotSpots currentTargetHotspot;
        public Vector2 currentTargetHotspotPos;

        /// <summary>
        /// Snapshot taken by SaveStateToHolder and applied by RestoreSpecificState. Position,
        /// rotation and scale are local, so they hold together with the stored parent, which is
        /// restored first.
        /// </summary>
        public EAvatarStateHolder(Avatar _avatar)
        {
            parent = _avatar.GetAvatarGameObject().transform.parent;
            layer = _avatar.GetAvatarGameObject().layer;
            position = _avatar.GetAvatarGameObject().transform.localPosition;
            rotation = _avatar.GetAvatarGameObject().transform.localRotation;
            scale = _avatar.GetAvatarGameObject().transform.localScale;
            state = _avatar.GetState();
            isInChallenge = _avatar.m_IsInChallenge;
            isActive = _avatar.m_IsActive;
            isSick = _avatar.m_IsSick;
            isGameObjectActive = _avatar.GetAvatarGameObject().activeSelf;
            moveType = _avatar.currentMoveTypeState;
            currentTargetHotspot = _avatar.m_CurrentTargetHotspot;
            currentTargetHotspotPos = _avatar.m_v2RoomHotspotDestination;
        }
    }

    /// <summary>
    /// Set by OnStateChange for fade-in and beam states, and cleared by Update when the alpha
    /// reaches 1.
    /// </summary>
    private bool m_bFadeIn;

    /// <summary>
    /// Set for fade out, and cleared by Update when the alpha reaches 0.
    /// </summary>
    private bool m_bFadeOut;
    #endregion
    #endregion


    #region Avatar's Definitions

    #region Members

    private const float IDLE_TIME = 2f;

    /// <summary>
    /// Officer z by rank, from -120 for captain to -85 for medical. Other roles keep 0, and
    /// SetCurrentTile uses -15 for them instead.
    /// </summary>
    private float m_zDepth;

    // Moving
    private int m_currentDirection = 1;

    /// <summary>
    /// Walking speed in world units per second; hotspot roaming uses half of it.
    /// </summary>
    private float m_currentSpeed = 50f;

    //Avatar - Attribute that defines whether the avatar is in the 'gameplay' - switches to true once it's inside a room & assigned as 'officer'
    private bool m_IsActive;

    /// <summary>
    /// Snapshot history, oldest first. The first entry is saved at the end of the constructor, and
    /// RestoreSpecificState keeps it.
    /// </summary>
    private List<EAvatarStateHolder> m_AvatarStateHolderList;

    #endregion


    #region VIP_Story - RELATED

    /// <summary>
    /// True for officers with non-human avatar info. It selects the single-sprite animation path
    /// and skips uniform tinting.
    /// </summary>
    private bool m_bIsVIP;

    private bool m_bIsVIPStoryComplete;


    private bool m_bIsVIPStoryRunning;

    #endregion

    #region Timers

    #region QuickTask - Timer

    /// <summary>
    /// Public heal timers. When the crew heal timer is destroyed, m_bIshealing is cleared; the end
    /// of the officer heal timer heals the officer.
    /// </summary>
    public Timer m_ptrHealtimer;
    public Timer m_ptrOfficerHealtimer;
    public bool m_bIshealing;

    /// <summary>
    /// Wait timer at the current hotspot, paused by ClearTimer and resumed by OnStateChange; its
    /// destruction moves the avatar on.
    /// </summary>
    private Timer m_HotSpotTimer;
    /// <summary>
    /// Quick-task timer started at the origin. It is set to null when destroyed, when the avatar
    /// targets another tile, or when its officer is replaced at the rank.
    /// </summary>
    private Timer m_ptrIAvatarTimer;

    #endregion

    #endregion

    private bool m_bIsResetted;

    #endregion

    #region Animation-Related_Definition

    #region Members
    /// <summary>
    /// True from SetTargetTile until arrival, either at the path's end or at a tile with hotspots;
    /// GetNextTileDoor returns null while it is false.
    /// </summary>
    private bool m_bAvatarMovingToTargetTile;
    private Tile m_ptrPreoccupiedtile;
    /// <summary>
    /// Starts at ENTERED_ROOM so that the first MoveInRoom picks a hotspot.
    /// </summary>
    private EMoveType currentMoveTypeState = EMoveType.ENTERED_ROOM;
    #endregion

    #region NextTile - Door-Animation

    /// Door-Between-The-Tiles Animation - Play that playes the animation of opening&closing of the door when the avatar crosses a tile
    private Transform m_ptrNextTileDoor;

    #endregion

    #endregion


    #region Avatar's Assignability

    #region Member

    /// <summary>
    /// Set only by SetAssignedOfficerAtRank. Assigned avatars get the raycast start tile in
    /// SetTargetTile, forced visibility in RestoreSpecificState, and quick-task timers.
    /// </summary>
    private bool m_IsAssigned;

    #endregion

    #region SetActive,GetActive

    /*SetActive - Avatar Active/Disable*/

    #endregion

    #endregion


    #region Avatar's XP

    #region Members
    private bool m_IsSick;
    #endregion

    #endregion

    #region Avatar's Roam Position

    #region Member

    /// <summary>
    /// World position of the current hotspot. It is recomputed from the current tile while roaming,
    /// and saved and restored with snapshots.
    /// </summary>
    private Vector2 m_v2RoomHotspotDestination;

    private HotSpots m_CurrentTargetHotspot;
    #endregion
    #endregion

    #region Avatar's Challenge

    #region Get-Set Is_In_Challenge - Active,Sick,Location of officers

    #region Members

    /// <summary>
    /// Challenge mode pauses tile tracking and roaming in Update and switches state NONE to
    /// standing frames.
    /// </summary>
    private bool m_IsInChallenge;

    #endregion
    #endregion
    #endregion


    #region ER-Work in progress
    private EAvatarMoveState m_eAvatarQuickTaskState;

    private GameObject m_ptrIRewards;
    private Cost m_QuickTaskCostReward;

    #region Loading-Ring - Quick Task

    /// <summary>
    /// LOADING_RING - This refers to the circle-ring which appears above the head of the
    /// character during the launching of QUICK_TASK
    /// </summary>
    private GameObject m_ptrILoaderRing;

    #endregion

    #region Speech-Bubble - Quick Task

    /// <summary>
    /// SPEECH_BUBBLE - This refers to the speech-bubble on the top right corner of the
    /// character, which appears during the selection of QUICK_TASK
    /// </summary>
    private GameObject m_ptrISpeechBubble;

    #region Loading-Ring - Quick Task

    /// <summary>
    /// IS_LOADER_RING_COMPLETED - This is the flag to check if the Loading-Animation of the
    /// charater on launching of QUICK_TASK is completed or not
    /// </summary>
    private bool m_bIsLoaderRingCompleted;

    #endregion

    #endregion

    #endregion

    #region Quick_Task

    /// <summary>
    /// QUICK_TASK - The character performs these types of task, they are:
    /// - HEALING, UPGRADING, RESOURCE-GENERATION
    /// </summary>
    private QuickTasksInfo m_ptrIQuickTask;
    private Timer m_ptrIQuickTaskRingTimer;
    private Tile m_ptrIQuickTaskTile;
    /// <summary>
    /// '&lt;roomCategoryCode&gt;-&lt;roomCode&gt;' of the quick-task tile's room, or an empty
    /// string.
    /// </summary>
    private string m_QuickTaskTileCode;
    private Room m_ptrIRoom;

    #endregion


    /// <summary>
    /// For crew, 20 * row + column of the origin grid cell; -1 for officers and for avatars built
    /// without a tile.
    /// </summary>
    private int m_CrewUniqueId;

    public static Avatar m_AvatarForSkillAchievementCheck = null;

    /// <summary>
    /// Hair tint chosen for crew avatars; m_BodyColor is the matching skin tint.
    /// </summary>
    public STColor m_HeadColor;
    public STColor m_BodyColor;

    /// <summary>
    /// Set when a non-humanoid alien falls back to the o1410 container, which then carries that
    /// name.
    /// </summary>
    private bool isDefaultAlien;

    public bool m_bCanMoveInChallenge = true;
    }
