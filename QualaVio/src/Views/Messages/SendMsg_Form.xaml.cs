/*
 * Loads the signed-in user's outbox from a web service and shows it in a list. From that list the
 * user can open a message or select several messages and delete them. OnAppearing calls
 * ReloadAsync, and ReloadAsync calls CallSMSAsync, which fills a set of static arrays that share
 * one position per message and binds the formatted entries to the ListView. Row taps look up a
 * message's position by id and open the details page with that position. Image taps toggle a
 * selection held in two parallel lists, and the delete toolbar item shows only while that
 * selection is non-empty. Deleting posts the selection as JSON and then reloads, which clears the
 * selection.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using Newtonsoft.Json;
using Segment;
using Segment.Model;
using Xamarin.Forms;

namespace QualaVio.Views.Messages
{
    public partial class SendMsg_Form : ContentPage
    {
        /// <summary>
        /// These five fields are overwritten for each message in the loop, so after a load they
        /// hold the values of the last message in the response.
        /// </summary>
        public static string strTimeDate = "";
        public static string strMessage = "";
        public static string strMessageFrom = "";
        public static string strSenderName = "";
        public static string strMessageTitle = "";
        /// <summary>
        /// Cleared on each appearance.
        /// </summary>
        public List<Models.Responses.JsonResponseSendMsgList> messageListSource = new List<Models.Responses.JsonResponseSendMsgList>();
        private DateTime createdDate;

        /// <summary>
        /// These are parallel arrays. Index i in every one of them describes the i-th message of
        /// the last successful load, and that index is what the details page receives.
        /// </summary>
        public static string[] strArrayMessageFrom,
            strArrayPatientId,
            strArrayFromIdentifier,
            strArrayMesId,
            strArraySenderName,
            strArrayCompanyName,
            strArrayMessageTitle,
            strArrayMessageDesc,
            str_img_sources,
            strPatientIdentifier,
            strAssessorUUID;
        /// <summary>
        /// Holds the message ids in the same order as the arrays, so IndexOf on this list gives the
        /// array position for a message id.
        /// </summary>
        public List<string> messageID_List = new List<string>();
        public List<SendMessages_Form.Delete_Msg_Model> list_delete_msg =
            new List<SendMessages_Form.Delete_Msg_Model>();
        /// <summary>
        /// The selected message ids and their identifiers are kept in two lists that must stay the
        /// same length and in the same order, because deletion pairs them by index.
        /// </summary>
        public List<string> delete_msgId = new List<string>();
        public List<string> delete_msgfromIdentifier = new List<string>();
        private ToolbarItem delete_Tool;
        
        
        /// <summary>
        /// The delete item is created here but is not added to the toolbar; msg_Image_Tapped adds
        /// it when the first message is selected.
        /// </summary>
        public SendMsg_Form()
        {
            delete_Tool = new ToolbarItem
            {
                Name = "Delete",
                IconImageSource = "delete_white.png",
                Order = ToolbarItemOrder.Primary,
                Priority = 1
            };
            delete_Tool.Activated += Delete_Tool_Activated;
            NavigationPage.SetBackButtonTitle(this, "Back");
            InitializeComponent();
        }

        /// <summary>
        /// Shape of the service's JSON reply. Delete_Tool_Activated reuses it for the delete reply
        /// and reads only the code and the message from it.
        /// </summary>
        class JsonResponseSendMsg
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public JsonResponseSendMsgList[] messageList { get; set; }
        }

        /// <summary>
        /// Clearing the selection and removing the delete item before the fetch means that any
        /// reload, including the one after a delete, starts with nothing selected.
        /// </summary>
        public async Task CallSMSAsync()
        {
            delete_msgId.Clear();
            delete_msgfromIdentifier.Clear();
            messageID_List.Clear();
            ToolbarItems.Remove(delete_Tool);
            Content = activity_indicator;
            activity_indicator.IsRunning = true;
            activity_indicator.IsVisible = true;
            int p = 0;
            using (var cl = new HttpClient())
            {
                // The request is sent as a form post carrying the user's email, the box type and
                // the session token from Settings.
                var nvc = new FormUrlEncodedContent(new[]
                {
                    new KeyValuePair<string, string>("emailId", Settings.Email),
                    new KeyValuePair<string, string>("boxType", "Outbox"),
                    new KeyValuePair<string, string>("jwtToken", Settings.SessionId)
                });
                var result =
                    await cl.PostAsync("https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/messages/assessorInboxForApp",
                        nvc);

                // A non-2xx status throws here, so the indicator stays visible until ReloadAsync's
                // catch restores the page.
                result.EnsureSuccessStatusCode();
                string res = await result.Content.ReadAsStringAsync();
                JsonResponseSendMsg Sendmsglist = JsonConvert.DeserializeObject<JsonResponseSendMsg>(res);
                string resCode = Sendmsglist.ResponseCode;
                activity_indicator.IsVisible = false;
                activity_indicator.IsRunning = false;
                Content = parentStack;
                // Every reply is tracked for analytics, keyed by the stored phone number, whatever
                // its code.
                Analytics.Client.Track(Settings.MobilePhone, "Response of WS messages/assessorInboxForApp",
                    new Properties()
                    {
                        {"User Email", Settings.Email},
                        {"Response Message", Sendmsglist.ResponseMessage},
                        {"Response Code", Sendmsglist.ResponseCode}
                    });
                // "102" is the success code for this service. Any other code hides the list and
                // shows the "no messages" alert.
                if (resCode.Equals("102"))
                {
                    // All the arrays are sized to the reply's message count, so p runs from 0 to
                    // Length-1 and fills each slot in reply order.
                    strArrayMesId = new string[Sendmsglist.messageList.Length];
                    strArrayPatientId = new string[Sendmsglist.messageList.Length];
                    strArrayMessageFrom = new string[Sendmsglist.messageList.Length];
                    strArrayFromIdentifier = new string[Sendmsglist.messageList.Length];
                    strArraySenderName = new string[Sendmsglist.messageList.Length];
                    strArrayMessageTitle = new string[Sendmsglist.messageList.Length];
                    strArrayMessageDesc = new string[Sendmsglist.messageList.Length];
                    strArrayCompanyName = new string[Sendmsglist.messageList.Length];
                    str_img_sources = new string[Sendmsglist.messageList.Length];
                    strPatientIdentifier = new string[Sendmsglist.messageList.Length];
                    strAssessorUUID = new string[Sendmsglist.messageList.Length];
                    foreach (var mes in Sendmsglist.messageList)
                    {
                        strTimeDate = mes.createdOn;
                        strMessage = mes.message;
                        strMessageFrom = mes.messageFrom;
                        strSenderName = mes.senderName;
                        strMessageTitle = mes.messageTitle;
                        strArrayMesId[p] = mes.messageId;
                        strArrayPatientId[p] = mes.patientId;
                        strArrayMessageFrom[p] = mes.messageFrom;
                        strArrayFromIdentifier[p] = mes.fromIdentifier;
                        strArraySenderName[p] = mes.senderName;
                        strArrayMessageTitle[p] = mes.messageTitle;
                        strArrayMessageDesc[p] = mes.message;
                        strArrayCompanyName[p] = mes.companyName;
                        str_img_sources[p] = mes.logoImage;
                        strPatientIdentifier[p] = mes.patientIdentifier;
                        strAssessorUUID[p] = mes.assessorUUID;
                        messageID_List.Add(mes.messageId);
                        p++;
                    }

                    try
                    {
                        // This pass reformats the dates and sets row colours in place on the
                        // objects that get bound, after the arrays have already taken the raw
                        // createdOn values. If any step throws, the catch below swallows it and
                        // the remaining entries keep their unformatted values.
                        for (int i = 0; i < Sendmsglist.messageList.Length; i++)
                        {
                            if (!string.IsNullOrWhiteSpace(Sendmsglist.messageList[i].createdOn))
                            {
                                // createdDate is a field and changes only when createdOn is not
                                // blank. A message with a blank date therefore shows the previous
                                // message's date, and on the first load it shows the default
                                // DateTime.
                                createdDate = DateTime.Parse(Sendmsglist.messageList[i].createdOn);
                            }

                            // The date is shown as an abbreviated month, a two-digit day and a
                            // four-digit year.
                            Sendmsglist.messageList[i].createdOn = createdDate.ToString("MMM dd, yyyy");
                            // "Read" gives a white row and any other non-blank value gives a grey
                            // row. A blank isView leaves bgColor as the service sent it.
                            if (!string.IsNullOrWhiteSpace(Sendmsglist.messageList[i].isView))
                            {
                                if (Sendmsglist.messageList[i].isView.Equals("Read"))
                                {
                                    Sendmsglist.messageList[i].bgColor = "#fff";
                                }
                                else
                                {
                                    Sendmsglist.messageList[i].bgColor = "#dee0e2";
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // With an empty list the ListView is hidden and no alert is shown.
                    if (Sendmsglist.messageList.Length != 0)
                    {
                        messagesList.IsVisible = true;
                        messagesList.ItemsSource = Sendmsglist.messageList;
                    }
                    else
                    {
                        messagesList.IsVisible = false;
                        messagesList.ItemsSource = Sendmsglist.messageList;
                    }
                }
                else
                {
                    messagesList.IsVisible = false;
                    await DisplayAlert("Message", "No messages found.", "Ok");
                }
            }
        }

        /// <summary>
        /// The search stops at the first array slot whose id equals the row's ClassId. For example,
        /// a match at slot 2 ends the loop with messageID 2 and positionID 3. The value passed on
        /// is that array position, not the message id.
        /// </summary>
        private async void OnStackClicked(object sender, EventArgs e)
        {
            ((StackLayout)sender).BackgroundColor = Color.White;
            var classid = ((StackLayout)sender).ClassId;


            int positionID = 0;
            int messageID = 0;
            int Complete = 0;

            while (Complete == 0)
            {
                if (strArrayMesId[positionID].Equals(classid))
                {
                    Complete = 1;
                    messageID = positionID;
                }

                positionID++;
            }

            await Navigation.PushAsync(new OutboxDetails_forms(messageID));
        }

        /// <summary>
        /// Finds the position the same way as OnStackClicked, but this handler does not await the
        /// navigation.
        /// </summary>
        void btnView(object sender, EventArgs e)
        {
            var btn = (Button) sender;
            string classId = ((Button) sender).ClassId;
            int posId = 0;
            int msgID = 0;
            int Complete = 0;

            while (Complete == 0)
            {
                if (strArrayMesId[posId].Equals(classId))
                {
                    Complete = 1;
                    msgID = posId;
                }

                posId++;
            }

            Navigation.PushAsync(new OutboxDetails_forms(msgID));
        }

        /// <summary>
        /// Selections are reset on every appearance, including the return from a details page. The
        /// reload runs on every appearance.
        /// </summary>
        protected override async void OnAppearing()
        {
            messageListSource.Clear();
            base.OnAppearing();
            await ReloadAsync();
        }

        /// <summary>
        /// Loads the list; a failure puts the page back and tells the user.
        /// </summary>
        async Task ReloadAsync()
        {
            try
            {
                await CallSMSAsync();
            }
            catch (Exception)
            {
                activity_indicator.IsVisible = false;
                activity_indicator.IsRunning = false;
                Content = parentStack;
                await DisplayAlert("Message", "Unable to load messages. Please try again.", "Ok");
            }
        }

        /// <summary>
        /// Toggles one message's selection. The image's ClassId is its message id, and the id's
        /// position in messageID_List picks the matching logo and patient identifier from the
        /// arrays.
        /// </summary>
        void msg_Image_Tapped(object sender, EventArgs e)
        {
            try
            {
                var img_msg = (Image) sender;
                var messageId = img_msg.ClassId;
                int index = messageID_List.IndexOf(messageId);
                if (img_msg.Source != null)
                {
                    var imgSourceName = img_msg.Source;
                    // A source containing the checked image's name marks a selected message.
                    // Unselecting puts the logo back at 60x60.
                    if (imgSourceName.ToString().Contains("msg_delte_checked"))
                    {
                        img_msg.Source = str_img_sources[index];
                        img_msg.HeightRequest = 60;
                        img_msg.WidthRequest = 60;
                        // The position is read before the id is removed, so the identifier at that
                        // same position can be removed too. For example, with ids [A, B] and
                        // identifiers [a, b], unselecting A removes index 0 from both lists.
                        int selectedIndex = delete_msgId.IndexOf(messageId);
                        delete_msgId.Remove(messageId);
                        if (delete_msgId.Count <= 0)
                        {
                            ToolbarItems.Remove(delete_Tool);
                        }

                        if (selectedIndex >= 0 && selectedIndex < delete_msgfromIdentifier.Count)
                        {
                            delete_msgfromIdentifier.RemoveAt(selectedIndex);
                        }
                    }
                    else
                    {
                        // The delete item is added only when the selection goes from zero to one,
                        // so it never appears twice.
                        img_msg.HeightRequest = 30;
                        img_msg.WidthRequest = 30;
                        img_msg.Source = "msg_delte_checked.png";
                        if (delete_msgId.Count <= 0)
                        {
                            ToolbarItems.Add(delete_Tool);
                        }

                        // The identifier stored for deletion is the patient identifier at the
                        // message's array position.
                        delete_msgfromIdentifier.Add(strPatientIdentifier[index]);
                        delete_msgId.Add(messageId);
                    }
                }
                else
                {
                    // An image with no source counts as unselected and is selected exactly as in
                    // the branch above.
                    img_msg.HeightRequest = 30;
                    img_msg.WidthRequest = 30;
                    img_msg.Source = "msg_delte_checked.png";
                    if (delete_msgId.Count <= 0)
                    {
                        ToolbarItems.Add(delete_Tool);
                    }

                    delete_msgfromIdentifier.Add(strPatientIdentifier[index]);
                    delete_msgId.Add(messageId);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds one delete entry per selected id, pairing each id with the identifier at the same
        /// index in the parallel list. The entries are sent as a JSON body with the type "outbox".
        /// </summary>
        private async void Delete_Tool_Activated(object sender, EventArgs e)
        {
            Content = activity_indicator;
            activity_indicator.IsRunning = true;
            activity_indicator.IsVisible = true;
            try
            {
                if (delete_msgId.Count <= 0)
                {
                    await DisplayAlert("Message", "Please tap on a image to select a message to delete", "Ok");
                    return;
                }

                List<SendMessages_Form.Delete_Msg_Model> list = new List<SendMessages_Form.Delete_Msg_Model>();
                for (int i = 0; i < delete_msgId.Count; i++)
                {
                    SendMessages_Form.Delete_Msg_Model model = new SendMessages_Form.Delete_Msg_Model();
                    model.messageId = delete_msgId[i];
                    model.fromIdentifier = delete_msgfromIdentifier[i];
                    list.Add(model);
                }

                SendMessages_Form.Json_Delete_Model session = new SendMessages_Form.Json_Delete_Model();
                session.type = "outbox";
                session.messageIdList = list.ToArray();
                string contentType = "application/json";
                string json = JsonConvert.SerializeObject(session);
                using (var cl = new HttpClient())
                {
                    var result =
                        await cl.PostAsync(
                            "https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/messages/deleteMessage",
                            new StringContent(json, Encoding.UTF8, contentType));
                    result.EnsureSuccessStatusCode();
                    string res = await result.Content.ReadAsStringAsync();
                    SendMsg_Form.JsonResponseSendMsg responses =
                        JsonConvert.DeserializeObject<SendMsg_Form.JsonResponseSendMsg>(res);
                    // The success alert shows and the delete item is removed only for code "102";
                    // any other code still reaches the analytics call and the reload.
                    if (responses.ResponseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Your messages deleted succussfully.", "Ok");
                        ToolbarItems.Remove(delete_Tool);
                    }

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS messages/deleteMessage",
                        new Properties()
                        {
                            {"User Email", Settings.Email},
                            {"Response Message", responses.ResponseMessage},
                            {"Response Code", responses.ResponseCode}
                        });
                    activity_indicator.IsVisible = false;
                    activity_indicator.IsRunning = false;
                    Content = parentStack;
                    // A failed reload gets the load error, not the delete error.
                    await ReloadAsync();
                }
            }
            catch (Exception)
            {
                activity_indicator.IsVisible = false;
                activity_indicator.IsRunning = false;
                Content = parentStack;
                await DisplayAlert("Message", "Unable to delete messages. Please try again.", "Ok");
            }
        }

        async void loadMoreClicked(object sender, EventArgs e)
        {
        }
    }
}
