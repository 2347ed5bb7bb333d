/*
 * Waits one second after creation, then fades the sprite's alpha from 1 at one unit per second.
 */
using UnityEngine;

public class LogoScript : MonoBehaviour
{
    SpriteRenderer sprite;
    float _fadeTime;
    float _alpha;

    private void Awake()
    {
        sprite = GetComponent<SpriteRenderer>();
        _fadeTime = Time.time + 1.0f;
        _alpha = 1.0f;
    }

    private void Update()
    {
        if (_fadeTime < Time.time)
        {
            sprite.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
            _alpha -= Time.deltaTime;
            if (_alpha <= 0.0f)
            {
                // Destroys only this component, which ends the fade; the GameObject remains.
                Destroy(this);
            }
        }
    }
}
