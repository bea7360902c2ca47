namespace ZenviTec.Models
{
    /// <summary>
    /// A printed file as listed on the screens: the name shown and the path it is read from.
    /// </summary>
    public class FileDetails
    {
        public string FileName { get; set; }
        public string FilePath { get; set; }
    }
}
