/*
 * Shows the signed-in user's past feedback entries, fetched from a web service and drawn as one
 * card each. The constructor logs a screen view to Segment, sets the iOS toolbar badge, and starts
 * Get_Past_Feedbacks without awaiting it, so the page appears while the request runs. OnAppearing
 * refreshes the Android badge each time the page is shown. Get_Past_Feedbacks posts the user's
 * email, then either builds the cards or shows an alert and leaves the page. HtmlToPlainText turns
 * the HTML reply text into plain text for display.
 */
using Segment;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Interfaces;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using QualaVio.Views.Notifications;
using SignaturePad.Forms;

namespace QualaVio.Views.LeftMenus
{
	public partial class PastFeedbacks : ContentPage
	{
        /// <summary>
        /// Replaces the whole MainPage with a new profileHome instead of pushing it, so the current
        /// navigation stack is discarded.
        /// </summary>
        void OnClick(Object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();

        }

        /// <summary>
        /// Pushes the notifications page onto this page's navigation stack; the returned task is
        /// not awaited.
        /// </summary>
        void ClickNotifications(Object sender, EventArgs e)
        {
			Navigation.PushAsync(new Notification_Form());
        }
        public PastFeedbacks()
		{
			InitializeComponent();
            Analytics.Client.Screen(
                         Settings.MobilePhone + " Past Feedback Screen Called",
                     new Segment.Model.Properties() { { "type", "QualaVio App" } });

            // On iOS the badge goes on toolbar item index 1, while Android uses index 0 in
            // OnAppearing. Any exception from the badge call is caught and ignored, so a badge
            // failure never stops the page from loading.
            Device.OnPlatform(
              iOS: () =>
              {
                  try
                  {
                      if (ToolbarItems.Count > 0)
                      {
                          DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1],
                                                                                     Settings.badgeCount.ToString() ?? "",
                                                                                     Color.Red, Color.White);
                      }
                  }
                  catch (Exception)
                  {

                  }

              });

