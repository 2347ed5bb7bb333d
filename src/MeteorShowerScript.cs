/*
 * Spawns meteors for 60 seconds after Awake, at random spots where this object's collider overlaps
 * nothing on the masked layers. It shortens the spawn interval and raises the player's sprint over
 * time, and when time runs out it starts the ending on the EndManager once.
 */
using UnityEngine;

public class MeteorShowerScript : MonoBehaviour
{
    [SerializeField] GameObject _meteor;
    [SerializeField] LayerMask _mask;
    [SerializeField] MovementScript _movementScript;
    [SerializeField] EndManager _endScreen;
    bool _initEnding;
    float _nextSpawn;
    float _spawnInterval;
    float _nextSpeedUp;
    float _endPoint;
    BoxCollider2D _collider;
    bool _waitForPhysicsUpdate;
    Vector3 spawnPosition;
    Collider2D[] results;
    ContactFilter2D _filter;

    private void Awake()
    {
        _initEnding = false;
        _waitForPhysicsUpdate = true;
        _collider = GetComponent<BoxCollider2D>();
        _filter.SetLayerMask(_mask);
        results = new Collider2D[1];
        _spawnInterval = 2.0f;
        _nextSpeedUp = Time.time + 10.0f;
        _endPoint = Time.time + 60.0f;
    }

    private void Update()
    {
        if (Time.time < _endPoint)
        {
            if (Time.time >= _nextSpawn)
            {
                // Placement takes at least two frames: the probe collider is moved first, and the
                // overlap test runs in a later Update than the move.
                if (_waitForPhysicsUpdate)
                {
                    spawnPosition = new Vector3(Random.Range(-200, 200), Random.Range(-100, 140), 0);
                    transform.position = spawnPosition;
                    _waitForPhysicsUpdate = false;
                    return;
                }
                else
                {
                    // The loop body always returns, so it acts as a check: on overlap a new spot
                    // is chosen and tested next frame, with _waitForPhysicsUpdate left false.
                    while (_collider.OverlapCollider(_filter, results) >= 1)
                    {
                        spawnPosition = new Vector3(Random.Range(-200, 200), Random.Range(-100, 140), 0);
                        transform.position = spawnPosition;
                        return;
                    }
                }

                _waitForPhysicsUpdate = true;
                Instantiate(_meteor, spawnPosition, Quaternion.identity);
                _nextSpawn = Time.time + _spawnInterval;
            }

            // First speed-up at 10 seconds, then every 5: within the 60 seconds that is about ten
            // cuts, taking the interval from 2.0 to roughly 1.0, each adding 0.2 to the sprint
            // multiplier.
            if (Time.time >= _nextSpeedUp && _spawnInterval >= 0.8f)
            {
                _spawnInterval -= 0.1f;
                _nextSpeedUp = Time.time + 5.0f;
                _movementScript.IncreaseSprintSpeed(0.2f);
            }
        }
        else if (!_initEnding)
        {
            _endScreen.InitEnding();
            _initEnding = true;
        }
    }
}
