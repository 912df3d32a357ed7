/*
 * Builds a track at runtime from a '|'-separated list of item names. Awake indexes the serialized
 * items, starts and finishes by GameObject name and deactivates them for use as templates.
 * GenerateFromString clones the named templates and joins each clone's start to the previous
 * clone's end. It records the first clone's StartLine and the last clone's FinishLine, then raises
 * trackReady.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
    public class Track : MonoBehaviour
    {
        public static event Action<Track> trackReady;

        [SerializeField]
        private TrackItemBase[] _items;

        [SerializeField]
        private TrackItemBase[] _starts;

        [SerializeField]
        private TrackItemBase[] _finishes;

        /// <summary>
        /// Name-to-template index filled in Awake; GetTrackItem and GenerateFromString both read
        /// it.
        /// </summary>
        private Dictionary<string, TrackItemBase> _names = new Dictionary<string, TrackItemBase>();
        private readonly List<TrackItemBase> _generatedItems = new List<TrackItemBase>();

        public bool isReady
        {
            get { return _isReady; }
        }

        public TrackItemBase[] items
        {
            get { return _items; }
        }

        public TrackItemBase[] starts
        {
            get { return _starts; }
        }

        public TrackItemBase[] finishes
        {
            get { return _finishes; }
        }

        public IEnumerable<TrackItemBase> generatedItems
        {
            get { return _generatedItems.AsReadOnly(); }
        }

        public float[] playerLines;
        private StartLine _pointStart;
        private FinishLine _pointFinish;

        private bool _isReady;

        private void Awake()
        {
            // Union drops any template listed in more than one array, so it is indexed once.
            _names = _items.Union(_starts).Union(_finishes).ToUniqueDictionary(t => t.gameObject.name);
            _names.Values.ForEach(t => t.gameObject.SetActive(false));
        }

        public TrackItemBase GetTrackItem(string name)
        {
            return _names.GetValue(name);
        }

        public void GenerateFromString(string trackString)
        {
            _isReady = false;

            // Destroying earlier clones first makes a new call replace the whole track.
            _generatedItems.ForEach(i => Destroy(i.gameObject));
            _generatedItems.Clear();

            TrackItemBase last = null;
            var itemNames = trackString.Split('|');
            foreach (var itemName in itemNames)
            {
                var template = _names.GetValue(itemName);
                // Unknown names are logged and skipped, so the chain continues from the last valid
                // item.
                if (template == null)
                {
                    Debug.LogWarning("Unknown item " + itemName);
                    continue;
                }

                var item = template.Clone();
                item.name = template.name;
                item.transform.parent = transform;
                item.gameObject.ChangeActive(true);

                item.transform.rotation = template.transform.rotation;

                _generatedItems.Add(item);

                if (!last)
                {
                    _pointStart = item.GetComponent<StartLine>();
                    // The first clone anchors the track, using deltaStart instead of chaining.
                    item.transform.localPosition = item.deltaStart.Y();
                }
                else
                {
                    // Shifts the clone so its start meets the previous end: if last.end is
                    // (0,2,50) and item.start is (0,0,0), the item moves by (0,2,50).
                    item.transform.position += last.end - item.start;
                }

                last = item;
            }

            // GetComponent returns null when the final clone has no FinishLine.
            _pointFinish = last.GetComponent<FinishLine>();

            // isReady is set before the event fires, so handlers see a finished track.
            _isReady = true;
            trackReady.SafeInvoke(this);
        }
    }
}
