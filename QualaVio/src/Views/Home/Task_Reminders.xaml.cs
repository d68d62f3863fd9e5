/*
 * Loads the signed-in user's past reminders from a web service and shows each one dated up to
 * today as a card with a status label and an action button. Pressing that button posts a
 * completion update and restyles the card in place. The constructor starts GetReminders without
 * waiting for it, and ButtonComplete_Clicked depends on the card layout that GetReminders builds:
 * the status label sits at index 1 of the button's parent stack. The label's StyleId carries the
 * userType, and the button's StyleId carries the task Id. Toolbar badges are set from
 * Utils.Settings.badgeCount.
 */
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Task_Reminders : ContentPage
    {
        /// <summary>
        /// Shape used to deserialize both service replies; only the fetch reads dataList, while the
        /// update only uses the code and message for analytics.
        /// </summary>
        public class JsonResponseGet
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public JsonTaskReminder[] dataList { get; set; }
        }
        public static Image i1;
        public static Image i2;
        ObservableCollection<JsonTaskReminder> _AllRemindersList;
        bool _IsEnable;
        bool _ButtonText;

        /// <summary>
        /// Replacing the whole collection raises PropertyChanged so bindings re-read it; adding or
        /// removing items is reported by the collection's own events instead.
        /// </summary>
        public ObservableCollection<JsonTaskReminder> AllRemindersList
        {
            get => _AllRemindersList;
            set
            {
                _AllRemindersList = value;
                OnPropertyChanged("AllRemindersList");
            }
        }
        public bool IsEnable
        {
            get { return _IsEnable; }
            set
            {
                _IsEnable = value;
                OnPropertyChanged("IsEnable");
            }
        }
        public bool ButtonText
        {
            get { return _ButtonText; }
            set
            {
                _ButtonText = value;
                OnPropertyChanged("ButtonText");
            }
        }

        /// <summary>
        /// Reapplies the toolbar badge each time the page is shown, using the first toolbar item.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                // Only the Android action is given, so nothing runs on other platforms; any
                // exception inside is swallowed and the badge is simply not set.
                Device.OnPlatform(
                    Android: () =>
                    {
                        try
                        {
                            if (ToolbarItems.Count > 0)
                            {
                                // Draws the count as white text on a red badge.
                                DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0], Utils.Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                            }
                        }
                        catch (Exception e)
                        {

                        }
                    }
                    );
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in OnAppear profileHome" + e.StackTrace);
            }
        }
        public Task_Reminders()
        {
            InitializeComponent();
            // Writes "Reminders" into profileHome's static TAG.
            profileHome.TAG = "Reminders";
            // Created before GetReminders starts.
            AllRemindersList = new ObservableCollection<JsonTaskReminder>();
            // GetReminders is async void, so the constructor continues while the request is still
            // pending; the overlay covers the page until it finishes or fails.
            GetReminders();
            Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "Reminders Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            // The single positional argument is the iOS action, so this runs only on iOS and
            // badges the second toolbar item; with fewer than two items the indexer throws and the
            // catch skips the badge.
            Device.OnPlatform(
               () => {
                   try
                   {
                       if (ToolbarItems.Count > 0)
                       {
                           DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Utils.Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                       }
                   }
                   catch (Exception e)
                   {

                   }
               }
               );
        }
        private void ClickNotifications(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Replaces the application's root page instead of popping, so this page is discarded.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
        /// <summary>
        /// Posts the selected agency's login UUID, then builds a card in stackP1 for each reminder
        /// that passes the date filter. Every exit hides the overlay; a thrown exception is logged
        /// to analytics and sends the user back to profileHome.
        /// </summary>
        public async void GetReminders()
        {
            try
            {
                overlay.IsVisible = true;
                using (var client = new HttpClient())
                {
                    var jo = new JObject();
                    // The UUID comes from the agency at Utils.Settings.indexOfClient; an index
                    // outside agencyData throws and lands in the catch.
                    jo.Add("loginUUID", SwitchAgency.agencyData[Utils.Settings.indexOfClient].UUID);
                    string mediaType = "application/json";
                    HttpResponseMessage response;
                    response = await client.PostAsync("https://api.reminders.example/WebServices-0.0.1-SNAPSHOT/api/Task/getPastReminderByEmployeeUUID", new StringContent(jo.ToString(), Encoding.UTF8, mediaType));
                    // A non-success status throws here, so control goes to the catch, which
                    // returns to profileHome.
                    response.EnsureSuccessStatusCode();
                    var result = await response.Content.ReadAsStringAsync();
                    var resultObj = JsonConvert.DeserializeObject<JsonResponseGet>(result);
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS Task/getPastReminderByEmployeeUUID", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email },
                    { "Response Code ", resultObj.responseCode }, { "Response Message ", resultObj.responseMessage }, });
                    if (response.IsSuccessStatusCode)
                    {
                        // CreatedOn is compared as text, so the descending order follows the
                        // string form of the date. A null dataList throws here and is handled by
                        // the catch.
                        resultObj.dataList = resultObj.dataList.OrderByDescending(o => o.CreatedOn).ToArray();
                        foreach (var task in resultObj.dataList)
                        {
                            // only reminders created up to today are shown
                            DateTime ds = DateTime.Parse(task.CreatedOn);
                            // Today is formatted and reparsed to get midnight. A CreatedOn holding
                            // only today's date parses to midnight and is shown, but one with a
                            // time later today compares greater and is skipped.
                            if (ds <= DateTime.Parse(DateTime.Now.ToString("yyyy/MM/dd")))
                            {
                                // Card structure is frame, then stack, then title label, status
                                // label and button in that order. ButtonComplete_Clicked finds the
                                // status label by this position.
                                var taskFrame = new Frame { HasShadow = false };
                                taskFrame.BorderColor = Color.LightGray;
                                taskFrame.Padding = 10;
                                taskFrame.BackgroundColor = Color.White;
                                var taskStack = new StackLayout();
                                taskFrame.Content = taskStack;
                                Label idLabel = new Label()
                                {
                                    FontSize = 14,
                                    FontAttributes = FontAttributes.Bold
                                };
                                idLabel.TextColor = Color.Black;
                                if (!string.IsNullOrWhiteSpace(task.Reminders))
                                {
                                    idLabel.Text = task.Reminders;
                                }
                                taskStack.Children.Add(idLabel);
                                Label createdon = new Label()
                                {
                                    FontSize = 13,
                                };
                                createdon.TextColor = Color.Black;
                                // The status label's StyleId carries the userType, which is sent
                                // back when the reminder is completed.
                                createdon.StyleId = task.userType;
                                taskStack.Children.Add(createdon);
                                var btnTask = new Button { Padding = 10 };
                                btnTask.Margin = new Thickness(20, 2, 20, 2);
                                btnTask.TextColor = Color.White;
                                btnTask.BackgroundColor = Color.FromHex("#FF5A09");
                                // The button's StyleId carries the task Id that the update request
                                // posts as taskId.
                                btnTask.StyleId = task.Id;
                                btnTask.Clicked += ButtonComplete_Clicked;
                                taskStack.Children.Add(btnTask);
                                if (!string.IsNullOrWhiteSpace(task.TaskStatus))
                                {
                                    createdon.Text = task.TaskStatus;


                                    // The check is case-sensitive: "Complete" and "Completed" both
                                    // disable the button, but "complete" in lowercase falls to the
                                    // else branch.
                                    if (task.TaskStatus.Contains("Complete"))
                                    {
                                        btnTask.Text = "Completed";
                                        btnTask.IsEnabled = false;
                                        btnTask.BackgroundColor = Color.LightGray;
                                        btnTask.TextColor = Color.WhiteSmoke;
                                    }
                                    else
                                    {
                                        // Any other status becomes the button caption, and the
                                        // button stays clickable.
                                        btnTask.Text = task.TaskStatus;
                                        btnTask.IsEnabled = true;
                                    }
                                }
                                else
                                {
                                    // With no status, the status label stays empty and the button
                                    // offers "Complete".
                                    btnTask.Text = "Complete";
                                    btnTask.IsEnabled = true;
                                }

                                // Nothing clears stackP1 in this method, so a second call would
                                // append a second set of cards.
                                stackP1.Children.Add(taskFrame);
                            }
                        }
                    }
                    else
                    {
                        // Shows the alert first, then returns to profileHome once it is dismissed.
                        await DisplayAlert("Messages", "No reminders.", "Ok");
                        Application.Current.MainPage = new profileHome();
                    }
                }
                overlay.IsVisible = false;
            }
            catch (Exception e)
            {
                // Hides the overlay before navigating away so it is not left covering the page.
                overlay.IsVisible = false;
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email },
                    { "Exception", e.StackTrace }, { "Exception Message ", e.Message }, });
                Application.Current.MainPage = new profileHome();
            }
        }
        /// <summary>
        /// Marks one reminder complete using the Ids stored in the card's controls. On success it
        /// updates that card in place without reloading the list.
        /// </summary>
        private async void ButtonComplete_Clicked(object sender, EventArgs e)
        {
            try
            {
                overlay.IsVisible = true;

                Button btn = (Button)sender;
                // Relies on the button being a direct child of the card's StackLayout; any other
                // parent makes the cast throw into the catch.
                StackLayout tempSTack = (StackLayout)btn.Parent;
                // Index 1 is the status label, per the order built in GetReminders.
                Label status = (Label)tempSTack.Children[1];
                using (var client = new HttpClient())
                {
                    var jo = new JObject();
                    jo.Add("loginUUID", SwitchAgency.agencyData[Utils.Settings.indexOfClient].UUID);
                    jo.Add("userType", status.StyleId);
                    // The service receives "complete" in lowercase whatever the card showed.
                    jo.Add("taskStatus", "complete");
                    jo.Add("taskId", btn.StyleId);
                    string mediaType = "application/json";
                    HttpResponseMessage response;
                    response = await client.PostAsync("https://api.reminders.example/WebServices-0.0.1-SNAPSHOT/api/Task/updateCareClientAndCaregiverReminderStatus", new StringContent(jo.ToString(), Encoding.UTF8, mediaType));
                    // A non-success status throws here, so the card stays unchanged and only the
                    // catch's analytics event records it.
                    response.EnsureSuccessStatusCode();
                    var result = await response.Content.ReadAsStringAsync();
                    var resultObj = JsonConvert.DeserializeObject<JsonResponseGet>(result);
                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS Task/updateCareClientAndCaregiverReminderStatus", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email },
                    { "Response Code ", resultObj.responseCode }, { "Response Message ", resultObj.responseMessage }, });
                    if (response.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Messages", "Reminder completed.", "Ok");
                        // Restyles the card exactly as GetReminders styles an already completed
                        // reminder.
                        status.Text = "Completed";
                        btn.IsEnabled = false;
                        btn.BackgroundColor = Color.LightGray;
                        btn.TextColor = Color.WhiteSmoke;
                        btn.Text = "Completed";
                    }
                    else
                    {
                        await DisplayAlert("Messages", "Not completed.", "Ok");
                    }
                }
                overlay.IsVisible = false;
            }
            catch (Exception ex)
            {
                // On failure the user sees no alert; the card keeps its previous state and the
                // button stays enabled.
                overlay.IsVisible = false;
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email },
                    { "Exception", ex.StackTrace }, { "Exception Message ", ex.Message }, });
            }
        }
        
        // Toolbar items badge number changed
        private void toolbarItem_Notification()
        {
            // Same badge update as OnAppearing, on the first toolbar item, with errors swallowed.
            try
            {
                if (ToolbarItems.Count > 0)
                {
                    DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0], Utils.Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                }
            }
            catch (Exception e)
            {

            }
        }

        private void toolbarItem_Home()
        {
            // Same badge update as the constructor's iOS action, on the second toolbar item. With
            // fewer than two items the indexer throws and the catch skips the badge.
            try
            {
                if (ToolbarItems.Count > 0)
                {
                    DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Utils.Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                }
            }
            catch (Exception e)
            {

            }
        }
    }
}
