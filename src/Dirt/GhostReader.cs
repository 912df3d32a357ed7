/*
 * Plays a recorded ghost back onto a bike. Get finds the pair of frames around the given time,
 * interpolates between them and eases the bike toward the result. _current is a cursor that only
 * moves forward while times rise. A time earlier than the previous call sends it back to the
 * start.
 */
using UnityEngine;

namespace Vellatix.Dirt {
public class GhostReader
{
    private readonly GhostFrame[] _frames;
    public readonly Ghost ghost;

    private float _lastTime;
    /// <summary>
    /// Starting at 1 keeps _current - 1 a valid previous frame.
    /// </summary>
    private int _current = 1;

    public GhostReader(Ghost ghost)
    {
        this.ghost = ghost;
        _frames = ghost.frames;
    }

    public void Reset()
    {
        _current = 1;
    }

    public bool Get(float time, Bike bike)
    {
        var isPlaying = false;
        
        if (time < _lastTime)
        {
            Reset();
        }
        _lastTime = time;

        // With fewer than two frames there is no pair to interpolate, so the bike is left
        // untouched.
        if (_frames.Length < 2)
        {
            return isPlaying;
        }
        while (_current < _frames.Length - 1)
        {
            if (_frames[_current].time > time)
            {
                isPlaying = true;
                break;
            }
            ++_current;
        }
        // The scan stops at the last frame without testing it, so a time inside the last pair counts too.
        isPlaying = _frames[_current].time > time;
        var prevState = _frames[_current - 1];
        var nextState = _frames[_current];
        var factor = Mathf.InverseLerp(prevState.time, nextState.time, time);
        var frame = GhostFrame.Lerp(prevState, nextState, factor);
        SetState(frame, bike);

        return isPlaying;
    }

    private static void SetState(GhostFrame frame, Bike bike)
    {
        var bikeTransform = bike.transform;

        var riderTransform = bike.rider.transform;

        var bikePosition = frame.bikePosition;

        // The bike keeps its own x coordinate; only y and z come from the recording.
        bikePosition.x = bikeTransform.position.x;

        frame.bikePosition = bikePosition;

        // The bike moves part of the way each frame rather than snapping; at 60 fps that is about
        // 6.7% of the gap.
        var blend = Time.deltaTime * 4f;

        bikeTransform.position = Vector3.Lerp(bikeTransform.position, frame.bikePosition, blend);
        bikeTransform.rotation = Quaternion.Slerp(bikeTransform.rotation, frame.bikeRotation, blend);

        riderTransform.localPosition = frame.bodyPosition;
        riderTransform.localRotation = frame.bodyRotation;

        bike.GetComponent <Rigidbody>().velocity = Vector3.Lerp(bike.GetComponent<Rigidbody>().velocity, frame.bikeVelocity, blend);
        bike.GetComponent<Rigidbody>().angularVelocity = Vector3.Lerp(bike.GetComponent<Rigidbody>().angularVelocity, frame.bikeAngularVelocity, blend);
	}
}

}
