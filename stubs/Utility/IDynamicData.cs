// Stand-in for the maker's table library: a record that reads and writes itself through a packet.
namespace Utility.Export
{
    /// <summary>
    /// A table row or a whole table.
    /// </summary>
    public interface IDynamicData
    {
        void Serialize(IDynamicPacket packet);
        void Deserialize(IDynamicPacket packet);
        void CorrectString(StringFileReader reader);
    }
}
