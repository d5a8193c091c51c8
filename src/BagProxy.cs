/*
 * Sends the bag's requests to the game server. ProxyMgr, a hot singleton, owns one BagProxy. Each
 * BagProxy method copies its arguments into a matching request message and hands it to
 * GameServer.Send. The two message classes only carry those fields.
 */
using ZeroHot;
using GameProtocol;

namespace GameProtocol
{
    public class ReqDeleteItemMsg
    {
        public int index;
        public int count;
    }

    public class ReqSellItemMsg
    {
        public int id;
        public int index;
        public int count;
    }
}

namespace ILGame
{
    public class ProxyMgr : HotSingleton<ProxyMgr>
    {
        public BagProxy bagProxy = new BagProxy();

        protected override void Init()
        {
        }

        public override void Destroy()
        {
        }
    }

    public class BagProxy
    {
        public void ReqDeleteItem(int index, int count)
        {
            GameServer.Send(new ReqDeleteItemMsg { index = index, count = count });
        }

        public void ReqSellItem(int id, int index, int count)
        {
            GameServer.Send(new ReqSellItemMsg { id = id, index = index, count = count });
        }
    }
}
