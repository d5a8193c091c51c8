/*
 * Central entry point for player-facing notices: short floating text tips, warning popups with
 * button callbacks, confirm dialogs that honor a per-prompt choice not to see them again, cached
 * secondary popups, reward lines and the bag sell or delete flow. Text comes from config tables by
 * id (tip codes, language ids, pop-tip rows) and goes through string.Format when arguments are
 * given. Secondary popups are kept in popupList, one view per PopupViewType. Each is built on
 * first use, reused on later opens and torn down together by DetroyPopupView. BagDearItem decides
 * whether a sell or delete needs a confirm dialog and sends the server request through the bag
 * proxy.
 */
using System;
using System.Collections.Generic;
using GameProtocol;
using UnityEngine;
using FairyGUI;
using Zero;
using ZeroHot;

namespace ILGame
{

    /// <summary>
    /// Argument bundle that ShowTips passes to TipsWindow; optional fields default to
    /// TipsType.Other, id 0 and empty strings.
    /// </summary>
    public class TipsParam
    {
        public TipsViewType viewType;   //弹窗类型
        public TipsType tipsType;       //弹框类型
        public int id;                  //配置id
        public string title;
        public string content;

        public TipsParam(TipsViewType _viewType, TipsType _tipsType = TipsType.Other, int _id = 0, string _title = "",  string _content = "")
        {
            viewType = _viewType;
            tipsType = _tipsType;
            title = _title;
            id = _id;
            content = _content;
        }
    }

    /// <summary>
    /// 提示通知管理器
    /// </summary>
    public class TipsMgr : HotSingleton<TipsMgr>
    {
        protected override void Init()
        {

        }
        public override void Destroy()
        {

        }
        #region 系统弹框提示通知
        /// <summary>
        ///  提示字通知接口
        /// </summary>
        public void OpenTipsWord(int code)
        {
            // Resolves the tip code to its configured text, then shows it through the async path.
            string words = ConfigTipMgr.Ins.getTips(code);
            OpenTipsWordAsync(words);
        }

        /// <summary>
        /// 异步方式显示提示语
        /// </summary>
        public void OpenTipsWordAsync(string word)
        {
            UIWinMgr.Ins.OpenAsync<TipsWord>(word);
        }

        /// <summary>
        /// 其他窗口内的提示
        /// </summary>
        public void OpenTipsWord(string word, float delayTime = 5.0f)
        {
            // Opens synchronously so setTips can receive the text and delayTime on the returned
            // window before Open() runs on it.
            TipsWord tipsWord = UIWinMgr.Ins.Open<TipsWord>();
            tipsWord.setTips(word, delayTime);
            tipsWord.Open();
        }
    
        /// <summary>
        /// 打开提示窗口
        /// </summary>
        /// <param name="mode">弹板类型</param>
        /// <param name="code">提示语ID</param>
        /// <param name="callback">回调接口， 返回代办结果{yes, no, cancel}</param>
        /// <param name="title">标题</param>
        /// <param name="wordSecond">内部的小文字提示</param>
        public void OpenWarningPopup(WarningMode mode, int code, Action<WarningButton> callback = null, string title = null, string wordSecond = null)
        {
            // Only turns the code into text; all window handling is in the string overload.
            string wordMain = ConfigTipMgr.Ins.getTips(code);
            OpenWarningPopup(mode, wordMain, callback, title, wordSecond);
        }

        /// <summary>
        /// 打开提示窗口
        /// </summary>
        /// <param name="mode">弹板类型</param>
        /// <param name="wordMain">提示语文本</param>
        /// <param name="callback">回调接口， 返回代办结果{yes, no, cancel}</param>
        /// <param name="title">标题</param>
        /// <param name="wordSecond">内部的小文字提示</param>
        public void OpenWarningPopup(WarningMode mode, string wordMain, Action<WarningButton> callback = null, string title = null, string wordSecond = null)
        {
            // The window is configured after opening: text first, then the callback that receives
            // the pressed WarningButton.
            WarningPopup win = UIWinMgr.Ins.Open<WarningPopup>(null, true, false);
            win.setWarningText(mode, title, wordMain, wordSecond);
            win.setActionCallback(callback);
        }