            // The returned task is not awaited, so the cards are added later, whenever the request
            // finishes.
            Get_Past_Feedbacks();
		}
        /// <summary>
        /// Runs on every appearance, so the Android badge picks up the latest Settings.badgeCount
        /// when the user returns to this page.
        /// </summary>
        protected override void OnAppearing()
        {
            Device.OnPlatform(
   
                Android: () =>
                {
                    try
                    {
                        if (ToolbarItems.Count > 0)
                        {
                            DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0],
                                                                                     Settings.badgeCount.ToString() ?? "",
                                                                                     Color.Red, Color.White);
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
        }

        /// <summary>
        /// Shows the loading indicator, posts the request, and adds one card per returned entry to
        /// past_feeds_layout in dataList order. Any exception is caught and logged, and the
        /// indicator is hidden afterwards on every path.
        /// </summary>
        public async Task Get_Past_Feedbacks()
        {
            indicatorLayout.IsVisible = true;
            actIndicator2.IsVisible = true;
            try
            {
                using (var client = new HttpClient())
                {
                    string contentType = "application/json";
                    // The JSON body has two fields, jwtToken and emailId, and emailId is read from
                    // Settings.Email.
                    var parameters = new JObject();
                    parameters.Add("jwtToken", "");
                    parameters.Add("emailId", Settings.Email);
                    var response = await client.PostAsync("https://api.feedback.example/WebServices-0.0.1-SNAPSHOT/api/FeedbackWS/getFeedbackForNotesApp", new StringContent(parameters.ToString(), Encoding.UTF8, contentType));
                    // A non-success status throws here and lands in the catch block, so the user
                    // sees no alert: only the analytics event is sent and the indicator is hidden.
                    response.EnsureSuccessStatusCode();

                    var details = await response.Content.ReadAsStringAsync();
                    var rest = JsonConvert.DeserializeObject<Res_GetPastFeedback>(details);
                    // Only responseCode "102" is treated as having data. Any other code shows the
                    // alert and pops the page.
                    if (rest.responseCode == "102")
                    {
                        Frame frame = null;
                        Grid grid = null;
                        StackLayout stackLayout = null;
                        BoxView boxView = null;
                        Frame frame1 = null;
                        // If dataList is null, foreach throws a NullReferenceException, which the
                        // outer catch handles. An exception part-way through the loop also leaves
                        // any cards already added on screen.
                        foreach (Res_PastFeedback res in rest.dataList)
                        {
                            #region new design
                            frame = new Frame()
                            {
                                BorderColor = Color.FromHex("#007dbf"),
                                HasShadow = false,
                                Padding = 10,

                            };
                            // There are three columns: an auto-width name-and-status stack, an
                            // auto-width divider, and a star column that takes the remaining width
                            // for the details.
                            grid = new Grid();
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                            stackLayout = new StackLayout()
                            {
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Spacing = 0
                            };

                            // Splits the agency name on single spaces and gives each word its own
                            // stacked label, so "North Side Agency" shows as three lines.
                            // Consecutive spaces produce empty labels.
                            string[] names = res.AgencyName.Split(' ');
                            for (int i = 0; i < names.Length; i++)
                            {
                                var label = new Label()
                                {
                                    Text = names[i],
                                    FontSize = 14
                                };
                                stackLayout.Children.Add(label);
                            }

                            frame1 = new Frame()
                            {
                                Margin = new Thickness(0, 10, 0, 10),
                                Padding = 5,
                                HasShadow = false,
                            };
                            Label statusLabel = new Label()
                            {
                                Text = res.FeedbackStatus,
                                FontSize = 12,

                            };
                            // The match is exact and case-sensitive: only "Open" or "Active" gives
                            // the green ACTIVE badge. Any other value, including "open", gives the
                            // red CLOSED badge, and a null status throws.
                            if ((res.FeedbackStatus.Equals("Open")) || (res.FeedbackStatus.Equals("Active")))
                            {
                                frame1.BorderColor = Color.Green;
                                statusLabel.TextColor = Color.Green;
                                statusLabel.Text = "ACTIVE";
                            }
                            else
                            {
                                frame1.BorderColor = Color.Red;
                                statusLabel.TextColor = Color.Red;
                                statusLabel.Text = "CLOSED";
                            }

                            // The status frame is added after the name words, so it sits below
                            // them in the left column.
                            stackLayout.Children.Add(frame1);

                            frame1.Content = statusLabel;

                            // This is a 2-unit-wide vertical rule. The Thickness(10, -10) gives 10
                            // units on each side and a negative vertical margin, so the rule
                            // reaches past the top and bottom of the row.
                            boxView = new BoxView()
                            {
                                Margin = new Thickness(10, -10),
                                Color = Color.FromHex("#007dbf"),
                                WidthRequest = 2
                            };

                            StackLayout ctackLayoutDate = new StackLayout()
                            {
                                Spacing = 0
                            };
                            Label issueDateLabel = new Label()
                            {
                              
                                FontSize = 12
                            };
                            var issueDateString = new FormattedString();
                            // CreatedOn is parsed with DateTime.Parse under the current culture
                            // and shown as an abbreviated month, a two-digit day and the year. A
                            // string that cannot be parsed throws a FormatException, which stops
                            // the loop in the catch block.
                            issueDateString.Spans.Add(new Span { Text = "Issue Date - ", FontAttributes = FontAttributes.Bold, FontSize = 16 }); issueDateString.Spans.Add(new Span { Text = DateTime.Parse(res.CreatedOn).ToString("MMM dd, yyyy"), FontSize = 16 });
                            issueDateLabel.FormattedText = issueDateString;
                            ctackLayoutDate.Children.Add(issueDateLabel);
                            // The Issue and Suggest rows are added only when their text is not
                            // null, empty or whitespace.
                            if (!String.IsNullOrWhiteSpace(res.Issue))
                            {
                                Label issue = new Label()
                                {
                                    FontSize = 12
                                };
                                var issueString = new FormattedString();
                                issueString.Spans.Add(new Span { Text = "Issue - ", FontAttributes = FontAttributes.Bold, FontSize = 16 });
                                issueString.Spans.Add(new Span { Text = res.Issue, FontSize = 16 });
                                issue.FormattedText = issueString;
                                ctackLayoutDate.Children.Add(issue);
                            }
                            if (!String.IsNullOrWhiteSpace(res.Suggest))
                            {
                                Label suggest = new Label()
                                {
                                    FontSize = 12
                                };
                                var suggestString = new FormattedString();
                                suggestString.Spans.Add(new Span { Text = "Suggesstions - ", FontAttributes = FontAttributes.Bold, FontSize = 16 });
                                suggestString.Spans.Add(new Span { Text = res.Suggest, FontSize = 16 });
                                suggest.FormattedText = suggestString;
                                ctackLayoutDate.Children.Add(suggest);
                            }
                            // The reply block appears only when a response exists. The replied-on
                            // date row is added before the response only when RepliedOn is also
                            // non-blank.
                            if (!String.IsNullOrWhiteSpace(res.FeedbackResponse))
                            {
                                if (!String.IsNullOrWhiteSpace(res.RepliedOn))
                                {
                                    Label repliedOn = new Label()
                                    {
                                        FontSize = 12
                                    };
                                    var repliedOnString = new FormattedString();
                                    repliedOnString.Spans.Add(new Span { Text = "Issue Date - ", FontAttributes = FontAttributes.Bold, FontSize = 16 }); repliedOnString.Spans.Add(new Span { Text = DateTime.Parse(res.RepliedOn).ToString("MMM dd, yyyy"), FontSize = 16 });
                                    repliedOn.FormattedText = repliedOnString;
                                    ctackLayoutDate.Children.Add(repliedOn);
                                }
                                // The HTML is converted to plain text and written back into the
                                // model object before it is displayed.
                                res.FeedbackResponse = HtmlToPlainText(res.FeedbackResponse);
                                Label responseLabel = new Label()
                                {
                                    FontSize = 12
                                };
                                var responseString = new FormattedString();
                                responseString.Spans.Add(new Span { Text = "Response - ", FontAttributes = FontAttributes.Bold, FontSize = 16 });
                                responseString.Spans.Add(new Span { Text = res.FeedbackResponse, FontSize = 16 });
                                responseLabel.FormattedText = responseString;
                                ctackLayoutDate.Children.Add(responseLabel);
                            }
                            if (!String.IsNullOrWhiteSpace(res.attachments))
                            {
                                res.attachments = res.attachments.Replace("/", "");
                            }
                            // All three parts share row 0 and take columns 0, 1 and 2, matching
                            // the column definitions above.
                            grid.Children.Add(stackLayout, 0, 0);
                            grid.Children.Add(boxView, 1, 0);
                            grid.Children.Add(ctackLayoutDate, 2, 0);
                            frame.Content = grid;

                            past_feeds_layout.Children.Add(frame);
                            #endregion

                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "No feedbacks are posted previously", "OK");
                        await Navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
				// The exception's message and stack trace are sent to Segment under the phone
				// number. The exception is not rethrown, so the user gets no message.
				Analytics.Client.Track(
					Settings.MobilePhone, "Exception",
					new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message }, { "Exception Class", "Past Feedback" }, { "Exception Line", "114" } });

			}
            // This is reached after success, after the alert path, and after a caught exception.
            indicatorLayout.IsVisible = false;
            actIndicator2.IsVisible = false;
        }

        /// <summary>
        /// Decodes HTML entities first, then removes whitespace between tags, then turns line
        /// breaks into newlines, then strips all remaining tags. For example,
        /// "&lt;p&gt;Hi&lt;br/&gt;Thanks&lt;/p&gt;" becomes "Hi", a newline, "Thanks". Because
        /// decoding comes first, an encoded "&amp;lt;b&amp;gt;" becomes "&lt;b&gt;" and is then
        /// stripped as a tag.
        /// </summary>
        private static string HtmlToPlainText(string html)
        {
            // Matches <br>, <br/>, <br /> and the same forms in all-uppercase BR; mixed case such
            // as <Br> is not matched and is removed later as an ordinary tag.
            var breaks = new Regex(@"<(br|BR)\s{0,1}\/{0,1}>", RegexOptions.Multiline);
            // Matches from "<" to the next ">" or to the end of a line, so an unclosed "<" also
            // removes the rest of that line.
            var tags = new Regex("<[^>]*(>|$)", RegexOptions.Multiline);
            // \W matches any non-word character, so punctuation as well as whitespace between a
            // ">" and the next "<" is collapsed. For example, "</b>. <i>" becomes "</b><i>".
            var whitespace = new Regex(@"(>|$)(\W|\n|\r)+<", RegexOptions.Multiline);

            var output = html;
            output = WebUtility.HtmlDecode(output);
            output = whitespace.Replace(output, "><");
            output = breaks.Replace(output, Environment.NewLine);
            output = tags.Replace(output, string.Empty);
            return output;
        }

    }
}
