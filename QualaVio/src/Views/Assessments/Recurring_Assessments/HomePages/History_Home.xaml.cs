/*
 * Builds a tabbed screen of three history pages for one client: medical, surgeries and events.
 * Each page gets the same client index, the tab bar sits at the bottom on Android, and a click
 * handler leaves for the profile home screen.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

using QualaVio.Data;
using QualaVio.Models;
using QualaVio.Utils;
using QualaVio.Views.Home;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class History_Home : Xamarin.Forms.TabbedPage
    {
        /// <summary>
        /// Client index from the caller; it is passed unchanged to each child page.
        /// </summary>
        int clientIndex;
        public History_Home(int clientIndex)
        {
            // Loads the XAML first, so the Title set next replaces any title the XAML gave.
            InitializeComponent();

            Title = "History";
            this.clientIndex = clientIndex;

            // Logs a screen view under the phone number from settings each time the page is
            // constructed, not each time it appears.
            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "History Home Screen", new Segment.Model.Properties
            {
                { "type", "QualaVio App" }
            });

            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);

            // Tabs show in the order they are added; Padding 0 drops each page's inner margin.
            Children.Add(new History.Surgical_History(clientIndex)
            {
                IconImageSource = "n_medication_changes.png",
                Padding = 0,
                Title = "Medical"
            });

            Children.Add(new History.Surgeries(clientIndex)
            {
                IconImageSource = "n_surgery.png",
                Padding = 0,
                Title = "Surgeries"
            });

            Children.Add(new History.Events_History(clientIndex)
            {
                IconImageSource = "n_events.png",
                Padding = 0,
                Title = "Events"
            });
        }

        void OnClick(object sender, EventArgs e)
        {
            // Replacing MainPage swaps the whole root, so this page and its navigation stack are
            // discarded rather than popped.
            Xamarin.Forms.Application.Current.MainPage = new profileHome();
        }
    }
}
