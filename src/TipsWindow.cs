namespace ILGame
{
    public class TipsWindow : BaseWindow
    {
        public override void OnOpen(object[] args)
        {
            contentPane.GetChild("txt_content").text = (args[0] as TipsParam).content;
        }
    }

    /// <summary>
    /// args: item config id, count, view type, use function type, the caller's args.
    /// </summary>
    public class UseItemTipsWindow : BaseWindow
    {
        public override void OnOpen(object[] args)
        {
            contentPane.GetChild("txt_name").text = ConfigItemMgr.Ins.getName((int)args[0]);
            contentPane.GetChild("txt_count").text = args[1].ToString();
        }
    }

    public class ItemSaleDisplayWindow : BaseWindow
    {
        public override void OnOpen(object[] args)
        {
        }
    }
}
