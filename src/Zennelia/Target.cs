/*
 * Each frame, sets the velocity to a vector of length _size that rotates at _speed, so the body
 * circles in the XY plane. At 10 and 10 the circle's radius is 10 / 10 = 1. Explode destroys it.
 */
using UnityEngine;

namespace Zennelia
{
    public class Target : MonoBehaviour, IExplode
    {
        [SerializeField] private Rigidbody _rb;
        [SerializeField] private float _size = 10, _speed = 10;

        public Rigidbody Rb => _rb;
        private void Update()
        {
            var velocity = new Vector3(Mathf.Cos(Time.time * _speed) * _size, Mathf.Sin(Time.time * _speed) * _size);

            _rb.velocity = velocity;
        }

        public void Explode()
        {
            Destroy(gameObject);
        }
    }
}
