/*
 * Displays one inbox message, picked by an index into parallel static arrays kept by
 * SendMessages_Form, and loads that message's attachments from a web service. The constructor
 * fills the sender, title and body from those arrays, then starts the load without waiting for it.
 * A wrapper hides the loading overlay and shows an alert if the load fails. On success, each
 * attachment URL becomes a grey tappable label that keeps its URL in StyleId. One shared tap
 * recognizer reads that StyleId and opens the URL in a browser.
 */
#region Namespaces
using QualaVio.Models.OtherModels;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
#endregion

namespace QualaVio.Views.Messages
{
    public partial class Inbox_Details_Form : ContentPage
    {
        #region Account Overview Variables
        public static List<JsonResponseMsgSendDetails> imagesList = new List<JsonResponseMsgSendDetails>();
        /// <summary>
        /// Position in SendMessages_Form's parallel arrays. Every array read on this page uses it,
        /// so each array must hold at least index + 1 entries when the page loads and when Reply is
        /// clicked.
        /// </summary>
        int messageIndex;
        string[] imageUrl;
        private AddElements addElements = new AddElements();
        /// <summary>
        /// One recognizer instance is attached to every attachment label. Url_Tapped tells the
        /// labels apart only through the sender's StyleId.
        /// </summary>
        private TapGestureRecognizer UrlTapped = new TapGestureRecognizer();
        WebView browser = new WebView
        {
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill,
            HeightRequest = 300,
            WidthRequest = 200,
            Margin = 10
        };
        #endregion

        #region Page Load
        public Inbox_Details_Form(int index)
        {
            messageIndex = index;

            // Must run before the lines below, because it creates the named controls they write
            // to.
            InitializeComponent();

            UrlTapped.Tapped += Url_Tapped;

            lblFrom.Text = SendMessages_Form.strArrayCompanyName[messageIndex];
            lblEntry.Text = SendMessages_Form.strArrayMessageTitle[messageIndex];
            EntryMessage.Text = SendMessages_Form.strArrayMessageDesc[messageIndex];
            // Not awaited, so the constructor returns before the request finishes, and attachment
            // labels appear later.
            LoadDetailsAsync();
        }

        /// <summary>
        /// Declared async void so the constructor can start it. Catching here keeps a failed load
        /// from escaping to the UI context.
        /// </summary>
        private async void LoadDetailsAsync()
        {
            try
            {
                await CallServiceAsync();
            }
            catch (Exception)
            {
                // A throw can happen before CallServiceAsync hides the overlay itself, so it is
                // hidden again here.
                indicatorLayout.IsVisible = false;
                activity_indicator.IsRunning = false;
                activity_indicator.IsVisible = false;
                await DisplayAlert("Error", "Unable to load the message details.", "OK");
            }
        }
        #endregion

        #region Click events handler
        private void Handle_Clicked(object sender, EventArgs e)
        {
           // The sender comes from the array, and the title comes from the label, which the
           // constructor filled from the same array slot.
           Navigation.PushAsync(new ComposeMsg_Form(messageIndex, SendMessages_Form.strArrayCompanyName[messageIndex], lblEntry.Text));
        }

        public void Url_Tapped(Object sender, EventArgs e)
        { 
            try
            {
                // StyleId holds the attachment URL that CallServiceAsync assigned when it built
                // this label.
                var labelUrl = ((Label)sender).StyleId;
                indicatorLayout.IsVisible = true;
                activity_indicator.IsVisible = true;
                activity_indicator.IsRunning = true;
                Xamarin.Essentials.Browser.OpenAsync(labelUrl); 
                indicatorLayout.IsVisible = false;
                activity_indicator.IsVisible = false;
                activity_indicator.IsRunning = false;
            }
            catch (System.Exception exc)
            {
            }
        }

        #endregion

