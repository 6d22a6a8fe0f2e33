using UnityEngine;

/// <summary>
/// Aiming helpers: intercept prediction, a turning-circle test, and a signed heading difference.
/// </summary>
public class Intercept
{
    /// <summary>
    /// Computes the first-order intercept of a target by a shooter. If shooterVelocity is 0,
    /// deflection shots (i.e. firing at a 90 degree angle to the target's movement) will work, but 
    /// neglecting to account for the rotation of the shooter
    /// </summary>
    /// <returns>The predicted target position at the intercept time.</returns>
    /// <param name="shooterPosition">Shooter position.</param>
    /// <param name="shooterVelocity">Shooter velocity.</param>
    /// <param name="shotSpeed">Shot speed.</param>
    /// <param name="targetPosition">Target position.</param>
    /// <param name="targetVelocity">Target velocity.</param>
    public static Vector3 FirstOrderIntercept(
        Vector3 shooterPosition,
        Vector3 shooterVelocity,
        float shotSpeed,
        Vector3 targetPosition,
        Vector3 targetVelocity
        )
    {
        Vector3 targetRelativePosition = targetPosition - shooterPosition;
        Vector3 targetRelativeVelocity = targetVelocity - shooterVelocity;
        float t = FirstOrderInterceptTime(
            shotSpeed,
            targetRelativePosition,
            targetRelativeVelocity
            );
        // With t = 0 (no solution or a still target), this is the target's current position.
        return targetPosition + t * (targetRelativeVelocity);
    }

    /// <summary>
    /// Computes the first-order intercept time in the shooter's frame of reference
    /// </summary>
    /// <returns>The time at which the target is intercepted. 0 if no solution exists.</returns>
    /// <param name="shotSpeed">Shot speed.</param>
    /// <param name="targetRelativePosition">Target relative position.</param>
    /// <param name="targetRelativeVelocity">Target relative velocity.</param>
    public static float FirstOrderInterceptTime(
        float shotSpeed,
        Vector3 targetRelativePosition,
        Vector3 targetRelativeVelocity
        )
    {
        float velocitySquared = targetRelativeVelocity.sqrMagnitude;
        // If the target isn't moving, quit
        if (velocitySquared < 0.001f)
        {
            return 0f;
        }

        // Do a quadratic solve
        float a = velocitySquared - shotSpeed * shotSpeed;
        
        // if the target is moving at nearly the same speed as the projectiles,
        // the equation is linear and needs a special solution
        if (Mathf.Abs(a) < 0.001f)
        {
            // Linear form 2(V·P)t + P·P = 0: t is positive only while the target closes in (V·P <
            // 0); a receding target clamps to 0.
            float t = -targetRelativePosition.sqrMagnitude / (2f * Vector3.Dot(
                                                                  targetRelativeVelocity, 
                                                                  targetRelativePosition
                                                                )
                                                               );
            return Mathf.Max(t, 0f);//don't shoot back in time
        }

        var b = 2f * Vector3.Dot(targetRelativeVelocity, targetRelativePosition);
        var c = targetRelativePosition.sqrMagnitude;
        // Example: P=(10,0,0), V=(0,1,0), s=2 gives a=-3, b=0, c=100, det=1200, and roots of about
        // ±5.77, so t is about 5.77.
        var det = b * b - 4f * a * c;

        if (det > 0f)
        { //2 solutions
            var t1 = (-b + Mathf.Sqrt(det)) / (2f * a);
            var t2 = (-b - Mathf.Sqrt(det)) / (2f * a);
            // The smallest positive root is the earliest hit.
            if (t1 > 0f)
            {
                if (t2 > 0)
                {
                    return Mathf.Min(t1, t2);
                }
                else
                {
                    return t1;
                }
            }
            else
            {
                // If t1 is not positive, t2 is used when it is in the future, otherwise 0.
                return Mathf.Max(t2, 0f);
            }
        }
        else if (det < 0f)
        {//no solutions
            return 0f;
        }
        else
        {//1 solution
            return Mathf.Max((-b / (2f * a)), 0f);//just give the one Solution (if it's in the future);
        }
    }

    /// <summary>
    /// Determines if a point is in the instantaneous turning radius of a mover.
    /// </summary>
    /// <param name="mover">Mover: the point we want to turn</param>
    /// <param name="target">Target: the point we want ot get to</param>
    /// <param name="speed">Speed: how fast mover is moving</param>
    /// <param name="turnRate">Turn rate: how many turns the mover can make in 1 second</param>
    /// <returns>True if the target is in the turning radius of the mover</returns>
    public static bool InTurningRadius(
        Transform mover, 
        Vector3 target,
        float speed, 
        float turnRate
        )
    {
        // Get the radians/second that it can turn
        var radiansPerSecond = turnRate * Mathf.PI * 2f;

        // Convert the speed to a radius: on a circle, speed = radius * radians/second
        var radius = speed / radiansPerSecond;

        // For example, a speed of 20 at 0.5 turns a second gives 20 / PI, about 6.4. Distances are full
        // 3D, so these circles are really spheres, and only points strictly inside count.
        bool inTurnRadius = false;
        // Check the left turn circle
        var leftCenter = mover.position + (-mover.right) * radius;
        if (Vector3.Distance(target, leftCenter) < radius)
        {
            inTurnRadius = true;
        }

        // Check the right turn circle
        var rightCenter = mover.position + mover.right * radius;
        if (Vector3.Distance(target, rightCenter) < radius)
        {
            inTurnRadius = true;
        }

        return inTurnRadius;
    }

    public static float DeltaDegrees(
        Transform mover,
        Vector3 targetDir
        )
    {
        // Find the angles connecting the facing and target position of the mover
        // And wrap them between (-180, 180] with the canonical modulo
        var start = Mathf.Atan2(mover.forward.z, mover.forward.x);
        // Only x and z are used, so height is ignored.
        var end = Mathf.Atan2(targetDir.z, targetDir.x);

        var delta = start - end;
        while (delta <= -Mathf.PI)
        {
            delta += (2f * Mathf.PI);
        }

        while (delta > Mathf.PI)
        {
            delta -= (2f * Mathf.PI);
        }

        // Example: facing +Z with a target along +X returns 90, and a target to the left is
        // negative. The range is (-180, 180].
        return (180f / Mathf.PI) * delta;
    }
}
