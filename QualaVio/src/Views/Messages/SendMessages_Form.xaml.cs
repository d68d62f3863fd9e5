/*
 * Loads the signed-in user's inbox from a web service and shows it in a list. Each message's
 * fields go into parallel static arrays, where one index describes one message. Tapping a row or
 * its button finds that message's index by its id. An unread message is first marked read through
 * a second service call, which also lowers the badge count. The details page then opens with that
 * index. The delete toolbar item posts the selected id and sender pairs as JSON and reloads the
 * inbox.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Numerics;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Newtonsoft.Json;

using Xamarin.Forms.Xaml;
using QualaVio.Models.Responses;
using QualaVio.Models;

namespace QualaVio.Views.Messages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SendMessages_Form : ContentPage
	{
        List<string> inboxList = new List<string>();
        ObservableCollection<string> Items;
        public static string strTimeDate = "";
        public static string strMessage = "", strMessageFrom = "";
        public static string strSenderName = "", strMessageTitle = "";
        public static string strMessageId = "";

        /// <summary>
        /// Parallel arrays filled by CallServiceAsync. For any i, every array's element i belongs
        /// to the same message. They are reallocated on each successful load, so an index is only
        /// meaningful against the latest load.
        /// </summary>
        public static string[] strArrayMessageFrom, strArrayPatientId;
        public static string[] strArrayFromIdentifier, strArrayMesId, strArraySenderName, strArrayCompanyName, strIsView;
        public static string[] strArrayMessageTitle, strArrayMessage, strArrayMessageDesc;
        public static string[] strPatientIdentifier, strUserType, strAssessorUUID, strToIdentifier;
        public static string[] str_img_sources;
        HashSet<string> hash = new HashSet<string>();
        bool isLoading;

        /// <summary>
        /// The row most recently tapped in OnStackClicked; its background is set to white when it
        /// is tapped.
        /// </summary>
        StackLayout entity;
        /// <summary>
        /// Receives two kinds of value: the tapped row's ClassId in OnStackClicked, and each
        /// message's isView text on every load.
        /// </summary>
        public List<string> isViewList = new List<string>();
        /// <summary>
        /// Cleared at the start of each load and refilled with message ids in response order.
        /// </summary>
        public List<string> messageID_List = new List<string>();
        /// <summary>
        /// Kept as a field, so a message whose createdOn is blank is shown with the previous
        /// message's date. If the first message is blank, it shows DateTime's default value.
        /// </summary>
        DateTime createdDate;

        /// <summary>
        /// Removed from the toolbar at the start of every load and after a successful delete.
        /// </summary>
        ToolbarItem delete_Tool = new ToolbarItem() { Name = "Delete", Icon = "delete_white.png", Order = ToolbarItemOrder.Primary, Priority = 1 };
        public List<Delete_Msg_Model> list_delete_msg = new List<Delete_Msg_Model>();
        
        /// <summary>
        /// Paired by position with delete_msgfromIdentifier. Delete_Tool_Activated reads element i
        /// of both lists for one message, so the two must grow together. Both are cleared at the
        /// start of each load.
        /// </summary>
        public List<string> delete_msgId = new List<string>();
        public List<string> delete_msgfromIdentifier = new List<string>();

        /// <summary>
        /// Cleared in OnAppearing; loadMoreClicked reads its count.
        /// </summary>
        public List<JsonResponseSendMsgList> messageListSource = new List<JsonResponseSendMsgList>();

        public SendMessages_Form ()
		{
            NavigationPage.SetBackButtonTitle(this, "Back");
            InitializeComponent();
            // Hooked once here, so the handler is attached only once however often the page
            // reappears.
            delete_Tool.Activated += Delete_Tool_Activated;
        }


        /// <summary>
        /// The button's ClassId carries a message id. A linear scan of strArrayMesId stops at the
        /// first match, and that position becomes the index used for every parallel array. For
        /// example, ids {"a","b","c"} with ClassId "b" give target 1.
        /// </summary>
        private async void btnView(object sender, EventArgs e)
        {
            Button btn = (Button)sender;

            String btIndex = btn.ClassId;
            int ij = 0, target = 0, count = 0;
            while (count == 0)
            {
                if (strArrayMesId[ij].Equals(btIndex))
                {
                    count = 1;
                    target = ij;
                }
                ij++;
            }

            try
            {


                if (strIsView[target].Equals("Unread"))
                {
                    // Exceptions from the mark-as-read call reach this catch; the details page
                    // opens only after the service answers "102".
                    await CallServiceReadUnReadAsync(target);
                }
                else
                {
                    // Pushed without awaiting, so a failure during navigation is not caught by the
                    // catch below.
                    Navigation.PushAsync(new Inbox_Details_Form(target));
                }

            }
            catch (Exception er)
            {
                // The base exception is fetched but not used. The catch's real work is hiding the
                // loading overlay and telling the user.
                er.GetBaseException();
                overlay.IsVisible = false;
                activity_indicator.IsRunning = false;
                activity_indicator.IsVisible = false;
                loadingLabel.IsVisible = false;
                DisplayAlert("Message", "Messages not found", "Ok");
            }
        }

        /// <summary>
        /// Handles a tap on a whole list row. The row's ClassId is the message id, and the row
        /// turns white at once, before the mark-as-read call finishes. The id scan works as in
        /// btnView. A "Read" status and any other non-"Unread" value both open the details page
        /// directly.
        /// </summary>
        private async void OnStackClicked(object sender, EventArgs e)
        {
            try
            {
                entity = (StackLayout)sender;
                isViewList.Add(entity.ClassId);

                String btId = entity.ClassId;
                entity.BackgroundColor = Color.White;
                int ij = 0, target = 0, count = 0;
                while (count == 0)
                {
                    if (strArrayMesId[ij].Equals(btId))
                    {
                        count = 1;
                        target = ij;
                    }
                    ij++;
                }

                try
                {
                    if (strIsView[target].Equals("Unread"))
                    {
                        await CallServiceReadUnReadAsync(target);
                    }
                    else if (strIsView[target].Equals("Read"))
                    {
                        await Navigation.PushAsync(new Inbox_Details_Form(target));
					}
                    else
                    {
						await Navigation.PushAsync(new Inbox_Details_Form(target));
                    }


				}
                catch (Exception er)
                {
                    // Errors from the scan, the mark-as-read call or navigation land here. The
                    // outer catch swallows anything thrown by this handler, including the alert.
                    er.GetBaseException();
                    overlay.IsVisible = false;
                    activity_indicator.IsRunning = false;
                    activity_indicator.IsVisible = false;
                    loadingLabel.IsVisible = false;
                    await DisplayAlert("Message", "Messages not found", "Ok");
                }
            }
			catch (Exception) { }
        }

        /// <summary>
        /// Response shape shared by the inbox, mark-as-read and delete calls; only the inbox call
        /// uses messageList.
        /// </summary>
        private class JsonResponseSendMsg
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public JsonResponseSendMsgList[] messageList { get; set; }
        }
        /// <summary>
        /// Loads the inbox in these steps: show the overlay, clear selection state, post the form,
        /// hide the overlay, and log the result. On code "102" it fills the parallel arrays,
        /// formats each message for display and binds the list. Any other code shows an alert
        /// instead.
        /// </summary>
        public async Task CallServiceAsync()
        {

            overlay.IsVisible = true;
            activity_indicator.IsRunning = true;
            activity_indicator.IsVisible = true;
            loadingLabel.IsVisible = true;

            int ik = 0;
            // Clearing the delete selection and removing the toolbar item here stops ids picked
            // before a reload from being sent for deletion afterwards.
            delete_msgId.Clear();
            delete_msgfromIdentifier.Clear();
            messageID_List.Clear();
            ToolbarItems.Remove(delete_Tool);


            using (var cl = new HttpClient())
            {
                // The mailbox is chosen by the stored email and the fixed box type "Inbox"; the
                // session token travels as a form field.
                var parms = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("emailId", Utils.Settings.Email),
                    new KeyValuePair<string, string>("boxType", "Inbox"),
                    new KeyValuePair<string, string>("jwtToken", Utils.Settings.SessionId)
                });

                // A non-success status throws here with the overlay still shown; the delete
                // handler calls this without awaiting, so there that exception is never
                // observed.
                HttpResponseMessage render = await cl.PostAsync("https://api.msgportal.example/WebServices-0.0.1-SNAPSHOT/api/messages/assessorInboxForApp", parms);
                render.EnsureSuccessStatusCode();

                var rawDataArgument = await render.Content.ReadAsStringAsync();
                var response = JsonConvert.DeserializeObject<JsonResponseSendMsg>(rawDataArgument);
                String str_responseCode = response.ResponseCode;

                // The overlay is hidden before the code is checked, so the "No Message(s) Found"
                // alerts appear over the bare page.
                overlay.IsVisible = false;
                activity_indicator.IsRunning = false;
                activity_indicator.IsVisible = false;
                loadingLabel.IsVisible = false;

                // The event is keyed by the stored phone number and records the service's message
                // and code, whatever the outcome.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS messages/assessorInboxForApp", new Segment.Model.Properties
                    {
                    { "User Email", Utils.Settings.Email },
                    { "Response Message", response.ResponseMessage },
                    { "Response Code", response.ResponseCode }
                });

                if (str_responseCode.Equals("102"))
                {
                    // Every array is sized to the message count. A response of "102" with an empty
                    // list gives zero-length arrays and falls to the "No Messages Found" branch
                    // below.
                    strArrayMesId = new String[response.messageList.Length];
                    strArrayPatientId = new String[response.messageList.Length];
                    strArrayMessageFrom = new String[response.messageList.Length];
                    strArrayFromIdentifier = new String[response.messageList.Length];
                    strArraySenderName = new String[response.messageList.Length];
                    strArrayCompanyName = new String[response.messageList.Length];
                    strArrayMessageTitle = new String[response.messageList.Length];
                    strArrayMessageDesc = new String[response.messageList.Length];
                    strPatientIdentifier = new String[response.messageList.Length];
                    strUserType = new String[response.messageList.Length];
                    strAssessorUUID = new String[response.messageList.Length];
                    strToIdentifier = new String[response.messageList.Length];
                    strIsView = new String[response.messageList.Length];
                    str_img_sources = new String[response.messageList.Length];

                    // ik advances once per message, so it always equals the message's position in
                    // response.messageList.
                    foreach (var item in response.messageList)
                    {
                        inboxList.Add(item.isView);
                        // These static strings receive the array object's ToString text, not any
                        // message field.
                        strTimeDate = response.messageList.ToString();
                        strMessage = response.messageList.ToString();
                        strMessageFrom = response.messageList.ToString();
                        strSenderName = response.messageList.ToString();
                        strMessageTitle = response.messageList.ToString();

                        strArrayMesId[ik] = item.messageId;
                        strArrayPatientId[ik] = item.patientId;
                        strArrayMessageFrom[ik] = item.messageFrom;
                        strArrayFromIdentifier[ik] = item.fromIdentifier;
                        strArraySenderName[ik] = item.senderName;
                        strArrayCompanyName[ik] = item.companyName;
                        strIsView[ik] = item.isView;
                        strArrayMessageTitle[ik] = item.messageTitle;
                        strArrayMessageDesc[ik] = item.message;
                        strPatientIdentifier[ik] = item.patientIdentifier;
                        strUserType[ik] = item.userType;
                        strAssessorUUID[ik] = item.assessorUUID;
                        strToIdentifier[ik] = item.toIdentifier;
                        str_img_sources[ik] = item.logoImage;

                        messageID_List.Add(item.messageId);
                        ik = ik + 1;
                    }

                    // Second pass over the same list. It rewrites createdOn as a three-letter
                    // month, two-digit day and four-digit year, and sets bgColor for the bound
                    // rows. Only an isView of exactly "Read" gets white; every other value gets
                    // the grey shade.
                    for (int i = 0; i < response.messageList.Length; i++)
                    {
                        isViewList.Add(response.messageList[i].isView);
                        if (!string.IsNullOrWhiteSpace(response.messageList[i].createdOn))
                        {
                            createdDate = DateTime.Parse(response.messageList[i].createdOn);
                        }
                        response.messageList[i].createdOn = createdDate.ToString("MMM dd, yyyy");

                        if (response.messageList[i].isView.Equals("Read"))
                        {
                            response.messageList[i].bgColor = "#fff";
                        }
                        else
                        {
                            response.messageList[i].bgColor = "#dee0e2";
                        }
                    }

                    if (response.messageList.Length != 0)
                    {
                        messagesListInbox.IsVisible = true;
                        // The ListView is bound to the response array itself, so the formatting
                        // and colours set above are what the rows display.
                        messagesListInbox.ItemsSource = response.messageList;
                    }
                    else
                    {
                        messagesListInbox.IsVisible = false;
                        await DisplayAlert("Message", "No Messages Found", "Ok");
                    }
                }
                else
                {
                    await DisplayAlert("Message", "No Message Found", "Ok");

                    overlay.IsVisible = false;
                    activity_indicator.IsRunning = false;
                    activity_indicator.IsVisible = false;
                    loadingLabel.IsVisible = false;
                    // Reached for any code other than "102". The overlay is already hidden at this
                    // point; separators are turned off.
                    messagesListInbox.SeparatorVisibility = SeparatorVisibility.None;    
                }
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Opens the compose page; when it is popped, OnAppearing runs again and reloads the
            // inbox.
            await Navigation.PushAsync(new ComposeMsg_Form());
        }
        /// <summary>
        /// Marks the message at index as read on the server. The sender, message id and
        /// strPatientIdentifier entry are taken from the parallel arrays at that index. On "102" it
        /// lowers the badge count and opens the details page. Any other code only hides the
        /// overlay, leaves the page where it is and shows nothing. strIsView is not changed here,
        /// so the status is refreshed only by the next load.
        /// </summary>
        public async Task CallServiceReadUnReadAsync(int index)
        {
            overlay.IsVisible = true;
            activity_indicator.IsRunning = true;
            activity_indicator.IsVisible = true;
            loadingLabel.IsVisible = true;

            using (var cl = new HttpClient())
            {
                var parms = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("fromIdentifier", strArrayFromIdentifier[index]),
                    new KeyValuePair<string, string>("messageId", strArrayMesId[index]),
                    new KeyValuePair<string, string>("toIdentifier", strPatientIdentifier[index]),
                    new KeyValuePair<string, string>("jwtToken", Utils.Settings.SessionId)
                });
                HttpResponseMessage render = await cl.PostAsync("https://api.msgportal.example/WebServices-0.0.1-SNAPSHOT/api/messages/messageMarkAsRead", parms);
                render.EnsureSuccessStatusCode();
                var rawDataArgument = await render.Content.ReadAsStringAsync();
                var response = JsonConvert.DeserializeObject<JsonResponseSendMsg>(rawDataArgument);
                String RespCode = response.ResponseCode;
                overlay.IsVisible = false;
                activity_indicator.IsRunning = false;
                activity_indicator.IsVisible = false;
                loadingLabel.IsVisible = false;

                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS messages/messageMarkAsRead", new Segment.Model.Properties
                {
                    { "User Email", Utils.Settings.Email },
                    { "Response Message", response.ResponseMessage },
                    { "Response Code", response.ResponseCode }
                });

                if (RespCode.Equals("102"))
                {
                    // The badge never goes below zero: 3 becomes 2, and 0 stays 0.
                    if (Utils.Settings.messageBadge > 0)
                    {
                        Utils.Settings.messageBadge = Utils.Settings.messageBadge - 1;
                    }
                    else
                    {
                        Utils.Settings.messageBadge = 0;
                    } 

					await Navigation.PushAsync(new Inbox_Details_Form(index));


				}
            }
        }
        /// <summary>
        /// Reads the selected item's text but changes nothing; opening a message goes through the
        /// row and button taps.
        /// </summary>
        private void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem.ToString();
        }
        protected override async void OnAppearing()
        {
            // Cleared before the load, so messageListSource is empty each time the page appears.
            messageListSource.Clear();

            base.OnAppearing();
            // The page shows at once with the overlay while the list loads; this runs on every
            // return from the details or compose page.
            try
            {
                await CallServiceAsync(); //Service calling
            }
            catch (Exception)
            {
                // Covers a failed request, a non-success status, a response that cannot be parsed,
                // and any error while filling or binding the list.
                overlay.IsVisible = false;
                activity_indicator.IsRunning = false;
                activity_indicator.IsVisible = false;
                loadingLabel.IsVisible = false;
                await DisplayAlert("Message", "No Message Found", "Ok");
            }
        }

        void msg_Image_Tapped(System.Object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// Serialized as the delete request's JSON body: an array of id and sender pairs plus the
        /// box type "inbox".
        /// </summary>
        public class Json_Delete_Model
        {
            public Delete_Msg_Model[] messageIdList { get; set; }
            public String type { get; set; }
        }
        public class Delete_Msg_Model
        {
            public String messageId { get; set; }
            public String fromIdentifier { get; set; }
        }

        /// <summary>
        /// Builds one id and sender pair per selected message from the two parallel delete lists,
        /// in selection order. It posts them as JSON, logs the result and reloads the inbox. Only a
        /// "102" response shows the success alert and removes the toolbar item; the log, overlay
        /// reset and reload run for any code.
        /// </summary>
        private async void Delete_Tool_Activated(object sender, EventArgs e)
        {
            overlay.IsVisible = true;
            activity_indicator.IsRunning = true;
            activity_indicator.IsVisible = true;
            loadingLabel.IsVisible = true;

            try
            {
                // With nothing selected, no request is made; the user is asked to tap an image to
                // select one.
                if (delete_msgId.Count > 0)
                {
                    List<Delete_Msg_Model> list_delete = new List<Delete_Msg_Model>();
                    for (int i = 0; i < delete_msgId.Count; i++)
                    {
                        Delete_Msg_Model delete_Msg_Model = new Delete_Msg_Model();

                        delete_Msg_Model.messageId = delete_msgId[i];
                        // Assumes delete_msgfromIdentifier holds at least as many entries as
                        // delete_msgId, since both are read at the same position.
                        delete_Msg_Model.fromIdentifier = delete_msgfromIdentifier[i];

                        list_delete.Add(delete_Msg_Model);
                    }


                    Json_Delete_Model json_delete_model = new Json_Delete_Model();
                    json_delete_model.type = "inbox";
                    json_delete_model.messageIdList = list_delete.ToArray();
                    var contentType = "application/json";
                    var json = JsonConvert.SerializeObject(json_delete_model);


                    using (var cl = new HttpClient()) 
                    {
                        HttpResponseMessage render = await cl.PostAsync("https://api.msgportal.example/WebServices-0.0.1-SNAPSHOT/api/messages/deleteMessage",
                          new StringContent(json, Encoding.UTF8, contentType));
                        render.EnsureSuccessStatusCode();
                        var rawResponseMessage = await render.Content.ReadAsStringAsync();
                        var response = JsonConvert.DeserializeObject<JsonResponseSendMsg>(rawResponseMessage);
                        
                        if (response.ResponseCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Your messages deleted succussfully.", "Ok");
                            ToolbarItems.Remove(delete_Tool);
                            
                        }

                        Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS messages/deleteMessage", new Segment.Model.Properties
                        {
                            { "User Email", Utils.Settings.Email },
                            { "Response Message", response.ResponseMessage },
                            { "Response Code", response.ResponseCode }
                        });

                        overlay.IsVisible = false;
                        activity_indicator.IsRunning = false;
                        activity_indicator.IsVisible = false;
                        loadingLabel.IsVisible = false;

                        CallServiceAsync();
                    }
                }
                else
                {
                    await DisplayAlert("Message", "Please tap on a image to select a message to delete", "Ok");
                }
            }
            catch (Exception)
            {
                // Any failure in building, sending or parsing the delete request ends here with
                // the overlay hidden.
                overlay.IsVisible = false;
                activity_indicator.IsRunning = false;
                activity_indicator.IsVisible = false;
                loadingLabel.IsVisible = false;
                await DisplayAlert("Message", "Messages could not be deleted", "Ok");
            }
        }

		/// <summary>
		/// Reads messageListSource.Count into a local and does nothing further with it.
		/// </summary>
		private async void loadMoreClicked(object sender, EventArgs e)
		{
            try
            {
                int count = messageListSource.Count;
            }
            catch (Exception er)
            {

            }
        }
    }
}
