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
      // Vector3.Angle is unsigned (0 to 180), so the pitch has the same sign whether the front
      // wheel sits higher or lower.
      float angle2Y = Vector3.Angle(Vector3.forward, frontWheelVector);
      return Quaternion.Euler(angle2Y, 0f, 0f);
    }
  }
}
