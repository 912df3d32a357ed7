/*
 * Turns the hangar bike with horizontal drags, and spins it on its own once dragging has stopped
 * for a delay. The rotation lives in the scene's BikeCustomizationHangar, which OnShow finds.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewBikeCustomizationHangar : GUIView
	{
		BikeCustomizationHangar 		_customization;
		UIRoot							_uiRoot;
		
		public float					speed;
		public float					autoRotationSpeed;
		public float					autoRotationAfterDragDelay = 1.0f;
		
		float							_lastDragTime = 0;
		bool							_dragging = false;
		
		public float rotation
		{
			get
			{
				return _customization.rotation;
			}
			
			set
			{
				_customization.rotation = value;
			}
		}
		
		public bool rotationLocked
		{ get { return _customization.rotationLocked; } }
		
		protected override void OnShow()
		{
			_customization = FindObjectOfType<BikeCustomizationHangar>();
			_uiRoot = GetComponentInParent<UIRoot>();
		}
		
		void OnDrag(Vector2 delta)
		{
			_lastDragTime = Time.time;
			
			if(showed)
			{
				// Multiplying by the root's pixelSizeAdjustment scales the drag delta along with
				// the UI root's sizing.
				rotation += delta.x * speed * _uiRoot.pixelSizeAdjustment;
			}
		}
		
		void OnDragStart()
		{
			_dragging = true;
			_lastDragTime = Time.time;
		}
		
		void OnDragEnd()
		{
			_dragging = false;
			_lastDragTime = Time.time;
		}
		
		void Update()
		{
			// Adds autoRotationSpeed once per frame. With the default delay of 1, spinning resumes
			// one second after the last drag event.
			if(!rotationLocked && showed && !_dragging && Time.time - _lastDragTime >= autoRotationAfterDragDelay)
			{
				rotation += autoRotationSpeed;
			}
		}
	}
}
