/*
 * Pushes every rigidbody staying in this object's trigger along the object's forward axis.
 */
using UnityEngine;

public class FanController : MonoBehaviour
{
    [SerializeField]
    private ConstantForce _force;

    [SerializeField]
    private float _forceAmount = 20f;

    Color texColorUnderFan = Color.gray;

    void Start()
    {
    }

    void OnTriggerStay(Collider col)
    {
        Rigidbody body = col.gameObject.GetComponent<Rigidbody>();

        if (body != null)
        {
            // Acceleration mode ignores mass, so light and heavy bodies speed up alike.
            body.AddForce(transform.forward * _forceAmount, ForceMode.Acceleration);
        }
    }
}
