/*
 * Makes a Vector3 table translator whose output is the first active state's vector, or the default
 * when none is active.
 */
using UnityEngine;

using System;

using Vellatix;
using Vellatix.Binding;

namespace Vellatix.Binding
{
	[Serializable]
	public class TableVector3State : TableValueState<Vector3>
	{
	}

	[AddComponentMenu ("Data binding translators/Vector3 table")]
	public class DataTranslatorVector3Table : DataTranslatorTable<Vector3, TableVector3State>
	{
	}
}
