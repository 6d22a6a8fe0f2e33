using UnityEngine;

public class ScanEffect : MonoBehaviour
{
    float _progress;
    
    Renderer _renderer;
    AudioSource _scanAudio;

    public float Progress
    {
        set
        {
            if (_renderer == null) _renderer = GetComponent<Renderer>();
            if (_scanAudio == null) _scanAudio = GetComponent<AudioSource>();
            
            _progress = value;

            // Maps progress 0..1 onto pan -1..1, so 0.25 gives -0.5; out-of-range input is
            // clamped.
            var range = Mathf.Clamp(value * 2 - 1, -1, 1);

            // Volume peaks at progress 0.5 and falls back to zero at 1; for example, 0.75 gives
            // 0.5.
            _scanAudio.volume = Mathf.PingPong(_progress * 2, 1);
            
            _renderer.material.SetFloat("_Pan", range);
        }
    }

    void Start()
    {
        Progress = 0f;
    }
}
