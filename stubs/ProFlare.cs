// Stand-in for the lens-flare asset's flare component: only its overall scale, which nothing draws.
public class ProFlare : UnityEngine.MonoBehaviour
{
    public float GlobalScale = 100;
}
