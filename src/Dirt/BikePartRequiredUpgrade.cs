/*
 * Pairs a bike upgrade with whether a given part requires it.
 */
using UnityEngine;

namespace Vellatix.Dirt
{
  public class BikePartRequiredUpgrade
  {
    public BikeUpgradeInfo upgradeInfo;
    public bool isRequired;
  }
}
