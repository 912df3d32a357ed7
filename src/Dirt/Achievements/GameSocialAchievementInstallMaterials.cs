/*
 * Achievement progress is the sum of target counts over the installed part slots of every enabled
 * bike part. The slot list is gathered once, on the first read.
 */
using System.Linq;
using Vellatix;
using Vellatix.Dirt;

namespace Vellatix.Dirt.Achievements
{
public class GameSocialAchievementInstallMaterials : GameSocialAchievement
{
    private BikePartSlotEntry[] _slots;

    public override int progress
    {
        get
        {
            this.InitSlots();
            return this._slots.Sum(s => s.installed ? s.info.targetCount : 0);
        }
    }

    private void InitSlots()
    {
        // The slot array is kept after its first build, so parts whose enabled flag changes later
        // are not picked up.
        if (this._slots != null)
        {
            return;
        }

        ProfileBikes profileBikes = AppModules.GetInstance<ProfileBikes>();
        this._slots = DB.GetItems<BikePartInfo>()
            .Where(p => p.enabled)
            .SelectMany(p => profileBikes.GetBikePartEntry(p).slots)
            .ToArray();
    }
}
}
