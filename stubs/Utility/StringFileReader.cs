// Stand-in for the maker's table library: the localised string file that CorrectString may read.
namespace Utility.Export
{
    /// <summary>
    /// Holds nothing: no row of this game corrects its strings from it.
    /// </summary>
    public class StringFileReader
    {
    }
}
