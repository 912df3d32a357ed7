using UnityEngine;

public class Rotator : MonoBehaviour {
    [SerializeField]
    private float rotSpeed = 3f;

    private float ang;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // rotSpeed is in degrees per second around local y.
        ang = rotSpeed*Time.deltaTime;
        transform.Rotate(0, ang, 0);
    }
}
