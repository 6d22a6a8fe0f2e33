/*
 * Eases the game camera's height toward a target elevation on each OrderedUpdate call and places
 * the map camera above the player's map coordinates. It also fades the map canvas in as the game
 * camera climbs above its range. Zoom moves the target within the current mode's limits, and
 * IsMapMode keeps a separate saved elevation for each mode. OrderedUpdate needs Start to have set
 * mapRect, and does nothing outside play mode or before PlayerCoordinates exists.
 */
using UnityEngine;
using UnityEngine.UI;


[ExecuteInEditMode]
public class CameraController : MonoBehaviour
{
    public float zoomRate;
    public Camera gameCamera;
    public Camera mapCamera;
    public CanvasGroup mapCanvas;
    public float startMapHeight;
    public float scaleTime = 0.5f;
    public float mapFadeInBand = 500;

    public float minGameElevation;
    public float maxGameElevation;
    public float minMapElevation;
    public float maxMapElevation;

    bool _mapMode;
    RectTransform mapRect;
    float targetElevation;
    float gameCamElevation;
    float mapCamElevation;

    public bool IsMapMode {
        get { return _mapMode; }
        set {
            // A mode switch saves the current target as the elevation of the mode being left and
            // takes the other mode's saved elevation as the new target; setting the same value
            // does nothing.
            if(_mapMode != value) {
                _mapMode = value;

                if (value) {
                    gameCamElevation = targetElevation;
                    targetElevation = mapCamElevation;
                } else {
                    mapCamElevation = targetElevation;
                    targetElevation = gameCamElevation;
                }
            }
        }
    }

    public float Elevation {
        get { return gameCamera.transform.position.y; }
    }

    private void Start() {
        targetElevation = maxGameElevation;
        gameCamElevation = targetElevation;
        mapCamElevation = startMapHeight;

        mapRect = mapCanvas.GetComponent<RectTransform>();
    }

    public void OrderedUpdate() {
        if (!Application.isPlaying) {
            return;
        }

        if(GameWorld.PlayerCoordinates == null) {
            return;
        }

        Vector3 pos = Player.PlayerPosition;

        // SCALING
        float ratio = targetElevation / gameCamera.transform.position.y;
        float scale = Time.deltaTime / scaleTime;
        // The easing is geometric: with target 200, height 100 and deltaTime a tenth of scaleTime,
        // m = 2^0.1 ≈ 1.072, so the height becomes about 107.2 and the gap closes by the same
        // ratio every frame.
        float m = Mathf.Pow(ratio, scale);
        float newElevation = gameCamera.transform.position.y;
        if (ratio > 1) {
            newElevation = gameCamera.transform.position.y * m;
            if (newElevation > targetElevation) {
                newElevation = targetElevation;
            }
        } else if (ratio < 1) {
            newElevation = gameCamera.transform.position.y * m;
            if (newElevation < targetElevation) {
                newElevation = targetElevation;
            }
        }
        // The multiplicative step only approaches the target, so within one unit the height snaps
        // onto it.
        if (Mathf.Abs(newElevation - targetElevation) < 1f) {
            newElevation = targetElevation;
        }
        pos.y = newElevation;
        gameCamera.transform.position = pos;

        // Positioning has to factor in for Dual-Aspect ratio camera
        float aspect = mapRect.rect.width / mapRect.rect.height;
        Vector3 mapCoordinates = GameWorld.PlayerCoordinates.MapCoordinates;
        mapCoordinates.y = gameCamera.transform.position.y * aspect / 3000;
        mapCamera.transform.position = mapCoordinates;

        // With maxGameElevation 100 and mapFadeInBand 500, alpha stays 0 up to height 125, is (h -
        // 125) / 625 above that, and reaches 1 at height 750.
        float fade = Mathf.Clamp((newElevation - (maxGameElevation + 25)) / (maxGameElevation + 25 + mapFadeInBand), 0, 1);
        mapCanvas.alpha = fade;
        if(mapCanvas.alpha == 0) {
            mapCanvas.gameObject.SetActive(false);
            mapCamera.gameObject.SetActive(false);
        } else {
            mapCanvas.gameObject.SetActive(true);
            mapCamera.gameObject.SetActive(true);
        }
    }

    // Adjust zoom - positive for further out
    public void Zoom(float amount) {
        if (IsMapMode) {
            // Map mode scales the target by twice the game-mode step, clamps it to the map limits
            // and records it as the map elevation so that a later mode switch restores it.
            targetElevation *= 1 - zoomRate * amount * 2f;
            targetElevation = Mathf.Clamp(targetElevation, minMapElevation, maxMapElevation);
            mapCamElevation = targetElevation;
        } else {
            targetElevation *= 1 - zoomRate * amount;
            targetElevation = Mathf.Clamp(targetElevation, minGameElevation, maxGameElevation);
            gameCamElevation = targetElevation;
        }

    }

}
