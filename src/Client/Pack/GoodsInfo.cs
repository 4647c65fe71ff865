/*
 * One pack entry: goods id, count, type and a GUID string for that entry.
 */
namespace Client.Pack
{
    class GoodsInfo
    {
        public int GoodsId = 0;
        public int GoodsNumber = 0;
        public int GoodsType = 0;
        public string GoodsGuID = string.Empty; 
    }
}
