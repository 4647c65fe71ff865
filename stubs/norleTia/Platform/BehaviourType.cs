// Stand-in for the phone SDK plug-in: the behaviour ids that LogBehaviour reports.
namespace norleTia.Platform
{
    /// <summary>
    /// Screen areas whose use is reported through PluginToolWrapper.LogBehaviour.
    /// </summary>
    public enum BehaviourType
    {
        B_Area6 = 6,
    }
}
