/*
 * Base for jobs with a result: Start calls StartJob until it succeeds once, and subclasses supply
 * done and the result read afterwards.
 */
using UnityEngine;

namespace Vellatix
{
   public abstract class AsyncJob<T>
   {
      public bool started { get; private set; }

      public bool Start()
      {
         if (started) return false;
         started = StartJob();
         return started;
      }

      public virtual bool StartJob()
      {
         return true;
      }

      public abstract bool done { get; }
      public abstract T result { get; }
   }
}
