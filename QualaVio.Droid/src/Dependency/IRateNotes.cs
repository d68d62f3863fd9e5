/*
 * Opens the app's store listing through a view intent, ignoring any failure such as no app being
 * able to handle it.
 */
using System;
using Android.Content;
using Android.Net;
using QualaVio.Interfaces;
using Android.OS;
using Android.App;
using Xamarin.Essentials;

namespace QualaVio.Droid.Dependency
{
   
    public class IRateNotes : IRateYourApp
    {
        readonly Context _context;
        public void RateMyApp()
        {
            try
            {
                string storeUrl = "https://play.google.com/store/apps/details?id=ai.qualavio.app";
                Intent shareIntent = new Intent(Intent.ActionView);
                shareIntent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse(storeUrl));
                shareIntent.SetData(Android.Net.Uri.Parse(storeUrl));
                shareIntent.SetFlags(ActivityFlags.ClearTop);
                // Only NewTask, set last, stays in effect; it lets the application context, which
                // is not an Activity, start the activity.
                shareIntent.SetFlags(ActivityFlags.NewTask);
                Android.App.Application.Context.StartActivity(shareIntent);
            }
            catch (Exception e)
            {
            }
        }
    }
}
