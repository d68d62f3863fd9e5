/*
 * Builds a client's medication screen as three tabs: pharmacy, tasks and the medication list. Each
 * tab page is given the same client index and the tab bar sits at the bottom on Android. The
 * screen logs an analytics view when it is created, and a click handler swaps the root page for
 * the profile home.
 */
using System;
using System.Collections.Generic;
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
    public partial class Meication_Home : Xamarin.Forms.TabbedPage
    {
        /// <summary>
        /// Client index kept from the constructor; the tab pages receive it directly.
        /// </summary>
        int clientIndex;
        public Meication_Home(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();

            // Set after InitializeComponent, so it overrides any title from the XAML.
            Title = "Medication";
            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Medications Screen", new Segment.Model.Properties
            {
                { "type", "QualaVio App" }
            });
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);

            // Tab order matches the order of the Add calls: Pharmacy, Tasks, List.
            Children.Add(new Medication.Pharmacy_Madication(clientIndex)
            {
                IconImageSource = "n_pharmacy.png",
                Padding = 0,
                Title = "Pharmacy"
            });
            Children.Add(new Medication.Tasks(clientIndex)
            {
                IconImageSource = "n_household_tasks.png",
                Padding = 0,
                Title = "Tasks"
            });
            Children.Add(new Medication.List(clientIndex)
            {
                IconImageSource = "n_med_list.png",
                Padding = 0,
                Title = "List"
            });
        }

        void OnClick(object sender, EventArgs e)
        {
            // Setting MainPage discards the current navigation stack, so this page cannot be
            // returned to with back.
            Xamarin.Forms.Application.Current.MainPage = new profileHome();
        }
    }
}
