/*
 * Drives one meteor through a state machine: it falls while its shadow grows. It then either
 * lands, spawning explosion, crater and rubble, shaking the screen and counting the landing on the
 * EndManager before fading out, or, when punched low enough, flies up and away and is destroyed.
 */
using UnityEngine;

public class MeteorScript : MonoBehaviour
{
    [SerializeField] float _height = 100.0f;
    [SerializeField] float _fallSpeed = 10.0f;
    [SerializeField] GameObject meteor;
    [SerializeField] GameObject shadow;
    [SerializeField] GameObject explosion;
    [SerializeField] SpriteRenderer _spriteRenderer;
    [SerializeField] GameObject _crater;
    [SerializeField] GameObject _rubble;
    AudioSource _audioSource;
    bool _hasLanded = false;
    float _alpha = 1.0f;
    private float _startHeight;
    private float _shadowScale;
    METEOR_STATE _meteorState;
    Vector3 _repelVelocity;
    EndManager _endManager;

    private enum METEOR_STATE

    {
        NONE, FALLING, REPELLED, LANDED
    }

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        _startHeight = _height;
        // Starts at 0 because _height equals _startHeight, so the shadow is invisible until
        // falling begins, when the clamp lifts it to at least 0.2.
        _shadowScale = ((_startHeight - _height) / _startHeight);
        meteor.transform.localPosition = new Vector2(0.0f, _height);
        shadow.transform.localScale = new Vector2(_shadowScale, _shadowScale / 2.0f);
        _meteorState = METEOR_STATE.FALLING;
        _repelVelocity = new Vector3(Random.Range(-200, 200), Random.Range(-200, 200), 0);
        _endManager = FindObjectOfType<EndManager>();
    }

    private void Update()
    {
        switch (_meteorState)
        {
            case METEOR_STATE.NONE:
                break;

            case METEOR_STATE.FALLING:
                UpdateFalling();
                break;

            case METEOR_STATE.REPELLED:
                UpdateRepelled();
                break;

            case METEOR_STATE.LANDED:
                Land();
                break;
        }
    }

    void UpdateFalling()
    {
        if (_height >= 0.0f)
        {
            _height -= _fallSpeed * Time.deltaTime;
            // The fraction fallen sets shadow size: with _startHeight 100 and _height 40, scale is
            // 0.6 and the shadow is (0.6, 0.3); early values clamp up to 0.2.
            _shadowScale = ((_startHeight - _height) / _startHeight);
            _shadowScale = Mathf.Clamp(_shadowScale, 0.2f, 1.0f);
            meteor.transform.localPosition = new Vector2(0.0f, _height);
            shadow.transform.localScale = new Vector2(_shadowScale, _shadowScale / 2.0f);
        }

        if (_height <= 0.0f)
        {
            _meteorState = METEOR_STATE.LANDED;
        }
    }

    void Land()
    {
        // Effects and the EndManager count run on the first LANDED frame only; later frames only
        // fade.
        if (_hasLanded == false)
        {
            Instantiate(explosion, transform.position, Quaternion.identity);
            Camera.main.GetComponent<ScreenShake>().Shake();
            _hasLanded = true;
            _endManager.UpdateResult();
            Instantiate(_crater, transform.position + new Vector3(0.0f, -32.0f, 0.0f), Quaternion.identity);
            Instantiate(_rubble, transform.position + new Vector3(0.0f, -32.0f, 0.0f), Quaternion.identity);
        }

        // Alpha falls 4 per second, so destruction follows about a quarter second after landing.
        _alpha -= Time.deltaTime * 4;
        _spriteRenderer.color = new Color(1, 1, 1, _alpha);
        if (_alpha <= 0.0f)
        {
            Destroy(gameObject);
        }
    }

    void UpdateRepelled()
    {
        _height += 800 * Time.deltaTime;
        // Once _height exceeds _startHeight the ratio turns negative and clamps to 0, hiding the
        // shadow.
        _shadowScale = ((_startHeight - _height) / _startHeight);
        _shadowScale = Mathf.Clamp(_shadowScale, 0.0f, 1.0f);
        meteor.transform.localPosition = new Vector2(0.0f, _height);
        shadow.transform.localScale = new Vector2(_shadowScale, _shadowScale / 2.0f);
        transform.position += _repelVelocity * Time.deltaTime;

        // From a hit at height 80, reaching 800 takes 720 / 800 = 0.9 seconds.
        if (_height >= 800)
        {
            Destroy(gameObject);
        }
    }

    public void Hit()
    {
        // Only falling meteors at height 80 or below can be repelled; with the field defaults of
        // 100 and 10, that is after 2 seconds of falling.
        if (_height <= 80.0f && _meteorState == METEOR_STATE.FALLING)
        {
            _meteorState = METEOR_STATE.REPELLED;
            Camera.main.GetComponent<ScreenShake>().Shake();
            _audioSource.Play();
        }
    }
}
