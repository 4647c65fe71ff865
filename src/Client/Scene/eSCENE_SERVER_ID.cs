namespace Client.Scene
{
    /// <summary>
    /// Battle scenes by build index, as EnumScene numbers them.
    /// </summary>
    public enum eSCENE_SERVER_ID
    {
        SCENE_ID_NELAKE = 1,
        SCENE_ID_VALLEY = 2,
    }
}
