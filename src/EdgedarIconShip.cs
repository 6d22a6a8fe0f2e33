/*
 * Ship variant of the edgedar icon that fades in a lock reticule while Edgedar.MissileLock belongs
 * to this icon's target and fades it out otherwise, at two units of alpha per second.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EdgedarIconShip : EdgedarIcon
{
    public Image lockReticule;

    protected override void Start()
    {
        base.Start();
        Color c = lockReticule.color;
        c.a = 0f;
        lockReticule.color = c;
    }

    protected override void Update()
    {
        base.Update();

        // The base update can queue this object for destruction or run without an Edgedar, so the
        // lock check is skipped when none is assigned.
        if (edgedar == null)
        {
            return;
        }

        Color c = lockReticule.color;
        if (edgedar.MissileLock != null && edgedar.MissileLock.EdgedarTarget == target)
        {
            c.a = Mathf.MoveTowards(c.a, 1, Time.deltaTime * 2);
            
        }
        else
        {
            c.a = Mathf.MoveTowards(c.a, 0, Time.deltaTime * 2);
        }
        lockReticule.color = c;
    }
}
