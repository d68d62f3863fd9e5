/*
 * Shows an empty page whose constructor starts the rating flow. It records a Segment click event
 * keyed by the phone number in Settings and tagged with the email. It then asks the platform
 * rating service to open and replaces the app's main page with profileHome. Back navigation also
 * swaps in profileHome instead of popping the page.
 */
using System;
using QualaVio.Interfaces;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Segment;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.LeftMenus
{
    public class GiveRatings : ContentPage
    {

        protected override bool OnBackButtonPressed()
        { //Override the Back Button  
            try
            {
                Application.Current.MainPage = new profileHome();
                // Returning true tells Xamarin.Forms the back press is handled, both here and
                // after logging a failure below, so the default back navigation never runs.
                return true; //Disable Back Button
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "Exception ", ex.StackTrace}, { "Exception Message ", ex.Message }, { "Exception Class ","GiveRatings/OnBackButtonPressed" }
                });
            }
            return true;
        }

        public GiveRatings()
		{
            Content = new StackLayout();
            Ratings();
        }

        /// <summary>
        /// Called from the constructor without being awaited. Any failure in tracking, the rating
        /// call or navigation is swallowed, and the switch to profileHome happens only if the
        /// rating call returns without throwing.
        /// </summary>
        private async System.Threading.Tasks.Task Ratings()
        {
            // display the anaytics
            try
            
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Give Ratings ", new Segment.Model.Properties()
                    {
                        { "User Email" , Settings.Email }
                    });

                    DependencyService.Get<IRateYourApp>().RateMyApp();
                    Application.Current.MainPage = new profileHome();
                }
                catch (Exception)
                {
                }
            
        }
    }
}
