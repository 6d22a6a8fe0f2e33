/*
 * Spins an object at a constant rate, one full turn every period seconds, about a configurable
 * axis. Start validates the period and axis, can randomise the axis and the starting orientation,
 * and disables an EngineSystem on the same object. Update turns the assigned rotated transform
 * first, or else the Rigidbody, or else this transform.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Transform rotated;
    public Vector3 axis = Vector3.up;
    public float period = 120f;
    public bool randomAxis;
    public bool startRandom;

    private Rigidbody _rigid;

    /// <summary>
    /// Exposes the settings as a RotateData with the axis split into floats; the setter casts its
    /// value, so any other type throws InvalidCastException.
    /// </summary>
    public object Data 
    {
        get
        {
            return new RotateData()
            {
                period = this.period,
                x = this.axis.x,
                y = this.axis.y,
                z = this.axis.z,
                randomAxis = this.randomAxis,
                startRandom = this.startRandom
            };
        }
        set
        {
            var data = (RotateData)value;
            this.period = data.period;
            this.axis = new Vector3(data.x, data.y, data.z);
            this.randomAxis = data.randomAxis;
            this.startRandom = data.startRandom;
        }
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Clamps the period so that 360 / period stays finite; at 0.01 that is 36000 degrees a
        // second.
        if (period < .01f)
        {
            period = .01f;
        }

        if (randomAxis)
        {
            axis = Random.onUnitSphere;
        }
        
        // A zero axis can't be normalised, so it falls back to up.
        if (axis.magnitude == 0f)
        {
            axis = Vector3.up;
        }
        
        if (axis.magnitude != 1)
        {
            axis = axis.normalized;
        }

        if (startRandom)
        {
            if (this.rotated != null)
            {
                // Only the local rotation is randomised, on the same target that Update later
                // turns.
                this.rotated.localRotation = Random.rotation;
            }
            else
            {
                this.transform.localRotation = Random.rotation;
            }
        }

        this._rigid = this.GetComponent<Rigidbody>();

        // Disables an EngineSystem on this object, if there is one.
        var engSys = this.GetComponent<EngineSystem>();
        if (engSys != null)
        {
            engSys.enabled = false;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // This is the number of degrees to turn this frame; with the default period of 120 and a
        // 1/60 s frame it is 360 / 120 / 60 = 0.05.
        float rotationAngles = Time.deltaTime * (360f / period);
        if (rotated != null)
        {
            // Transform.Rotate applies these Euler angles in local space by default.
            rotated.Rotate(axis.x * rotationAngles, axis.y * rotationAngles, axis.z * rotationAngles);
        }
        else if (_rigid != null)
        {
            // Turned by a quaternion in local space, as Transform.Rotate does, since Euler angles
            // fold back at a pitch of 90 degrees.
            _rigid.rotation = _rigid.rotation * Quaternion.Euler(axis * rotationAngles);
        }
        else
        {
            this.transform.Rotate(axis.x * rotationAngles, axis.y * rotationAngles, axis.z * rotationAngles);
        }
    }
}

/// <summary>
/// Holds the serialisable form of Rotate's settings, read and written through Rotate.Data.
/// </summary>
[System.Serializable]
public class RotateData
{
    public float period;
    public float x;
    public float y;
    public float z;
    public bool startRandom;
    public bool randomAxis;
}
