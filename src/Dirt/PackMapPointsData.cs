/*
 * Holds the map point transforms of a scene, grouped as storyline, event and ranked points.
 * FindPoints runs from the inspector context menu and fills the three arrays from child transforms
 * named by the format strings.
 */
namespace Vellatix.Dirt
{
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class PackMapPointsData : MonoBehaviour
    {
        public string storylineNameFormat;
        public string eventNameFormat;
        public string rankedNameFormat;

        public Transform[] storylinePoints;
        public Transform[] eventPoints;
        public Transform[] rankedPoints;

        [ContextMenu("Find points")]
        public void FindPoints()
        {
            // Includes this object's own transform as well as its active descendants.
            Transform[] allPoints = GetComponentsInChildren<Transform>();

            storylinePoints = FindPoints(storylineNameFormat, allPoints).ToArray();
            eventPoints = FindPoints(eventNameFormat, allPoints).ToArray();
            rankedPoints = FindPoints(rankedNameFormat, allPoints).ToArray();
        }

        IEnumerable<Transform> FindPoints(string nameFormat, Transform[] points)
        {
            int count = points.Length;

            // Numbers run from 1 up to the transform count. With the format "P{0}" it tries P1, P2
            // and so on, skipping missing numbers, so each array comes out in numeric order.
            for (int i = 1; i <= count; ++i)
            {
                string pointName = string.Format(nameFormat, i);
                // When names repeat, the first match wins.
                var point = points.FirstOrDefault(p => p.name == pointName);

                if (point != null)
                {
                    yield return point;
                }
            }
        }
    }
}
