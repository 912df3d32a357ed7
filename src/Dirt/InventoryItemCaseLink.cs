/*
 * Links an inventory item to a case that can drop it. The link is available while the case's
 * current slots offer the item, it is gated by the menu element for the cases frame, and opening
 * it navigates to that case.
 */
using System.Linq;

namespace Vellatix.Dirt
{
   public class InventoryItemCaseLink : InventoryItemLink
   {
      public readonly CaseInfo caseInfo;

      public InventoryItemCaseLink(InventoryItemInfo info, CaseInfo caseInfo) : base(info)
      {
         this.caseInfo = caseInfo;
      }

      public override DBItem linkItem {
         get { return caseInfo; }
      }

      public override bool linkAvailable {
         get {
            var gameCases = AppModules.GetInstance<GameCases>();
            var entry = gameCases.GetCaseEntry(caseInfo);
            // Only the slots currently on offer count, not every reward the case can contain.
            return entry.currentSlots.Any(s => s.item == info);
         }
      }

      public override ILockable lockSource {
         get
         {
            var frameInfo = AppModules.GetInstance<GameCases>().casesMenuInfo;
            // Yields null when no menu element points at the cases frame.
            var frameMenuItem = DB.GetItems<GUIFrameMenuElementInfo>().FirstOrDefault(i => i.frameInfo == frameInfo);
            return frameMenuItem;
         }
      }

      public override void OpenLink()
      {
         var gameCases = AppModules.GetInstance<GameCases>();
         gameCases.OpenLink(caseInfo);
         // The hangar menu is updated only when an instance exists.
         if (HangarMenuCases.instance != null)
         {
            HangarMenuCases.instance.currentCase = caseInfo;
         }
      }
   }
}
