/*
 * Builds a drifting star backdrop for the ship view: a root object at Const.v3InitCameraPos
 * holding a 5×5 grid of star prefabs picked at random from a bundle, each jittered from its grid
 * point. The constructor records the screen's world corners as local coordinates of the root, then
 * stores the starting camera and root positions. Update must run every frame: it keeps the root
 * moving with camera drag, moves every child left, wraps children that pass the left edge back to
 * the right edge at a random height, and scales the root with the camera's orthographic size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ShipViewStarsController : IEventListener
{
    /// <summary>
    /// Root whose children are two marker spheres and 25 stars; TranslateStars moves all of them
    /// alike.
    /// </summary>
    private GameObject m_ptrStars;
    /// <summary>
    /// Resource paths in the MINIGAME_PREFAB bundle; each star takes one at random.
    /// </summary>
    private List<string> m_pszStars;
    /// <summary>
    /// World-space screen bounds, computed once in GenerateStars.
    /// </summary>
    private float xMax;
    private float xMin;
    private float yMax;
    private float yMin;

    /// <summary>
    /// The same bounds in the root's local space; they set the wrap edges used by TranslateStars
    /// and GetRandomPos.
    /// </summary>
    private float xMaxLocalPos;
    private float xMinLocalPos;
    private float yMaxLocalPos;
    private float yMinLocalPos;
    private float verticalGap;
    private float horizontalGap;
    /// <summary>
    /// Stored after generation; TranslateStars measures camera movement from these.
    /// </summary>
    private Vector3 m_v3CamInitialPos;
    private Vector3 m_v3StarsInitialPos;

    /// <summary>
    /// Used as the jitter half-width in pixels, so each star lands within ±50 px of its grid point.
    /// </summary>
    private const float DEPTH = 50;
    /// <summary>
    /// At this orthographic size the root's scale is 1; a size of 1404 gives 0.5.
    /// </summary>
    private const float MAX_ORTHO_SIZE = 2808.0f;

    public ShipViewStarsController()
    {
        if (m_ptrStars != null)
            return;
        
        m_ptrStars = new GameObject("ShipViewStars");
        m_ptrStars.transform.position = Const.v3InitCameraPos;
        // The paths must be listed before GenerateStars picks from them, and the positions are
        // stored only after generation.
        InitializeStars();
        GenerateStars();

        m_v3CamInitialPos = Camera.main.transform.position;
        m_v3StarsInitialPos = m_ptrStars.transform.position;
    }

    private void InitializeStars()
    {
        m_pszStars = new List<string>();
        m_pszStars.Add("Prefabs/Stars/Star_Blue");
        m_pszStars.Add("Prefabs/Stars/Star_BlueGlow");
        m_pszStars.Add("Prefabs/Stars/Star_Brinjal");
        m_pszStars.Add("Prefabs/Stars/Star_cyan");
        m_pszStars.Add("Prefabs/Stars/Star_DarkGrey");
        m_pszStars.Add("Prefabs/Stars/Star_DarkRed");
        m_pszStars.Add("Prefabs/Stars/Star_green");
        m_pszStars.Add("Prefabs/Stars/Star_Grey");
        m_pszStars.Add("Prefabs/Stars/Star_LightBrinjal");
        m_pszStars.Add("Prefabs/Stars/Star_LightGrey");
        m_pszStars.Add("Prefabs/Stars/Star_LightYellow");
        m_pszStars.Add("Prefabs/Stars/Star_MediumBigYellow");
        m_pszStars.Add("Prefabs/Stars/Star_MediumYellow");
        m_pszStars.Add("Prefabs/Stars/Star_OrangeGlow");
        m_pszStars.Add("Prefabs/Stars/Star_RectDarkGrey");
        m_pszStars.Add("Prefabs/Stars/Star_RectDarkGrey 1");
        m_pszStars.Add("Prefabs/Stars/Star_RedGlow");
        m_pszStars.Add("Prefabs/Stars/Star_SkyBlue");
        m_pszStars.Add("Prefabs/Stars/Star_SmallYellow");
    }

    private void GenerateStars()
    {
        yMax = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, Camera.main.pixelHeight, 0)).y;
        yMin = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, 0, 0)).y;
        xMax = CurrentObject.GetWorldPosForScreenPoint(new Vector3(Camera.main.pixelWidth, 0, 0)).x;
        xMin = CurrentObject.GetWorldPosForScreenPoint(new Vector3(0, 0, 0)).x;

        // Each sphere is parented at a screen corner so that its localPosition gives that corner
        // in the root's space; the spheres remain as children.
        GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        obj.transform.localScale = new Vector3(10, 10, 10);
        obj.transform.position = new Vector3(xMax, yMax, 0);
        obj.transform.parent = m_ptrStars.transform;
        xMaxLocalPos = obj.transform.localPosition.x;
        yMaxLocalPos = obj.transform.localPosition.y;


        GameObject obj2 = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        obj2.transform.localScale = new Vector3(10, 10, 10);
        obj2.transform.position = new Vector3(xMin, yMin, 0);
        obj2.transform.parent = m_ptrStars.transform;
        xMinLocalPos = obj2.transform.localPosition.x;
        yMinLocalPos = obj2.transform.localPosition.y;

        // pixelWidthStarter holds the height-based y centre and pixelHeightStarter the width-based
        // x centre. Example: on a 1000×600 screen, y centres are 120 to 600 and x centres 200 to
        // 1000, so the last row and column lie on the top and right edges.
        for (int i = 1; i <= 5; i++)
        {
            float pixelWidthStarter = Camera.main.pixelHeight * 0.2f * i;

            for (int j = 1; j <= 5; j++)
            {
                float pixelHeightStarter = Camera.main.pixelWidth * 0.2f * j;
                float x = UnityEngine.Random.Range(pixelHeightStarter - DEPTH, pixelHeightStarter + DEPTH);
                float y = UnityEngine.Random.Range(pixelWidthStarter - DEPTH, pixelWidthStarter + DEPTH);
                Vector3 pos = CurrentObject.GetWorldPosForScreenPoint(new Vector3(x, y, 0));
                // z is set to 51 after the screen-to-world conversion, whatever value the
                // conversion returned.
                pos.z = 51;
                // The integer Range excludes its maximum, so the index always falls within the
                // list.
                int randam = UnityEngine.Random.Range(0, m_pszStars.Count);
                GameObject star = Utility.instantiateGameObjectFormBundle(BundleDownloader.BUNDLEID.MINIGAME_PREFAB, m_pszStars[randam]);
                star.transform.position = pos;
                star.transform.parent = m_ptrStars.transform;
                // Adds 5 to the star's world x and y scale and applies the result as its local
                // scale.
                star.transform.localScale = star.transform.lossyScale + new Vector3(5, 5, 0);
                if (MainDriver.g_bIsIntroChallengeCaptainsLog)
                    star.layer = LayerMask.NameToLayer("Default");
                else
                    star.layer = LayerMask.NameToLayer("TileLayer");
            }
        }

        // The intro flag is cleared once the stars are built, so only this generation puts stars
        // on the Default layer.
        if (MainDriver.g_bIsIntroChallengeCaptainsLog)
            MainDriver.g_bIsIntroChallengeCaptainsLog = false;
    }

    /// <summary>
    /// Returns a respawn point on the right edge at a random local height between the two corners,
    /// keeping the star's z.
    /// </summary>
    public Vector3 GetRandomPos(Vector3 starCurPos)
    {
        System.Random rand = new System.Random();
                
        float yOffset = UnityEngine.Random.Range(yMinLocalPos, yMaxLocalPos);
        return new Vector3(xMaxLocalPos, yOffset, starCurPos.z);
    }

    public void Update()
    {
        TranslateStars();
    }

    private void TranslateStars()
    {
        Vector3 camPos = ViewDrag.GetCameraPositionForDrag(Camera.main.transform.position);
        // The root moves by the camera's offset from its starting position. Example: if the camera
        // moves 100 units right, the root also moves 100 units right.
        Vector3 srcCamPos = new Vector3(m_v3CamInitialPos.x - camPos.x, m_v3CamInitialPos.y - camPos.y, 0);

        m_ptrStars.transform.position = m_v3StarsInitialPos - new Vector3(srcCamPos.x, srcCamPos.y, 0);

        for (int i = 0; i < m_ptrStars.transform.childCount; i++)
        {
            Vector3 starPos = m_ptrStars.transform.GetChild(i).localPosition;

            // The wrap check comes before the move, so a wrapped child also takes this frame's
            // step from the right edge.
            if (starPos.x <= xMinLocalPos)
            {
                starPos = GetRandomPos(starPos);
            }

           // 1000 local units per second; at 60 fps that is about 16.7 units per frame.
           starPos.x -= (1000) * Time.deltaTime;

            m_ptrStars.transform.GetChild(i).localPosition = starPos;
        }

        // x and y get the same ratio and z keeps its current scale, so the field shrinks as the
        // camera zooms in.
        float widthratio = Camera.main.orthographicSize / MAX_ORTHO_SIZE;
        float heightratio = Camera.main.orthographicSize / MAX_ORTHO_SIZE;
        m_ptrStars.transform.localScale = new Vector3(widthratio, heightratio, m_ptrStars.transform.localScale.z);
    }

    public void Destroy()
    {
        // Destroying the root also destroys every star and both marker spheres.
        UnityEngine.Object.Destroy(m_ptrStars);
        m_pszStars = null;
    }

    /// <summary>
    /// The constructor does not call this, and the callback takes no action for this event.
    /// </summary>
    public void RegisterEvents()
    {
        EventHandler.SharedInstance().AddListener(EventId.EVENT_APPLICATION_START, this);
    }

    public void UnRegisterEvents()
    {
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_APPLICATION_START, this);
    }

    public void Event_Handler_Callback(EventId type, System.Object data)
    {
        switch (type)
        {
            case EventId.EVENT_APPLICATION_START:
                {
                    break;
                }
        }
    }

}
