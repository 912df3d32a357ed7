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

      public static CustomYieldInstruction AsYieldInstruction<T>(this AsyncJob<T> job, bool start)
      {
         // Returns null when the job fails to start or is already started; a null yield waits only
         // one frame.
         if (start && !job.Start()) return null;
         // Waits until the job has both started and finished.
         return new WaitWhile(() => !job.started || !job.done);
      }
   }
}
