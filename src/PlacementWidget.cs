using UnityEngine;

namespace Vellatix
{
	/// <summary>
	/// Places this object on anchorSource and gives its widget the size of sizeSource's widget.
	/// </summary>
	public class PlacementWidget : PlacementUnit
	{
		public Transform anchorSource;
		public Transform sizeSource;

		UIWidget _widget;
		UIWidget _sizeWidget;

		public override void FindComponents()
		{
			_widget = GetComponent<UIWidget>();
			_sizeWidget = sizeSource != null ? sizeSource.GetComponent<UIWidget>() : null;
		}

		public override void UpdatePlacement()
		{
			if (_widget != null && _sizeWidget != null)
			{
				_widget.width = _sizeWidget.width;
				_widget.height = _sizeWidget.height;
			}

			if (anchorSource != null)
			{
				transform.position = anchorSource.position;
			}
		}
	}
}
