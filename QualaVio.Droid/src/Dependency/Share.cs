/*
 * Shares text, a subject and an optional file through the system chooser, with the file's MIME
 * type chosen from its extension and its content URI issued by FileProvider. The returned task is
 * already complete, since nothing waits for the user's choice.
 */
using System;
using Android.App;
using Android.Content;
using AndroidX.Core.Content;
using Android.Net;
using QualaVio.Droid.Dependency;
using QualaVio.Interfaces;
using System.Threading.Tasks;

namespace QualaVio.Droid.Dependency
{
    public class Share : FileProvider, IShare
    {
        readonly Context _context;
        public Share()
        {
            _context = Android.App.Application.Context;
        }
        public Task Show(string title, string message, string shareUrl,string filePath)
        {
            
            // For "Report.PDF" this yields "pdf"; with no dot LastIndexOf gives -1, so the whole
            // path is taken and falls to the default type. A null filePath throws here uncaught.
            string fileExt = filePath.Substring((filePath.LastIndexOf(".") + 1)).ToLower();
            string Format = string.Empty;
            switch (fileExt)
            {
                case "pdf":
                    Format = @"application/pdf";
                    break;
                case "png":
                    Format = @"image/png";
                    break;
                default:
                    Format = "application/octetstream";
                    break;
            }
            
            Intent intent = new Intent(Intent.ActionSend);
            
            intent.SetType(Format);
            // Lets the receiving app read the content URI put in the stream extra.
            intent.SetFlags(Android.Content.ActivityFlags.GrantReadUriPermission);
            intent.PutExtra(Android.Content.Intent.ExtraText, message+"\n" + shareUrl);
            intent.PutExtra(Android.Content.Intent.ExtraSubject, title ?? string.Empty);
            // Only an existing file is attached, so sharing a missing one (Invite Friends' user.png) still sends the text.
            if (System.IO.File.Exists(filePath))
                intent.PutExtra(Android.Content.Intent.ExtraStream, GetUriForFile(_context, "ai.qualavio.app.fileprovider", new Java.IO.File(filePath)));
            Intent shareIntent = Intent.CreateChooser(intent, title ?? string.Empty);
            shareIntent.SetFlags(ActivityFlags.ClearTop);
            shareIntent.SetFlags(ActivityFlags.NewTask);
            // The chooser starts from the application context, which is why NewTask, the flag left
            // in effect after both SetFlags calls, is needed.
            _context.StartActivity(shareIntent);
            return Task.FromResult(true);

        }
        
    }
}
