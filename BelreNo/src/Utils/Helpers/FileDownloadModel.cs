/*
 * One download request: target name, source link, extension, and whether the in-app path is used.
 */
namespace BelreNo.Utils.Helpers
{
    public class FileDownloadModel
    {
        public string FileName { get; set; }
        public string LinkDownload { get; set; }
        public FileExtension FileExtension { get; set; }
        public bool IsDownloadToApplication { get; set; }
    }
}
