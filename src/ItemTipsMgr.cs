/*
 * Forwards item tip requests to TipsMgr.OpenPopup as an ItemTips popup, passing the id, tip type
 * and extra arguments unchanged.
 */
using FairyGUI;
using Zero;
using ZeroHot;

namespace ILGame
{
    public class ItemTipsMgr : HotSingleton<ItemTipsMgr>
    {
        protected override void Init()
        {

        }

        public void ShowItemTipPanel(int id, TipsType tipsType = TipsType.NormalItem, params object[] args)
        {
            TipsMgr.Ins.OpenPopup(id, PopupViewType.ItemTips, tipsType,args);
        }
       
        public override void Destroy()
        {

        }
    }
}
