// Stand-in for the maker's table library: the packet that rows are read from and written to.
using System.Collections.Generic;

namespace Utility.Export
{
    /// <summary>
    /// Fields are read and written in order, with no names.
    /// </summary>
    public interface IDynamicPacket
    {
        void Write(int value);
        void Write(float value);
        void Write(bool value);
        void Write(string value);
        void Write<T>(List<T> list) where T : IDynamicData;
        int ReadInt32();
        float ReadFloat();
        bool ReadBoolean();
        string ReadString();
        List<T> ReadList<T>() where T : IDynamicData, new();
    }
}