        /// <summary>
        /// 错误提示
        /// </summary>
        public void ShowErrorTips(int errorCode, params object[] values)
        {
            string errorStr = ConfigTipMgr.Ins.getTips(errorCode);
            // Formatting happens only when values are given; otherwise the configured text is
            // shown as is. Example: text "Need {0} gold" with value 50 shows "Need 50 gold".
            // string.Format throws if the text asks for more placeholders than the values supply.
            if (values != null && values.Length > 0)
            {
                ShowTips(string.Format(errorStr, values), TipsViewType.WordTips);
            }
            else
            {
                ShowTips(errorStr, TipsViewType.WordTips);
            }
        }

        /// <summary>
        /// 多语言提示
        /// </summary>
        /// <param name="languageId">多语言表ID</param>
        /// <param name="values">占位参数</param>
        public void ShowLanguageTips(int languageId, params object[] values)
        {
            // Same rule as ShowErrorTips, with the text taken from the language table instead of
            // the tip table.
            string tipStr = FGUIUtils.GetStringByLangID(languageId);
            if (values != null && values.Length > 0)
            {
                ShowTips(string.Format(tipStr, values), TipsViewType.WordTips);
            }
            else
            {
                ShowTips(tipStr, TipsViewType.WordTips);
            }
        }

        /// <summary>
        /// 显示提示
        /// </summary>
        public void ShowTips(string content, TipsViewType viewType = TipsViewType.WordTips)
        {
            // Every tip shown here uses TipsType.Other, id 0 and an empty title; only the content
            // and view type vary.
            TipsParam tipsParam = new TipsParam(viewType, TipsType.Other, 0, "", content);
            Singleton<WindowManager>.Instance.Open<TipsWindow>(tipsParam);
        }
        #endregion

        /// <summary>
        /// 打开二次提示框
        /// 会判断是否选中不再提示过
        /// </summary>
        public void OpenNoticeConfirmWindowItemTips(int popTipsID = 0, Action btnRightEvent = null, Action btnLeftEvent = null, params object[] args)
        {
            // A key in tipsShowSettingDic means the player chose not to see this prompt again, so
            // the dialog is skipped and the confirmed callback runs directly.
            if (!SettingModel.Ins.tipsShowSettingDic.ContainsKey(popTipsID))
            {
                string messageStr = "";
                NoticeConfirmTypeData data = new NoticeConfirmTypeData(0, "", null, null);
                // A params call with no extra arguments still passes an empty, non-null array, so
                // the message is looked up. Only an explicit null skips the lookup and leaves the
                // message empty.
                if (args != null)
                {
                    ConfigPopTipsVO popTipsVO = ConfigPopTipsMgr.Ins.getVO(popTipsID);
                    if (popTipsVO != null)
                    {
                        // Unlike OpenNoticeConfirmWindow, args do not fill placeholders here; the
                        // text is formatted with no arguments.
                        messageStr = string.Format(FGUIUtils.GetStringByLangID(popTipsVO.message));
                    }
                    else
                    {
                        // A missing row is logged, but the window still opens with an empty
                        // message.
                        Log.error("二次弹框提示表找不到改提示,ID=" + popTipsID);
                    }

                    if (args.Length > 0)
                    {
                        // Only a CommonConfigItemData first argument is used, stored on
                        // data.itemData; anything else is ignored.
                        if (args[0] is CommonConfigItemData)
                        {
                            data.itemData = args[0] as CommonConfigItemData;
                        }
                    }
                }
                data.UpdateData(popTipsID, btnRightEvent, messageStr, btnLeftEvent);
                Singleton<WindowManager>.Instance.Open<NoticeConfirmWindow>(data);
            }
            else
            {
                // The player confirmed this prompt when choosing not to see it again, so only the
                // right callback runs.
                if (btnRightEvent != null)
                {
                    btnRightEvent();
                }
            }
        }
        /// <summary>
        /// 打开二次提示框
        /// 会判断是否选中不再提示过
        /// </summary>
        public void OpenNoticeConfirmWindow(int popTipsID = 0, Action btnRightEvent = null, Action btnLeftEvent = null, params object[] args)
        {
            if (!SettingModel.Ins.tipsShowSettingDic.ContainsKey(popTipsID))
            {
                string messageStr = "";
                if (args != null)
                {
                    ConfigPopTipsVO popTipsVO = ConfigPopTipsMgr.Ins.getVO(popTipsID);
                    if (popTipsVO != null)
                    {
                        // args fill the text's placeholders; BagDearItem, for one, passes a
                        // language string as args[0].
                        messageStr = string.Format(FGUIUtils.GetStringByLangID(popTipsVO.message), args);
                    }
                    else
                    {
                        Log.error("二次弹框提示表找不到改提示,ID=" + popTipsID);
                    }
                }
                NoticeConfirmTypeData data = new NoticeConfirmTypeData(0, "", null, null);
                // The prompt id travels with the data, along with the right and left callbacks.
                data.UpdateData(popTipsID, btnRightEvent, messageStr, btnLeftEvent);
                Singleton<WindowManager>.Instance.Open<NoticeConfirmWindow>(data);
            }
            else
            {
                // Suppressed prompts run only the right callback; btnLeftEvent is dropped.
                if (btnRightEvent != null)
                {
                    btnRightEvent();
                }
            }
        }

