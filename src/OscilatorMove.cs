/*
 * Bobs the object up and down by easing each frame toward its own height plus the sine of a
 * growing phase.
 */
using UnityEngine;

public class OscilatorMove : MonoBehaviour {
    [SerializeField]
    private float _amplitude = 10;

    private float x;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        x = x + _amplitude*Time.deltaTime;

        Vector3 heightChange = transform.position;
        heightChange.y = Mathf.Sin(x) + transform.position.y;

        transform.position = Vector3.Lerp(transform.position, heightChange, Time.deltaTime * 4 );
    }
}
