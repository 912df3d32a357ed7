/*
 * Fades a renderer's material alpha along a curve at a random speed and starting phase per
 * instance.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
    public class MaterialCustomAlpha : MonoBehaviour
    {
        public AnimationCurve alpha = AnimationCurve.Linear(0, 0, 1, 1);
        public float minSpeed = 1;
        public float maxSpeed = 2;
        float _speed;

        float _currentPercent;
        Material _material;

        void Awake()
        {
            _speed = Random.Range(minSpeed, maxSpeed);
            _currentPercent = Random.Range(0f, 1f);
            _material = GetComponent<Renderer>().material;
            // Ping-pong makes the growing percent bounce over the curve: with the default linear
            // curve at speed 1, alpha cycles 0, 1, 0 every 2 seconds.
            alpha.postWrapMode = WrapMode.PingPong;
        }

        void Update()
        {
            _currentPercent += Time.deltaTime * _speed;
            var color = _material.color;
            color.a = alpha.Evaluate(_currentPercent);
            _material.color = color;
        }
    }
}