        /// <summary>
        /// 打开简易提示窗口
        /// </summary>
        public void OpenNoticeWindow(string message, string title = "", Action btnRightEvent = null, Action btnLeftEvent = null)
        {
            // No suppression check and prompt id 0; unlike the confirm variants, a title can be
            // set.
            NoticeConfirmTypeData data = new NoticeConfirmTypeData(0, "", null, null);
            data.UpdateData(0, btnRightEvent, message, btnLeftEvent, title);
            Singleton<WindowManager>.Instance.Open<NoticeConfirmWindow>(data);
        }

        /// <summary>
        /// 关闭简易提示窗口
        /// </summary>
        public void CloseNoticeWindow()
        {
            // Closes only when a NoticeConfirmWindow is open, so calling it with none open does
            // nothing.
            if(Singleton<WindowManager>.Instance.IsOpenWindow<NoticeConfirmWindow>())
                Singleton<WindowManager>.Instance.Close<NoticeConfirmWindow>();
        }

        #region 二级弹框
        /// <summary>
        /// One cached view per PopupViewType, created in OpenPopup and cleared by DetroyPopupView.
        /// </summary>
        private Dictionary<PopupViewType, PopupBaseView> popupList = new Dictionary<PopupViewType, PopupBaseView>();  //二级弹框集合
        public void OpenPopup(int id, PopupViewType popupViewType = PopupViewType.ItemTips, TipsType tipsType = TipsType.NormalItem, params object[] args)
        {
            GComponent panel = null;
            // The first open of a type builds its FairyGUI component and view object; later opens
            // reuse both.
            if (!popupList.ContainsKey(popupViewType))
            {
                switch (popupViewType)
                {
                    // Each case creates the component from its package (UI_Popup, or UI_Family for
                    // the family boss view), names it after the component and stores a matching
                    // view object.
                    case PopupViewType.ItemTips:
                        {
                            panel = UIPackage.CreateObject("UI_Popup", "ItemTipsView").asCom;
                            panel.name = "ItemTipsView";
                            popupList[popupViewType] = new PopupItemTipsView();
                        }
                        break;
                    case PopupViewType.HelpTips:
                        {
                            panel = UIPackage.CreateObject("UI_Popup", "SystemTipsView").asCom;
                            panel.name = "SystemTipsView";
                            popupList[popupViewType] = new PopupHelpTipsView();
                        }
                        break;
                    case PopupViewType.PlayerTips:
                        {
                            panel = UIPackage.CreateObject("UI_Popup", "PopupPlayerTipsView").asCom;
                            panel.name = "PopupPlayerTipsView";
                            popupList[popupViewType] = new PopupPlayerTipsView();
                        }
                        break;
                    case PopupViewType.SkillTips:
                        {
                            panel = UIPackage.CreateObject("UI_Popup", "SkillTipsView").asCom;
                            panel.name = "SkillTipsView";
                            popupList[popupViewType] = new PopupSkillTipsView();
                        }
                        break;
                    case PopupViewType.PetReincarnationForntTips:
                        {
                            panel = UIPackage.CreateObject("UI_Popup", "PopupPetReincarnationFrontView").asCom;
                            panel.name = "PopupPetReincarnationFrontView";
                            popupList[popupViewType] = new PopupPetReincarnationFrontView();
                        }
                        break;
                    case PopupViewType.BuffTips:
                        {
                            panel = UIPackage.CreateObject("UI_Popup", "BuffTipsView").asCom;
                            panel.name = "BuffTipsView";
                            popupList[popupViewType] = new PopupBuffTipsView();
                        }
                        break;
                    case PopupViewType.DailyActivities:
                        {
                            panel = UIPackage.CreateObject("UI_Popup", "DailyActivitiesPopUpView").asCom;
                            panel.name = "DailyActivitiesPopUpView";
                            popupList[popupViewType] = new DailyActivitiesPopUpView();
                        }
                        break;
                    
                    case PopupViewType.PetNatureAttrisDesc:
                    {
                        panel = UIPackage.CreateObject("UI_Popup", "PetNatureAttrisTipsView").asCom;
                        panel.name = "PetNatureAttrisTipsView";
                        popupList[popupViewType] = new PetNatureAttrisTipsView();
                    }
                        break;
                    case PopupViewType.FamilyBossAwardRandomTips:
                    {
                        panel = UIPackage.CreateObject("UI_Family", "FamilyBossAwardRandomView").asCom;
                        panel.name = "FamilyBossAwardRandomView";
                        popupList[popupViewType] = new FamilyBossAwardRandomView();
                    }
                        break;
                    case PopupViewType.GemDetailsTips:
                        {
                            panel = UIPackage.CreateObject("UI_Popup", "PopupGemDetailsView").asCom;
                            panel.name = "PopupGemDetailsView";
                            popupList[popupViewType] = new PopupGemDetailsView();
                        }
                        break;
                    case PopupViewType.ArtifactSuitTips:
                        {
                            panel = UIPackage.CreateObject("UI_Popup", "PopupArtifactSuitView").asCom;
                            panel.name = "PopupArtifactSuitView";
                            popupList[popupViewType] = new PopupArtifactSuitView();
                        }
                        break;
                    case PopupViewType.ArtifactDevelopItemTips:
                        {
                            panel = UIPackage.CreateObject("UI_Popup", "PopupArtifactDevelopItemView").asCom;
                            panel.name = "PopupArtifactDevelopItemView";
                            popupList[popupViewType] = new PopupArtifactDevelopItemView();
                        }
                        break;
                    default:
                        break;
                }
                // A type with no case leaves panel null, so the method returns with nothing cached
                // or shown.
                if (panel == null)
                {
                    return;
                }
                // Init binds the view to its component once; later opens skip this.
                popupList[popupViewType].Init(panel);
            }
            // Each open registers RemoveListener for when the popup leaves the stage, pairing it
            // with the AddListener call below.
            popupList[popupViewType].m_ui.onRemovedFromStage.Add(popupList[popupViewType].RemoveListener);
            // Content is filled before the listeners are added and the popup is shown.
            popupList[popupViewType].Show(id, tipsType, args);
            popupList[popupViewType].AddListener();
            // Every popup type gets the same fixed sorting order of 4.
            popupList[popupViewType].m_ui.sortingOrder = 4;
            // GRoot shows it as a FairyGUI popup, which is hidden again by a click outside it or
            // through ClosePopupView.
            GRoot.inst.ShowPopup(popupList[popupViewType].m_ui);
            // Notifies the guide system with the component name set at creation, such as
            // ItemTipsView.
            EventID.Guide_OpenWindow.gameEventNotifyAll(popupList[popupViewType].m_ui.name);
        }

