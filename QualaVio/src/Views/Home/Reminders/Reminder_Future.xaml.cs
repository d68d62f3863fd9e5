/*
 * Fetches a list of reminders from a web service and builds one card per reminder in code inside
 * the XAML container stackP1. The constructor starts GetReminders once the XAML controls exist.
 * GetReminders posts a JSON body, reports the response to Segment analytics, then either fills
 * stackP1 or shows lblNoReminder. The overlay control is visible while the request runs and is
 * hidden on both the normal and the exception path. Two event handlers leave the page: one pushes
 * the notification form, the other replaces the application's main page.
 */
using QualaVio.Models;
using QualaVio.Utils;
using QualaVio.Views.Notifications;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home.Reminders
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Reminder_Future : ContentPage
    {
       
        public Reminder_Future()
        {
            InitializeComponent();
            // GetReminders is async void, so the constructor does not wait for it: the page
            // appears at once while the request runs, and failures are handled inside GetReminders
            // rather than surfacing here.
            GetReminders();
        }

        public async void GetReminders()

        {

            try
            {
                // The overlay is hidden again at the end of the try block or in the catch, so it
                // never stays up after a completed or failed request.
                overlay.IsVisible = true;
                using (var client = new HttpClient())
                {


                    JObject o2 = new JObject();
                    
                    // The UUID comes from the agencyData entry selected by Settings.indexOfClient;
                    // an index outside that collection throws here and the catch handles it.
                    o2.Add("loginUUID", SwitchAgency.agencyData[Utils.Settings.indexOfClient].UUID);
                    // The invariant culture keeps "/" as the date separator, so the sent text
                    // does not depend on the device culture. The date
                    // comes from device local time.
                    o2.Add("currentDate", DateTime.Now.ToString("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture));

                    // This string is used only as the "Req Json" analytics property; the request
                    // body below is built separately from o2.ToString(), so the two texts can
                    // differ in formatting.
                    var json = Newtonsoft.Json.JsonConvert.SerializeObject(o2);
                    var content = new StringContent(o2.ToString(), Encoding.UTF8, "application/json");
                    var response = await client.PostAsync("https://api.careservice.example/WebServices-0.0.1-SNAPSHOT/api/Task/getFutureReminderByEmployeeUUID", content);
                    // A non-2xx status throws HttpRequestException here, so such responses end in
                    // the catch block, which shows lblNoReminder.
                    response.EnsureSuccessStatusCode();
                    var responseString = await response.Content.ReadAsStringAsync();
                    // If the response has no dataList, the Length check below throws, and the
                    // catch block then shows the no-reminder label.
                    Task_Reminders.JsonResponseGet responseObj = JsonConvert.DeserializeObject<Task_Reminders.JsonResponseGet>(responseString);
                    // The event is keyed by Settings.MobilePhone and carries the full request and
                    // response JSON alongside the service's own code and message.
                    Segment.Analytics.Client.Track(
                    Utils.Settings.MobilePhone,
                    "Response of WS Task/getFutureReminderByEmployeeUUID",
                    new Dictionary<string, object>
                    {
                        { "User Email",Utils.Settings.Email},
                        { "Response Code " ,responseObj.responseCode},
                        { "Response Message ", responseObj.responseMessage},
                        { "Req Json ", json},
                         { "Response Json ", responseString}


                    }
                    );
                    if (response.IsSuccessStatusCode)
                    {
                        // The label starts hidden and is shown again only when the list is empty.
                        lblNoReminder.IsVisible = false;

                        if (responseObj.dataList.Length > 0)
                        {
                            // Cards are appended to stackP1 without clearing it, so a second call
                            // to GetReminders adds to the cards already shown.
                            foreach (var item in responseObj.dataList)
                            {
                                Frame frame = new Frame();
                                frame.HasShadow = false;
                                frame.BorderColor = Color.LightGray;
                                frame.Padding = 10;
                                frame.BackgroundColor = Color.White;


                                Grid grid = new Grid
                                {
                                    ColumnSpacing = 20,
                                    BackgroundColor = Color.White,
                                    VerticalOptions = LayoutOptions.Fill,
                                    HorizontalOptions = LayoutOptions.Fill
                                };
                                frame.Content = grid;

                                grid.RowDefinitions.Add(
                                new RowDefinition
                                {
                                    Height = new GridLength(1, GridUnitType.Star)
                                });
                                // Column 0 has a fixed width of 50 units for the date; column 1
                                // takes all remaining width for the name and note.
                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
                                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                                Label lblDate = new Label
                                {
                                    FontSize = 25,
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.Black,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.Center,
                                };

                                // The stored value is replaced with its display form: a month
                                // abbreviation, a space, then a two-digit day. DateTime.Parse uses
                                // the device culture, and a value it cannot read throws, which
                                // stops the loop; cards already added stay visible.
                                if (item.RemindDate != null && !string.IsNullOrWhiteSpace(item.RemindDate))
                                {
                                    item.RemindDate = DateTime.Parse(item.RemindDate).ToString("MMM dd");
                                    lblDate.Text = item.RemindDate;
                                }
                                // The date label is added even when RemindDate is empty, leaving
                                // an empty cell in column 0.
                                grid.Children.Add(lblDate, 0, 0);

                                StackLayout stackLay1 = new StackLayout
                                {
                                    BackgroundColor = Color.White,
                                };
                                StackLayout stack11 = new StackLayout
                                {
                                    BackgroundColor = Color.White,
                                    Orientation = StackOrientation.Horizontal,
                                };

                                stackLay1.Children.Add(stack11);

                                var userImg = new Image
                                {
                                    Source = "user_reminder.png",
                                    HeightRequest = 30,
                                    WidthRequest = 30,
                                };
                                stack11.Children.Add(userImg);

                                Label lblEmployee = new Label
                                {
                                    FontSize = 14,
                                    TextColor = Color.Black,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.Center,
                                };
                                stack11.Children.Add(lblEmployee);
                                // The name appears only when userType has text; a name A with
                                // userType B shows as "A(B)" with no space before the parenthesis.
                                if (item.userType != null && !string.IsNullOrWhiteSpace(item.userType))
                                {
                                    lblEmployee.Text = item.name + "(" + item.userType + ")";
                                }

                                StackLayout stack12 = new StackLayout
                                {
                                    BackgroundColor = Color.White,
                                    Orientation = StackOrientation.Horizontal

                                };
                                stackLay1.Children.Add(stack12);

                                var noteImg = new Image
                                {
                                    Source = "reminder.png",
                                    HeightRequest = 30,
                                    WidthRequest = 30,

                                };

                                stack12.Children.Add(noteImg);


                                // Notes longer than four lines are cut off with an ellipsis at the
                                // end of the fourth line.
                                Label lblNote = new Label
                                {
                                    FontSize = 14,
                                    TextColor = Color.Black,
                                    MaxLines = 4,
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.Center,
                                    LineBreakMode = LineBreakMode.TailTruncation,
                                    FontAttributes = FontAttributes.Bold
                                };
                                if (item.Reminders != null && !string.IsNullOrWhiteSpace(item.Reminders))
                                {
                                    lblNote.Text = item.Reminders;

                                }
                                stack12.Children.Add(lblNote);



                                // The name row and the note row sit stacked vertically in column 1
                                // beside the date.
                                grid.Children.Add(stackLay1, 1, 0);

                                // The frame joins the page only after all its children are built,
                                // so each card is added to the visible layout in one step.
                                stackP1.Children.Add(frame);
                            }
                        }
                        else
                        {
                            lblNoReminder.IsVisible = true;

                        }
                    }
                    else
                    {


                        if (response.StatusCode == HttpStatusCode.NotFound)
                        {
                            lblNoReminder.IsVisible = true;
                        }
                        else
                        {
                            lblNoReminder.IsVisible = true;
                        }
                    }
                }
                overlay.IsVisible = false;
            }



            catch (Exception c)
            {
                // Any failure in the try block ends here: network errors, non-success status, JSON
                // parsing, date parsing, or a missing dataList.
                overlay.IsVisible = false;
                lblNoReminder.IsVisible = true;
                // The event records the stack trace, the message and the endpoint name, under the
                // same user key as the response event.
                Analytics.Client.Track(Settings.MobilePhone,
                    "Exception",
                    new Properties()
                    .Add("User Email",Settings.Email)
                    .Add("Exception",c.StackTrace)
                    .Add("Exception Message ",c.Message)
                    .Add("Exception WS ", "Task/getFutureReminderByEmployeeUUID")
                    );


            }


        }

        void ClickNotifications(object sender, EventArgs e)
        {
            // The form is pushed onto the navigation stack, so going back returns to this page;
            // the returned task is not awaited.
            Navigation.PushAsync(new Notification_Form());
        }
        void OnClick(object sender, EventArgs e)
        {
            // Replacing MainPage discards the current navigation stack, so there is no back
            // navigation to this page.
            Application.Current.MainPage = new profileHome();
        }
    }



}
