/*
 * Shows the details of one sent message and links to its attachments. The constructor fills the
 * labels from the parallel static arrays on SendMsg_Form at the given index, then starts
 * CallServiceAsync without awaiting it. CallServiceAsync posts a form to the message lookup
 * service and adds one tappable "View attachment" label per attachment, with the attachment URL
 * stored in the label's StyleId. Url_Tapped reads that StyleId back and opens it in the system
 * browser.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using Newtonsoft.Json;
using SignaturePad.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Messages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OutboxDetails_forms : ContentPage
    {
        AddElements addElements = new AddElements();

        /// <summary>
        /// One recognizer is shared by every attachment label, so the handler must get the URL from
        /// the tapped label rather than from the recognizer.
        /// </summary>
        TapGestureRecognizer UrlTapped = new TapGestureRecognizer();
        WebView browser = new WebView
        {
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill,
            HeightRequest = 300,
            WidthRequest = 200,
            Margin = 10
        };
        /// <summary>
        /// Index into every SendMsg_Form array used here, so it must be in range for all of them.
        /// </summary>
        private int messageIndex;
        public OutboxDetails_forms(int index)
        {
            messageIndex = index;
            InitializeComponent();
            lblFrom.Text = SendMsg_Form.strArrayCompanyName[messageIndex];
            lblEntry.Text = SendMsg_Form.strArrayMessageTitle[messageIndex];
            EntryMessage.Text = SendMsg_Form.strArrayMessageDesc[messageIndex];

            UrlTapped.Tapped += Url_Tapped;
            // The continuation runs only when the task faults, for example on a network error or a
            // non-success status. It moves the alert to the main thread because the continuation
            // may run on another thread.
            CallServiceAsync().ContinueWith(t =>
            {
                t.Exception.GetBaseException();
                Device.BeginInvokeOnMainThread(async () => await DisplayAlert("Alert!", "Web service is down, please try again after some time.", "Ok"));
            }, System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
        }

        private class JsonResponseComposeMsg
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public string EmployeeUniqueId { get; set; }
        }

        private class JsonResponseSendMsg
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public JsonResponseMsgSendDetails[] dataList { get; set; }
        }

        internal async System.Threading.Tasks.Task CallServiceAsync()
        {

            using (var client = new HttpClient())
            {
                // Every field except sessionId and the fixed boxType comes from the same
                // messageIndex.
                var content = new FormUrlEncodedContent(new[] {

                    new KeyValuePair<string, string>("clientIdentifier", SendMsg_Form.strArrayFromIdentifier[messageIndex]),
                    new KeyValuePair<string,string>("sessionId" , Settings.SessionId),
                    new KeyValuePair<string, string>("patientId", SendMsg_Form.strArrayPatientId[messageIndex]),
                    new KeyValuePair<string, string>("boxType", "Outbox"),
                    new KeyValuePair<string, string>("patientIdentifier", SendMsg_Form.strPatientIdentifier[messageIndex]),
                    new KeyValuePair<string, string>("messageId", SendMsg_Form.strArrayMesId[messageIndex]),
                });
                var result = await client.PostAsync("https://api.messaging.example/WebServices-0.0.1-SNAPSHOT/api/messages/getMessageById", content);
                // A non-success status throws here, which faults the task and triggers the
                // constructor's alert.
                result.EnsureSuccessStatusCode();
                var resultContent = await result.Content.ReadAsStringAsync();
                var response = JsonConvert.DeserializeObject<JsonResponseSendMsg>(resultContent);
                // Attachment labels are added only for code "102"; any other code leaves the
                // layout unchanged.
                if (response.ResponseCode.Equals("102"))
                {
                    try
                    {
                        // Each attachment of each returned message adds one label; two messages
                        // with one and two attachments give three labels. Errors while building
                        // are caught below and alerted directly.
                        foreach (var item in response.dataList)
                        {
                            foreach (var item1 in item.messageAttachment)
                            {
                                var attchmnt = item1.url;

                                Label v = addElements.addLabels("View attachment", "#808080", 15);
                                attachmentLayout.Children.Add(v);
                                v.Margin = new Thickness(2, 0, 0, 0);
                                // Url_Tapped reads this value back as the URL to open.
                                v.StyleId = attchmnt.ToString();
                                v.GestureRecognizers.Add(UrlTapped);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        ex.GetBaseException();
                        await DisplayAlert("Alert!", "Web service is down, please try again after some time.", "Ok");
                    }
                }
            }
        }
        public void Url_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The cast holds because the recognizer is attached only to the labels built
                // above.
                Browser.OpenAsync(((Label)sender).StyleId);
            }
            catch (Exception)
            {
            }
        }
    }


}
