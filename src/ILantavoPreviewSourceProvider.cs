/*
 * Starts the download of the preview source for a given job file.
 */
namespace De.Lantavo.Common.Model
{
    public interface ILantavoPreviewSourceProvider
    {
        void DownloadSourceForJobFile(LantavoJobFile jobFile);
    }
}
