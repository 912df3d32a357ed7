/*
 * Database item type for clan logos, adding no members of its own to DBItem.
 */
using Vellatix.Json;

namespace Vellatix.Dirt {
    [DBItemMetaClass][DBTextureInfo]
    public class ClanLogoInfo : DBItem {}
}
