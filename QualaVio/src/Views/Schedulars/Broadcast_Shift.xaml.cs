/*
 * Loads the caregivers available for the currently selected client shift, lists them with a name
 * filter, and posts a titled message that broadcasts that shift's appointment as open. All shift
 * details come from the Client_ShiftDetails arrays at Settings.indexOfClientForShifts, so that
 * index must point at the shift before this page is built. A load fills list_CG, str_img_sources
 * and caregiverID_List together. str_img_sources and caregiverID_List share positions, which lets
 * the image tap handler map a caregiver uuid back to its photo. Both service calls show the same
 * activity indicator and report responses and exceptions to Segment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Schedulars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Broadcast_Shift : ContentPage
    {
        /// <summary>
        /// Static, so the most recent load is shared by every instance of this page; it is the
        /// unfiltered source that the search box filters from.
        /// </summary>
        public static List<ChangeCG.CGList> list_CG = new List<ChangeCG.CGList>();
        /// <summary>
        /// Write position into str_img_sources during a load; it goes up once per caregiver and
        /// starts at zero for a new page.
        /// </summary>
        private int p = 0;
        /// <summary>
        /// Photo URL for each caregiver in response order, sized to the response list; entry i
        /// belongs to the uuid at caregiverID_List[i].
        /// </summary>
        public static string[] str_img_sources;
        /// <summary>
        /// Caregiver uuids in response order, used to find a caregiver's slot in str_img_sources
        /// from an image's ClassId.
        /// </summary>
        public List<string> caregiverID_List = new List<string>();

        public Broadcast_Shift()
        {
            InitializeComponent();
            // Not awaited, so the page appears at once with the indicator running while the list
            // loads.
            CallServiceGetData();   // To Get all caregiver information
        }

        public async Task CallServiceGetData()
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = new JObject();
                    json.Add("jwtToken", Settings.SessionId);
                    // The location, start and end values are all read at the same index, so the
                    // Client_ShiftDetails arrays must stay aligned; an index past their end throws
                    // and lands in the catch.
                    json.Add("clientLocation", Client_ShiftDetails.clientLocationId[Settings.indexOfClientForShifts]);
                    json.Add("clientId", Settings.EmployeUUID);
                    json.Add("startDateTime", Client_ShiftDetails.startTimeDate[Settings.indexOfClientForShifts]);
                    json.Add("endDateTime", Client_ShiftDetails.endTimeDate[Settings.indexOfClientForShifts]);

                    var response = await httpClient.PostAsync("https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/CaregiverContactInformation/getAvailableCaregiverList",
                        new StringContent(json.ToString(), Encoding.UTF8, "application/json"));
                    // A non-success HTTP status throws here, which skips the list update and hides
                    // the indicator in the catch.
                    response.EnsureSuccessStatusCode();

                    var content = await response.Content.ReadAsStringAsync();
                    var res = JsonConvert.DeserializeObject<ChangeCG.ResponseGetAllCG>(content);
                    var rescode = res.responseCode;

                    // For Segment ↓
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response",
                        new Segment.Model.Properties()
                        {
                            // response code
                            {"User Email", Settings.Email },
                            {"Response Message ", res.responseCode },
                            {"Response Code ", res.responseMessage },
                            {"Response WS ", "CaregiverContactInformation/getAvailableCaregiverList" }
                        });
                    // For Segment ↑


                    list_CG.Clear();
                    caregiverID_List.Clear();
                    // Code 102 means the list came back; 104 only shows a not-found alert, and any
                    // other code leaves the list empty with no message.
                    if (rescode.Equals("102"))
                    {
                        str_img_sources = new string[res.list.Length];
                        foreach (var z in res.list)
                        {
                            // The display name is last name first, so lastName "Lee" and firstName
                            // "Ana" give "Lee Ana"; the search filter matches against this string.
                            z.Name = z.lastName + " " + z.firstName;
                            // A missing photo and the placeholder path both fall back to the
                            // default profile picture URL, so every slot in str_img_sources holds
                            // a URL.
                            if (!string.IsNullOrWhiteSpace(z.imgUrl))
                            {
                                if (z.imgUrl.Contains("../../resources/img/icons/nouser.jpg"))
                                {
                                    z.imgUrl = "https://photos.carehub.example/image/profile_pic.jpg";
                                }
                            }
                            else
                                z.imgUrl = "https://photos.carehub.example/image/profile_pic.jpg";

                            str_img_sources[p] = z.imgUrl;

                            caregiverID_List.Add(z.uuid);
                            p++;
                        }
                        // The list view gets the array while list_CG gets a list of the same item
                        // objects, so filtering shows the same items with their names already set.
                        cgList.ItemsSource = res.list;
                        list_CG = res.list.ToList();
                    }
                    else
                    {
                        if (rescode.Equals("104"))
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                        }
                    }
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;

                // For Segment ↓
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()
                    {
                        { "User Email", Settings.Email },
                        { "Exception Code ", ex.StackTrace },
                        { "Exception Message ", ex.Message }
                    });
                // For Segment ↑
            }
        }

        void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            var filter = (Entry)sender;

            // An empty or whitespace box restores the full list; otherwise the match is a
            // case-insensitive substring, so typing "le" keeps "Lee Ana".
            if (string.IsNullOrWhiteSpace(filter.Text))
                cgList.ItemsSource = list_CG;
            else
                cgList.ItemsSource = list_CG.Where(o =>
                    o.Name.ToLower().Contains(filter.Text.ToLower()));
        }

        /// <summary>
        /// Uuid of the last row selected in the list; the broadcast request below does not send it.
        /// </summary>
        private string caregiverUUID = "";
        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // When the selection is cleared, SelectedItem is null and reading uuid throws;
                // that is reported to Segment and caregiverUUID keeps its old value.
                var cg_data = (ChangeCG.CGList)e.SelectedItem;
                caregiverUUID = cg_data.uuid;
            }
            catch (Exception ex)
            {
                // For Segment ↓
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                     new Segment.Model.Properties()
                     {
                        { "User Email", Settings.Email },
                        { "Exception Code ", ex.StackTrace },
                        { "Exception Message ", ex.Message }
                     });
                // For Segment ↑
            }
        }
        /// <summary>
        /// Toggles a caregiver image between the checked icon at 30x30 and the caregiver's photo at
        /// 60x60. The image's ClassId must hold the caregiver uuid so the photo can be found at the
        /// same index in str_img_sources.
        /// </summary>
        void cg_Image_Tapped(object sender, EventArgs e)
        {
            try
            {
                var imgg = (Image)sender;
                var cg_id = imgg.ClassId;
                // IndexOf returns -1 for an unknown uuid; restoring the photo with that index
                // throws, and the empty catch swallows it, so the image stays as it was.
                var index_cg = caregiverID_List.IndexOf(cg_id);

                if (imgg.Source != null)
                {
                    // The check depends on the icon's file name appearing in the source's string
                    // form; when it does, the stored photo is restored.
                    if (imgg.Source.ToString().Contains("msg_delte_checked"))
                    {
                        imgg.Source = str_img_sources[index_cg];
                        imgg.HeightRequest = 60;
                        imgg.WidthRequest = 60;
                    }
                    else
                    {
                        imgg.HeightRequest = 30;
                        imgg.WidthRequest = 30;
                        imgg.Source = "msg_delte_checked.png";
                    }
                }
                else
                {
                    imgg.HeightRequest = 30;
                    imgg.WidthRequest = 30;
                    imgg.Source = "msg_delte_checked.png";
                }
            }
            catch (Exception ex)
            {

            }

        }

        /// <summary>
        /// Checks the title first, then the description. It shows one alert and stops at the first
        /// empty field, before any request is sent.
        /// </summary>
        public async void saveClicked(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(messageTitle.Text))
                {
                    await DisplayAlert("Alert", "Please enter message title", "Ok");
                    return;
                }
                else if (string.IsNullOrWhiteSpace(message.Text))
                {
                    await DisplayAlert("Alert", "Please enter message description", "Ok");
                    return;
                }
                // Not awaited; the indicator and the response are handled inside CallSaveCG.
                CallSaveCG();
            }
            catch (Exception ex)
            {

            }
        }

        public async Task CallSaveCG()
        {
            actIndicator2.IsRunning = true;
            actIndicator2.IsVisible = true;
            indicatorLayout.IsVisible = true;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    var json = new JObject();

                    json.Add("jwtToken", Settings.SessionId);
                    json.Add("loginUUID", Settings.EmployeUUID);
                    json.Add("message", message.Text);
                    json.Add("title", messageTitle.Text);
                    // The broadcast names the shift by its appointment id, taken at the same index
                    // used to load the caregiver list.
                    json.Add("appointmentId", Client_ShiftDetails.strAppointmentId[Settings.indexOfClientForShifts]);

                    var response = await httpClient.PostAsync("https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/ShiftForNotes/broadcastOpenShift",
                        new StringContent(json.ToString(), Encoding.UTF8, "application/json"));
                    response.EnsureSuccessStatusCode();

                    var content = await response.Content.ReadAsStringAsync();
                    var res = JsonConvert.DeserializeObject<ChangeCG.ResponseGetAllCG>(content);
                    var rescode = res.responseCode;

                    // For Segment ↓
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response",
                        new Segment.Model.Properties()
                        {
                            // response code
                            {"User Email", Settings.Email },
                            {"Response Message ", res.responseCode },
                            {"Response Code ", res.responseMessage },
                            {"Response WS ", "ShiftForNotes/broadcastOpenShift" }
                        });
                    // For Segment ↑

                    if (rescode.Equals("102"))
                    {
                        // Only code 102 confirms and closes the page; any other code just hides
                        // the indicator without a message.
                        await DisplayAlert("Message", "Data saved successfully", "Ok");
                        await Navigation.PopAsync();
                    }
                    actIndicator2.IsRunning = false;
                    actIndicator2.IsVisible = false;
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                actIndicator2.IsRunning = false;
                actIndicator2.IsVisible = false;
                indicatorLayout.IsVisible = false;

                // For Segment ↓
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()
                    {
                        { "User Email", Settings.Email },
                        { "Exception Message ", ex.Message },
                        { "Exception ", ex.StackTrace }
                    });
                // For Segment ↑
            }
        }

        void OnClick(object sender, EventArgs e)
        {
            // Replaces the app's root page with the profile home page instead of popping back
            // through the navigation stack.
            Application.Current.MainPage = new Views.Home.profileHome();
        }
    }
}
