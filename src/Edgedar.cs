/*
 * Places edge-of-screen indicator icons for targets outside the game camera's view, and converts
 * world points into coordinates on this canvas. Each EdgedarTarget gets an icon parented here
 * through RegisterEdgedarTarget, and every icon calls PositionIcon each frame. PositionIcon
 * flattens target and camera onto the ground plane, finds where the line between them leaves the
 * frustum's side planes, and writes the icon's position, flags and Visible. GetScreenPos and
 * GetReticuleSize support the lock reticule. MissileLock is only stored here; ship icons and the
 * reticule read it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Edgedar : MonoBehaviour 
{
    /// <summary>
    /// Targets this far or farther from the camera on the ground plane get no icon.
    /// </summary>
    public const float MAX_RANGE = 1500f;

    private Canvas canvas;
    private CanvasFader _fader;
    private RectTransform canvasRect;
    private Camera gameCamera;
    public Ship MissileLock { get; set; }
    public CanvasFader Fader
    {
        get
        {
            if (_fader == null)
            {
                _fader = GetComponent<CanvasFader>();
            }
            return _fader;
        }
    }

    private void Awake()
    {
        canvas = GetComponent<Canvas>();
        _fader = GetComponent<CanvasFader>();
        canvasRect = GetComponent<RectTransform>();
        // Needs the player's camera controller to exist before this Awake runs.
        gameCamera = Manager<Player>.Instance.cameraController.gameCamera;
    }

    /// <summary>
    /// The icon is parented while keeping its world position; the caller must still set
    /// icon.target.
    /// </summary>
    public EdgedarIcon RegisterEdgedarTarget(EdgedarTarget target)
    {
        EdgedarIcon icon = Object.Instantiate(target.edgedarPrefab);
        icon.transform.SetParent(canvas.transform, true);
        icon.edgedar = this;
        return icon;
    }

    /// <summary>
    /// Nearest-crossing rule: a target counts as offscreen if the ray from the camera hits a side
    /// plane before reaching it. The closest such hit gives the icon's edge position. If the target
    /// is within 10 units past that plane, it counts as nearscreen and the icon is hidden.
    /// </summary>
    public void PositionIcon(EdgedarIcon icon)
    {
        Vector3 iconworld = icon.target.transform.position;
        iconworld.y = 0;
        Vector3 camworld = gameCamera.transform.position;
        camworld.y = 0;

        float distance = Vector3.Distance(iconworld, camworld);
        // Unity orders these planes left, right, bottom, top, near, far, so the loop below tests
        // only the four side planes.
        Plane[] frustum = GeometryUtility.CalculateFrustumPlanes(gameCamera);
        Ray raytocam = new Ray(camworld, iconworld - camworld);

        Vector3 crossing = Vector3.zero;
        float crossdist = float.PositiveInfinity;
        bool offscreen = false;
        bool nearscreen = false;
        int crossingPlane = 0;

        for (int i = 0; i < 4; ++i)
        {
            Plane plane = frustum[i];
            float raydist;
            // A hit counts only if it is closer than earlier hits and lies before the target, so
            // the first side plane the line leaves through wins.
            if (plane.Raycast(raytocam, out raydist) && raydist < crossdist && distance > raydist)
            {
                crossing = raytocam.GetPoint(raydist);
                crossdist = raydist;
                crossingPlane = i;
                offscreen = true;
                if (raydist + 10.0f > distance)
                {
                    nearscreen = true;
                }
            }

        }

        // When the icon sits on the top edge, its distance text moves below it so the text stays
        // inside the screen.
        if (crossingPlane == 3)
        {
            icon.topText.gameObject.SetActive(false);
            icon.bottomText.gameObject.SetActive(true);
        }
        else
        {
            icon.topText.gameObject.SetActive(true);
            icon.bottomText.gameObject.SetActive(false);
        }

        // With a collider, nearscreen is decided instead by whether a box half the collider's size
        // touches the frustum, which hides the icon once part of the target is in view.
        if (icon.target.visualCollider != null)
        {
            Bounds b = new Bounds(icon.target.visualCollider.bounds.center, icon.target.visualCollider.bounds.size * 0.5f);
            nearscreen = GeometryUtility.TestPlanesAABB(frustum, b);
        }

        icon.offscreen = offscreen;
        icon.nearscreen = nearscreen;

        Vector2 vp;

        // An icon is shown only when offscreen, not nearscreen, the target's map icon is visible,
        // and the target is within MAX_RANGE.
        if (offscreen)
        {
            vp = gameCamera.WorldToViewportPoint(crossing);

            if (nearscreen)
            {
                icon.Visible = false;
            }
            else if (icon.target.IsVisible)
            {
                if (distance < MAX_RANGE)
                {
                    icon.Visible = true;
                } else
                {
                    icon.Visible = false;
                }
            } else
            {
                icon.Visible = false;
            }
        } else
        {
            vp = gameCamera.WorldToViewportPoint(iconworld);
            icon.Visible = false;
        }

        // Pulls the icon inward by half its size in proportion to the viewport position: at vp.x 1
        // the offset is -width/2, so its right edge meets the screen edge; at 0.5 it is zero.
        float offx = Mathf.Lerp(icon.RectTransform.rect.width / 2, -icon.RectTransform.rect.width / 2, vp.x);
        float offy = Mathf.Lerp(icon.RectTransform.rect.height / 2, -icon.RectTransform.rect.height / 2, vp.y);

        // Maps viewport 0..1 onto canvas units measured from the canvas centre, e.g. on a
        // 1920-wide canvas vp.x 1 gives 960 before the offset.
        Vector2 pos = new Vector2(vp.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f + offx, vp.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f + offy);

        icon.RectTransform.anchoredPosition = pos;
    }

    public Vector2 GetScreenPos(Vector3 worldPos)
    {
        Vector2 vp = gameCamera.WorldToViewportPoint(worldPos);
        Vector2 pos = new Vector2(vp.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f, vp.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f);
        return pos;
    }

    /// <summary>
    /// Projects the centre and a point one radius along world x, and returns their horizontal
    /// distance in canvas units, e.g. centres at 100 and 130 give 30.
    /// </summary>
    public float GetReticuleSize(Vector3 target, float radius)
    {
        Vector2 vpCoords = gameCamera.WorldToViewportPoint(target);
        Vector2 screenTargetPos = new Vector2(vpCoords.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f, vpCoords.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f);

        vpCoords = gameCamera.WorldToViewportPoint(new Vector3(target.x + radius, target.y, target.z));
        Vector2 screenTargetEdge = new Vector2(vpCoords.x * canvasRect.sizeDelta.x - canvasRect.sizeDelta.x * 0.5f, vpCoords.y * canvasRect.sizeDelta.y - canvasRect.sizeDelta.y * 0.5f);

        return Mathf.Abs(screenTargetPos.x - screenTargetEdge.x);
    }

}