        #region Service Calling
        /// <summary>
        /// Shows the loading overlay, then posts the selected message's keys to fetch its
        /// attachments. Any HTTP failure, bad JSON or missing ResponseCode throws out of this
        /// method. The constructor starts it through a wrapper that hides the overlay and shows
        /// an error message when it throws.
        /// </summary>
        internal async System.Threading.Tasks.Task CallServiceAsync()
        {
            indicatorLayout.IsVisible = true;
            activity_indicator.IsRunning = true;
            activity_indicator.IsVisible = true;
            using (HttpClient cl = new HttpClient())
            {
                // Every field except the session id and the fixed box type is read from the arrays
                // at messageIndex.
                FormUrlEncodedContent content = new FormUrlEncodedContent(new[]
{
new KeyValuePair<string, string> ( "clientIdentifier", SendMessages_Form.strArrayFromIdentifier[messageIndex]),
new KeyValuePair<string, string> ( "sessionId", Settings.SessionId),
new KeyValuePair<string, string> ( "patientId",  SendMessages_Form.strArrayPatientId[messageIndex]),
new KeyValuePair<string, string> ( "boxType", "Inbox"),
new KeyValuePair<string, string> ( "patientIdentifier", SendMessages_Form.strPatientIdentifier[messageIndex]),
new KeyValuePair<string, string> ( "messageId", SendMessages_Form.strArrayMesId[messageIndex]),
});
                HttpResponseMessage httpResponse = await cl.PostAsync("https://api.messaging.example/WebServices-0.0.1-SNAPSHOT/api/messages/getMessageById", content);
                // A non-success status throws here. LoadDetailsAsync catches it and shows the
                // error alert.
                httpResponse.EnsureSuccessStatusCode();
                var contents = await httpResponse.Content.ReadAsStringAsync();

                var result =
                    JsonConvert.DeserializeObject<JsonResponseSendMsg>(contents);
                string response = result.ResponseCode;

                indicatorLayout.IsVisible = false;
                activity_indicator.IsRunning = false;
                activity_indicator.IsVisible = false;

                // Attachment labels are built only when the code equals "102". Any other code
                // leaves the page with no attachments and no message.
                if (response.Equals("102"))
                {
                    // Failures while reading attachments are sent to analytics instead of alerting
                    // the user. Labels added before the failure stay on screen.
                    try
                    {
                        foreach (var webFullDetails in result.dataList)
                        {
                            foreach (var att in webFullDetails.messageAttachment)
                            {
                                String allUrls = att.url;
                                // The user type decides the url format. For "Assessor", url is a
                                // JSON array of objects, each with a "url" property. Otherwise it
                                // is a single URL string.
                                if (SendMessages_Form.strUserType[messageIndex].Equals("Assessor"))
                                {
                                    JArray attachmentUrls = JArray.Parse(allUrls);

                                    for (int app = 0; app < attachmentUrls.Count; app++)
                                    {
                                        // Numbering restarts for each attachment record. For
                                        // example, a two-element array gives "View attachment 1"
                                        // and "View attachment 2", but two records holding one URL
                                        // each both show "View attachment 1".
                                        int attachmentNumber = app + 1;
                                        Label attachmentLabel = addElements.addLabels("View attachment " + attachmentNumber, "#808080", 15);
                                        attachmentLayout.Children.Add(attachmentLabel);
                                        attachmentLabel.Margin = new Thickness(2, 5, 0, 0);
                                        attachmentLabel.StyleId = attachmentUrls[app]["url"].ToString();
                                        attachmentLabel.GestureRecognizers.Add(UrlTapped);
                                    }
                                }
                                else
                                {
                                    // A null or blank url adds no label. Each non-blank url adds
                                    // exactly one label, numbered 1.
                                    if (!String.IsNullOrWhiteSpace(allUrls))
                                    {
                                        int i = 1;
                                            Label attachmentLabel = addElements.addLabels("View attachment " + i, "#808080", 15);
                                            attachmentLayout.Children.Add(attachmentLabel);
                                            attachmentLabel.Margin = new Thickness(2, 5, 0, 0);
                                        attachmentLabel.StyleId = allUrls;
                                        attachmentLabel.GestureRecognizers.Add(UrlTapped);
                                    }
                                  
                                }
                            }

                        } 
                    }
                    catch (Exception exc)
                    {
                        exc.GetBaseException();
                        // The phone number is the tracked user id. The email, exception message,
                        // stack trace and class label go along as properties.
                        Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                        {
                            {
                                "User Email", Settings.Email
                            },
                             {
                                "Exception Message ", exc.Message
                            },
                              {
                                "Exception ", exc.StackTrace
                            },
                               {
                                "Exception Class", "Inbox_Details"
                            }
                            ,
                               {
                                "Exception Line", "188"
                            }
                        });
                      
                    }
                  
                }
            }
        }

        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem;
        }

        /// <summary>
        /// Target shape of the service's JSON reply. If dataList is missing it stays null, and the
        /// foreach over it throws inside the guarded block, which reports the error to analytics.
        /// </summary>
        class JsonResponseSendMsg
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public JsonResponseMsgSendDetails[] dataList { get; set; }

        }

        #endregion
    }
}
