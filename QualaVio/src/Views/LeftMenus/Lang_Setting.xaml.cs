/*
 * Lets the user choose the app language from a picker of English, Korean and Swahili, and applies
 * the choice through the Multilingual plugin and AppResources. The picker entries and shortCode
 * are parallel lists, so a selected index maps to a two-letter culture code. The constructor
 * preselects the current culture before hooking the change handler, and a change rebuilds the main
 * page as profileHome. Back and OnClick return to that page too, and a notification badge is drawn
 * on a toolbar item.
 */
using System;
using System.Collections.Generic;
using QualaVio.Interfaces;
using QualaVio.Utils;
using QualaVio.Views.Home;
using QualaVio.Views.Notifications;
using Segment;
using Plugin.Multilingual.Abstractions;
using Plugin.Multilingual;
using System.Globalization;
using Xamarin.Forms;

namespace QualaVio.Views.LeftMenus
{
    public partial class Lang_Setting : ContentPage
    {
        /// <summary>
        /// Two-letter culture codes in the same order as the picker entries, so index i here
        /// belongs to entry i there.
        /// </summary>
        List<string> shortCode = new List<string>();
        protected override bool OnBackButtonPressed()
        { //Override the Back Button  
            try
            {
                Application.Current.MainPage = new profileHome();
                return true; //Disable Back Button
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "Exception ", ex.StackTrace}, { "Exception Message ", ex.Message }, { "Exception Class ","Lang_Settings/OnBackButtonPressed" }
                });
            }
            return true;
        }

        protected override void OnAppearing()
        {
            try
            {

                // Android only: each time the page is shown, it redraws the badge on the first
                // toolbar item with the stored count, and any failure is ignored.
                Device.OnPlatform(Android: () =>
                {
                    try
                    {
                        if (ToolbarItems.Count > 0)
                        {
                            DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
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

        public Lang_Setting()
        {   this.Title = "Language";
            InitializeComponent();
            List<string> languages = new List<string>();
            languages.Add("English");
            languages.Add("Korean");
            languages.Add("Swahili");

            pickersLang.ItemsSource = languages;
            shortCode.Add("en");
            shortCode.Add("ko");
            shortCode.Add("sw");
            
            string shortcode =  CrossMultilingual.Current.CurrentCultureInfo.TwoLetterISOLanguageName;
            // IndexOf gives -1 when the current culture is not one of the three codes, which
            // leaves the picker with no selection; for "ko" it gives 1, so Korean is shown.
            int  index = shortCode.IndexOf(shortcode);
            pickersLang.SelectedIndex = index;
            // Subscribing after the preselection keeps that assignment from firing the handler and
            // replacing the main page during construction.
            pickersLang.SelectedIndexChanged += PickersLang_SelectedIndexChanged;
            // The single positional action is the iOS branch of Device.OnPlatform, and it targets
            // the second toolbar item rather than the first.
            Device.OnPlatform(() =>
            {
                try
                {   
                    if (ToolbarItems.Count > 0)
                    {
                        DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                    }
                }
                catch (Exception)
                {


                }
            });
        }

        void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
        void ClickNotifications(System.Object sender, EventArgs e)
        {
            Navigation.PushAsync(new Notification_Form());
        }

        void PickersLang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Maps the picked index to its code (index 2 gives "sw"), then sets the same culture
            // on AppResources before profileHome is built.
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(shortCode[pickersLang.SelectedIndex]);
            AppResources.Culture = CrossMultilingual.Current.CurrentCultureInfo;
            Application.Current.MainPage = new profileHome();
        }
           
    }
}
