/*
 * Draws a reticule over the current missile lock. Each LateUpdate it compares Edgedar.MissileLock
 * with the lock it last saw; a change moves the reticule to the player's screen position at a
 * large size. While a lock exists, it fades in, shrinks toward a size from the target's on-screen
 * radius, and follows the target. Without one it fades out.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockReticule : MonoBehaviour 
{
    private Edgedar edgedar;
    private RectTransform rectTrans;
    private Image image;
    private Ship currentLock;
    private bool snappingIn;
    /// <summary>
    /// Large starting size that the reticule shrinks from whenever a new lock appears.
    /// </summary>
    private Vector2 outsize = new Vector2(2000, 2000);

    private void Awake()
    {
        // The Edgedar must be an ancestor; LateUpdate uses it without a null check.
        edgedar = GetComponentInParent<Edgedar>();
        if (edgedar == null)
        {
            Debug.LogWarning(this +" expected to be beneath an Edgedar in hierarchy");
        }
        rectTrans = GetComponent<RectTransform>();
        image = GetComponent<Image>();
        rectTrans.sizeDelta = outsize;
    }

    private void LateUpdate()
    {
        // Runs in LateUpdate, so it sees MissileLock after this frame's Update calls.
        if (currentLock != edgedar.MissileLock)
        {
            currentLock = edgedar.MissileLock;
            rectTrans.anchoredPosition = edgedar.GetScreenPos(Player.PlayerPosition);
            rectTrans.sizeDelta = outsize;
        }

        Color c = image.color;
        if (currentLock != null)
        {
            // update position and looks
            c.a = Mathf.MoveTowards(c.a, 1, Time.deltaTime * 2);

            // Pads the on-screen radius and scales it up, e.g. a radius of 20 canvas units gives
            // (20 + 2) × 2.5 = 55.
            float size = (edgedar.GetReticuleSize(currentLock.Position, currentLock.Radius) + 2) * 2.5f;
            // Shrinks by 6000 canvas units per second, so from 2000 it settles in about a third of
            // a second.
            rectTrans.sizeDelta = Vector2.MoveTowards(rectTrans.sizeDelta, new Vector2(size, size), Time.deltaTime * 6000);
            // The ratio grows toward 1 as the reticule closes on its target size, so the rotation
            // is pulled to zero more strongly near the end.
            float factor = size / rectTrans.sizeDelta.x;
            rectTrans.eulerAngles = Vector3.Lerp(rectTrans.eulerAngles, Vector3.zero, factor);
            rectTrans.anchoredPosition = edgedar.GetScreenPos(currentLock.Position);
        }
        else
        {
            c.a = Mathf.MoveTowards(c.a, 0, Time.deltaTime * 2);
        }

        image.color = c;
        
    }

}
