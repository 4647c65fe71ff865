using System;
using System.Collections.Generic;
using System.Globalization;
using Client.Common;
using Client.Item;
using Client.Player;
using Common;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Prints the world: one line per player (id, name, form, point, level, state, position, and the
    /// scale, speed, kills, stamina, held item and model), then the count of items
    /// lying in the arena and a line for each that is not a plain coin.
    /// </summary>
    public static class WorldView
    {
        public static void Print()
        {
            CultureInfo culture = CultureInfo.InvariantCulture;
            List<uint> ids = Singleton<PlayerManager>.singleton.GetAllPlayerId();
            Console.WriteLine("players: " + ids.Count);
            foreach (uint id in ids)
            {
                PlayerBase player = Singleton<PlayerManager>.singleton.GetPlayer(id);
                Vector3 pos = player.Pos;
                Console.WriteLine(string.Format(culture,
                    "  {0} \"{1}\"{2} form={3} point={4} level={5} state={6} pos=({7:0.00},{8:0.00},{9:0.00}) scale={10:0.00} speed={11} kills={12} stamina={13:0.00} item={14} model={15}",
                    player.Id, player.Name, player.IsRole ? " role" : "", player.TypeId, player.Point, player.Level, player.StateManager.GetCurrent(),
                    pos.x, pos.y, pos.z, player.Scale, player.RealSpeed, player.KillCount, player.AddedSpeedSkillTime,
                    null == player.CurrentItem ? 0 : player.CurrentItem.Id, null == player.Body ? "" : player.Body.name.Replace("(Clone)", "")));
            }
            // the arena's items; the plain coins only counted, the others listed by DataItem id
            List<string> others = new List<string>();
            int items = 0;
            if (null != GameBehaviour.Instance && null != GameBehaviour.Instance.ItemsRoot)
            {
                foreach (Transform wrapper in GameBehaviour.Instance.ItemsRoot)
                {
                    ItemBehaviour item = wrapper.GetComponentInChildren<ItemBehaviour>();
                    if (null == item || null == item.Item)
                    {
                        continue;
                    }
                    items++;
                    if (item.Item.TypeId != CommonDefine.COIN_ITEM_ID)
                    {
                        Vector3 pos = item.TransCached.position;
                        others.Add(string.Format(culture, "  item {0} pos=({1:0.00},{2:0.00},{3:0.00})", item.Item.TypeId, pos.x, pos.y, pos.z));
                    }
                }
            }
            Console.WriteLine("items: " + items + " (coins " + Singleton<ItemManager>.singleton.CoinItems.Count + ")");
            others.ForEach(Console.WriteLine);
        }
    }
}
