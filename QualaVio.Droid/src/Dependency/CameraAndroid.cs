/*
 * Starts the device camera or a gallery picker for shared image-picking code. Each launcher first
 * checks a runtime permission, camera for capture and write storage for the gallery. If that
 * permission is missing, it only requests permissions with code 112 and returns, so the caller has
 * to launch again after the grant. A capture is written to a file under the app's external
 * Pictures folder and kept in the public cameraFile field, so code handling the activity result
 * can find it. Results reach the activity with request code 0 for the camera and 1 for the
 * gallery.
 */
using System;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware;
using Android.OS;
using Android.Provider;
using AndroidX.Core.App;
using Java.IO;
using QualaVio.Droid;
using QualaVio.Droid.Dependency;
using QualaVio.Interfaces;
using AndroidX.Core.Content;
using AndroidX.Core.Content.PM;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using File = Java.IO.File;
using Android.Media;
using Android.Widget;
using Environment = Android.OS.Environment;

namespace QualaVio.Droid.Dependency
{
    public class CameraAndroid : ImagePicker
    {
        /// <summary>
        /// Holds the target file of the latest capture and is replaced on every LaunchCamera call,
        /// so only the most recent capture can be located through it.
        /// </summary>
        public File cameraFile;
        private File dirFile;
        private const int RequestLocationId = 0;

        private const string permission = Manifest.Permission.WriteExternalStorage;
        private const string cameraPermission = Manifest.Permission.Camera;

        private readonly string[] PermissionsLocation =
        {
            Manifest.Permission.WriteExternalStorage,
            Manifest.Permission.ReadExternalStorage
        };


        public void BringUpCamera()
        {
        }

        public void BringUpPhotoGallery()
        {
        }

        public void LaunchCamera(QualaVio.Utils.FileFormat_Enum imageType, string imageId = null)
        {
            if (ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, cameraPermission) == Permission.Granted)
            {
                Intent intent = new Intent(MediaStore.ActionImageCapture);
                Intent imageIntent = new Intent(MediaStore.ActionImageCapture);
                // The camera is only launched when some installed app can handle the capture
                // intent; otherwise the method does nothing and reports nothing.
                if (imageIntent.ResolveActivity(MainActivity.ActivityContext.PackageManager) != null)
                {
                    Java.IO.File storageDir = MainActivity.ActivityContext.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures);
                    // The name is imageId, a dot, and the enum member's name as ToString returns
                    // it, case unchanged: imageId "42" with a member named X gives "42.X". A null
                    // imageId leaves just ".X".
                    cameraFile = new Java.IO.File(storageDir, imageId + "." + imageType.ToString());
                    try
                    {
                        if (cameraFile != null)
                        {
                            // A File built from storageDir and an empty child resolves to
                            // storageDir itself. It is created when absent, and a failure is only
                            // logged by the catch below, so the launch still goes ahead.
                            using (File _dir = new File(storageDir, string.Empty))
                                if (!_dir.Exists() && !_dir.Mkdirs())
                                {
                                    throw new System.IO.IOException("Couldn't create directory, have you added the WRITE_EXTERNAL_STORAGE permission?");
                                }
                        }
                    }
                    catch (System.IO.IOException ex)
                    {
                        System.Console.WriteLine(ex);
                    }

                    // FileProvider turns the file into a content URI under the given authority,
                    // which has to match a provider declared in the manifest. The camera app
                    // writes the full-size photo to that URI through ExtraOutput.
                    Android.Net.Uri photoUri = AndroidX.Core.Content.FileProvider.GetUriForFile((global::Android.App.Activity)MainActivity.ActivityContext,
                                                        "ai.qualavio.app.fileprovider", cameraFile);
                    imageIntent.PutExtra(MediaStore.ExtraOutput, photoUri);
                    ((global::Android.App.Activity)MainActivity.ActivityContext).StartActivityForResult(imageIntent, 0);
                }
            }
            else
            {
                // Asks for storage and camera together; the camera is not started here, so a new
                // LaunchCamera call is needed once the user answers.
                AndroidX.Core.App.ActivityCompat.RequestPermissions((global::Android.App.Activity)MainActivity.ActivityContext, new string[] { permission, Manifest.Permission.ReadExternalStorage, cameraPermission }, 112);
            }
        }

        /// <summary>
        /// Gated on write-storage permission, not read, and opens a system chooser for any image
        /// type with request code 1.
        /// </summary>
        public void LaunchGallery(QualaVio.Utils.FileFormat_Enum imageType, string imageId = null)
        {
            if (ContextCompat.CheckSelfPermission(global::Android.App.Application.Context, permission) == Permission.Granted)
            {
                Intent imageIntent = new Intent();
                imageIntent.SetType("image/*");
                // The fileName extra is only attached when an id is given and is built the same
                // way as the camera file name.
                if (imageId != null)
                {
                    imageIntent.PutExtra("fileName", imageId + "." + imageType.ToString());
                }
                imageIntent.SetAction(Intent.ActionGetContent);
                ((global::Android.App.Activity)Xamarin.Forms.Forms.Context).StartActivityForResult(Intent.CreateChooser(imageIntent, "Select photo"), 1);
            }
            else
            {
                // Same pattern as the camera path: request permissions with code 112 and return
                // without opening the picker.
                AndroidX.Core.App.ActivityCompat.RequestPermissions((global::Android.App.Activity)MainActivity.ActivityContext, new string[] { permission, Manifest.Permission.ReadExternalStorage }, 112);
            }

        }
    }
}
