using UnityEngine;

namespace Vellatix.Dirt
{
	/// <summary>
	/// View that places a payment effect at the on-screen point registered for the paid resource.
	/// The payment data arrives as the first parameter.
	/// </summary>
	public class GUIViewGameResourcePaymentEffect : GUIView
	{
		public PaymentData paymentData
		{
			get;
			private set;
		}

		public override void OnParams(object[] args)
		{
			// Expects a non-empty array whose first element is PaymentData; otherwise the cast or
			// the index throws.
			paymentData = (PaymentData)args[0];
		}

		protected override void OnShow()
		{
			var info = paymentData.gameResource;
			var target = GUIViewGameResourcePoint.GetPoint(info);
			// When no point for this resource is currently shown, the effect keeps its position
			// and only logs a warning.
			if(target == null)
			{
				Debug.LogWarning("No target view");
				return;
			}

			// Position is built through Z from the target point's position and this transform's
			// own z value.
			transform.position = target.point.position.Z(transform.position.z);
		}
	}
}
