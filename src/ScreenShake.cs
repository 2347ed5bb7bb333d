/*
 * Shakes this object for _shakeDuration seconds after each Shake call, and otherwise holds it at
 * the origin.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour
{
    [SerializeField] float _shakeDuration;
    [SerializeField] float _shakeIntensity;
    float _endPoint;
    float _fade;

    private void Update()
    {
        if (_endPoint > Time.time)
        {
            // The offset range shrinks with remaining time: intensity 10 with 0.5 seconds left
            // gives up to ±5 on each axis.
            _fade = _endPoint - Time.time;
            transform.position = new Vector2(Random.Range(-_shakeIntensity * _fade, _shakeIntensity * _fade), Random.Range(-_shakeIntensity * _fade, _shakeIntensity * _fade));
        }
        else
        {
            transform.position = Vector3.zero;
        }
    }

    public void Shake()
    {
        _endPoint = Time.time + _shakeDuration;
    }
}
