/*
 * Tests the rest of TipsMgr. Tip words and warning popups open as ZeroHot views, and their uGUI
 * children are read through each view's transform. Word tips, confirmations and notices are
 * FairyGUI windows, read by window and child name. The tests cover text formatting, the
 * confirmation's callbacks and its don't-show-again check, the item line on confirmations, and
 * closing a notice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZeroHot;

namespace ILGame.Tests
{
    public class TipsTests : GameTest
    {
        /// <summary>
        /// Finds a direct child, by name, of the root GameObject of a view that UIWinMgr opened.
        /// </summary>
        private static GameObject Child(AView view, string name)
        {
            return view.gameObject.transform.Find(name).gameObject;
        }

        /// <summary>
        /// Returns the text of a named child in a FairyGUI window's content pane.
        /// </summary>
        private static string Shown(string window, string child)
        {
            return Window(window).GetChild(child).text;
        }

        [Fact]
        public void TipWordsShowTheirTextAndCloseAfterTheirDelay()
        {
            // Id 1001 shows "The bag is full", and the string overload shows its text with a 1 s
            // delay.
            TipsMgr.Ins.OpenTipsWord(1001);
            TipsMgr.Ins.OpenTipsWord("short", 1f);

            Assert.Equal(new[] { "The bag is full", "short" }, UIWinMgr.Ins.openViews.Select(v => Child(v, "txt_tips").GetComponent<Text>().text));
            // At 1.5 s only the 1 s tip has closed. The id-based tip is still open, and it is gone
            // by 5.5 s.
            Frame(1.5f);
            Assert.Single(UIWinMgr.Ins.openViews);
            Frame(4f);
            Assert.Empty(UIWinMgr.Ins.openViews);
        }

        [Fact]
        public void WarningPopupShowsTheModesButtonsAndCallsBackTheOneClicked()
        {
            List<WarningButton> answers = new List<WarningButton>();
            // YesNo mode shows btn_no and hides btn_cancel. Clicking a button passes its
            // WarningButton to the callback and closes the popup.
            TipsMgr.Ins.OpenWarningPopup(WarningMode.YesNo, 1003, answers.Add, "Title");
            AView popup = UIWinMgr.Ins.openViews.Single();

            Assert.Equal("Level too low", Child(popup, "txt_main").GetComponent<Text>().text);
            Assert.True(Child(popup, "btn_no").activeSelf);
            Assert.False(Child(popup, "btn_cancel").activeSelf);
            Child(popup, "btn_no").GetComponent<Button>().onClick.Invoke();
            Assert.Equal(new[] { WarningButton.No }, answers);
            Assert.Empty(UIWinMgr.Ins.openViews);

            // The Ok-mode overload takes text and no callback, and clicking yes still closes the
            // popup.
            TipsMgr.Ins.OpenWarningPopup(WarningMode.Ok, "free text");
            Child(UIWinMgr.Ins.openViews.Single(), "btn_yes").GetComponent<Button>().onClick.Invoke();
            Assert.Empty(UIWinMgr.Ins.openViews);
        }

        [Fact]
        public void WordTipsFormatTheirTextOnlyWhenValuesAreGiven()
        {
            // Values are filled in only when they are given; without them the {0} placeholder is
            // shown as stored, as with 1002 and 300001 below.
            TipsMgr.Ins.ShowTips("hello");
            Assert.Equal("hello", Shown("TipsWindow", "txt_content"));
            TipsMgr.Ins.ShowErrorTips(1002, 50);
            Assert.Equal("Not enough gold, 50 more needed", Shown("TipsWindow", "txt_content"));
            TipsMgr.Ins.ShowErrorTips(1002);
            Assert.Equal("Not enough gold, {0} more needed", Shown("TipsWindow", "txt_content"));
            TipsMgr.Ins.ShowLanguageTips(300001, "Ann");
            Assert.Equal("Welcome back, Ann!", Shown("TipsWindow", "txt_content"));
            TipsMgr.Ins.ShowLanguageTips(300001);
            Assert.Equal("Welcome back, {0}!", Shown("TipsWindow", "txt_content"));
        }

        [Fact]
        public void ConfirmShowsTheFormattedMessageAndItsButtonsRunTheirCallbacks()
        {
            List<string> ran = new List<string>();
            // Message 180048 is formatted with "Warrior". The left button runs the left callback
            // and closes the window.
            TipsMgr.Ins.OpenNoticeConfirmWindow(180048, () => ran.Add("right"), () => ran.Add("left"), "Warrior");

            Assert.Equal("This equipment is bound to the Warrior. Delete it?", Shown("NoticeConfirmWindow", "txt_message"));
            Window("NoticeConfirmWindow").GetChild("btn_left").onClick.Call();
            Assert.Equal(new[] { "left" }, ran);
            Assert.False(Singleton<WindowManager>.Instance.IsOpenWindow<NoticeConfirmWindow>());

            // For an unknown id the game logs this message and still opens the dialog with an
            // empty message, and its right button still runs its callback.
            Assert.Contains("二次弹框提示表找不到改提示,ID=4242", Printed(() => TipsMgr.Ins.OpenNoticeConfirmWindow(4242, () => ran.Add("right"))));
            Assert.Equal("", Shown("NoticeConfirmWindow", "txt_message"));
            Window("NoticeConfirmWindow").GetChild("btn_right").onClick.Call();
            Assert.Equal(new[] { "left", "right" }, ran);
        }

        [Fact]
        public void AConfirmedDontShowAgainSkipsTheDialogAndRunsOnlyRight()
        {
            List<string> ran = new List<string>();
            TipsMgr.Ins.OpenNoticeConfirmWindow(180047, () => ran.Add("right"), () => ran.Add("left"));
            // Ticking btn_check before confirming stores the choice for 180047. Later calls with
            // that id, through either method, skip the dialog and run only the right callback. The
            // clear drops the first "right".
            Window("NoticeConfirmWindow").GetChild("btn_check").asButton.selected = true;
            Window("NoticeConfirmWindow").GetChild("btn_right").onClick.Call();
            ran.Clear();

            TipsMgr.Ins.OpenNoticeConfirmWindow(180047, () => ran.Add("right"), () => ran.Add("left"));

            TipsMgr.Ins.OpenNoticeConfirmWindowItemTips(180047, () => ran.Add("item right"), () => ran.Add("item left"));

            Assert.False(Singleton<WindowManager>.Instance.IsOpenWindow<NoticeConfirmWindow>());
            Assert.Equal(new[] { "right", "item right" }, ran);
        }

        [Fact]
        public void ConfirmWithAnItemShowsTheItemOnlyWhenTheFirstArgumentIsOne()
        {
            // CommonConfigItemData(1003, 2) is shown as "Dragon Scale x2", while a string in that
            // place leaves txt_item empty.
            TipsMgr.Ins.OpenNoticeConfirmWindowItemTips(180050, null, null, new CommonConfigItemData(1003, 2));
            Assert.Equal("This item is precious. Sell it?", Shown("NoticeConfirmWindow", "txt_message"));
            Assert.Equal("Dragon Scale x2", Shown("NoticeConfirmWindow", "txt_item"));

            TipsMgr.Ins.OpenNoticeConfirmWindowItemTips(180050, null, null, "not an item");
            Assert.Equal("", Shown("NoticeConfirmWindow", "txt_item"));
        }

        [Fact]
        public void NoticeShowsItsTextsAndClosesOnlyWhenOpen()
        {
            // Closing when no notice is open does nothing and does not throw.
            TipsMgr.Ins.CloseNoticeWindow();
            // A notice uses NoticeConfirmWindow, with the message in txt_message and the title in
            // txt_title.
            TipsMgr.Ins.OpenNoticeWindow("Server restarts soon", "Notice");
            Assert.Equal("Notice", Shown("NoticeConfirmWindow", "txt_title"));
            Assert.Equal("Server restarts soon", Shown("NoticeConfirmWindow", "txt_message"));

            TipsMgr.Ins.CloseNoticeWindow();

            Assert.False(Singleton<WindowManager>.Instance.IsOpenWindow<NoticeConfirmWindow>());
        }
    }
}
