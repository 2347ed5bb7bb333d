/*
 * Lets the player punch with Z at most every half second, playing the punch animation and hitting
 * a meteor that overlaps the punch collider on the masked layers.
 */
using UnityEngine;

public class MeteorHitScript : MonoBehaviour
{
    [SerializeField] BoxCollider2D _collider;
    [SerializeField] Animator _animator;
    ContactFilter2D _filter;
    [SerializeField] LayerMask _mask;
    float _hitCD;

    private void Awake()
    {
        _filter.SetLayerMask(_mask);
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Z) && _hitCD < Time.time)
        {
            Punch();
        }
    }

    void Punch()
    {
        _hitCD = Time.time + 0.5f;
        _animator.SetTrigger("Punch");

        // One-slot buffer: only the first overlapping collider found is checked, and the slot
        // stays null when nothing overlaps.
        Collider2D[] results = new Collider2D[1];
        _collider.OverlapCollider(_filter, results);

        if (results[0] != null)
        {
            MeteorScript meteor = results[0].GetComponent<MeteorScript>();

            if (meteor != null)
            {
                meteor.Hit();
            }
        }
    }
}
