using UnityEngine;

namespace Vellatix.Dirt
{
  public class BikeSize : MonoBehaviour
  {
    public Vector3 frontWheelPoint;
    public Vector3 rearWheelPoint;

    /// <summary>
    /// Gets the point above ground.
    /// </summary>
    /// <returns>Point.</returns>
    public Vector3 GetBottomPoint()
    {
      // Negated midpoint of the wheels. With rear (0,0,-1) and front (0,0,1.2), the midpoint is
      // (0,0,0.1), so the result is (0,0,-0.1).
      return -Vector3.Lerp(rearWheelPoint, frontWheelPoint, 0.5f);
    }

    public Quaternion GetBottomRotation()
    {
      Vector3 frontWheelVector = frontWheelPoint - rearWheelPoint;
      // Signed angle about the right axis, so the pitch sign follows whether the front
      // wheel sits higher or lower.
      float angle2Y = Vector3.SignedAngle(frontWheelVector, Vector3.forward, Vector3.right);
      return Quaternion.Euler(angle2Y, 0f, 0f);
    }
  }
}
