/*
 * Receives button states by message and turns them into commands on the bike dynamics component
 * found in the scene. Each handler takes a boxed bool, and tilt keeps left and right as -1/0 and
 * 0/1 and sends their sum.
 */
using UnityEngine;
using Vellatix;
using Vellatix.MotoPhysics;

public class UIControls : MonoBehaviour
{
    private MotoDynamicsCustom _moto; 

    private float _tiltLeft;
    private float _tiltRight;

    // Use this for initialization
    void Awake()
    {
        _moto = GameObject.FindObjectOfType<MotoDynamicsCustom>();
    }

    public void TiltLeft(object pressed)
    {
        _tiltLeft = (bool)pressed? -1 : 0;
        _moto.UpdateTilt(_tiltLeft + _tiltRight);
    }

    public void TiltRight(object pressed)
    {
        _tiltRight = (bool)pressed ? 1 : 0;
        _moto.UpdateTilt(_tiltLeft + _tiltRight);
    }

    public void Jump(object pressed)
    {
        // Releases are ignored; because the trigger resends true every frame while held, the
        // bike's jumping flag absorbs the repeats.
        if ((bool)pressed == false) return;

        _moto.Jump();
    }

    public void Throttle(object pressed)
    {
        _moto.UpdateThrottle((bool)pressed ? 1 : 0);
    }

    public void Brake(object pressed)
    {
        _moto.UpdateBrake((bool)pressed ? 1 : 0);
    }
}
