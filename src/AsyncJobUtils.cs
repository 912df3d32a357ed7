using System;
using UnityEngine;

namespace Vellatix
{
   public static class AsyncJobUtils
   {
      public class WhileInstruction : CustomYieldInstruction
      {
         public readonly Func<bool> wait;

         public WhileInstruction(Func<bool> wait)
         {
            this.wait = wait;
         }

         public override bool keepWaiting {
            get { return wait(); }
         }
      }

      public static CustomYieldInstruction AsYieldInstruction<T>(this AsyncJob<T> job, bool start = true)
      {
         // Returns null when the job fails to start or is already started; a null yield waits only
         // one frame.
         if (start && !job.Start()) return null;
         // Waits until the job has both started and finished.
         return new WaitWhile(() => !job.started || !job.done);
      }

      /// <summary>
      /// Runs a routine without losing frames: a nested routine or a wait that is already over
      /// goes on at once, so work that finishes immediately ends in the same frame.
      /// </summary>
      public static System.Collections.IEnumerator C_SmartRoutine(System.Collections.IEnumerator routine)
      {
         while (routine.MoveNext())
         {
            var current = routine.Current;
            var nested = current as System.Collections.IEnumerator;
            if (nested != null && !(current is CustomYieldInstruction))
            {
               var inner = C_SmartRoutine(nested);
               while (inner.MoveNext())
                  yield return inner.Current;
               continue;
            }
            var instruction = current as CustomYieldInstruction;
            if (instruction != null && !instruction.keepWaiting)
               continue;
            yield return current;
         }
      }
   }
}
