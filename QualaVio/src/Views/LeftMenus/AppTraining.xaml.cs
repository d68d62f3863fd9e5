/*
 * Fetches training topics from a web service, shows them as a two-column grid of tappable frames,
 * and opens the chosen topic's video player in a browser. The constructor logs a screen view,
 * hooks one shared tap recognizer to the tap handler, starts GetCategories without awaiting it,
 * then sets the notification badge. GetCategories posts the stored login identifier, session token
 * and a fixed type, and on response code "102" builds one frame per topic with the topic id kept
 * in StyleId. The tap handler reads StyleId back to build the player URL, while the back button
 * and OnClick replace the main page with the profile home.
 */
using QualaVio.Models.Response;
using System;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Plugin.Settings;
using QualaVio.Utils;
using Newtonsoft.Json.Linq;
using QualaVio.Views.Notifications;
using QualaVio.Interfaces;
using Plugin.Multilingual;
using System.Resources;
using Xamarin.Essentials;

namespace QualaVio.Views.LeftMenus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppTraining : ContentPage
    {
        /// <summary>
        /// A single recognizer instance is shared by every topic frame, so the handler tells the
        /// frames apart only through its sender.
        /// </summary>
        TapGestureRecognizer selectCategory = new TapGestureRecognizer();
        /// <summary>
        /// Returning true suppresses the default pop; the whole main page is swapped for the
        /// profile home instead, which drops this page's navigation stack.
        /// </summary>
        protected override bool OnBackButtonPressed()//disables back button
        {
            Application.Current.MainPage = new Home.profileHome();
            return true;
        }
        public AppTraining()
        {
            InitializeComponent();

            //Track User segments
            Segment.Analytics.Client.Screen(Settings.MobilePhone, "App Training Screen", new Segment.Model.Properties()
            { { "devicePlatform", DeviceInfo.Platform }, { "deviceType", DeviceInfo.DeviceType } });

            selectCategory.Tapped += SelectCategory_Tapped;
            // Not awaited, so the constructor finishes and sets the badge while the request is
            // still running; GetCategories catches its own exceptions.
            GetCategories();
            try
            {
                // The badge goes on the second toolbar item, and any exception while setting it is
                // swallowed by the empty catch.
                if (ToolbarItems.Count > 0)
                {
                    DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                }
            }
            catch (Exception)
            {

            }
        }
        public async System.Threading.Tasks.Task GetCategories()
        {
            try
            {
                // The overlay serves as a busy indicator and is hidden on each exit: failed
                // status, unexpected code, exception, and the final line after the try.
                overlay.IsVisible = true;
                using (var client = new HttpClient())
                {
                    var mediaType = "application/json";

                    // The body is a JSON object with three string fields, loginUUID, jwtToken and
                    // type, the last always "Care Leader".
                    var JsonResult = new JObject();
                    JsonResult.Add("loginUUID", Settings.EmployeUUID);
                    JsonResult.Add("jwtToken", Settings.SessionId);
                    JsonResult.Add("type", "Care Leader");

                    var response = await client.PostAsync("https://api.training-service.example/WebServices-0.0.1-SNAPSHOT/api/VideoLinkWS/getVideoLinkTopics", new StringContent(JsonResult.ToString(), Encoding.UTF8, mediaType));

                    // Logged before the status check, so failed requests are tracked too.
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "WS Request", new Segment.Model.Properties()
                    { { "WS ", "VideoLinkWS/getVideoLinkTopics" }, { "Req Message ", response.RequestMessage }, { "Req Status ", response.StatusCode } });
                    // A non-success status hides the category container, alerts the user and
                    // returns early.
                    if (!response.IsSuccessStatusCode)
                    {
                        stackCategory.IsVisible = false;
                        await DisplayAlert("Alert", "Data not found.", "Ok");
                        overlay.IsVisible = false;
                        return;
                    }

                    var result = await response.Content.ReadAsStringAsync();
                    var categoryInfo = JsonConvert.DeserializeObject<JsonResponse_GetVideoCategories>(result.ToString());
                    // Only code "102" is treated as data; any other code gets the same
                    // hide-and-alert path as a failed status, and a null responseCode makes Equals
                    // throw into the catch below.
                    if (categoryInfo.responseCode.Equals("102"))
                    {
                        #region Current View
                        Grid gridLayout = new Grid
                        {
                            VerticalOptions = LayoutOptions.FillAndExpand,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                        };

                        // row counts items already placed and its parity picks the grid column,
                        // while col is the grid row index; items 0, 1, 2 land at (column 0, row
                        // 0), (column 1, row 0), (column 0, row 1).
                        int col = 0, row = 0;
                        // The grid is attached to the page before it is filled, so frames appear
                        // in the visible container as they are added.
                        stackCategory.Children.Add(gridLayout);
                        foreach (var item in categoryInfo.list)
                        {
                            // StyleId carries the topic id so SelectCategory_Tapped can read it
                            // from the tapped frame.
                            Frame fmContent = new Frame
                            {
                                HasShadow = false,
                                BorderColor = Color.FromHex("#393f4d"),
                                StyleId = item.id
                            };

                            var mainContent = new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Spacing = 0
                            };
                            fmContent.Content = mainContent;

                            fmContent.GestureRecognizers.Add(selectCategory);

                            var content = new Label()
                            {
                                Text = item.topicName,
                                FontSize = 14,
                                FontFamily = "Roboto#500"
                            };
                            mainContent.Children.Add(content);

                            // The string imgLink converts implicitly to an image source;
                            // EndAndExpand pushes the icon to the right of the label.
                            var backImage = new Image()
                            {
                                Source = item.imgLink,
                                HeightRequest = 40,
                                WidthRequest = 40,
                                VerticalOptions = LayoutOptions.EndAndExpand,
                                HorizontalOptions = LayoutOptions.End,
                                Margin = new Thickness(5)
                            };
                            mainContent.Children.Add(backImage);

                            if (row % 2 == 0)
                            {
                                gridLayout.Children.Add(fmContent, 0, col);
                                row = row + 1;
                            }
                            else
                            {
                                gridLayout.Children.Add(fmContent, 1, col);
                                col = col + 1;
                                row = row + 1;
                            }
                            // A star row is added per item rather than per pair, so five topics
                            // give five equal rows while frames occupy only the first three.
                            gridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        }
                        #endregion
                    }
                    else
                    {
                        stackCategory.IsVisible = false;
                        await DisplayAlert("Alert", "Data not found.", "Ok");
                        overlay.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors here are only written to the console, unlike the other handlers, which
                // send them to Segment.
                overlay.IsVisible = false;
                Console.WriteLine(ex);
            }
            overlay.IsVisible = false;
        }
        private async void SelectCategory_Tapped(object sender, EventArgs es)
        {
            try
            {
                // The cast holds because selectCategory is attached only to the topic frames built
                // in GetCategories.
                var Frame = (Frame)sender;

                //Track User segments
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Click on app training", new Segment.Model.Properties()
                { { "Topic Id ", Frame.StyleId } });

                // The employee id and the frame's topic id are concatenated into the query string
                // as uuid and videoId.
                string url = "https://web.training-portal.example/apps/view/video/dynamic-player?uuid=" + Settings.EmployeUUID + "&videoId=" + Frame.StyleId;

                var options = new BrowserLaunchOptions
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    TitleMode = BrowserTitleMode.Show,
                    PreferredToolbarColor = Color.FromHex("#393f4d"),
                    PreferredControlColor = Color.White
                };

                // SystemPreferred uses the platform's in-app browser where available, otherwise
                // the external browser.
                await Browser.OpenAsync(url, options);
            }
            catch (Exception ex)
            {
                // Failures are sent to Segment with stack trace, message and a label naming this
                // method.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "AppTraining/SelectCategory_Tapped" } });
            }
        }
        private void OnClick(object sender, EventArgs e)
        {
            try
            {
                // Same destination as the hardware back button, replacing the main page rather
                // than popping.
                Application.Current.MainPage = new Home.profileHome();
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "AppTraining/OnClick" } });
            }
        }

        //Click on Notifications
        private void ClickNotifications(object sender, EventArgs e)
        {
            try
            {
                // PushAsync is not awaited, so only exceptions thrown before its first await reach
                // this catch.
                Navigation.PushAsync(new Notifications.Notification_Form());
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "AppTraining/ClickNotifications" } });
            }
        }
    }
}
