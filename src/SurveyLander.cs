/*
 * Flies a survey lander from a ship to a planet and back, as a state machine advanced in Update.
 * Launch stores the ship and planet and picks a far point. The lander curves toward that point,
 * then toward the landing site, and invokes landed on arrival. Return picks a new far point; the
 * lander flies out to it and then back to the ship, where a SmoothRemove component finishes by
 * destroying the object. UpdateScale shrinks the lander as it drops below y = 0.
 */
using UnityEngine;

public class SurveyLander : MonoBehaviour {

    // MOTION VARIABLES
    public float turnRate = 20;
    public float speed = 85;

    // UPDATE THESE!
    public LanderState state;
    public System.Action landed;
    Ship ship;
    Planet planet;
    Vector3 farPoint;
    float timer;

	void Update () {
        float distance = 0;

        switch(state) {
            case LanderState.LANDING_OUT:
                Vector3 dir = farPoint - transform.position;
                // Each flying state turns the heading by at most turnRate degrees per second
                // toward its goal and moves forward at speed, so the path curves instead of
                // snapping to the target.
                Vector3 newDir = Vector3.RotateTowards(transform.forward, dir, Time.deltaTime * turnRate * Mathf.Deg2Rad, 0);
                transform.rotation = Quaternion.LookRotation(newDir);
                transform.position += transform.forward * speed * Time.deltaTime;

                // Change phase
                distance = Vector3.Distance(transform.position, farPoint);
                if(distance < 10) {
                    state = LanderState.LANDING_IN;
                }
                break;
            case LanderState.LANDING_IN:
                Vector3 site = LandingSite;
                Vector3 siteDir = site - transform.position;
                newDir = Vector3.RotateTowards(transform.forward, siteDir, Time.deltaTime * turnRate * Mathf.Deg2Rad, 0);
                transform.rotation = Quaternion.LookRotation(newDir);
                transform.position += transform.forward * speed * Time.deltaTime;

                // Change phase
                distance = Vector3.Distance(transform.position, site);
                if (distance < 15) {
                    state = LanderState.LANDED;
                    // landed must be assigned before arrival; it is invoked once, because the
                    // state leaves LANDING_IN at the same moment.
                    landed.Invoke();
                }
                break;
            case LanderState.LANDED:
                transform.position = LandingSite;
                break;
            case LanderState.RETURNING_OUT:
                newDir = Vector3.RotateTowards(transform.forward, farPoint - transform.position, Time.deltaTime * turnRate * Mathf.Deg2Rad, 0);
                transform.rotation = Quaternion.LookRotation(newDir);
                transform.position += transform.forward * speed * Time.deltaTime;

                // Change phase
                distance = Vector3.Distance(transform.position, farPoint);
                if (distance < 10) {
                    state = LanderState.RETURNING_IN;
                }
                break;
            case LanderState.RETURNING_IN:
                dir = ship.Position - transform.position;
                transform.rotation = Quaternion.LookRotation(Vector3.RotateTowards(transform.forward, dir, Time.deltaTime * turnRate * Mathf.Deg2Rad, 0));
                transform.position += transform.forward * speed * Time.deltaTime;

                // Change phase
                distance = Vector3.Distance(transform.position, ship.Position);
                // Speed grows 0.5% per frame on the return leg and is capped at 500; starting from
                // 85, it reaches the cap after about 355 frames.
                speed *= 1.005f;
                if(speed > 500) {
                    speed = 500;
                }

                if (distance < 5) {
                    // SmoothRemove is added once, and RETURNED then pins the lander to the ship
                    // until RemoveComplete destroys it.
                    var removeComponent = gameObject.AddComponent<SmoothRemove>();
                    removeComponent.OnRemoveComplete = RemoveComplete;
                    state = LanderState.RETURNED;
                }
                break;
            case LanderState.RETURNED:
                transform.position = ship.Position;
                break;
        }

        UpdateScale();
	}

    public void Launch(Ship ship, Planet planet) {
        this.ship = ship;
        this.planet = planet;
        transform.position = ship.transform.position;
        transform.rotation = ship.transform.rotation;

        // The FarSide Point should be pretty far away from our beginning
        SetFarPoint();

    }

    public void Return() {
        state = LanderState.RETURNING_OUT;
        // The FarSide Point should be pretty far away from the landing site
        // (Which might not be accurate if we wait to return)
        SetFarPoint();

    }

    void UpdateScale() {
        float diff = Mathf.Clamp(-transform.position.y, 0, 100);
        // Depth below y = 0 maps linearly to scale: depth 0 gives 1, depth 50 gives 0.525, and
        // depth 100 or more gives 0.05.
        float scale = Mathf.Lerp(1f, 0.05f, diff / 100);
        transform.localScale = new Vector3(scale, scale, scale);
    }

    // Set a point on the planet far away from where we started! (or 75% of the way around!);
    void SetFarPoint() {
        float oldDistance = 999;
        farPoint = transform.position;
        farPoint.y = planet.visual.position.y;
        float newDistance = Vector3.Distance(transform.position, planet.visual.position);
        // The far point steps forward 10 units at a time at the planet's height. It stops only
        // once its distance from the planet's center has stopped shrinking and is at least 0.75 of
        // planet.Scale, so it ends up past the point of closest approach.
        while (newDistance < oldDistance || newDistance < planet.Scale * 0.75f) {
            oldDistance = newDistance;
            farPoint += transform.forward * 10;
            newDistance = Vector3.Distance(farPoint, planet.visual.position);
        }
        farPoint.y = planet.visual.position.y;
    }

    private Vector3 LandingSite {
        get {
            Vector3 site = planet.visual.position;
            // The landing site sits half of planet.Scale below the planet's visual center.
            site.y -= planet.Scale / 2;
            return site;
        }
    }

    private void RemoveComplete() {
        // Remove the lander!
        Destroy(gameObject);
    }

    public enum LanderState {
        LANDING_OUT,
        LANDING_IN,
        LANDED,
        RETURNING_OUT,
        RETURNING_IN,
        RETURNED
    }
}
