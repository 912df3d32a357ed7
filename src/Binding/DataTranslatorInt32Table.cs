/*
 * Makes an int table translator whose output is the first active state's value, or the default
 * when none is active.
 */
using System;

using Vellatix.Binding;

using UnityEngine;

namespace Vellatix.Binding
{
	[Serializable]
	public class TableInt32State : TableValueState<int>
	{
	}

	[AddComponentMenu ("Data binding translators/Int32 table")]
	public class DataTranslatorInt32Table : DataTranslatorTable<int, TableInt32State>
	{
	}
}
