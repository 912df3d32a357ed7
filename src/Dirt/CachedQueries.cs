/*
 * Memoizes query results for the life of the process in a static table. The key combines the hash
 * of the query's argument with the hashes of the query method's declaring type and name.
 */
using System;
using System.Collections.Generic;

namespace Vellatix.Dirt
{
   public static class CachedQueries
   {
      private static readonly Dictionary<int, object> _cache = new Dictionary<int, object>();

      public static TValue Query<TKey, TValue>(this TKey key, Func<TKey, TValue> query)
      {
         var methodInfo = query.Method;
         var code = key.GetHashCode() ^ methodInfo.DeclaringType.FullName.GetHashCode() ^ methodInfo.Name.GetHashCode();
         object value;
         // Only the first call for a key runs the query; later calls return the stored value even
         // if the underlying data has changed.
         if (!_cache.TryGetValue(code, out value))
         {
            value = query(key);
            _cache.Add(code, value);
         }
         return (TValue) value;
      }

      /// <summary>
      /// The passed query's method becomes the key, so delegates over the same method share one
      /// result.
      /// </summary>
      public static TValue Query<TValue>(Func<TValue> query)
      {
         // Every parameterless query is keyed by its own method, so the method identity tells them
         // apart.
         return Query(query.Method, m => query());
      }
   }
}
