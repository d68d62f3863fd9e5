// Stand-in for Xamarin.Essentials (its served netstandard build only throws): Browser, PhoneDialer and
// Platform as the app calls them. What the phone would show outside the app is one line on standard
// output, which the device program shows: `OPEN <uri>` for the browser, `DIAL <number>` for the dialer.
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, new BrowserLaunchOptions());

        public static Task OpenAsync(string uri, BrowserLaunchOptions options)
        {
            if (string.IsNullOrWhiteSpace(uri))
                throw new ArgumentNullException(nameof(uri));
            Console.Out.WriteLine("OPEN " + new Uri(uri).OriginalString);
            return Task.CompletedTask;
        }
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; } = BrowserLaunchMode.SystemPreferred;

        public BrowserTitleMode TitleMode { get; set; } = BrowserTitleMode.Default;

        public Color? PreferredToolbarColor { get; set; }

        public Color? PreferredControlColor { get; set; }
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public enum BrowserTitleMode
    {
        Default = 0,
        Show = 1,
        Hide = 2
    }

    public static class PhoneDialer
    {
        public static bool CanMakePhoneCall => true;

        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            Console.Out.WriteLine("DIAL " + number);
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException()
        {
        }

        public FeatureNotSupportedException(string message)
            : base(message)
        {
        }
    }

    // The Android head's calls; the Android activity, bundle and grant results are taken as they come.
    public static class Platform
    {
        public static void Init(object activity, object bundle)
        {
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, object grantResults)
        {
        }
    }
}
