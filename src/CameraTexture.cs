/*
 * Turns the pointer's position over a UI element that shows a camera's render texture into rays
 * cast from that camera. MousePosition maps the pointer into the element's rect as viewport
 * coordinates. MouseTargets feeds those coordinates to the source camera and raycasts the scene.
 * Start finds a camera to use when none is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CameraTexture : MonoBehaviour,
    IPointerEnterHandler,
    IPointerExitHandler
{
    public Camera sourceCamera;
    /// <summary>
    /// A value of -1 sets every bit, so by default the raycast tests all layers.
    /// </summary>
    public LayerMask layerMask = -1;

    private bool _isMouseOver;
    private Vector2 localPoint;
    private RectTransform rectTransform;

    public RaycastHit[] MouseTargets
    {
        get
        {
            var m = MousePosition;
            var r = sourceCamera.ViewportPointToRay(m);
            // RaycastAll returns every hit along the ray, at any distance, in no guaranteed order.
            return Physics.RaycastAll(r, Mathf.Infinity, layerMask);
        }
    }

    public Vector3 MousePosition
    {
        get
        {
            var canvas = GetComponentInParent<Canvas>();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, Input.mousePosition, canvas.worldCamera, out localPoint);
            // The local point is measured from the rect's pivot, so adding 0.5 gives 0 to 1
            // viewport units only when the pivot is centred; for example, on a 200-wide rect a
            // local x of 50 gives 50 / 200 + 0.5 = 0.75.
            var x = localPoint.x / rectTransform.rect.width + 0.5f;
            var y = localPoint.y / rectTransform.rect.height + 0.5f;
            return new Vector3(x, y, 0f);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _isMouseOver = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _isMouseOver = false;
    }

    void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    void Start()
    {
        if (sourceCamera == null)
        {
            var rawImage = GetComponent<RawImage>();
            foreach (var c in Camera.allCameras)
            {
                // The loop doesn't break, so if several cameras render into this RawImage's
                // texture, the last one in allCameras is kept.
                if (c.targetTexture == rawImage.texture)
                {
                    sourceCamera = c;
                }
            }
        }
    }
}
