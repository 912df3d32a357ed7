/*
 * Publishes whether an object's scale reaches a minimum on every axis. It checks each frame and
 * raises a data change only when that flag flips.
 */
using UnityEngine;

namespace Vellatix.Dirt.Binding
{
   public class DataSourceActiveScale : Vellatix.Binding.DataSource
   {
      public bool isActiveScale { get; private set; }
      public bool useLossyScale;
      public Vector3 minScale;

      private void Update()
      {
         var localScale = useLossyScale ? transform.lossyScale : transform.localScale;
         var activeScale = IsActiveScale(localScale, minScale);
         if (activeScale != isActiveScale)
         {
            isActiveScale = activeScale;
            OnDataChanged();
         }
      }

      /// <summary>
      /// Each component must be at least its minimum; e.g. scale (1, 0.5, 1) against minScale (0,
      /// 1, 0) fails on y and gives false.
      /// </summary>
      private static bool IsActiveScale(Vector3 current, Vector3 minScale)
      {
         return current.x >= minScale.x && current.y >= minScale.y && current.z >= minScale.z;
      }
   }
}
