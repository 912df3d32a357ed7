/*
 * Drives horizontal scrolling of the hangar menu camera from UI drag events, and keeps the camera
 * snapped to its nearest point when no drag is in progress. A drag counts only when it starts on
 * this object or on one of dragObjects. While it lasts, camera focus is disabled, and each drag
 * delta is added to scroll, scaled by speed.x and the UI root's pixel adjustment, but only while
 * the camera sits at its root point. Update waits until the view is shown, and the drag handlers
 * use the camera and UI root found in OnShow.
 */
using System;
using Vellatix.Dirt.Lockers;

namespace Vellatix.Dirt
{
	public class GUIViewHangarMenuCamera : GUIView
	{
		private HangarMenuCamera _camera;
		private UIRoot _uiRoot;
		private bool _dragging;
		
		public UnityEngine.GameObject[] dragObjects;
		public UnityEngine.Vector2 speed = UnityEngine.Vector2.one;
		
		public HangarPoint nearestPoint { get { return _camera.nearestPoint; } }
		
		public bool hasNearestPoint { get { return nearestPoint != null; } }
		
		protected override void OnShow()
		{
			_camera = UnityEngine.Object.FindObjectOfType<HangarMenuCamera>();
			_uiRoot = GetComponentInParent<UIRoot>();
		}
		
		private void OnEnable()
		{
			HangarMenuCamera.nearestPointChanged += this.OnBehaviourUpdated;
			UICamera.onDragStart += OnDragStart;
			UICamera.onDragEnd += OnDragEnd;
			UICamera.onDrag += OnDrag;
		}
		
		private void OnDisable()
		{
			HangarMenuCamera.nearestPointChanged -= this.OnBehaviourUpdated;
			UICamera.onDragStart -= OnDragStart;
			UICamera.onDragEnd -= OnDragEnd;
			UICamera.onDrag -= OnDrag;
		}
		
		private void SetCameraBestTarget()
		{
			var points = HangarMenu.instance.mainMenuPoints.CreateCopy();
			
			points.Sort(p => p.menuElementInfo.prioroty);
			
			var nodes = points
				.Where(p => LocakableUtils.IsUnlocked(p.menuElementInfo))
				.ToLinkedList();
			
			// Picks, in priority order, the first unlocked point that has notices; if none has
			// notices, the first unlocked point; and if none is unlocked, the first point overall.
			var point = nodes.FirstOrDefault(p => GameNoticeableUtils.HasNotices(p.menuElementInfo))
				?? nodes.FirstOrDefault()
				?? points.FirstOrDefault();
			
			_camera.scroll = _camera.GetMenuPointScroll(point);
		}
		
		private void Update()
		{
			if (showed && !_dragging)
				_camera.scroll = _camera.GetMenuPointScroll(_camera.nearestPoint);
		}
		
		private bool CheckDragObject(UnityEngine.GameObject go)
		{
			return go == gameObject || dragObjects.Contains(go);
		}
		
		private void OnDragStart(UnityEngine.GameObject go)
		{
			if (CheckDragObject(go))
			{
				_dragging = true;
				_camera.canFocus = false;
			}
		}
		
		private void OnDragEnd(UnityEngine.GameObject go)
		{
			if (CheckDragObject(go))
			{
				_dragging = false;
				_camera.canFocus = true;
			}
		}
		
		private void OnDrag(UnityEngine.GameObject go, UnityEngine.Vector2 delta)
		{
			if (CheckDragObject(go) && _camera.currentPoint == _camera.rootPoint)
				_camera.scroll += delta.x * speed.x * _uiRoot.pixelSizeAdjustment;
		}
	}
}
