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
            m_coinItemBuilder.ResLoad();
            m_coinItemBuilder.SetPosition();
            m_coinItemBuilder.SetScale();
            m_coinItemBuilder.AddBehaviour();

            // Step results are not checked, so this always returns true.
            return true;
        }

    }
}
