/*
 * Loads one client's nutritional assessment questions for an appointment from the web service and
 * shows each as a checkbox row, followed by a shared follow-up entry and a Save button. It then
 * posts the checked answers back. The constructor stores the client index and starts getData,
 * which builds the rows. CheckB_CheckedChanged keeps nutriList in step with the checkboxes, and
 * Save_Clicked turns nutriList into a Req_Nutrition request. nutriList and entryWhomBy are shared
 * by all three methods, and clientIndex picks the client UUID and appointment id out of the
 * Date_Shifts arrays on both load and save. After a successful save the page records the tab as
 * checked in static state and in the local database.
 */
using QualaVio.LocalDB;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Response;
using QualaVio.Views.Home;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Assessments;
using QualaVio.Models.OtherModels;
using QualaVio.LocalDB.Tables;
using Segment;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Nutritions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Nutrition_Assessment : ContentPage
    {
        /// <summary>
        /// Position into Date_Shifts.careClientuuid and Date_Shifts.strAppointmentId, read by both
        /// getData and Save_Clicked, so those arrays must still hold this index when Save is
        /// tapped.
        /// </summary>
        int clientIndex;
        DBConnection dBConnection;
        /// <summary>
        /// One entry for the whole page, hidden until a checked question needs a follow-up. getData
        /// adds it once below all rows, and Save_Clicked reads its text.
        /// </summary>
        Entry entryWhomBy = new Entry { Placeholder = "Whom By", IsVisible = false };
        public Nutrition_Assessment(int clientIndex)
        {
            // Created before getData starts, because loading adds the ids of questions that were
            // already answered.
            nutriList = new List<NutritionsList>();
            this.clientIndex = clientIndex;
            
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;
            // getData is async void, so the constructor returns before any rows exist; its errors
            // are caught inside it.
            getData();
        }

        async void getData() //API Calling
        {
            try
            {
                // Loading overlay; both the normal path and the catch hide it again.
                indicatorLayout.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    string myContent = "application/json";
                    JObject dataJson = new JObject();
                    // If clientIndex is out of range for either Date_Shifts array, this throws and
                    // the catch below only logs it.
                    dataJson.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    dataJson.Add("logInUUID", Settings.EmployeUUID);
                    dataJson.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    HttpResponseMessage request = await client.PostAsync("https://api.care.example/WebServices-0.0.1-SNAPSHOT/api/CareClientNutritionalAssessmentWS/getCareClientNutritionalAssessment", new StringContent(dataJson.ToString(), System.Text.Encoding.UTF8, myContent));
                    // A non-2xx reply throws here and jumps to the catch, so no rows and no Save
                    // button are drawn.
                    request.EnsureSuccessStatusCode();
                    // Re-parses the request body, not the response, for the analytics event below.
                    JObject json = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                    Res_NutritionAssessment result = JsonConvert.DeserializeObject<Res_NutritionAssessment>(await request.Content.ReadAsStringAsync());
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientNutritionalAssessmentWS/getCareClientNutritionalAssessment", new Segment.Model.Properties()
                                .Add("User Email", Settings.Email)
                                .Add("Response Code", result.responseCode)
                                .Add("Response Message", result.responseMessage)
                                .Add("Request Json", json)
                            );
                    
                    // When the service returns no list, nothing is drawn and the page has no Save
                    // button.
                    if (request.IsSuccessStatusCode && result.list!=null)
                    {
                        foreach (var item in result.list)
                        {
                            StackLayout s1 = new StackLayout { Orientation = StackOrientation.Horizontal };
                            // ClassId carries the question id; the handler and Save_Clicked match
                            // list entries against it.
                            CheckBox checkB = new CheckBox { Visual = VisualMarker.Material, HeightRequest = 30, WidthRequest = 30, ClassId = item.id, IsChecked = false };
                            if (item.nutritionalAssessmentFlag) //Checking if questions already answered or not.
                            {
                                // IsChecked is set before the handler is attached below, so
                                // preloading does not fire CheckB_CheckedChanged; the id is added
                                // to nutriList by hand instead.
                                checkB.IsChecked = true;
                                NutritionsList nutriL = new NutritionsList();
                                nutriL.id = item.id;
                                nutriList.Add(nutriL);
                            }
                            checkB.CheckedChanged += CheckB_CheckedChanged;
                            s1.Children.Add(checkB); //Adding checkbox 
                            if (!string.IsNullOrWhiteSpace(item.nutritionalAssessment))
                            {
                                Label l1 = new Label { VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, Text = item.nutritionalAssessment, TextColor = Color.Black, FontSize = 15 };
                                s1.Children.Add(l1); //Adding question title

                                // Only answered questions with stored follow-up text fill the
                                // entry; because the entry is shared, the last such row's text is
                                // the one that remains.
                                if (!string.IsNullOrWhiteSpace(item.planFollowUpBy) && item.nutritionalAssessmentFlag)
                                {
                                    entryWhomBy.IsVisible = true;
                                    entryWhomBy.Text = item.planFollowUpBy;
                                }
                            }
                            stackParent.Children.Add(s1);
                        }

                        // Entry and Save button go after all question rows.
                        stackParent.Children.Add(entryWhomBy);
                        Button saveBtn = new Button { Text = "Save", BackgroundColor = Color.FromHex("#FF5A09"), TextColor = Color.White, Margin = new Thickness(0, 10, 0, 10) };
                        saveBtn.Clicked += Save_Clicked;
                        stackParent.Children.Add(saveBtn);
                    }
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                                .Add("User Email", Settings.Email)
                                .Add("Exception ", ex.StackTrace)
                                .Add("Exception Message", ex.Message));
            }
        }

        List<NutritionsList> nutriList;
        /// <summary>
        /// On check, removes any entry with the same id and adds a fresh one holding only the id,
        /// so each id appears at most once. On uncheck, it removes that id. Ids containing "11"
        /// also show or hide the follow-up entry.
        /// </summary>
        void CheckB_CheckedChanged(object sender, CheckedChangedEventArgs e) //Checking for question CheckBox.
        {
            try
            {
                CheckBox checkB = (CheckBox)sender;
                var titleLbl = (Label)((StackLayout)checkB.Parent).Children[1];
                NutritionsList nutriL = new NutritionsList();

                if (checkB.IsChecked)
                {
                    if (nutriList.Count > 0)
                    {
                        var list = nutriList.Where(arg => arg.id.Equals(checkB.ClassId)).ToList(); //Removing old data.
                        if (list.Count > 0)
                        {
                            nutriList.Remove(list[0]);
                        }
                    }
                    nutriL.id = checkB.ClassId;
                    nutriList.Add(nutriL); //Now adding new data.
                    // Substring test: ids such as "11" and "211" both match.
                    if (nutriL.id.Contains("11"))
                    {
                        entryWhomBy.IsVisible = true;
                    }
                }
                else
                {
                    // Hiding the entry keeps its text; Save_Clicked reads it only for matching ids
                    // still in nutriList.
                    if (checkB.ClassId.Contains("11"))
                    {
                        entryWhomBy.IsVisible = false;
                    }
                    var list = nutriList.Where(arg => arg.id.Equals(checkB.ClassId)).ToList(); //Removing old data.
                    if (list.Count > 0)
                    {
                        nutriList.Remove(list[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                                .Add("User Email", Settings.Email)
                                .Add("Exception ", ex.StackTrace)
                                .Add("Exception Message", ex.Message));
            }
        }

        /// <summary>
        /// Sends every id in nutriList, with follow-up text where it applies, and on success marks
        /// this tab as done.
        /// </summary>
        public async void Save_Clicked(object sender, EventArgs es) //API Calling.
        {
            try
            {
                // With nothing checked, the user gets an alert and the service is not called.
                if (nutriList.Count > 0)
                {
                    indicatorLayout.IsVisible = true;
                    Req_Nutrition dataJson = new Req_Nutrition(); //Creating data modal for sending in API.
                    dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                    dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
                    dataJson.loginUUID = Settings.EmployeUUID;
                    dataJson.notes = null;
                    // Rewrites planFollowUpBy on every selected item on each save. For example,
                    // ids "11" and "4" with the entry set to "Dietitian" send "Dietitian" for "11"
                    // and null for "4"; a blank entry sends null for both.
                    foreach (var item in nutriList)
                    {
                        if (item.id.Contains("11")) //This question takes a follow-up entry.
                        {
                            if (!string.IsNullOrWhiteSpace(entryWhomBy.Text))
                            {
                                item.planFollowUpBy = entryWhomBy.Text;
                            }
                            else
                            {
                                item.planFollowUpBy = null;
                            }
                        }
                        else
                        {
                            item.planFollowUpBy = null;
                        }
                    }

                    // Assigns the same list object, so the follow-up values set above are the ones
                    // serialized.
                    dataJson.list = nutriList; //Assigning list of all the answers.

                    using (var client = new HttpClient())
                    {
                        string myContent = "application/json";
                        string url = "";
                        url = "https://api.care.example/WebServices-0.0.1-SNAPSHOT/api/CareClientNutritionalAssessmentWS/addCareClientNutritionalAssessment";
                        var request = await client.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), System.Text.Encoding.UTF8, myContent));
                        // Copy of the sent body, used only for the analytics event.
                        var json = JObject.Parse(JsonConvert.SerializeObject(dataJson));
                        // Non-2xx replies fall through to the Conflict and "Data not saved"
                        // branches below.
                        Response_Status result = Newtonsoft.Json.JsonConvert.DeserializeObject<Response_Status>(await request.Content.ReadAsStringAsync());
                        
                        // The null-conditional access covers a reply body that deserializes to
                        // null, such as an empty one.
                        Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientNutritionalAssessmentWS/addCareClientNutritionalAssessment", new Segment.Model.Properties()
                                    .Add("User Email", Settings.Email)
                                    .Add("Response Code", result?.responseCode)
                                    .Add("Response Message", result?.responseMessage)
                                    .Add("Request Json", json)
                                );
                        // Only the HTTP status picks the branch; responseCode from the body is
                        // logged but not checked.
                        if (request.IsSuccessStatusCode)
                        {
                            await DisplayAlert("Message", "Data added successfully.", "Ok");
                            // Increments the shared exam tab count on each successful save, then
                            // stores the checked-tab record. Failures here are swallowed because
                            // the success alert has already been shown.
                            try
                            {
                                //For Checked Mark on each tab. 
                                RecurringAssessment_Home.ExamTabCount = RecurringAssessment_Home.ExamTabCount + 1;
                                CheckTabsModel checkTabsModel = new CheckTabsModel();
                                AddCheckTabs addCheckTabs = new AddCheckTabs();
                                addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                addCheckTabs.isTabChecked = true;
                                addCheckTabs.examTabCount = RecurringAssessment_Home.ExamTabCount;
                                addCheckTabs.tabName = "Nutrition_Assessment";
                                checkTabsModel.DataList.Add(addCheckTabs);
                                // AllTabsList is static and shared across tabs, so the stored row
                                // references every tab recorded so far, not just this one.
                                AssessmentsView.AllTabsList.Add(addCheckTabs);
                                CheckedTabs_Table table = new CheckedTabs_Table
                                {
                                    TabName = "Nutrition_Assessment",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList
                                };
                                // A failed database write ends in the empty catch below, leaving
                                // the in-memory lists already updated.
                                await dBConnection.AddCheckedTabs(table);
                            }
                            catch (Exception)
                            {
                            }
                            
                        }
                        else if (request.StatusCode == HttpStatusCode.Conflict)
                        {
                            // A 409 reply means the service already holds this data.
                            await DisplayAlert("Alert", "Same data already added.", "Ok");
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not saved.", "Ok");
                        }
                        indicatorLayout.IsVisible = false;
                    }
                }
                else
                {
                    await DisplayAlert("Alert", "Please select a assessment", "Ok");
                }
                // Also runs on the empty-selection path, where the overlay was never shown.
                indicatorLayout.IsVisible = false;
            }
            catch (Exception ex)
            {
                // Covers network, serialization and index errors from the whole save; the user
                // sees no message, only the overlay closing.
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                                .Add("User Email", Settings.Email)
                                .Add("Exception ", ex.StackTrace)
                                .Add("Exception Message", ex.Message));
            }
        }
    }
}
