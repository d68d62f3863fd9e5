/*
 * Shows a paged list of the agency's clients, sorted by last name, loaded from a web service and
 * optionally filtered by a search string. The constructor, the search bar, clearing the text and
 * reaching the list's end all call GetAllClientsList, which posts a request built from the page's
 * shared fields. It appends each returned client to list_CI and updates TotalRecords. A counter,
 * loadRequest, marks the newest call so that replies to older ones are dropped. isLoading,
 * isScroll and isSearch decide whether reaching the last row asks for more.
 */
using static QualaVio.Views.Home.Interactions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Clients_Home : ContentPage
    {
        string selectedClientId = "";
        /// <summary>
        /// Stays false until the user scrolls, so rows shown by the first load cannot start a
        /// second load on their own; new searches and clears set it back to false.
        /// </summary>
        private bool isScroll;
        /// <summary>
        /// Counts the rows added since the last reset and sets the requested pageNumber; after 20
        /// rows are added the next request sends pageNumber 21.
        /// </summary>
        private int itemCount;
        /// <summary>
        /// Server-reported total for the current query, compared with list_CI.Count to tell whether
        /// more rows exist.
        /// </summary>
        private int TotalRecords;
        string cgMobileNo = "";
        string clientId = "";
        /// <summary>
        /// True while a typed search is shown, which turns off loading more rows at the end of the
        /// list.
        /// </summary>
        private bool isSearch;
        private bool isLoading;
        /// <summary>
        /// Grows by one on every load; a reply is applied only if its own number still equals this
        /// value, meaning no newer load has started.
        /// </summary>
        private int loadRequest;

        /// <summary>
        /// Bound to clientList1 and only ever grown or cleared, so rows from later pages stack
        /// under earlier ones.
        /// </summary>
        public ObservableCollection<Interaction_AllClients> list_CI = new ObservableCollection<Interaction_AllClients>();

        public Clients_Home()
        {
            InitializeComponent();

            itemCount = 0;
            GetAllClientsList();
        }

        /// <summary>
        /// Fired without being awaited (async void), so callers carry on at once and failures only
        /// reach its own catch. A stale call returns right after reading the body and leaves the
        /// overlay and isLoading to the newest call.
        /// </summary>
        private async void GetAllClientsList()
        {
            int request = ++loadRequest;
            isLoading = true;
            try
            {
                using (HttpClient cl = new HttpClient())
                {
                    JObject jObj = new JObject();
                    jObj.Add("jwtToken", Utils.Settings.SessionId);
                    jObj.Add("clientLocation", SwitchAgency.agencyData[Utils.Settings.indexOfClient].ClientLocationId);
                    jObj.Add("letter", "LastName");
                    jObj.Add("loginUUID", SwitchAgency.agencyData[Utils.Settings.indexOfClient].UUID);
                    // Uses the current itemCount and strSearchTxt, so callers reset these before
                    // calling to start a fresh query.
                    jObj.Add("pageNumber", itemCount + 1);
                    jObj.Add("search", strSearchTxt);

                    HttpResponseMessage response1 = await cl.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareContactInformation/getCareContactInformationByNameForApp", new StringContent(jObj.ToString(), Encoding.UTF8, "application/json"));
                    response1.EnsureSuccessStatusCode();

                    string response11 = await response1.Content.ReadAsStringAsync();
                    // A newer load has started since this one was sent; applying this reply would
                    // mix rows from two queries.
                    if (request != loadRequest)
                        return;

                    var courses = JsonConvert.DeserializeObject<Interaction_GetResponse>(response11);

                    // The log gets a copy with the token masked, leaving jObj as it is; only the
                    // body length is logged, not the body.
                    JObject reqLog = (JObject)jObj.DeepClone();
                    reqLog["jwtToken"] = "***";

                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS", new Segment.Model.Properties
                {
                       { "User Email", Utils.Settings.Email },
                       { "Response Code ", courses.responseCode },
                       { "Response Message ", courses.responseMessage },
                       { "WS ", "CareContactInformation/getCareContactInformationByNameForApp" },
                       { "Response ", response11.Length },
                       { "Req Json ", Newtonsoft.Json.JsonConvert.SerializeObject(reqLog) }
                   });

                    if (courses != null)
                    {
                        TotalRecords = courses.totalRecord;
                    }
                    // Code "102" carries rows; "104" means none were found and is shown only when
                    // the list is still empty, so an empty later page is silent.
                    if (courses.responseCode.Equals("102"))
                    {
                        clientList.IsVisible = true;
                        foreach (var item1 in courses.list)
                        {
                            if (!string.IsNullOrWhiteSpace(item1.imgUrl))
                            {
                                // Server placeholder image paths, and a blank imgUrl, are mapped
                                // to the app's local "user.png"; any other URL is kept.
                                if (item1.imgUrl.Equals("../../resources/img/icons/nouser.jpg") || item1.imgUrl.Equals("../../resources/images/nouser.jpg") || item1.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                {
                                    item1.imgUrl = "user.png";
                                }
                                else if (item1.imgUrl.Equals("../../resources/images/nouser") || item1.imgUrl.Equals("../../resources/images/nouser.jpg") || item1.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                {
                                    item1.imgUrl = "user.png";
                                }
                                else if (item1.imgUrl.Equals("../../resources/images/icons/nouser") || item1.imgUrl.Equals("../../resources/images/nouser.jpg") || item1.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
                                {
                                    item1.imgUrl = "user.png";
                                }
                            }
                            else
                            {
                                item1.imgUrl = "user.png";
                            }
                            // Gives the display name in "Last, First" form, e.g. lastName "Doe"
                            // and firstName "Ann" become "Doe, Ann".
                            item1.Name = item1.lastName + ", " + item1.firstName;
                            list_CI.Add(item1);
                            itemCount++;
                        }

                        clientList1.ItemsSource = list_CI;
                        clientList1.IsVisible = true;
                    }
                    else if (courses.responseCode.Equals("104") && list_CI.Count <= 0)
                    {
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }
                }
                // The overlay is hidden after a call that does not throw. On an exception it is
                // hidden in the catch.
                loading.IsVisible = false;
            }
            catch (Exception e)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                   { "User Email", Utils.Settings.Email },
                   { "Exception Code ", e.StackTrace },
                   { "Exception Message ", e.Message }
                });
                // Only the newest load hides the overlay and alerts, so a failing stale call
                // cannot override the state of the newest one.
                if (request == loadRequest)
                {
                    loading.IsVisible = false;
                    await DisplayAlert("Message", "Unable to load clients. Please try again.", "Ok");
                }
            }
            finally
            {
                // Clearing the flag only for the newest call keeps a finishing stale call from
                // allowing a second page load while the newest is still running.
                if (request == loadRequest)
                    isLoading = false;
            }
        }

        string strSearchTxt = "";

        /// <summary>
        /// Acts only when the text becomes empty or blank: it drops the filter, empties the list
        /// and reloads every client with end-of-list loading on again.
        /// </summary>
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(((Entry)sender).Text))
                {
                    strSearchTxt = string.Empty;
                    itemCount = 0;
                    list_CI.Clear();
                    isScroll = false;
                    isSearch = false;
                    GetAllClientsList();
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                   { "User Email", Utils.Settings.Email },
                   { "Exception Code ", ex.StackTrace },
                   { "Exception Message ", ex.Message }
                });
            }
        }

        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // Setting SelectedItem to null below raises this event again with a null item,
                // which this check ignores.
                if (e.SelectedItem == null)
                    return;
                var selectedItem = (Interaction_AllClients)e.SelectedItem;
                // The item is read from the sender before the selection is cleared, so the pushed
                // page gets the tapped client.
                var item = (sender as ListView).SelectedItem as Interaction_AllClients;
                cgMobileNo = selectedItem.mobilePhone;
                selectedClientId = selectedItem.uuid;
                clientList1.SelectedItem = null;
                // Not awaited; the selection is already cleared, so tapping the same row again
                // raises the event again.
                Navigation.PushAsync(new ClientsHome(item));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                   { "User Email", Utils.Settings.Email },
                   { "Exception Code ", ex.StackTrace },
                   { "Exception Message ", ex.Message }
                });
            }
        }

        private void ListViewItemAppear(object sender, ItemVisibilityEventArgs e)
        {
            try
            {
                if (!isSearch)
                {
                    var item = (Interaction_AllClients)e.Item;

                    // Loads the next page only when no load is running, the server reports more
                    // rows, the row shown is the last in list_CI and the user has scrolled.
                    if (!isLoading && TotalRecords > list_CI.Count && item != null && e.Item == list_CI[list_CI.Count - 1] && isScroll)
                    {
                        GetAllClientsList();
                    }
                }
            }
            catch (Exception e1)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                   { "User Email", Utils.Settings.Email },
                   { "Exception Code ", e1.StackTrace },
                   { "Exception Message ", e1.Message }
                });
            }
        }

        private void SearchBar_SearchButtonPressed(object sender, EventArgs e)
        {
            try
            {
                // A blank query is ignored here; clearing the box is handled by Handle_TextChanged
                // instead.
                if (!string.IsNullOrWhiteSpace(searchBox.Text))
                {
                    strSearchTxt = searchBox.Text;
                    itemCount = 0;
                    list_CI.Clear();
                    isScroll = false;
                    // Search results stay at their first page, as isSearch blocks further loads in
                    // ListViewItemAppear.
                    isSearch = true;
                    GetAllClientsList();
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
                {
                   { "User Email", Utils.Settings.Email },
                   { "Exception Code ", ex.StackTrace },
                   { "Exception Message ", ex.Message }
                });
            }
        }

        private void clientList1_Scrolled(object sender, ScrolledEventArgs e)
        {
            // Any scroll enables end-of-list loading until the next reset.
            isScroll = true;
        }
    }
}
