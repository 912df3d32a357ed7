/*
 * Shows the map of one ride scene and places storyline levels, grind points, bike slots and stages
 * on it. Point positions come from the PackMapPointsData component loaded for the scene. The scene
 * itself comes from view parameters or saved data. While shown, the view is reachable through the
 * static instance, which focus views use to scroll the child GUIViewMapScroll. On show, on a scene
 * change and on refresh, it rebuilds the default focus item and the list of active items.
 */
namespace Vellatix.Dirt
{
    using Vellatix.Json;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class GUIViewRideSceneMap : GUIView
    {
        /// <summary>
        /// Raised on every targetItem assignment, even when the value is unchanged.
        /// </summary>
        public static event Action activePointChanged;
        public static GUIViewRideSceneMap instance;

        public float pointScale = 1.0f;

        List<Vector2> _rankedPoints = new List<Vector2>();
        List<Vector2> _eventsPoints = new List<Vector2>();
        List<Vector2> _storylinePoints = new List<Vector2>();
        List<Vector2> _bikePoints = new List<Vector2>();

        RideSceneInfo _sceneInfo;
        /// <summary>
        /// Item to focus on show; set from the optional second view parameter, or else from
        /// _defaultItem.
        /// </summary>
        DBItem _currentItem;
        DBItem _defaultItem;
        DBItem _targetItem;

        GUIViewMapScroll _scroll;

        public RideSceneInfo sceneInfo
        {
            get { return _sceneInfo; }
            // Assigning the same scene does nothing, while a new scene reloads points and items
            // before the view is updated.
            set { if (UpdateScene(value)) { OnBehaviourUpdated(); } }
        }

        public DBItem targetItem
        {
            get { return _targetItem; }
            set
            {
                _targetItem = value;
                OnBehaviourUpdated();
                activePointChanged.SafeInvoke();
            }
        }

        public DBItem[] mapItems => GameMapUtils.GetSceneMapItems(_sceneInfo);
        List<DBItem> _activeItems = new List<DBItem>();
        public List<DBItem> activeItems => _activeItems;
        /// <summary>
        /// This is the first completed stage whose reward waits to be taken, not the stage in
        /// progress.
        /// </summary>
        public StorylineStageInfo currentStage => sceneInfo.GetPack().stages.Where(CompletableUtils.IsCompleted).FirstOrDefault(RewardableTargetUtils.HasReward);
        /// <summary>
        /// The first level of the pack that is not completed, or null when all are completed.
        /// </summary>
        public StorylineLevelInfo currentLevel => sceneInfo.GetPack().levels.FirstOrDefault(CompletableUtils.IsUncompleted);
        public StorylineLevelInfo lastLevel => sceneInfo.GetPack().levels.LastOrDefault();

        public override void OnParams(object[] args)
        {
            // args[0] must be the scene; the focus item is optional and becomes null when only one
            // argument is passed.
            _sceneInfo = (RideSceneInfo)args[0];
            _currentItem = (DBItem)args.ElementAtOrDefault(1);
        }

        public override void OnLoadData(Hash hash)
        {
            _sceneInfo = hash.GetDBItem<RideSceneInfo>("sceneInfo");
        }

        public override void OnSaveData(Hash hash)
        {
            hash.Set("sceneInfo", _sceneInfo);
        }

        protected override void OnShow()
        {
            // Set before anything else so focus views can reach this map during the show.
            instance = this;

            // FocusOnItem relies on _scroll, so it must be found before any focus call.
            _scroll = GetComponentInChildren<GUIViewMapScroll>();

            UpdateMapPoints();
            UpdateMapItems();
            UpdateActiveItems();

            // Without a requested item, the view falls back to the default chosen in
            // UpdateMapItems.
            if (_currentItem == null)
            {
                _currentItem = _defaultItem;
            }

            if (_currentItem != null)
            {
                FocusOnItem(_currentItem, true);
            }
        }

        protected override void OnHide()
        {
            // Cleared so focus views ignore requests while hidden, and so the next show without a
            // requested item starts from the default.
            instance = null;

            _targetItem = null;
            _currentItem = null;
        }

        bool UpdateScene(RideSceneInfo rideScene)
        {
            if (_sceneInfo == rideScene)
            {
                return false;
            }

            _sceneInfo = rideScene;

            UpdateMapPoints();
            UpdateMapItems();
            UpdateActiveItems();

            return true;
        }

        private void UpdateMapPoints()
        {
            var data = sceneInfo.LoadComponent<PackMapPointsData>("MapPoints");

            _storylinePoints.SetItems(data.storylinePoints.Select(p => (Vector2)p.localPosition));
            // Event points fill _bikePoints, which bike slots are placed from.
            _bikePoints.SetItems(data.eventPoints.Select(p => (Vector2)p.localPosition));
            _rankedPoints.SetItems(data.rankedPoints.Select(p => (Vector2)p.localPosition));
        }

        public void SetPointPosition(GUIItemViewMapItem item)
        {
            var target = item.item;
            var position = this.GetLevelPosition(target);
            item.listItem.transform.localPosition = position;
        }

        /// <summary>
        /// Scaled map position: an unscaled point of (200, -50) with pointScale 1.5 gives (300,
        /// -75).
        /// </summary>
        public Vector2 GetLevelPosition(object targetItem) => GetLevelUnscaledPosition(targetItem) * pointScale;

        /// <summary>
        /// Chooses a point by item type. Levels and grind points use their level, bike levels use
        /// their slot, stages use their last level and tutorials use currentLevel. Any other
        /// object, null included, gives the origin.
        /// </summary>
        public Vector2 GetLevelUnscaledPosition(object targetItem)
        {
            if (targetItem is StorylineLevelInfo)
            {
                return GetStorylineLevelPosition((StorylineLevelInfo)targetItem);
            }

            if (targetItem is GrindPointInfo)
            {
                return GetGrindPointPosition((GrindPointInfo)targetItem);
            }

            if (targetItem is BikePointSlotInfo)
            {
                return GetBikeSlotPosition((BikePointSlotInfo)targetItem);
            }

            if (targetItem is BikePointLevelInfo)
            {
                return GetBikeSlotPosition(((BikePointLevelInfo)targetItem).slotInfo);
            }

            if (targetItem is StorylineStageInfo)
            {
                return GetStorylineStagePosition((StorylineStageInfo)targetItem);
            }

            // tutorial goes to the current storyline level
            if (targetItem is TutorialLevelInfo)
            {
                return GetStorylineLevelPosition(this.currentLevel);
            }

            return Vector2.zero;
        }

        public Vector2 GetStorylineStagePosition(StorylineStageInfo stage)
        {
            // Last throws on a stage with no levels, so each stage placed here needs at least one
            // level.
            var level = stage.levels.Last();
            return GetStorylineLevelPosition(level);
        }

        /// <summary>
        /// Looked up by the level's index within its stage, not by its global index.
        /// </summary>
        public Vector2 GetStorylineLevelPosition(StorylineLevelInfo level) => _storylinePoints.GetLoopedValue(level.localIndex);

        public Vector2 GetGrindPointPosition(GrindPointInfo grindPoint) => GetStorylineLevelPosition(grindPoint.levelInfo);

        public Vector2 GetBikeSlotPosition(BikePointSlotInfo slot) => _bikePoints.GetLoopedValue(slot.index);

        protected override void OnRefresh()
        {
            UpdateMapItems();
            UpdateActiveItems();
        }

        void UpdateMapItems()
        {
            // Candidates are passed to GameUtils.GetFirst in this order: a completed stage still
            // holding its reward, then the first uncompleted level, then the last level.
            _defaultItem = GameUtils.GetFirst<DBItem>(currentStage, currentLevel, lastLevel);
        }

        void UpdateActiveItems()
        {
            // Cleared first so each rebuild starts empty and no item is listed twice across
            // refreshes.
            activeItems.Clear();
            activeItems.AddRange(sceneInfo.GetBikeSlots().Where(s => s.IsUnlocked() && s.IsUncompleted()).Cast<DBItem>());

            var levels = this.sceneInfo.GetStorylineLevels();
            // At most one storyline level is active: the last one that is unlocked and not
            // completed.
            var level = levels.LastOrDefault(l => l.IsUnlocked() && l.IsUncompleted());
            if (level != null)
            {
                activeItems.Add(level);
            }
        }

        public void FocusOnItem(DBItem item, bool immediate)
        {
            FocusOnItem(item, immediate, Vector3.zero);
        }

        public void FocusOnItem(DBItem item, bool immediate, Vector3 focusOffset)
        {
            _scroll.SetFocus(GetItemOffset(item) + focusOffset, immediate);
        }

        public Vector3 GetItemOffset(DBItem item)
        {
            // Negated because the panel must move opposite to the point to bring it into focus; a
            // point at (300, -75) yields an offset of (-300, 75).
            return -GetLevelPosition(item);
        }
    }
}
