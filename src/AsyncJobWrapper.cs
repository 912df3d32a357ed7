/*
 * Converts a job's result type: starting the wrapper starts the inner job, done mirrors it, and
 * each read of result runs the converter again.
 */
using System;
using UnityEngine;

namespace Vellatix
{
   public class AsyncJobWrapper<T, TResult> : AsyncJob<TResult>
   {
      public readonly AsyncJob<T> job;
      private readonly Func<T, TResult> _getResult;

      public AsyncJobWrapper(AsyncJob<T> job, Func<T, TResult> getResult)
      {
         this.job = job;
         _getResult = getResult;
      }

      public override bool done {
         get { return job.done; }
      }

      public override TResult result {
         get { return _getResult(job.result); }
      }

      public override bool StartJob()
      {
         // If the inner job was already started, its Start returns false, so this wrapper stays
         // unstarted.
         return job.Start();
      }
   }
}