        public void ClosePopupView(GComponent ui = null)
        {
            // With the default null, FairyGUI hides every open popup; a given component hides only
            // that popup.
            FairyGUI.GRoot.inst.HidePopup(ui);
        }

        public void DetroyPopupView()
        {
            // Removes, disposes and destroys every cached view, then empties the cache so the next
            // OpenPopup rebuilds from scratch.
            foreach (var p in popupList.Values)
            {
                p?.m_ui?.RemoveFromParent();
                p?.m_ui?.Dispose();
                p?.Destroy();
            }
            popupList?.Clear();
        }
        #endregion
        #region 使用物品，经验丹，经验果

        /// <summary>
        /// 打开经验丹，经验果提示
        /// itemConfigId 物品id
        /// costCount 使用数量 客户端默认使用 1 个，但是可加减数量修改 页面显示的价值经验也要跟着改变
        /// viewType 0 默认使用窗口 1 宠物使用窗口
        /// 如果是宠物窗口 args[0]宠物唯一id long类型
        /// </summary>
        public void OpenUseItemTips(int itemConfigId, int costCount = 1, int viewType = 0, int useFuntionType = 0, params object[] args)
        {
            // Pass-through; costCount, viewType and the function type reach the window unchanged.
            Singleton<WindowManager>.Instance.Open<UseItemTipsWindow>(itemConfigId, costCount, viewType, useFuntionType, args);
        }
        #endregion

