using UnityEngine;

namespace Client.Item.Builder
{
    class ItemBuilderDirector
    {
        private static IItemBuilder m_coinItemBuilder = null;
        static ItemBuilderDirector()
        {
            // One builder is shared by all calls, so each call reuses its state.
            m_coinItemBuilder = new CoinItemBuilder();

        }
        public static bool CreateCoinItem()
        {
            // coin
            m_coinItemBuilder.InitBuildData();
            if (!m_coinItemBuilder.ResLoad())
                return false;
            m_coinItemBuilder.SetPosition();
            m_coinItemBuilder.SetScale();
            m_coinItemBuilder.AddBehaviour();

            // Only the resource load is checked; the later steps' results are not.
            return true;
        }

    }
}
