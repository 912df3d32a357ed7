// Stands in for NGUI 3.x (UIButton): a marker component; clicks reach the object's own OnClick
// handlers through SendMessage.
using UnityEngine;

public class UIButton : MonoBehaviour
{
}
