using UnityEngine;

namespace Vellatix.Social
{
    /// <summary>
    /// Marker component that SocialMenu.InviteFriends looks up on the same object.
    /// </summary>
    public partial class SocialFirends : SocialComponent
    {
    }
}
