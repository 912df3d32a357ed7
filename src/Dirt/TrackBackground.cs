/*
 * Fills the scenery along a track. When the track is ready, whether in Awake or later through
 * trackReady, the code sums the generated item lengths plus bonusLength. It then draws background
 * groups in shuffled order until that length is covered and lays the clones end to end, as Track
 * does.
 */
using System.Collections.Generic;
using Vellatix.Dirt;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class TrackBackground : MonoBehaviour
    {
        [SerializeField]
        private TrackBackgroundGroup[] _items;

        public float bonusLength = 350f;

        private readonly List<TrackBackgroundGroup> _generatedItems = new List<TrackBackgroundGroup>();

        private void Awake()
        {
            Init();

            // Covers a track generated before this object woke up; later generations arrive
            // through the event.
            var track = FindObjectOfType<Track>();
            if (track.isReady)
            {
                UpdateBackground(track);
            }
        }

        protected virtual void Init()
        {
            _items.ForEach(i => i.gameObject.ChangeActive(false));
        }

        public virtual ITrackItem[] GetBackgroundItems()
        {
            return _items;
        }

        private void OnEnable()
        {
            // Listens only while enabled, and OnDisable removes the handler again.
            Track.trackReady += UpdateBackground;
        }

        private void OnDisable()
        {
            Track.trackReady -= UpdateBackground;
        }

        private void UpdateBackground(Track track)
        {
            // Example: track items of length 100 and 150 plus the default bonus of 350 give 600.
            var length = track.generatedItems.Sum(i => i.length) + bonusLength;
            var items = GenerateBackground(length).ToArray();
            CreateBackground(items);
        }

        public IEnumerable<TrackBackgroundGroup> GenerateBackground(float length)
        {
            // The first pass draws only groups of positive length; refills draw from all groups.
            // The loop stops once the remaining length is at or below zero, so the last group can
            // overshoot.
            var queue = _items.Where(i => i.length > 0f).ToRandomQueue();
            while (length > 0f)
            {
                if (queue.Count == 0)
                {
                    queue = _items.ToRandomQueue();
                }
                var item = queue.Dequeue();
                length -= item.length;
                yield return item;
            }
        }

        public void CreateBackground(TrackBackgroundGroup[] items)
        {
            _generatedItems.ForEach(i => Destroy(i.gameObject));
            _generatedItems.Clear();

            TrackBackgroundGroup last = null;
            foreach (var backgroundItem in items)
            {
                var item = backgroundItem.Clone();
                item.name = backgroundItem.name;
                item.transform.parent = transform;
                item.gameObject.ChangeActive(true);

                item.transform.rotation = backgroundItem.transform.rotation;

                _generatedItems.Add(item);

                if (!last)
                {
                    // The first group is pulled back by its deltaStart z, so its start sits at the
                    // local origin.
                    item.transform.localPosition = Vector3.zero.Z(-item.deltaStart.z);
                }
                else
                {
                    item.transform.position += last.end - item.start;
                }

                last = item;
            }
        }
    }
}
