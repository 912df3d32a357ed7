/*
 * DB record for an ad target: its reward, attempt counter and server command.
 */
namespace Vellatix.Dirt.Ads
{
	[DBText("ButtonHeader")]
	public class AdsTargetInfo : DBItem
	{
		[DBItemMetaField] public DBItem							rewardInfo;
		[DBItemMetaField, NotNullField] public RefreshableGameCounterInfo		attemptsInfo;
		[NotNullField] public GameServerCommandInfo							commandInfo;
	}
}