        /// <summary>
        /// 物品奖励滚动提示
        /// </summary>
        public void ShowRewardTips(List<List<int>> rewards)
        {
            // Each inner list is read as [id, count] and needs at least two elements; each
            // resolvable reward gets its own tip.
            for (int i = 0; i < rewards.Count; i++)
            {
                // The template is fetched fresh on each pass because string.Format below replaces
                // temp with the filled text.
                string temp = ConfigColorMgr.Ins.StrFilter(FGUIUtils.GetStringByLangID(520249));
                int Rewardid = rewards[i][0];
                int RewardCount = rewards[i][1];
              
                var itemVo = ConfigItemMgr.Ins.getVO(Rewardid);
                // The item table is checked first, then pet equipment; an id in neither table
                // shows nothing. Example: [1001, 3] found as an item fills the template with its
                // name and "x3".
                if (itemVo != null)
                {
                    temp = string.Format(temp, FGUIUtils.GetStringByLangID(itemVo.name), "x" + RewardCount);
                    ShowTips(temp, TipsViewType.WordTips);
                }
                else
                {
                    var petEquipVO = ConfigPetEquipMgr.Ins.getVO(Rewardid);
                    if (petEquipVO != null)
                    {
                        temp = string.Format(temp, FGUIUtils.GetStringByLangID(petEquipVO.name), "x" + RewardCount);
                        ShowTips(temp, TipsViewType.WordTips);
                    }
                }
            }
        }

        public void ShowRewardTips(List<int> rewards)
        {
            // Single-reward form of the list overload; rewards[0] is the id and rewards[1] the
            // count.
            string temp = ConfigColorMgr.Ins.StrFilter(FGUIUtils.GetStringByLangID(520249));
            int Rewardid = rewards[0];
            int RewardCount = rewards[1];
           
            var itemVo = ConfigItemMgr.Ins.getVO(Rewardid);
            if (itemVo != null)
            {
                temp = string.Format(temp, FGUIUtils.GetStringByLangID(itemVo.name), "x" + RewardCount);
                ShowTips(temp, TipsViewType.WordTips);
            }
            else
            {
                var petEquipVO = ConfigPetEquipMgr.Ins.getVO(Rewardid);
                if (petEquipVO != null)
                {
                    temp = string.Format(temp, FGUIUtils.GetStringByLangID(petEquipVO.name), "x" + RewardCount);
                    ShowTips(temp, TipsViewType.WordTips);
                }
            }
        }

