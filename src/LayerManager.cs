/*
 * Sets the sprite's sorting order to the floored negative y of this object or of an optional
 * reference point, so lower objects draw on top; _update repeats this every frame.
 */
using UnityEngine;

public class LayerManager : MonoBehaviour
{
    [SerializeField] bool _update;
    [SerializeField] Transform _referencePoint;
    SpriteRenderer _spriteRenderer;

    private void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        // Example: y = 3.2 gives order -4, and y = -10.5 gives 10.
        if (_referencePoint == null)
            _spriteRenderer.sortingOrder = Mathf.FloorToInt(-transform.position.y);
        else
        _spriteRenderer.sortingOrder = Mathf.FloorToInt(-_referencePoint.position.y);
    }

    private void Update()
    {
        if (_update)
        {
            if (_referencePoint == null)
                _spriteRenderer.sortingOrder = Mathf.FloorToInt(-transform.position.y);
            else
                _spriteRenderer.sortingOrder = Mathf.FloorToInt(-_referencePoint.position.y);
        }
    }
}
