/*
 * Contract for slide-indexed content that carries URL and local path and exports.
 */
namespace Rain.PPTalk
{
    public interface IUploadable
    {
        string URL { get; set; }
        string LocalPath { get; set; }
        int SlideIndex { get; set; }
        bool Export(string path);
    }
}
