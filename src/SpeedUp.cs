/*
 * Drives a rigidbody forward at a fixed speed and snaps it back to its start once its local x
 * drifts past a distance.
 */
using UnityEngine;

public class SpeedUp : MonoBehaviour
{
    private Transform _transform;

    private Vector3 _basePosition;

    private Rigidbody _rigidbody;

    [SerializeField]
    private float _speed = 10f;

    [SerializeField]
    private float _distance = 0.5f;

    void Start()
    {
        _rigidbody = GetComponent<Rigidbody>();
        _transform = transform;
        _basePosition = _transform.localPosition;
    }


    void FixedUpdate()
    {
        // Only the local x offset is checked, so motion along other axes never triggers the reset.
        if (Mathf.Abs(_transform.localPosition.x - _basePosition.x) > _distance)
        {
            _transform.localPosition = _basePosition;
        }

        _rigidbody.velocity = _transform.forward * _speed;
    }

    void OnCollisionEnter(Collision coll)
    {
    }
    
    
}
