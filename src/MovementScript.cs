/*
 * Moves the player each frame from arrow-key input, with Left Shift multiplying speed, and stops
 * it at colliders on the masked layers. Rays cast from four corner points 14 units out detect a
 * blocked step. AdjustCollision then shortens the step on each axis to just short of the hit, so
 * the player can slide along a wall. Update snapshots the position before reading input and
 * moving, and IncreaseSprintSpeed lets other code raise the sprint multiplier.
 */
using UnityEngine;

public class MovementScript : MonoBehaviour
{
    [SerializeField] float Speed = 5.0f;
    [SerializeField] float SprintMultiplier = 2.0f;
    [SerializeField] LayerMask mask;
    Animator _animator;
    SpriteRenderer _spriteRenderer;
    Vector2 _position;
    Vector2 _velocity;
    Vector2[] _rayPositions;

    private void Awake()
    {
        // Corner offsets: 0 top-left, 1 bottom-left, 2 top-right, 3 bottom-right; AdjustCollision
        // picks pairs of them by index.
        _rayPositions = new Vector2[4];
        _rayPositions[0] = new Vector2(-14, 14);
        _rayPositions[1] = new Vector2(-14, -14);
        _rayPositions[2] = new Vector2(14, 14);
        _rayPositions[3] = new Vector2(14, -14);
        _spriteRenderer = GetComponent<SpriteRenderer>();
        _animator = GetComponent<Animator>();
    }

    private void Update()
    {
        _position = transform.position;
        ReadInput();
        UpdateMovement();
    }

    void UpdateMovement()
    {
        if (_velocity.magnitude > 0.0f)
        {
            _animator.SetBool("Moving", true);
        }
        else
        {
            _animator.SetBool("Moving", false);
        }

        foreach (Vector2 ray in _rayPositions)
        {
            // Each corner casts along this frame's step for its length; the first hit sends the
            // whole step through AdjustCollision.
            if (Physics2D.Raycast(_position + ray, _velocity * Time.deltaTime, _velocity.magnitude * Time.deltaTime, mask).collider != null)
            {
                _position += AdjustCollision(_velocity * Time.deltaTime);
                transform.position = _position;
                return;
            }
        }

        _position += _velocity * Time.deltaTime;
        transform.position = _position;
    }

    Vector2 AdjustCollision(Vector2 velocity)
    {
        Vector2 newVel = velocity;

        RaycastHit2D hit;

        // Each axis is tested alone from the two corners on its leading side, using the full step
        // length as ray distance. An axis with no hit keeps its full component, and if neither
        // axis hits, the step is returned unchanged.
        if (velocity.x > 0.0f)
        {
            hit = Physics2D.Raycast(_position + _rayPositions[2], new Vector2(velocity.x, 0.0f), velocity.magnitude, mask);

            if (hit.collider == null)
            {
                hit = Physics2D.Raycast(_position + _rayPositions[3], new Vector2(velocity.x, 0.0f), velocity.magnitude, mask);
            }

            if (hit.collider != null)
            {
                // Stops 0.01 short of the hit: with step x 3 and a wall 1.5 away, x becomes 1.49.
                // A hit under 0.01 away gives a small negative step.
                newVel.x = hit.distance - 0.01f;
            }
        }
        else if (velocity.x < 0.0f)
        {
            hit = Physics2D.Raycast(_position + _rayPositions[0], new Vector2(velocity.x, 0.0f), velocity.magnitude, mask);

            if (hit.collider == null)
            {
                hit = Physics2D.Raycast(_position + _rayPositions[1], new Vector2(velocity.x, 0.0f), velocity.magnitude, mask);
            }

            if (hit.collider != null)
            {
                newVel.x = -hit.distance + 0.01f;
            }
        }

        if (velocity.y > 0.0f)
        {
            hit = Physics2D.Raycast(_position + _rayPositions[0], new Vector2(0.0f, velocity.y), velocity.magnitude, mask);

            if (hit.collider == null)
            {
                hit = Physics2D.Raycast(_position + _rayPositions[2], new Vector2(0.0f, velocity.y), velocity.magnitude, mask);
            }

            if (hit.collider != null)
            {
                newVel.y = hit.distance - 0.01f;
            }
        }
        else if (velocity.y < 0.0f)
        {
            hit = Physics2D.Raycast(_position + _rayPositions[1], new Vector2(0.0f, velocity.y), velocity.magnitude, mask);

            if (hit.collider == null)
            {
                hit = Physics2D.Raycast(_position + _rayPositions[3], new Vector2(0.0f, velocity.y), velocity.magnitude, mask);
            }

            if (hit.collider != null)
            {
                newVel.y = -hit.distance + 0.01f;
            }
        }


        return newVel;
    }

    void ReadInput()
    {
        // Later keys win: Right overrides Left and Down overrides Up. Diagonals are not
        // normalised, so diagonal speed is about 1.41 times Speed.
        _velocity = Vector2.zero;

        if(Input.GetKey(KeyCode.LeftArrow))
        {
            _velocity.x = -Speed;
            _spriteRenderer.flipX = false;
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            _velocity.x = Speed;
            _spriteRenderer.flipX = true;
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            _velocity.y = Speed;
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            _velocity.y = -Speed;
        }

        if (Input.GetKey(KeyCode.LeftShift))
        {
            _velocity *= SprintMultiplier;
        }
    }

    public void IncreaseSprintSpeed(float amount)
    {
        SprintMultiplier += amount;
    }
}
