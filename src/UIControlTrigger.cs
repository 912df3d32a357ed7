/*
 * Turns a press-and-hold UI element into a per-frame message: the pointer handlers set a pressing
 * flag, and each Update sends the configured method name with true or false to the UIControls
 * found in the scene.
 */
using UnityEngine;

public class UIControlTrigger : MonoBehaviour
{
    [SerializeField]
    private string _message;
    private bool _isPressing;

    private UIControls _controls;

    // Use this for initialization
    void Awake()
    {
        _controls = GameObject.FindObjectOfType<UIControls>();
    }

    public void G_ControlDown()
    {
        _isPressing = true;
    }

    public void G_ControlUp()
    {
        _isPressing = false;
    }

    void Update()
    {
        if (_isPressing == true)
        {
            _controls.SendMessage(_message, true);
        }
        else
        {
            _controls.SendMessage(_message, false);
        }
    }
}
