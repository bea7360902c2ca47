/*
 * Holds a file's path, original name and source as plain settable properties.
 */
namespace ZenviTec.Models
{
    public class FileStructure
    {
        public string FilePath { get; set; }
        public string OriginalName { get; set; }
        public string Source { get; set; }
    }
}
