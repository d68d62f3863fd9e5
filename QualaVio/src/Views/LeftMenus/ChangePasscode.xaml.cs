/*
 * Lets the user replace the stored app lock passcode. All three passcode entries are held to
 * _limit characters by trimming input as it grows. The change button checks the entries in order,
 * compares the old one with Utils.Settings.LockPassword, and requires the new and confirm values
 * to match before storing the new value. The page then goes back to profileHome. The back button
 * does the same by replacing MainPage rather than popping. The toolbar badge shows
 * Utils.Settings.badgeCount, set once in the constructor on iOS and on each appearance on Android.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using QualaVio.Interfaces;
using Segment;
using Segment.Model;


namespace QualaVio.Views.LeftMenus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePasscode : ContentPage
    {
        /// <summary>
        /// Maximum passcode length in characters, fixed at 4 by the constructor.
        /// </summary>
        private int _limit;
        /// <summary>
        /// Returning true consumes the back press, so the default navigation never runs and only
        /// the MainPage swap takes effect.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                Application.Current.MainPage = new Home.profileHome();    

            }
            catch (Exception ex)
            {
                // Failures are reported to Segment analytics under the user's phone number, with
                // the stack trace, message and the location of the failure.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties()
                        .Add("Exception ", ex.StackTrace)
                        .Add("Exception Message ", ex.Message)
                        .Add("Exception Class ", "ChangePasscode/OnBackButtonPressed"));
            }
            
            return true;
        }


        public ChangePasscode()
        {
            _limit = 4;
            InitializeComponent();
            // Records this page's title in the static TAG field shared through profileHome.
            Home.profileHome.TAG = "Change Passcode";
            // Only the iOS action is supplied, so this badge setup runs on iOS only.
            Device.OnPlatform(()=>{

                try
                {
                    if (ToolbarItems.Count>0)
                    {
                        badgecountDisplay();
                    }
                }
                catch (Exception)
                {


                }

            });
        }

        /// <summary>
        /// Leaves the page the same way as the back button, by installing a new profileHome as
        /// MainPage.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {

            Application.Current.MainPage = new Home.profileHome();

        }


        /// <summary>
        /// Pushes the notifications form onto this page's navigation stack without awaiting it.
        /// </summary>
        void ClickNotifications(object sender, EventArgs e)
        {

            Navigation.PushAsync(new Notifications.Notification_Form());


        }

        protected override void OnAppearing()
        {

           
            try
            {
                // The iOS action is null, so only Android runs this, once on every appearance,
                // which keeps the badge count current.
                Device.OnPlatform(null, ()=>
                {
                    try
                    {
                        if (ToolbarItems.Count > 0)
                        {
                            badgecount();
                        }
                    }
                    catch (Exception)
                    {


                    }

                });
            }
            catch (Exception ex)
            {

                Console.WriteLine("Exception in OnAppear profileHome" + ex.StackTrace);
            }



        }






        /// <summary>
        /// Shared by all three entries, each pass removes one trailing character from any entry
        /// over the limit. Setting Text raises this event again, so a paste of "123456" becomes
        /// "12345" and then "1234".
        /// </summary>
        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {

            try
            {
                var oldcode = Entry_OldPassword.Text;
                var Newcode = Entry_NewPassword.Text;
                var Confmcode = Entry_ConfmPassword.Text;
                // Text is null until the entry has had input, so each entry is checked before its
                // Length is read.
                if (oldcode != null && oldcode.Length > _limit)
                {
                    oldcode = oldcode.Remove(oldcode.Length - 1);
                    Entry_OldPassword.Text = oldcode;
                }

                if (Newcode != null && Newcode.Length > _limit)
                {
                    Newcode = Newcode.Remove(Newcode.Length - 1);
                    Entry_NewPassword.Text = Newcode;
                }

                if (Confmcode != null && Confmcode.Length > _limit)
                {
                    Confmcode = Confmcode.Remove(Confmcode.Length - 1);
                    Entry_ConfmPassword.Text = Confmcode;
                }
            }
            catch (Exception ex)
            {
            }
        }




        private void btnChangePasscode(object sender, EventArgs e)
        {

            try
            {



                // The old passcode check catches null only. An old entry that was typed in and then
                // cleared holds an empty string and passes through to the comparisons below.
                if (Entry_OldPassword.Text == null)
                {
                    DisplayAlert("Alert", "Please enter old passcode.", "Ok");
                    return;
                }
                if (string.IsNullOrEmpty(Entry_NewPassword.Text))
                {
                    DisplayAlert("Alert", "Please enter your new passcode.", "Ok");
                    return;
                }
                if (string.IsNullOrEmpty(Entry_ConfmPassword.Text))
                {
                    DisplayAlert("Alert", "Please enter your confirm passcode.", "Ok");
                    return;
                }
              
				if (Entry_ConfmPassword.Text == null)
				{
					DisplayAlert("Alert", "Please enter your confirm passcode.", "Ok");
					return;
				}

				// The old entry must match the stored passcode exactly, using a case-sensitive
				// ordinal comparison.
				if (!Entry_OldPassword.Text.Equals(Utils.Settings.LockPassword))
				{
					DisplayAlert("Alert", "Old passcode incorrect.", "Ok");
					return;
				}


				if (Entry_NewPassword.Text == null || Entry_ConfmPassword.Text == null)
				{
					DisplayAlert("Alert", "Please enter your passcode", "Ok");
					return;
				}
				else if (Entry_NewPassword.Text != Entry_ConfmPassword.Text)
				{
					DisplayAlert("Alert", "New passcode and confirm passcode does not match", "Ok");
					return;
				}

                if (Entry_OldPassword.Text.Equals(Utils.Settings.LockPassword))
                {
                    // Stores the confirm value, which equals the new value after the match check
                    // above.
                    Utils.Settings.LockPassword = Entry_ConfmPassword.Text.ToString();
                    DisplayAlert("Message", "Your passcode is changed successfully.", "Ok");
                    Application.Current.MainPage = new Home.profileHome();

                }
                else
                {
					DisplayAlert("Alert", "Old passcode incorrect.", "Ok");
				}

}
            catch (Exception ex)
            {
            }



        }

        /// <summary>
        /// The iOS badge goes on the second toolbar item. With only one item the index throws, and
        /// the catch leaves the badge unset.
        /// </summary>
        void badgecountDisplay()
        {
            try
            {
                if (ToolbarItems.Count > 0)
                {
                    DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Utils.Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                }
            }
            catch (Exception)
            {


            }



        }
        /// <summary>
        /// The Android badge goes on the first toolbar item. Count is converted to its string form
        /// before it is shown.
        /// </summary>
        void badgecount()
        {
            try
            {
                if (ToolbarItems.Count > 0)
                {
                    DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0], Utils.Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                }
            }
            catch (Exception)
            {


            }



        }


    }
}
