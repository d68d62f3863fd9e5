/*
 * Declares four void methods; the two launch methods take a FileFormat_Enum choice and an optional
 * identifier that defaults to null.
 */
using QualaVio.Utils;

namespace QualaVio.Interfaces
{
    public interface ImagePicker
    {
        void BringUpCamera();

        void BringUpPhotoGallery();

        void LaunchCamera(FileFormat_Enum imageType, string imageId = null);

        void LaunchGallery(FileFormat_Enum imageType, string imageId = null);

    }
}
