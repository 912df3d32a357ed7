/*
 * Turns a callback-style action into a job: StartJob hands the action a completion callback, and
 * calling that callback marks the job done and stores its result. StartJob reports success even if
 * the action never calls back, and then done stays false.
 */
using System;
using UnityEngine;

namespace Vellatix
{
   public class AsyncJobAction<T> : AsyncJob<T>
   {
      public readonly Action<Action<T>> action;
      private bool _done;
      private T _result;

      public AsyncJobAction(Action<Action<T>> action)
      {
         this.action = action;
      }

      public override bool done {
         get { return _done; }
      }

      public override T result {
         get { return _result; }
      }

      public override bool StartJob()
      {
         action.Invoke(r =>
         {
            _done = true;
            _result = r;
         });
         return true;
      }
   }
}
