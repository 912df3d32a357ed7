/*
 * Ad placement choices; CUSTOM is zero, so a default value selects custom placement.
 */
namespace AudienceNetwork
{
    public enum AdPosition
    {
        CUSTOM = 0,
        TOP = 1,
        BOTTOM = 2,
    }
}
