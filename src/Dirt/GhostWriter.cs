/*
 * Records time-stamped frames of a bike's transform, rider pose and rigidbody velocities. Put
 * first cuts all frames at or after the new time, so the list stays sorted by time for
 * GhostReader's forward scan.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt {
public class GhostWriter
{
	private const byte version = 1;

	private List<GhostFrame> _frames = new List<GhostFrame>(5000);

	public IEnumerable<GhostFrame> frames {
		get { return _frames.AsReadOnly(); }
		set {
			_frames.Clear();
			_frames.AddRange(value);
		}
	}

    public void Cut(float time)
    {
        // Each pass re-reads the last index and stops at the first earlier frame. Example: times
        // 1, 2, 3 cut at 2 leave only 1.
        for (var i = _frames.Count - 1; i >= 0 && _frames[i].time >= time; i = _frames.Count - 1)
		{
            _frames.RemoveAt(i);
        }
    }

	public void Put(float time, Bike bike)
	{
		Cut(time);

		var state = GetState(bike);
        state.time = time;

        _frames.Add(state);
    }

    // ReSharper disable once SuggestBaseTypeForParameter
	private static GhostFrame GetState(Bike bike)
	{
		var bikeTransform = bike.transform;

		var riderTransform = bike.rider.transform;

        return new GhostFrame {
			bikePosition = bikeTransform.position,
			bikeRotation = bikeTransform.rotation,
			bodyPosition = riderTransform.localPosition,
			bodyRotation = riderTransform.localRotation,
			bikeVelocity = bike.GetComponent <Rigidbody>().velocity,
			bikeAngularVelocity = bike.GetComponent<Rigidbody>().angularVelocity
		};
	}
}
}
