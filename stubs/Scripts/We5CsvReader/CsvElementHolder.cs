// Stand-in for the We5CsvReader library: the asset that holds a CSV file's text inside an asset bundle.
namespace We5CsvReader
{
    public class CsvElementHolder : UnityEngine.Object
    {
        public string content;
    }
}
