using FairyGUI;

namespace ILGame
{
    /// <summary>
    /// 二级弹框: TipsMgr makes one a popup type, shows it with the id, tips type and args, and hooks
    /// its close button while it is on the stage.
    /// </summary>
    public class PopupBaseView
    {
        public GComponent m_ui;
        protected int id;
        protected TipsType tipsType;
        protected object[] args;

        public void Init(GComponent ui)
        {
            m_ui = ui;
        }

        public virtual void Show(int id, TipsType tipsType, params object[] args)
        {
            this.id = id;
            this.tipsType = tipsType;
            this.args = args;
        }

        public void AddListener()
        {
            m_ui.GetChild("btn_close").onClick.Add(OnClickClose);
        }

        public void RemoveListener()
        {
            m_ui.GetChild("btn_close").onClick.Remove(OnClickClose);
        }

        public virtual void Destroy()
        {
            m_ui = null;
        }

        private void OnClickClose()
        {
            TipsMgr.Ins.ClosePopupView(m_ui);
        }
    }

    public class PopupItemTipsView : PopupBaseView
    {
        public override void Show(int id, TipsType tipsType, params object[] args)
        {
            base.Show(id, tipsType, args);
            ConfigItemVO itemVO = ConfigItemMgr.Ins.getVO(id);
            m_ui.GetChild("txt_name").text = ConfigItemMgr.Ins.getName(id);
            m_ui.GetChild("txt_quality").text = itemVO != null ? itemVO.quality.ToString() : "";
        }
    }
}
