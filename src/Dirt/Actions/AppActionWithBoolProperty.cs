/*
 * Gates another action behind a bool read through a property delegate, and forwards restart,
 * executed and start to that action.
 */
namespace Vellatix.Dirt.Actions
{
	//Restrict targetAction execution using bool in targetObject
	public class AppActionWithBoolProperty : AppAction
	{
		[PropertyDelegateSettings(typeof(object), typeof(bool))]
		public PropertyDelegate property;
		public AppAction targetAction;
		
		protected override void Init()
		{
			property.Initialize<bool>();
		}
		
		public bool propertyValue {get {return PropertyDelegateUtils.Get<bool>(property);}}

		/// <summary>
		/// Both the bool and the target's own canStart must be true; executed still reflects the
		/// target whatever the bool holds.
		/// </summary>
		public override bool canStart {get {return propertyValue && targetAction.canStart;}}

		public override bool canRestart {get {return targetAction.canRestart;}}

		public override bool executed {get {return targetAction.executed;}}

		protected override void OnStartAction()
		{ 
			targetAction.StartAction();
		}
	}
}
