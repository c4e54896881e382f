using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zennelia
{
    /// <summary>
    /// Flies forward at _speed and turns toward a predicted, wobbling aim point near the nearest
    /// Player-tagged object.
    /// </summary>
    public class Missile : MonoBehaviour
    {
        [Header("REFERENCES")]
        [SerializeField] private Rigidbody _rb; // with reference
        [SerializeField] private GameObject target;

        [SerializeField] private GameObject _explosionPrefab;

        public float offset = 3f;
        public bool propel;

        [Header("MOVEMENT")]
        public float _speed = 25f;
        public float _rotateSpeed = 400f;

        [Header("PREDICTION")]
        [SerializeField] private float _maxDistancePredict = 300f;
        [SerializeField] private float _minDistancePredict = 1f;
        [SerializeField] private float _maxTimePrediction = 1f;
        private Vector3 _standardPrediction, _deviatedPrediction;

        [Header("DEVIATION")]
        [SerializeField] private float _deviationAmount = 50f;
        [SerializeField] private float _deviationSpeed = 2f;

        public void freezeChange(bool state, float newSpeed)
        {
            propel = state;
        }

        private void Start()
        {
            _rb = GetComponent<Rigidbody>();
            Debug.Log(_rb.name);
        }

        private void FixedUpdate()
        {
            target = pickPlayer();
            if (target == null)
            {
                return;
            }

            // The aim point is the target shifted by offset along world z.
            Vector3 aimPoint = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z + offset);

            // While propel is set, the velocity is left to physics instead of being reset forward
            // every step.
            if (!propel)
            {
                _rb.velocity = transform.forward * _speed;
            }


            // InverseLerp clamps to 0..1. A distance of 1 or less gives 0, 300 or more gives 1,
            // and 150.5 gives 0.5.
            float leadTimePercentage = Mathf.InverseLerp(_minDistancePredict, _maxDistancePredict, Vector3.Distance(transform.position, aimPoint));


            PredictMovement(leadTimePercentage);

            AddDeviation(leadTimePercentage);

            RotateRocket();

        }
        //Returns the player object closest to the missile, using a sorted dictionary keyed by distance.
        public GameObject pickPlayer()
        {

            // creates a sorted dictionary putting the distance to player which is equal to the key as float then the player as value

            SortedDictionary<float, GameObject> sortedDictionary = new SortedDictionary<float, GameObject>();

            int num = -1;

            //looks for all objects with Player tags and add it to gameObjects array
            GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Player");
            Debug.Log(gameObjects);

            //setting up a loop over every Player tagged object, and calculates the distance between the missile to each player,
            //this value is then attributed to distance and added with player to sorted dictionary.

            foreach (GameObject player in gameObjects)
            {
                float distance = Vector3.Distance(_rb.transform.position, player.transform.position);
                sortedDictionary.Add(distance, player);

                num++;
            }

            //if at least one player object with the Player tag was found then return the closest one
            //else print there is no player object found with the Player tag.

            if (num != -1)
            {
                // SortedDictionary keeps keys ascending, so the first entry is the shortest
                // distance.
                return sortedDictionary.ElementAt(0).Value;
            }

            else
            {
                Debug.Log("Did not find any players with tag Player");
                return null;
            }

        }


        private void PredictMovement(float leadTimePercentage)
        {
            // At 0.5 with _maxTimePrediction 1, the aim leads the player by 0.5 s of
            // CharacterController velocity, so the target needs that component.
            var predictionTime = Mathf.Lerp(0, _maxTimePrediction, leadTimePercentage);
            Transform targetTransform = target.transform;
            Debug.Log(targetTransform);
            CharacterController playerController = target.GetComponent<CharacterController>();

            _standardPrediction = targetTransform.position + playerController.velocity * predictionTime;
            Debug.Log(_standardPrediction);


        }

        private void AddDeviation(float leadTimePercentage)
        {
            // The cosine swings between -1 and 1 along the missile's local x. The scaling by
            // leadTimePercentage shrinks the wobble as the missile closes in, up to 25 units at
            // 0.5.
            var deviation = new Vector3(Mathf.Cos(Time.time * _deviationSpeed), 0, 0);

            var predictionOffset = transform.TransformDirection(deviation) * _deviationAmount * leadTimePercentage;

            _deviatedPrediction = _standardPrediction + predictionOffset;
            Debug.Log("Deviate type: " + _deviatedPrediction.GetType());



        }

        private void RotateRocket()
        {


            Debug.Log("Begin Rotation: " + _rb.rotation);

            var heading = _deviatedPrediction - transform.position;
            Debug.Log("heading: " + heading);
            Debug.Log("Heading type: " + heading.GetType());

            var rotation = Quaternion.LookRotation(heading);
            Debug.Log("Rotation: " + rotation);

            // Turns at most _rotateSpeed degrees per second. Inside FixedUpdate, deltaTime is the
            // fixed step, so 400 × 0.02 gives 8 degrees per step.
            _rb.MoveRotation(Quaternion.RotateTowards(transform.rotation, rotation, _rotateSpeed * Time.deltaTime));
            Debug.Log("End Rotation: " + _rb.rotation);


        }

        private void OnCollisionEnter(Collision collision)
        {
            if (_explosionPrefab)
            {
                Instantiate(_explosionPrefab, transform.position, Quaternion.identity);
            }
            // Any collision destroys the missile; only a hit object implementing IExplode is told
            // to explode.
            if (collision.transform.TryGetComponent(out IExplode explode))
            {
                explode.Explode();
            }

            Debug.Log(collision.gameObject.name);
            Destroy(gameObject);

        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(transform.position, _standardPrediction);

            Gizmos.color = Color.green;
            Gizmos.DrawLine(_standardPrediction, _deviatedPrediction);

        }

    }
}
