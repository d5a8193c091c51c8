/*
 * Tests TipsMgr popups that are drawn with FairyGUI. Each PopupViewType opens a GRoot child named
 * after its view and raises Guide_OpenWindow with that name. The item popup is kept and refilled
 * until DetroyPopupView drops it, and its close button is hooked only while it is shown. Use-item
 * and reward tips fill their windows. BagDearItem either asks first through NoticeConfirmWindow or
 * sends a sell or delete request at once. Popups are read back with GRoot.inst.GetChild, and
 * requests come from the static list that GameTest clears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using GameProtocol;
using Xunit;

namespace ILGame.Tests
{
    public class PopupTests : GameTest
    {
        /// <summary>
        /// Popups sit directly under GRoot rather than in a Window, so this skips the contentPane
        /// step that Window uses.
        /// </summary>
        private static GComponent Popup(string name)
        {
            return (GComponent)GRoot.inst.GetChild(name);
        }

        /// <summary>
        /// Clicks btn_right on the open confirmation, which the BagDearItem test treats as
        /// accepting.
        /// </summary>
        private static void Confirm()
        {
            Window("NoticeConfirmWindow").GetChild("btn_right").onClick.Call();
        }

        /// <summary>
        /// Turns each request into "sell id index count" or "delete index count". Any request that
        /// is not a ReqSellItemMsg is cast to ReqDeleteItemMsg, so any other type would throw here.
        /// </summary>
        private static string[] Requests()
        {
            return GameServer.requests.Select(r => r is ReqSellItemMsg
                ? "sell " + ((ReqSellItemMsg)r).id + " " + ((ReqSellItemMsg)r).index + " " + ((ReqSellItemMsg)r).count
                : "delete " + ((ReqDeleteItemMsg)r).index + " " + ((ReqDeleteItemMsg)r).count).ToArray();
        }

        [Fact]
        public void EachPopupTypeOpensItsNamedComponentAndTellsTheGuide()
        {
            List<object> opened = new List<object>();
            // Records args[0], the view name, each time a popup reports that it opened.
            EventID.Guide_OpenWindow.gameEventAddListener(args => opened.Add(args[0]));

            foreach (PopupViewType type in Enum.GetValues<PopupViewType>())
            {
                TipsMgr.Ins.OpenPopup(1, type);
            }
            // An undefined value is passed as well, so the exact list below also checks that it
            // adds no name.
            TipsMgr.Ins.OpenPopup(1, (PopupViewType)99);

            Assert.Equal(new object[] { "ItemTipsView", "SystemTipsView", "PopupPlayerTipsView", "SkillTipsView",
                "PopupPetReincarnationFrontView", "BuffTipsView", "DailyActivitiesPopUpView", "PetNatureAttrisTipsView",
                "FamilyBossAwardRandomView", "PopupGemDetailsView", "PopupArtifactSuitView", "PopupArtifactDevelopItemView" }, opened);
            // Every popup is expected to open at sortingOrder 4.
            Assert.All(opened, name => Assert.Equal(4, Popup((string)name).sortingOrder));
        }

        [Fact]
        public void ThePopupIsReusedUntilDestroyedAndShowsTheItem()
        {
            ItemTipsMgr.Ins.ShowItemTipPanel(1004);
            GComponent view = Popup("ItemTipsView");
            Assert.Equal("Golden Armor", view.GetChild("txt_name").text);
            Assert.Equal("4", view.GetChild("txt_quality").text);

            // HidePopup only detaches the view. The next OpenPopup, for item 1001, reuses the same
            // component and replaces the name shown by item 1004.
            GRoot.inst.HidePopup();
            Assert.Null(view.parent);
            TipsMgr.Ins.OpenPopup(1001);
            Assert.Same(view, Popup("ItemTipsView"));
            Assert.Equal("Iron Sword", view.GetChild("txt_name").text);

            // Once DetroyPopupView has run, the next open builds a new component.
            TipsMgr.Ins.DetroyPopupView();
            TipsMgr.Ins.OpenPopup(1001);
            Assert.NotSame(view, Popup("ItemTipsView"));
        }

        [Fact]
        public void TheCloseButtonIsHookedOnlyWhileThePopupIsShown()
        {
            TipsMgr.Ins.OpenPopup(1001);
            GComponent view = Popup("ItemTipsView");
            GObject close = view.GetChild("btn_close");
            Assert.False(close.onClick.isEmpty);

            // Clicking close hides the popup and also removes the handler, so the click list is
            // empty afterwards.
            close.onClick.Call();

            Assert.Null(view.parent);
            Assert.True(close.onClick.isEmpty);
        }

        [Fact]
        public void UseItemTipsShowsTheItemAndCount()
        {
            TipsMgr.Ins.OpenUseItemTips(1002, 3);

            Assert.Equal("Health Potion", Window("UseItemTipsWindow").GetChild("txt_name").text);
            Assert.Equal("3", Window("UseItemTipsWindow").GetChild("txt_count").text);
        }

        [Fact]
        public void RewardTipsLookUpItemsThenPetEquipmentAndSkipUnknownIds()
        {
            // Reward text reaches the console, so only lines that start with the
            // TipsWindow/txt_content prefix are kept and the prefix is cut off.
            string shown = Printed(() =>
            {
                // Each entry is [id, count]. Ids 1004 and 5001 give Golden Armor x2 and Pet Collar
                // x1, and the single-pair call gives Dragon Scale x5. Id 777 gives no line in
                // either overload.
                TipsMgr.Ins.ShowRewardTips(new List<List<int>> { new List<int> { 1004, 2 }, new List<int> { 5001, 1 }, new List<int> { 777, 1 } });
                TipsMgr.Ins.ShowRewardTips(new List<int> { 1003, 5 });
                TipsMgr.Ins.ShowRewardTips(new List<int> { 777, 5 });
            });

            Assert.Equal(new[] { "Got [color=#FFD700]Golden Armor[/color] x2", "Got [color=#FFD700]Pet Collar[/color] x1", "Got [color=#FFD700]Dragon Scale[/color] x5" },
                shown.Split(Environment.NewLine).Where(l => l.StartsWith("TipsWindow/txt_content: ")).Select(l => l.Substring("TipsWindow/txt_content: ".Length)));
        }

        [Fact]
        public void BagDearItemAsksOrActsByKindCharacterAndQuality()
        {
            // The sale window is opened first so the test can check that confirming the first sale
            // closes it.
            Singleton<WindowManager>.Instance.Open<ItemSaleDisplayWindow>();
            // The non-zero third EquipItem value brings up a "bound to the Warrior" prompt, and
            // nothing is sent until Confirm. Then "sell 1001 3 2" carries the id, the second
            // EquipItem value as the index, and the count of 2.
            TipsMgr.Ins.BagDearItem(new EquipItem(1001, 3, 1), 1, 2);
            Assert.Equal("This equipment is bound to the Warrior. Sell it?", Window("NoticeConfirmWindow").GetChild("txt_message").text);
            Assert.Empty(GameServer.requests);
            Confirm();
            Assert.False(Singleton<WindowManager>.Instance.IsOpenWindow<ItemSaleDisplayWindow>());

            // With no count argument 1 is sent, a third value of 2 names the Mage, and kind 2
            // deletes instead of selling.
            TipsMgr.Ins.BagDearItem(new EquipItem(1001, 4, 2), 2);
            Assert.Equal("This equipment is bound to the Mage. Delete it?", Window("NoticeConfirmWindow").GetChild("txt_message").text);
            Confirm();
            // A count of 0 is sent as 1, and so is -3 below.
            TipsMgr.Ins.BagDearItem(new EquipItem(1004, 5, 0), 1, 0);
            Assert.Equal("This item is precious. Sell it?", Window("NoticeConfirmWindow").GetChild("txt_message").text);
            Confirm();
            // Of the calls from here on, only the delete of 1003 asks first. The final list shows
            // that selling Item 1002 and using kind 0 send nothing.
            TipsMgr.Ins.BagDearItem(new EquipItem(1001, 6, 0), 2);
            TipsMgr.Ins.BagDearItem(new Item(1004, 7), 1);
            TipsMgr.Ins.BagDearItem(new Item(1002, 8), 1);
            TipsMgr.Ins.BagDearItem(new Item(1002, 8), 2, -3);
            TipsMgr.Ins.BagDearItem(new Item(1003, 9), 2);
            Assert.Equal("This item is precious. Delete it?", Window("NoticeConfirmWindow").GetChild("txt_message").text);
            Confirm();
            TipsMgr.Ins.BagDearItem(new Item(1003, 9), 0);

            Assert.Equal(new[] { "sell 1001 3 2", "delete 4 1", "sell 1004 5 1", "delete 6 1", "sell 1004 7 1", "delete 8 1", "delete 9 1" }, Requests());
        }
    }
}
