/*
 * Cycles localized advice texts, whose keys are built from a format string and an index, in random
 * order. The text changes every few seconds of real time while shown. OnShow restarts the
 * coroutine, and the current key is localized whenever currentAdvice is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Vellatix.Dirt
{
	public class GUIViewAdvices : GUIView
	{
		[SerializeField]
		string _keyFormat;

		string _currentAdviceKey;

		[SerializeField]
		int _count = 1;
		
		[SerializeField]
		float _delay = 3;

		public string currentAdvice
		{
			get
			{
				return DBText.Localize(_currentAdviceKey);
			}
		}
		
		protected override void OnShow()
		{
			// The key is cleared first, so a count of zero or less leaves no advice after the
			// error is logged.
			_currentAdviceKey = string.Empty;

			if(_count <= 0)
			{
				Debug.LogError("No advices");
				return;
			}
			
			this.RestartCoroutine(C_UpdateText);
		}
		
		IEnumerator C_UpdateText()
		{
			// Shuffles the indices 0 to count minus 1. Each index is shown once before the queue
			// is refilled, so with count 3 every cycle shows all three keys in a fresh order.
			var queue = ArrayUtils.Range(_count).ToRandomQueue();
			
			while(true)
			{
				if(queue.Count == 0)
				{
					queue = ArrayUtils.Range(_count).ToRandomQueue();
				}
				
				_currentAdviceKey = string.Format(_keyFormat, queue.Dequeue());
				OnBehaviourUpdated();

				// Real time is used, so the delay still elapses when the time scale is 0.
				var endTime = Time.realtimeSinceStartup + _delay;
				while(Time.realtimeSinceStartup < endTime)
				{
					yield return 0;
				}
			}	
		}
	}
}
