/*
 * Keeps this object at a fixed offset from a target transform, measuring the offset once in Awake
 * and reapplying it every frame.
 */
using UnityEngine;

public class HardFollow : MonoBehaviour
{
    [SerializeField] private Transform _transformToFollow;
    private Vector3 _offset;

    void Awake()
    {
        _offset = transform.position - _transformToFollow.position;
    }

    void Update()
    {
        transform.position = _transformToFollow.position + _offset;
    }
}
