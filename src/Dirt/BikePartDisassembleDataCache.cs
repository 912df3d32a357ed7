/*
 * After the base class creates each disassembly entry, this cache attaches the profile's bike part
 * with the same id. If the profile has no such part, bikePartData stays null.
 */
using Vellatix.Json;
using System.Collections.Generic;
using System.Linq;

namespace Vellatix.Dirt
{
    public class BikePartDisassembleDataCache : ServerItemCache<BikePartDisassembleData, BikePartDisassembleData>
	{
        #region ServerItemCache<BikePartDisassembleData, BikePartDisassembleData>
        
        protected override BikePartDisassembleData CreateInstance(IDictionary<string, object> data)
        {
            var disassembleData = base.CreateInstance(data);

            var bikePart = AppModules.GetInstance<ProfileBike>().bikeParts.FirstOrDefault(i => i.id == disassembleData.id);
            disassembleData.bikePartData = bikePart;

            return disassembleData;
        }

        #endregion
    }
}