        /// <summary>
        /// 玩家将物品从背包拖入出售面板或者删除面板
        /// </summary>
        /// <param name="sellorDelete">1出售 2删除  </param>
        private void SellOrDelete(Item bagitem,int sellorDelete, int count)
        {
            // A value of 2 deletes by bag index. Any other value sells by item id and index, then
            // closes the sale display window.
            if (sellorDelete == 2)
            {
                // 请求服务器删除物品
                ProxyMgr.Ins.bagProxy.ReqDeleteItem(bagitem.Index, count);
            }
            else
            {
                // 请求服务器出售物品
                ProxyMgr.Ins.bagProxy.ReqSellItem(bagitem.Id, bagitem.Index, count);
                Singleton<WindowManager>.Instance.Close<ItemSaleDisplayWindow>();
            }
        }
        public void BagDearItem(Item bagitem,int sellorDelete ,int count =1)
        {
            // 0 means no action.
            if (sellorDelete == 0)
            {
                return;
            }

            // Counts below 1 become 1, so a count of 0 or -3 both request one item.
            var deleteCount = count >= 1 ? count : 1;
            if (bagitem.isEquipItem())
            {
                // An equipment item that is not an EquipItem skips all confirmation and goes
                // straight to the request.
                var equipItem = bagitem as EquipItem;
                if (equipItem != null)
                {
                    // A Character of 1 or more always asks first. configID picks the language text
                    // passed as the tip's format argument: one text for Character 1, another for
                    // anything higher. The tip id picks the sell or delete wording.
                    if (equipItem.Character >= 1)
                    {
                        int configID = equipItem.Character == 1 ? 397046 : 810827;
                        int equipsaleordelettip = sellorDelete == 1 ? 180049 : 180048; //1出售 2删除
                        // If the player turned this prompt off, OpenNoticeConfirmWindow runs the
                        // callback at once.
                        TipsMgr.Ins.OpenNoticeConfirmWindow(equipsaleordelettip, () =>
                        {
                            SellOrDelete(bagitem,sellorDelete,deleteCount);
                        }, null, FGUIUtils.GetStringByLangID(configID));
                    }
                    else
                    {
                        // 品质4及以上弹框提示
                        if (bagitem.ItemQuality >= 4)
                        {
                            int qualitySaleOrDeleteTip = sellorDelete == 1 ? 180050 : 180047;
                            // Lower-character equipment at quality 4 and above uses a separate
                            // sell or delete prompt, with no format argument.
                            TipsMgr.Ins.OpenNoticeConfirmWindow(qualitySaleOrDeleteTip, () =>
                            {
                                SellOrDelete(bagitem, sellorDelete, deleteCount);
                            });
                        }
                        else
                        {
                            SellOrDelete(bagitem, sellorDelete, deleteCount);
                        }
                    }
                }
                else
                {
                    SellOrDelete(bagitem, sellorDelete, deleteCount);
                }
            }
            else
            {
                // For items that are not equipment only deletion is handled: quality 4 and above
                // confirms first, and lower quality deletes at once. A sell request makes no
                // server call here.
                if (sellorDelete == 2)
                {
                    if (bagitem.ItemQuality >= 4)
                    {
                        TipsMgr.Ins.OpenNoticeConfirmWindow(180047, () =>
                        {
                            ProxyMgr.Ins.bagProxy.ReqDeleteItem(bagitem.Index, deleteCount); // 请求服务器删除物品
                        });
                    }
                    else
                    {
                        ProxyMgr.Ins.bagProxy.ReqDeleteItem(bagitem.Index, deleteCount);
                    }
                }
            }
        }
    }
}
