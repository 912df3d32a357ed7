namespace Vellatix.Dirt
{
    [DBPrefab]
    public class TrackSceneObjectInfo : DBItem
    {
        /// <summary>
        /// Track scene where owner should be added
        /// </summary>
        [NotNullField]
        public RideSceneInfo sceneInfo;

        public TrackObjectType objectType;

        [NotNullField]
        [NotEmptyFiled]
        public string trackItemName;
    }
}
