using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class VectorVisualizer : MonoBehaviour
{
    public LineRenderer line;
    public Vector3 vector;
    
    // Start is called before the first frame update
    void Start()
    {
        line = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The LineRenderer needs at least two positions, and the line is redrawn from this
        // object's position every frame.
        line.SetPosition(0, transform.position);
        line.SetPosition(1, transform.position + vector);
    }
}
