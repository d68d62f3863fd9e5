/*
 * Shows one client's photo, name and home phone, taken from an Interaction_AllClients record
 * passed to the constructor, and logs a Segment screen view. Each button handler first sends a
 * Segment event keyed by Settings.MobilePhone. It then either pushes a detail page for the client,
 * using the record's uuid, name or last name, or opens the dialer. An exception thrown while
 * tracking or building the next page is caught and reported as a Segment "Exception" event
 * carrying the stack trace and message. The handlers therefore do not crash the page.
 */
using static QualaVio.Views.Home.Interactions;
using QualaVio.Utils;
using QualaVio.Views.Notifications;
using QualaVio.Views.Schedulars;
using Plugin.Settings;
using Segment;
using Segment.Model;
using Syncfusion.SfSchedule.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientsHome : ContentPage
    {
        private Interaction_AllClients dataList;
        /// <summary>
        /// Only loads the XAML. listData stays the empty record from its initializer, so the
        /// handlers pass that record's default values.
        /// </summary>
        public ClientsHome()
        {
            InitializeComponent();
        }
        string selectedClientId = "";
        /// <summary>
        /// Starts as an empty record so the handlers always have an object to read. The second
        /// constructor replaces it.
        /// </summary>
        Interaction_AllClients listData = new Interaction_AllClients();
        public ClientsHome(Interaction_AllClients listItems)
        {
            this.listData = listItems;
            // Must run before the lines below, because it creates clientImage, lblClient and
            // lblClient_phone.
            InitializeComponent();
            // A blank URL and two known placeholder paths all fall back to the bundled user.png.
            // Any other string becomes the image source as given.
            if (string.IsNullOrWhiteSpace(listData.imgUrl))
            {
                clientImage.Source = "user.png";
            }
            else if (listData.imgUrl.Equals("../../resources/img/icons/nouser.jpg"))
            {
                clientImage.Source = "user.png";
            }
            else if (listData.imgUrl.Equals("../../resources/images/nouser.jpg"))
            {
                clientImage.Source = "user.png";
            }
            else
            {
                clientImage.Source = listData.imgUrl;
            }
            lblClient.Text = listData.Name;
            lblClient_phone.Text = listData.homePhone;
            // Segment's user id here is the signed-in user's phone, not the client's.
            Analytics.Client.Screen(Settings.MobilePhone, "Clients Home Screen", new Properties()
                .Add("type", "QualaVio App")
            );
        }

        
        void OnClick(object sender, EventArgs e)
        {
            // Replaces the root page instead of pushing, so the current navigation stack is
            // dropped.
            Xamarin.Forms.Application.Current.MainPage = new profileHome();
        }

        void clientCalendarClicked(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on view clients calendar", new Properties()
                .Add("User Email", Settings.Email));
                // The calendar page takes the client's display name and uuid.
                Navigation.PushAsync(new Clients_Calendar(listData.Name, listData.uuid));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                .Add("User Email", Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
            }

        }

        void viewInteractionClicked(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on view client previous interactions", new Properties()
               .Add("User Email", Settings.Email));
                Navigation.PushAsync(new Client_Interactions(listData.uuid));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
               .Add("User Email", Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
            }
        
        }

        void copyShiftClicked(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on view client Last Shift", new Properties()
                .Add("User Email", Settings.Email));
                // Passes the label text, which the second constructor filled from listData.Name.
                Navigation.PushAsync(new CopyShiftDetails(lblClient.Text, listData.uuid, listData.lastName));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                .Add("User Email", Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message));
            }
        }

        void callClientClicked(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click On Client's Info", new Properties()
                   .Add("User Email", Settings.Email));
                Navigation.PushAsync(new ClientsInfo_Show(listData.uuid, listData.Name));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                .Add("User Email", Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message).Add("Exception Class ", "Interactions"));
            }
        }

        private void ClickNotifications(object sender, EventArgs e)
        {
            // Unlike the other handlers, this one sends no analytics and has no exception
            // handling.
            Navigation.PushAsync(new Notification_Form());
        }

        private void Handle_Call_Tapped(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click On Call Caregiver", new Properties()
                           .Add("User Email", Settings.Email));
                // Dials mobilePhone, not the homePhone shown in lblClient_phone. For example,
                // "5551234" gives the URI "tel:5551234".
                Device.OpenUri(new Uri(string.Format("tel:{0}", listData.mobilePhone)));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                .Add("User Email", Settings.Email).Add("Exception Code ", ex.StackTrace).Add("Exception Message ", ex.Message).Add("Exception Class ", "Interactions"));
            }
        }
    }
}
