/*
 * Sways the object's local position within ±8 units per axis, with y at 1.2 times x's frequency.
 */
using UnityEngine;

public class WiggleScript : MonoBehaviour
{
    Vector2 _position;

    private void Update()
    {
        _position.x = Mathf.Sin(Time.time) * 8.0f;
        _position.y = Mathf.Sin(Time.time * 1.2f) * 8.0f;
        transform.localPosition = _position;
    }
}
