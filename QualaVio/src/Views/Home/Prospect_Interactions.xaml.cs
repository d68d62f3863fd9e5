/*
 * A page that lists a prospect's past interactions and lets the user attach a photo as a named
 * document. OnAppearing clears clientLayout and calls GetAllProspects. That method posts the
 * session token, the clientId given to the constructor and the selected agency's UUID, then builds
 * one framed row per returned interaction when responseCode is "102". Handle_Clicked_1 opens the
 * picker sheet through _showAlert and subscribes to "ImageSelected" messages, which fill
 * photoStream. Handle_Clicked_2 later uploads photoStream to blob storage, appends the resulting
 * URL and doc_name tag to url_array, and posts the whole array. Responses and exceptions are sent
 * to Segment analytics.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using QualaVio.Interfaces;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Prospect_Interactions : ContentPage
    {
        /// <summary>
        /// Stays null until an "ImageSelected" message arrives. It is written on the main thread by
        /// the subscription in Handle_Clicked_1 and read by Handle_Clicked_2 as the upload source.
        /// </summary>
        private Stream photoStream;
        /// <summary>
        /// Set once in the constructor. It is sent as "uuid" when listing interactions and as
        /// "UUID" when adding documents, and is passed on to Record_Prospects.
        /// </summary>
        private string clientId = "";

        /// <summary>
        /// Clearing first keeps rows from piling up each time the page reappears, for example after
        /// returning from Record_Prospects. GetAllProspects is async void and is not awaited, so
        /// OnAppearing returns before the rows are built.
        /// </summary>
        protected override void OnAppearing()
        {
            clientLayout.Children.Clear();
            GetAllProspects();
        }

        /// <summary>
        /// Lives as long as the page. Each upload appends one {url, tag} object before posting, and
        /// the post sends every entry appended so far, not just the newest one.
        /// </summary>
        JArray url_array = new JArray();
        /// <summary>
        /// Handle_Clicked_2 sets this to "" when the blob upload throws, and an empty value is
        /// treated as "no image".
        /// </summary>
        string img_url = "";
        public Prospect_Interactions(string clientId)
        {
            this.clientId = clientId;
            InitializeComponent();
        }

        /// <summary>
        /// Newtonsoft leaves list null when the JSON has no "list" member. responseCode "102" is
        /// the only value the page treats as success.
        /// </summary>
        public class ProspInteraction_Response
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public Interaction_PreviousProsp[] list { get; set; }
        }
        /// <summary>
        /// All fields are strings. DateOfLastCall and followUpReminder are parsed with
        /// DateTime.Parse while rows are built, so a value that does not parse throws into
        /// GetAllProspects' catch, and rows after it are not added.
        /// </summary>
        public class Interaction_PreviousProsp
        {
            public string Stage { get; set; }
            public string Id { get; set; }
            public string DateOfLastCall { get; set; }
            public string Notes { get; set; }
            public string InteractionType { get; set; }
            public string CreatedOn { get; set; }
            public string followUpReminder { get; set; }
            public string incidentType { get; set; }

        }

        /// <summary>
        /// Replaces the application's MainPage with a new profileHome instead of popping, so the
        /// current navigation stack is discarded.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            Xamarin.Forms.Application.Current.MainPage = new profileHome();
        }

        /// <summary>
        /// Rows are appended to clientLayout as the response is walked, in the server's order. Any
        /// failure (HTTP, JSON, date parsing, indexing) ends in the single catch, which tracks the
        /// exception and shows an alert.
        /// </summary>
        private async void GetAllProspects()
        {
            // The spinner is hidden again at the end of the success path, or when an exception
            // is caught.
            loading.IsVisible = true;
            try
            {
                using (var cl = new HttpClient())
                {
                    var json = new JObject();
                    json.Add("jwtToken", Utils.Settings.SessionId);
                    json.Add("uuid", clientId);
                    // agencyData is indexed by Settings.indexOfClient. An index out of range
                    // throws into the catch below.
                    json.Add("createdBy", SwitchAgency.agencyData[Utils.Settings.indexOfClient].UUID);
                    var response = await cl.PostAsync("https://api.example/WebServices-0.0.1-SNAPSHOT/api/ProspactNewContact/getProspectInteractionFromNotesApp", new StringContent(json.ToString(), Encoding.UTF8, "application/json"));
                    // A non-2xx status throws HttpRequestException here, so the body is read only
                    // for successful responses.
                    response.EnsureSuccessStatusCode();
                    ProspInteraction_Response resp = JsonConvert.DeserializeObject<ProspInteraction_Response>(await response.Content.ReadAsStringAsync());
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties { { "User Email", Utils.Settings.Email }, { "Response Code ", resp.responseCode }, { "Response Message ", resp.responseMessage }, { "WS ", "ProspactNewContact/getProspectInteractionFromNotesApp" } });
                    {
                        // Any other code skips rendering entirely. The spinner is still hidden
                        // below, leaving an empty list with no message.
                        if (resp.responseCode.Equals("102"))
                        {
                            foreach (var item in resp.list)
                            {
                                // Each interaction is one horizontal row of vertical columns, one
                                // column per non-blank field, wrapped in a Frame.
                                StackLayout stk = new StackLayout { Orientation = StackOrientation.Horizontal };

                                Frame frame = new Frame
                                {
                                    Padding = new Thickness(5),
                                    OutlineColor = Color.Gray,
                                    HasShadow = false,
                                    BorderColor = Color.FromHex("#21194c")
                                };

                                // The "MMM dd,yyyy" format gives an abbreviated month, a two-digit
                                // day, then a comma and a four-digit year with no space between
                                // them.
                                if (!String.IsNullOrWhiteSpace(item.DateOfLastCall))
                                {
                                    StackLayout st_1 = new StackLayout { Orientation = StackOrientation.Vertical };

                                    Label label_1 = new Label
                                    {
                                        TextColor = Color.Black,
                                        Text = "Call Date",
                                        FontAttributes = FontAttributes.Bold,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        HorizontalTextAlignment = TextAlignment.Center

                                    };
                                    st_1.Children.Add(label_1);
                                    Label label_1_2 = new Label
                                    {
                                        Text = DateTime.Parse(item.DateOfLastCall).ToString("MMM dd,yyyy"),
                                        TextColor = Color.Black,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        HorizontalTextAlignment = TextAlignment.Center

                                    };
                                    st_1.Children.Add(label_1_2);
                                    stk.Children.Add(st_1);
                                }
                                if (!String.IsNullOrWhiteSpace(item.InteractionType))
                                {
                                    StackLayout st1 = new StackLayout { Orientation = StackOrientation.Vertical };
                                    Label label1 = new Label
                                    {
                                        TextColor = Color.Black,
                                        Text = "Interaction Type",
                                        FontAttributes = FontAttributes.Bold,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        HorizontalTextAlignment = TextAlignment.Center

                                    };
                                    st1.Children.Add(label1);
                                    Label labelInteractionType = new Label
                                    {
                                        Text = item.InteractionType,
                                        TextColor = Color.Black,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        HorizontalTextAlignment = TextAlignment.Center

                                    };
                                    // st1 is attached to the row before its value label is added,
                                    // but its children still end up in header-then-value order.
                                    stk.Children.Add(st1);
                                    st1.Children.Add(labelInteractionType);
                                }

                                // Created for every row but attached only when followUpReminder is
                                // non-blank.
                                StackLayout st1_2 = new StackLayout { Orientation = StackOrientation.Vertical };
                                if (!String.IsNullOrWhiteSpace(item.followUpReminder))
                                {
                                    Label label1_2 = new Label
                                    {
                                        TextColor = Color.Black,
                                        Text = "FollowUp Reminder Date",
                                        FontAttributes = FontAttributes.Bold,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        HorizontalTextAlignment = TextAlignment.Center

                                    };
                                    st1_2.Children.Add(label1_2);
                                    Label labelFollowUp = new Label
                                    {
                                        Text = DateTime.Parse(item.followUpReminder).ToString("MMM dd,yyyy"),
                                        TextColor = Color.Black,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        HorizontalTextAlignment = TextAlignment.Center

                                    };
                                    st1_2.Children.Add(labelFollowUp);
                                    stk.Children.Add(st1_2);
                                }

                                // Unlike the other columns, st3 is added to the row
                                // unconditionally. A blank Stage still leaves an empty column in
                                // that position.
                                StackLayout st3 = new StackLayout { Orientation = StackOrientation.Vertical };
                                if (!String.IsNullOrWhiteSpace(item.Stage))
                                {
                                    Label label3 = new Label
                                    {
                                        Text = "Stage",
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        HorizontalTextAlignment = TextAlignment.Center

                                    };
                                    st3.Children.Add(label3);
                                    Label labelStage = new Label
                                    {
                                        Text = item.Stage,
                                        TextColor = Color.Black,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        HorizontalTextAlignment = TextAlignment.Center

                                    };
                                    st3.Children.Add(labelStage);
                                }
                                stk.Children.Add(st3);

                                if (!String.IsNullOrWhiteSpace(item.incidentType))
                                {
                                    StackLayout st4 = new StackLayout { Orientation = StackOrientation.Vertical };
                                    Label label4 = new Label
                                    {
                                        Text = "Category",
                                        TextColor = Color.Black,
                                        FontAttributes = FontAttributes.Bold,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        HorizontalTextAlignment = TextAlignment.Center

                                    };
                                    st4.Children.Add(label4);
                                    Label labelIncident = new Label
                                    {
                                        Text = item.incidentType,
                                        TextColor = Color.Black,
                                        VerticalTextAlignment = TextAlignment.Center,
                                        HorizontalTextAlignment = TextAlignment.Center
                                    };
                                    st4.Children.Add(labelIncident);
                                    stk.Children.Add(st4);

                                }
                                // Short notes stay under their heading. Longer ones become a
                                // separate column beside it. For example, "Call back" (9
                                // characters) sits inside st5, while "Left voicemail" (14) is
                                // added to stk after st5.
                                if (!String.IsNullOrWhiteSpace(item.Notes))
                                {
                                    var length = item.Notes.Length;
                                    StackLayout st5 = new StackLayout { Orientation = StackOrientation.Vertical };
                                    Label label6 = new Label
                                    {
                                        Text = "Notes",
                                        TextColor = Color.Black,
                                        Margin = new Thickness(0, 0, 10, 0),
                                        FontAttributes = FontAttributes.Bold
                                    };
                                    st5.Children.Add(label6);
                                    stk.Children.Add(st5);

                                    Label labelNotes = new Label
                                    {
                                        Text = item.Notes,
                                        TextColor = Color.Black,
                                        Margin = new Thickness(10, 0, 10, 0)
                                    };

                                    if (length < 10)
                                    {
                                        st5.Children.Add(labelNotes);
                                    }
                                    else
                                    {
                                        stk.Children.Add(labelNotes);
                                    }

                                }
                                // The frame is appended even when every optional field was blank,
                                // in which case it holds only the empty Stage column.
                                frame.Content = stk;
                                clientLayout.Children.Add(frame);
                            }
                        }
                    }
                    // Reached only when no exception occurs. The catch hides the spinner on the
                    // failure path.
                    loading.IsVisible = false;
                }
            }


            catch (Exception ex)
            {
                // Both the stack trace and the message go to analytics before the user sees the
                // generic alert.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", Utils.Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message } });
                loading.IsVisible = false;
                await DisplayAlert("Message", "Unable to load interactions. Please try again.", "Ok");
            }
        }


        /// <summary>
        /// PushAsync is not awaited, so this catch only sees exceptions thrown before the push
        /// returns its task. Coming back from Record_Prospects fires OnAppearing and reloads the
        /// list.
        /// </summary>
        void Handle_Clicked(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on Add New Prospect Interaction", new Segment.Model.Properties { { "User Email", Utils.Settings.Email} });
                Navigation.PushAsync(new Record_Prospects(clientId));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "User Email", Utils.Settings.Email }, { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message } });

            }
        }
        /// <summary>
        /// The action sheet is queued on the main thread, and the subscription is registered right
        /// away, before the user chooses anything. The picked image arrives later as a byte[]
        /// message named "ImageSelected".
        /// </summary>
        async void Handle_Clicked_1(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(_showAlert);
                MessagingCenter.Subscribe<byte[]>(this, "ImageSelected", (args) =>
                {
                    // The stream is assigned through the main-thread queue. The check below is on
                    // the received bytes, so it does not wait for that queued assignment.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Wraps the received byte array in a MemoryStream, which Handle_Clicked_2
                        // passes to the blob upload.
                        photoStream = new MemoryStream(args);
                    });

                    // photo_Loading is made visible only when actual bytes were received.
                    if (args != null)
                    {
                        photo_Loading.IsVisible = true;

                    }
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The sheet shows literal button texts, but the result is compared with AppResources
        /// strings. A branch runs only when the resource text equals the chosen button, and
        /// "Cancel" matches neither branch.
        /// </summary>
        async void _showAlert()
        {
            string action = await DisplayActionSheet("Add Photo", "Cancel", null, "Choose Existing", "Take Photo");
            if (action == AppResources.imageupload_gallery)
            {
                if (Device.RuntimePlatform == Device.Android)
                {

                    // On Android a file name is generated from SaveImageName with a null argument
                    // and passed, with JPEG format, to the gallery launcher. iOS uses a
                    // parameterless call instead.
                    string imgName = SaveImageName.SetImageFileName(null);
                    DependencyService.Get<ImagePicker>().LaunchGallery(FileFormat_Enum.JPEG, imgName);
                }
                else if (Device.RuntimePlatform == Device.iOS)
                {
                    DependencyService.Get<ImagePicker>().BringUpPhotoGallery();
                }
            }
            else if (action == AppResources.imageupload_camera)
            {

                // The camera launch is queued on the main thread, with the same Android/iOS split
                // as the gallery branch.
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        string imgName = SaveImageName.SetImageFileName(null);
                        DependencyService.Get<ImagePicker>().LaunchCamera(FileFormat_Enum.JPEG, imgName);
                    }
                    else if (Device.RuntimePlatform == Device.iOS)
                    {
                        DependencyService.Get<ImagePicker>().BringUpCamera();
                    }
                });
            }
        }
        /// <summary>
        /// Hides photo_Loading, record and upload while the upload runs, so the user cannot start a
        /// second one from those controls.
        /// </summary>
        private async void Handle_Clicked_2(object sender, EventArgs e)
        {
            loading.IsVisible = true;
            photo_Loading.IsVisible = false;
            record.IsVisible = false;
            upload.IsVisible = false;
            try
            {
                // The file name returned by UploadFileAsync is appended to the storage base URL.
                // If photoStream is null or the upload fails, the exception is caught and img_url
                // becomes "".
                img_url = "https://storage.example/media/" + await Utils.BlobTesting.Instance.UploadFileAsync(photoStream);
            }
            catch (Exception ex)
            {
                img_url = "";
            }
            try
            {
                // Both a document name and an uploaded image URL are required. If either is
                // missing, the spinner is hidden and photo_Loading shown again, but record and
                // upload stay hidden because the method returns before the lines that restore
                // them.
                if (!string.IsNullOrWhiteSpace(doc_name.Text))
                {
                    if (!string.IsNullOrWhiteSpace(img_url))
                    {
                        JObject img = new JObject();
                        img.Add("url", img_url);
                        img.Add("tag", doc_name.Text);
                        // The entry is appended before the request is sent, so it stays in
                        // url_array and goes out again with later uploads even if this post fails.
                        url_array.Add(img);

                        var json = new JObject();
                        json.Add("attachment", url_array);
                        json.Add("UUID", clientId);
                        json.Add("jwtToken", Utils.Settings.SessionId);
                        json.Add("loginUUID", Utils.Settings.EmployeUUID);
                        using (var cl = new HttpClient())
                        {
                            var response = await cl.PostAsync("https://api.example/WebServices-0.0.1-SNAPSHOT/api/ProspactNewContact/addProspectDocs", new StringContent(json.ToString(), Encoding.UTF8, "application/json"));
                            response.EnsureSuccessStatusCode();
                            ProspInteraction_Response resp = JsonConvert.DeserializeObject<ProspInteraction_Response>(await response.Content.ReadAsStringAsync());

                            // Only "102" confirms to the user. Any other code finishes silently.
                            if (resp.responseCode.Equals("102"))
                            {
                                await DisplayAlert("Message", "Your document is uploaded successfully.", "Ok");
                            }
                        }

                    }
                    else
                    {
                        loading.IsVisible = false;
                        photo_Loading.IsVisible = true;
                        return;
                    }


                }
                else
                {
                    loading.IsVisible = false;
                    photo_Loading.IsVisible = true;
                    return;
                }
            }
            catch (Exception ex)
            {
            }
            // Exceptions from the document post are swallowed above, so this restore also runs
            // after a failed request, with no message to the user.
            loading.IsVisible = false;
            record.IsVisible = true;
            upload.IsVisible = true;
        }
    }
}
