/*
 * Shows a list of caregivers loaded from a web service, lets the user filter it by search text,
 * and opens an action overlay for a tapped caregiver. From there the user can view that
 * caregiver's interactions or calendar, or call them. Each load posts the session token, client
 * location, page number and search text, then appends the returned rows to the shared observable
 * collection bound to the list. Callers that restart the list must reset itemCount and clear
 * list_CG before calling GetAllCGList. The isScroll, isSearch and loadRequest fields decide when
 * more rows are fetched and which response is kept.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Utils;
using QualaVio.Views.Schedulars;
using static QualaVio.Views.Home.Interactions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Xamarin.Essentials;
using Xamarin.Forms;


namespace QualaVio.Views.Home
{
    public partial class Caregivers_Home : ContentPage
    {
        /// <summary>
        /// Bound as the list's ItemsSource; rows from successive pages are appended here rather
        /// than replaced.
        /// </summary>
        public ObservableCollection<CaregiverList> list_CG = new ObservableCollection<CaregiverList>();
        /// <summary>
        /// isScroll is set by the scroll handler and arms paging; isSearch turns off paging while
        /// search results are shown.
        /// </summary>
        bool isScroll = false, isSearch = false;
        /// <summary>
        /// itemCount counts appended rows, not pages, and feeds pageNumber; TotalRecords holds the
        /// server's total for the current query.
        /// </summary>
        int itemCount = 0, TotalRecords = 0;
        /// <summary>
        /// The id and phone are captured when a row is tapped and read later by the overlay
        /// buttons.
        /// </summary>
        private string selectedCGId = "", cgMobileNo = "", strSearchTxt ="";
        /// <summary>
        /// Generation counter: each load takes the next number so a response that arrives after a
        /// newer request started can be discarded.
        /// </summary>
        private int loadRequest;



        /// <summary>
        /// Resets and reloads on every appearance, including returns from pushed pages; the load
        /// task is started without awaiting it.
        /// </summary>
        protected override void OnAppearing()
        {
            itemCount = 0;
            list_CG.Clear();
            GetAllCGList();
            base.OnAppearing();
        }

     
        public Caregivers_Home()
        {
            InitializeComponent();
            
            // On phones the overlay buttons stack vertically.
            if (Device.Idiom == TargetIdiom.Phone)
            {
                stackBtns1.Orientation = StackOrientation.Vertical;
            }

            // On Android the buttons get fixed heights (60 on tablets, 50 otherwise) and stack
            // vertically for every idiom.
            if (Device.RuntimePlatform == "Android")
            {
                if (Device.Idiom == TargetIdiom.Tablet)
                {
                    btnCalendar1.HeightRequest = 60;
                    btnCall.HeightRequest = 60;
                    btnIntractions.HeightRequest = 60;
                   
                }

                else
                {
                    btnCalendar1.HeightRequest = 50;
                    btnCall.HeightRequest = 50;
                    btnIntractions.HeightRequest = 50;
                    
                }
                stackBtns1.Orientation = StackOrientation.Vertical;
            }
        }

        async Task GetAllCGList()
        {
            // Claiming a new number here supersedes any request still in flight; the check after
            // the body is read drops the older one.
            int request = ++loadRequest;
            try
            {
                loading.IsVisible = true;

                using (var cl = new HttpClient())
                {
                    JObject jObj = new JObject();
                    jObj.Add("jwtToken", Settings.SessionId);
                    // The client location comes from the agency entry selected by
                    // Settings.indexOfClient.
                    jObj.Add("clientLocation", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                    jObj.Add("letter", "LastName");
                    // Since itemCount counts rows, a first load sends 1, and after 20 rows have
                    // been appended the next request sends 21.
                    jObj.Add("pageNumber", itemCount+1);
                   jObj.Add("search", strSearchTxt);

                    var response = await cl.PostAsync("https://api.backend.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CaregiverContactInformation/getCaregiverContactInformationForApp", new StringContent(jObj.ToString(), System.Text.Encoding.UTF8, "application/json"));

                    // A non-success status throws into the catch block, which logs it and shows
                    // the retry alert.
                    response.EnsureSuccessStatusCode();

                    string responseString = await response.Content.ReadAsStringAsync();
                    // A stale response returns here without touching the list or the spinner,
                    // because the newer request owns both.
                    if (request != loadRequest)
                        return;

                    Res_CGModel output = JsonConvert.DeserializeObject<Res_CGModel>(responseString);
                    // The logged copy of the request has the token removed.
                    JObject logObj = (JObject)jObj.DeepClone();
                    logObj.Remove("jwtToken");
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Response Code ", output.responseCode)
                        .Add("Response Message ", output.responseMessage)
                        .Add("WS ", "CaregiverContactInformation/getCaregiverContactInformationForApp")
                        .Add("Response ", responseString.Length)
                        .Add("Req Json ",JsonConvert.SerializeObject(logObj))
                        );

                    if(output != null)
                    {
                        TotalRecords = output.totalRecord;
                    }
                        

                    // Code "102" means rows to append. For "104" an alert appears only if nothing
                    // is listed yet, and any other code just hides the spinner.
                    if (output.responseCode.Equals("102"))
                    {
                        foreach (var v in output.list)
                        {
                            if (!String.IsNullOrWhiteSpace(v.imageUrl))
                            {
                                // These placeholder paths, like empty or blank URLs, are replaced
                                // by the local user.png image.
                                if (v.imageUrl.Equals("../../resources/img/icons/nouser.jpg") || v.imageUrl.Equals("../../resources/images/nouser.jpg") || v.imageUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                {
                                    v.imageUrl = "user.png";
                                }
                            }
                            else
                            {
                                v.imageUrl = "user.png";
                            }

                            // The display name is "Last, First", e.g. "Smith, Ann".
                            v.Name = v.lastName + ", " + v.firstName;

                            if (!String.IsNullOrWhiteSpace(v.mobilePhone))
                            {
                                // The call icon is set only for caregivers with a mobile number.
                                v.call_Icon = "phone_receiver";
                            }


                            list_CG.Add(v);
                            itemCount++;
                        }
                        caregiversList.ItemsSource = list_CG;
                        caregiversList.IsVisible = true;

                    }
                    else if (output.responseCode.Equals("104"))
                    {
                        if (list_CG.Count <= 0)
                        {
                            await DisplayAlert("Message", "Data not found", "Ok");
                        }
                    }
                }
                loading.IsVisible = false;
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception in getting Caregiver List:- " + e);
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("User Email", Settings.Email)
                .Add("Exception Code ", e.StackTrace)
                .Add("Exception Message ", e.Message));
                // Only the latest request hides the spinner and shows the alert, so a superseded
                // failure stays silent.
                if (request == loadRequest)
                {
                    loading.IsVisible = false;
                    await DisplayAlert("Message", "Unable to load caregivers. Please try again.", "Ok");
                }
            }
        }


        /// <summary>
        /// Stores the tapped caregiver's id and number for the overlay buttons and shows the
        /// overlay.
        /// </summary>
        void Handle_ItemSelected_2(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                var item = (CaregiverList)e.SelectedItem;
                selectedCGId = item.uuid;
                cgMobileNo = item.mobilePhone;
                overlay1.IsVisible = true;
                // Clearing the selection lets the same row be tapped again.
                caregiversList.SelectedItem = null;
            }
            catch(Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("User Email", Settings.Email)
                .Add("Exception Code ", ex.StackTrace)
                .Add("Exception Message ", ex.Message));
            }
        }

        /// <summary>
        /// Acts only when the box becomes blank: it drops the search and reloads the unfiltered
        /// list. Typing text does nothing until the search button is pressed.
        /// </summary>
        async void Handle_TextChanged2(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (String.IsNullOrWhiteSpace(((Entry)sender).Text))
            {
                strSearchTxt = String.Empty;
                itemCount = 0;
                list_CG.Clear();
                isScroll = false;
                isSearch = false;
                await GetAllCGList();
            }
        }

        /// <summary>
        /// Opens the interactions page for the caregiver stored on the last tap, then hides the
        /// overlay; the push is not awaited.
        /// </summary>
        void ViewIntractions(object sender, System.EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on view caregiver previous interactions", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    );
                Navigation.PushAsync(new Caregiver_Interactions(selectedCGId));
                overlay1.IsVisible = false;
            }
            catch(Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("User Email", Settings.Email)
                .Add("Exception Code ", ex.StackTrace)
                .Add("Exception Message ", ex.Message));
            }
        }

        /// <summary>
        /// Opens the calendar page for the stored caregiver id and hides the overlay.
        /// </summary>
        void ViewCGCalendar(object sender, System.EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on view caregiver calendar", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    );
                Navigation.PushAsync(new QualaVio.Views.Schedulars.Caregiver_Calendar(selectedCGId));
                overlay1.IsVisible = false;
            }
            catch(Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("User Email", Settings.Email)
                .Add("Exception Code ", ex.StackTrace)
                .Add("Exception Message ", ex.Message));
            }
        }

        async void CallCaregiver(object sender, System.EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click On Call Caregiver", new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    );
                // Dials through a tel: URI built from the number stored on the last tap.
                Device.OpenUri(new Uri(String.Format("tel:{0}", cgMobileNo)));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("User Email", Settings.Email)
                .Add("Exception Code ", ex.StackTrace)
                .Add("Exception Message ", ex.Message)
                .Add("Exception Class ", "Interactions")
                );
            }
        }


        /// <summary>
        /// Dismisses the overlay without any other action.
        /// </summary>
        async void remindLater(object sender, System.EventArgs e)
        {
            overlay1.IsVisible = false;
        }

        async void ListViewItemAppear(object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
        {
            try
            {
                if (!isSearch)
                {
                    var item = (CaregiverList)e.Item;

                    // Requests the next page when the last row becomes visible and the server
                    // reports more rows. For example, with TotalRecords 45 and 20 rows listed, row
                    // index 19 appearing triggers a load.
                    if (TotalRecords > list_CG.Count && e.ItemIndex == list_CG.Count - 1)
                    {
                        // The visible spinner doubles as a busy flag, so a second page load cannot
                        // start while one is running.
                        if (isScroll && !loading.IsVisible)
                        {
                            await GetAllCGList();
                        }
                    }
                }
            }
            catch(Exception ex)
            {

            }
        }

      


        /// <summary>
        /// Starts a fresh filtered load from the first page; only non-blank text triggers it.
        /// </summary>
        async void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
           
            try{
                if (!String.IsNullOrWhiteSpace(searchBox2.Text))
                {
             
                    strSearchTxt = searchBox2.Text;
              
                    itemCount = 0;
                    list_CG.Clear();
                
                    // With isSearch set, scroll paging stays off, so only the first page of search
                    // results is shown.
                    isScroll = false;
                    isSearch = true;
                    await GetAllCGList();
                }
            }
            catch(Exception ex)
            {

            }

        }


        void clientList1_Scrolled(object sender, ScrolledEventArgs e)
        {
            int x = (int)e.ScrollY;
            // Any scroll movement arms paging; the scroll offset itself is not used.
            isScroll = true;
        }



    }
}
