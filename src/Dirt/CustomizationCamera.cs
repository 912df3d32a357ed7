/*
 * Orbits a camera around a pivot. This transform sits at position and turns by yaw x and by y
 * about the z axis, both clamped to their ranges, and the child camera sits distance units back
 * along cameraAxis, looking along it. SetPoint tweens these values toward a
 * CustomizationCameraPoint and sets blocked while it runs, and SetPointImmidiate jumps there
 * without tweening. The script also runs in the editor.
 */
using UnityEngine;
using System.Collections;

namespace Vellatix.Dirt
{
    [ExecuteInEditMode]
    public class CustomizationCamera : MonoBehaviour
    {
        public Transform cameraTransform;
        public CustomizationCameraPoint defaultCameraPosition;
        public float defaultTime;
        public Vector3 position;
        public float distance;
        public float x;
        public float y;
        public float minY;
        public float maxY;
        public float minX;
        public float maxX;
        /// <summary>
        /// Local direction the camera looks along. The camera is placed at -distance times this
        /// vector, so the default puts it on the +x side looking toward -x.
        /// </summary>
        public Vector3 cameraAxis = Vector3.left;

        public bool blocked { get; private set; }

        void Awake()
        {
            if (defaultCameraPosition != null)
                SetPoint(defaultCameraPosition, 0.0f);
        }

        public void SetPoint(CustomizationCameraPoint point)
        {
            SetPoint(point, defaultTime);
        }

        public void SetPoint(CustomizationCameraPoint point, float time)
        {
            StopAllCoroutines();
            StartCoroutine(C_SetPoint(point, time));
        }

        /// <summary>
        /// Stopping the tween here also clears any blocked flag it left set.
        /// </summary>
        public void SetPointImmidiate(CustomizationCameraPoint point)
        {
            StopAllCoroutines();
            position = point.transform.position;
            x = point.transform.eulerAngles.y;
            y = point.transform.eulerAngles.z;
            distance = point.distance;
            blocked = false;
        }

        void Update()
        {
            transform.position = position;
            // Clamping runs every frame, so values set by tweens or by other code are pulled back
            // into range.
            y = Mathf.Clamp(y.NormalizeAngle(), minY, maxY);
            x = Mathf.Clamp(x.NormalizeAngle(), minX, maxX);
            transform.rotation = Quaternion.Euler(0.0f, x, y);
            cameraTransform.localRotation = Quaternion.LookRotation(cameraAxis);
            cameraTransform.localPosition = cameraAxis * -distance;
        }

        /// <summary>
        /// Starts from the current values and interpolates by the elapsed fraction: with time 2 and
        /// 0.5 seconds gone, percent is 0.25. LerpAngle takes the shorter way round. After the loop
        /// the targets are set exactly and Update is called, so the final pose applies without
        /// waiting a frame; with time 0 the loop is skipped.
        /// </summary>
        IEnumerator C_SetPoint(CustomizationCameraPoint point, float time)
        {
            blocked = true;
            var eulerAngles = point.transform.eulerAngles;
            var targetX = eulerAngles.y.NormalizeAngle();
            var targetY = point.transform.eulerAngles.z.NormalizeAngle();
            var targetDistance = point.distance;
            var targetPosition = point.transform.position;
            var startTime = GetTime();
            var endTime = startTime + time;
            var startX = x;
            var startY = y;
            var startDistance = distance;
            var startPosition = transform.position;
            while (GetTime() < endTime)
            {
                var percent = Mathf.InverseLerp(startTime, endTime, GetTime());
                x = Mathf.LerpAngle(startX, targetX, percent);
                y = Mathf.LerpAngle(startY, targetY, percent);
                distance = Mathf.Lerp(startDistance, targetDistance, percent);
                position = Vector3.Lerp(startPosition, targetPosition, percent);
                yield return 0;
            }
            x = targetX;
            y = targetY;
            distance = targetDistance;
            position = targetPosition;
            Update();
            blocked = false;
        }

        float GetTime()
        {
            return Time.time;
        }

        [ContextMenu("Reset")]
        public void Reset()
        {
            position = defaultCameraPosition.transform.position;
            x = defaultCameraPosition.transform.eulerAngles.y;
            y = defaultCameraPosition.transform.eulerAngles.z;
            distance = defaultCameraPosition.distance;
        }
    }
}
