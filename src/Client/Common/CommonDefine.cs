namespace Client.Common
{
    /// <summary>
    /// DataItem ids that the item code treats specially.
    /// </summary>
    public class CommonDefine
    {
        public const int DROP_COIN_ID = 300;
        public const int COIN_ITEM_ID = 301;
        public const int MOVECOIN_ITEM_ID = 302;
        public const int STOPMOVE_ITEM_ID = 303;
    }
}
