namespace ILGame
{
    /// <summary>
    /// A bag item: its config id and bag index; its quality and kind come from the item table.
    /// </summary>
    public class Item
    {
        public int Id;
        public int Index;

        public Item(int id, int index)
        {
            Id = id;
            Index = index;
        }

        public int ItemQuality
        {
            get { return ConfigItemMgr.Ins.getVO(Id).quality; }
        }

        public bool isEquipItem()
        {
            return ConfigItemMgr.Ins.getVO(Id).isEquip;
        }
    }

    public class EquipItem : Item
    {
        public int Character;

        public EquipItem(int id, int index, int character) : base(id, index)
        {
            Character = character;
        }
    }
}
