/*
 * A confirm dialog and the data that drives it. A caller builds a NoticeConfirmTypeData with a
 * message and two callbacks and opens NoticeConfirmWindow with it as the first argument. OnOpen
 * copies the texts to the pane and clears the check box. Each button then runs its callback and
 * hides the window. SettingModel is the shared record that the right button writes to.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using ZeroHot;

namespace ILGame
{
    public class CommonConfigItemData
    {
        public int configId;
        public int count;

        public CommonConfigItemData(int configId, int count)
        {
            this.configId = configId;
            this.count = count;
        }
    }

    public class NoticeConfirmTypeData
    {
        public int id;
        /// <summary>
        /// UpdateData overwrites this with its own default, so after the constructor the title is
        /// always empty.
        /// </summary>
        public string title = "";
        public string message;
        public Action btnRightEvent;
        public Action btnLeftEvent;
        /// <summary>
        /// Neither the constructor nor UpdateData sets this. A caller assigns it afterwards to show
        /// an item line.
        /// </summary>
        public CommonConfigItemData itemData;

        public NoticeConfirmTypeData(int id, string message, Action btnRightEvent, Action btnLeftEvent)
        {
            // The argument order differs here: UpdateData takes the right callback before the
            // message.
            UpdateData(id, btnRightEvent, message, btnLeftEvent);
        }

        /// <summary>
        /// Calling it again replaces every field except itemData. The title falls back to empty
        /// when it is omitted.
        /// </summary>
        public void UpdateData(int id, Action btnRightEvent, string message, Action btnLeftEvent, string title = "")
        {
            this.id = id;
            this.btnRightEvent = btnRightEvent;
            this.message = message;
            this.btnLeftEvent = btnLeftEvent;
            this.title = title;
        }
    }

    /// <summary>
    /// The prompts the player chose not to see again, by pop-tips id.
    /// </summary>
    public class SettingModel : HotSingleton<SettingModel>
    {
        public Dictionary<int, bool> tipsShowSettingDic = new Dictionary<int, bool>();

        protected override void Init()
        {
        }

        public override void Destroy()
        {
        }
    }

    /// <summary>
    /// 二次提示框: the right and left buttons run their callbacks and close it. Ticking "don't show
    /// again" and confirming a table prompt records its id in SettingModel.
    /// </summary>
    public class NoticeConfirmWindow : BaseWindow
    {
        private NoticeConfirmTypeData data;

        public NoticeConfirmWindow()
        {
            // Hooked once per instance. WindowManager reuses the instance, so the handlers read
            // whatever data the latest OnOpen stored.
            contentPane.GetChild("btn_right").onClick.Add(OnClickRight);
            contentPane.GetChild("btn_left").onClick.Add(OnClickLeft);
        }

        public override void OnOpen(object[] args)
        {
            // Precondition: args[0] must be a NoticeConfirmTypeData. Otherwise "as" gives null,
            // and the lines below read through it.
            data = args[0] as NoticeConfirmTypeData;
            contentPane.GetChild("txt_title").text = data.title;
            contentPane.GetChild("txt_message").text = data.message;
            // Cleared on every open so that a tick from an earlier prompt does not carry over.
            contentPane.GetChild("btn_check").asButton.selected = false;
            string item = "";
            if (data.itemData != null)
            {
                // Example: config id 1001 with count 3 shows the item's name followed by " x3". An
                // id missing from the item table shows just " x3".
                item = ConfigItemMgr.Ins.getName(data.itemData.configId) + " x" + data.itemData.count;
            }
            contentPane.GetChild("txt_item").text = item;
        }

        private void OnClickRight()
        {
            // Id 0 means no pop-tips entry, so the tick is ignored. Only the right button records
            // the choice, and it does so before its callback runs.
            if (data.id != 0 && contentPane.GetChild("btn_check").asButton.selected)
            {
                SettingModel.Ins.tipsShowSettingDic[data.id] = true;
            }
            if (data.btnRightEvent != null)
            {
                data.btnRightEvent();
            }
            // Hiding comes last, so the callback still sees the window as showing.
            Hide();
        }

        private void OnClickLeft()
        {
            if (data.btnLeftEvent != null)
            {
                data.btnLeftEvent();
            }
            Hide();
        }
    }
}
