/*
 * Loads the saved wound-care record for one client appointment from a web service into the page's
 * check boxes and entries, and posts the edited values back when the user saves. The check boxes
 * and their labels show or hide three dependent sections: the "cleaned with" entry, the wound vac
 * subsection and the canister subsection. clientIndex picks the client UUID and appointment id out
 * of the Date_Shifts arrays for both the load and the save request, and indicatorLayout is shown
 * while either call runs. When a save returns code "102", the page marks the "Skilled_WoundCare"
 * tab as done in memory and in the local database, then closes itself.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.Models.OtherModels;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using static QualaVio.Views.Skilled.ServicesXL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Skilled.WoundCare
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Wound_Care : ContentPage
    {
        /// <summary>
        /// Shared DefaultManager connection, used only after a successful save to store the
        /// checked-tab row.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Index into Date_Shifts.careClientuuid and Date_Shifts.strAppointmentId; an out-of-range
        /// value throws inside the try blocks of GetInfo and SaveInfo, where it is logged.
        /// </summary>
        int clientIndex;
        public Wound_Care(int clientIndex)
        {
            // Must run before GetInfo, because GetInfo writes to indicatorLayout and the form
            // controls declared in XAML.
            InitializeComponent();
            // Assigned before GetInfo is called, because the load request reads it to pick the
            // client and appointment.
            this.clientIndex = clientIndex;
            dBConnection = DBConnection.DefaultManager;
            // Not awaited: the constructor returns once GetInfo reaches its first await, and the
            // form is filled in later when the response arrives.
            GetInfo();
        }
        /// <summary>
        /// Lets a tap on a label toggle its check box. The label's parent must be a StackLayout
        /// whose first child is the CheckBox; any other layout makes a cast throw, and the empty
        /// catch ignores the tap. Labels are matched by exact, case-sensitive text. For example,
        /// tapping "Wound Vac" while its box is unchecked checks it and shows stackWoundSub.
        /// </summary>
        void CheckLabelTapped(object sender, EventArgs es)
        {
            try
            {
                var label = (Label)sender;
                var check = (CheckBox)((StackLayout)label.Parent).Children[0];
                check.Color = Color.Black;

                // Unchecking path: the dependent section is hidden first, then the box is cleared.
                if (check.IsChecked)
                {
                    if (label.Text.Equals("Cleaned With"))
                    {
                        entry_Cleaned.IsVisible = false;
                        // The notes are cleared only on this path, so SaveInfo then omits
                        // cleansedWithNotes because the entry is blank.
                        entry_Cleaned.Text = "";
                    }
                    if (label.Text.Equals("Wound Vac"))
                    {
                        stackWoundSub.IsVisible = false;
                    }
                    if (label.Text.Equals("Canister Changed"))
                    {
                        stackCanisterSub.IsVisible = false;
                    }
                    check.IsChecked = false;
                }
                else
                {
                    check.IsChecked = true;
                    if (label.Text.Equals("Canister Changed"))
                    {
                        stackCanisterSub.IsVisible = true;
                    }
                    if (label.Text.Equals("Wound Vac"))
                    {
                        stackWoundSub.IsVisible = true;
                    }
                    if (label.Text.Equals("Cleaned With"))
                    {
                        entry_Cleaned.IsVisible = true;
                    }
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Shows or hides the cleaned-with entry from cbCleaned's state, whichever box raised the
        /// event; unchecking also clears the notes text.
        /// </summary>
        private void cbTherapy_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (cbCleaned.IsChecked)
                {
                    entry_Cleaned.IsVisible = true;
                }
                else
                {
                    entry_Cleaned.Text = "";
                    entry_Cleaned.IsVisible = false;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Keeps the wound vac subsection visible only while cbWoundVac is checked. The values
        /// inside it are kept and still sent on save.
        /// </summary>
        private void cbWoundVac_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (cbWoundVac.IsChecked)
                {
                    stackWoundSub.IsVisible = true;
                }
                else
                {
                    stackWoundSub.IsVisible = false;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Mirrors cbCleaned in the entry's visibility. Hiding does not clear the text, so SaveInfo
        /// still sends cleansedWithNotes if the entry holds non-blank text.
        /// </summary>
        private void cbCleaned_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (cbCleaned.IsChecked)
                {
                    entry_Cleaned.IsVisible = true;
                }
                else
                {
                    entry_Cleaned.IsVisible = false;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Keeps the canister subsection visible only while cbCanister is checked.
        /// </summary>
        private void cbCanister_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (cbCanister.IsChecked)
                {
                    stackCanisterSub.IsVisible = true;
                }
                else
                {
                    stackCanisterSub.IsVisible = false;
                }
            }
            catch (Exception)
            { }
        }
        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The click is tracked under the phone number, with the email as a property,
                // before the save starts.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Wound Care Save Button Click",
       new Segment.Model.Properties
       {
           { "Email", Utils.Settings.Email }
         });
                // Not awaited. SaveInfo catches and reports its own failures, so this catch only
                // sees exceptions raised before SaveInfo's first await, such as a failing Track
                // call.
                SaveInfo();
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
    new Segment.Model.Properties
    {
    {"Exception ",  ex.StackTrace},
    {"Exception Message ", ex.Message},
    {"Exception Class ", "WoundCare/SaveButton_Clicked"}
    });
            }
        }

        /// <summary>
        /// Builds the JSON body from the form, posts it, and interprets the reply. Every check box
        /// is sent as an explicit true or false. Text fields are sent only when they hold
        /// non-whitespace text, so the server gets no key rather than an empty string. For example,
        /// entry_Pressure holding "  " produces no "pressure" key.
        /// </summary>
        async Task SaveInfo()
        {
            try
            {
                indicatorLayout.IsVisible = true;


                using (var cl = new System.Net.Http.HttpClient())
                {
                    var obj = new JObject();
                    // Same three identifiers as the load request, so the save targets the record
                    // GetInfo read.
                    obj.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    obj.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    obj.Add("loginUUID", Utils.Settings.EmployeUUID);

                    // Each if/else pair below adds one check box's IsChecked value under its key.
                    if (cbAseptic.IsChecked)
                    {
                        obj.Add("asepticTech", true);
                    }
                    else
                    {
                        obj.Add("asepticTech", false);
                    }
                    if (cbSterlie.IsChecked)
                    {
                        obj.Add("sterileTech", true);
                    }
                    else
                    {
                        obj.Add("sterileTech", false);
                    }
                    if (cbCleaned.IsChecked)
                    {
                        obj.Add("cleansedWith", true);
                    }
                    else
                    {
                        obj.Add("cleansedWith", false);
                    }
                    // Blank notes are skipped even when cbCleaned is checked, leaving cleansedWith
                    // true without cleansedWithNotes.
                    if (!string.IsNullOrWhiteSpace(entry_Cleaned.Text))
                    {
                        obj.Add("cleansedWithNotes", entry_Cleaned.Text);
                    }
                    if (cbGauze.IsChecked)
                    {
                        obj.Add("gauze", true);
                    }
                    else
                    {
                        obj.Add("gauze", false);
                    }
                    if (cbABDPad.IsChecked)
                    {
                        obj.Add("abdPad", true);
                    }
                    else
                    {
                        obj.Add("abdPad", false);
                    }
                    if (cbTefla.IsChecked)
                    {
                        obj.Add("tefla", true);
                    }
                    else
                    {
                        obj.Add("tefla", false);
                    }
                    if (cbWoundVac.IsChecked)
                    {
                        obj.Add("woundWacApplied", true);
                    }
                    else
                    {
                        obj.Add("woundWacApplied", false);
                    }
                    if (cbBlackFoam.IsChecked)
                    {
                        obj.Add("blackFoam", true);
                    }
                    else
                    {
                        obj.Add("blackFoam", false);
                    }
                    if (cbWhiteFoam.IsChecked)
                    {
                        obj.Add("whiteFoam", true);
                    }
                    else
                    {
                        obj.Add("whiteFoam", false);
                    }
                    if (cbSilverFoam.IsChecked)
                    {
                        obj.Add("silverFoam", true);
                    }
                    else
                    {
                        obj.Add("silverFoam", false);
                    }
                    if (cbCanister.IsChecked)
                    {
                        obj.Add("canisterChanged", true);
                    }
                    else
                    {
                        obj.Add("canisterChanged", false);
                    }
                    if (cbConstant.IsChecked)
                    {
                        obj.Add("constantSuction", true);
                    }
                    else
                    {
                        obj.Add("constantSuction", false);
                    }
                    if (cbIntermittent.IsChecked)
                    {
                        obj.Add("intermittentSuction", true);
                    }
                    else
                    {
                        obj.Add("intermittentSuction", false);
                    }
                    // The pressure, drainage and color values are sent as the raw entry text;
                    // nothing here checks that they are numbers.
                    if (!string.IsNullOrWhiteSpace(entry_Pressure.Text))
                    {
                        obj.Add("pressure", entry_Pressure.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(entry_Draingage.Text))
                    {
                        obj.Add("draingageCanister", entry_Draingage.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(entry_Color.Text))
                    {
                        obj.Add("color", entry_Color.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(edtr_Notes.Text))
                    {
                        obj.Add("notes", edtr_Notes.Text);
                    }

                    string data = "application/json";
                    // The body is sent as UTF-8 application/json.
                    var request = await cl.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/SkilledNursingVisitWS/addSkilledNursingWoundCare", new System.Net.Http.StringContent(obj.ToString(), Encoding.UTF8, data));
                    // Any non-2xx status throws here and is handled by the outer catch, which
                    // hides the indicator and shows the failure alert.
                    request.EnsureSuccessStatusCode();
                    var response = await request.Content.ReadAsStringAsync();

                    // The reply's responseCode and responseMessage are logged together with the
                    // HTTP status and the service name.
                    var JsonResponse = JsonConvert.DeserializeObject<Response_ServicesJson>(response);
                    var statusCode = JsonResponse.responseCode;
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response",
                                                         new Segment.Model.Properties
                                                         {
                                                             {"User Email", Utils.Settings.Email},
                                                             {"Response Code ", (JsonResponse.responseCode)},
                                                             {"Response Message", (JsonResponse.responseMessage)},
                                                             {"Request Status", request.StatusCode},
                                                             {"WS", "SkilledNursingVisitWS/addSkilledNursingWoundCare"}
                                                         });
                    if (request.IsSuccessStatusCode)
                    {
                        // Equals is called on responseCode directly. A response without a code
                        // throws here, and the outer catch hides the indicator and shows an
                        // alert.
                        if (statusCode.Equals("102"))
                        {
                            // The alert is awaited, so the tab is recorded and the page is closed
                            // only after the user dismisses it.
                            await DisplayAlert("Message", "Data saved successfully.", "Ok");

                            // Failures while recording the tab are swallowed, so the page still
                            // closes after a successful save.
                            try
                            {
                                // Marks "Skilled_WoundCare" as checked for this appointment. Each
                                // successful save appends another entry to the static AllTabsList.
                                var model = new CheckTabsModel();
                                var list = new AddCheckTabs();
                                list.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                list.isTabChecked = true;
                                list.tabName = "Skilled_WoundCare";
                                model.DataList.Add(list);
                                Assessments.AssessmentsView.AllTabsList.Add(list);
                                // The stored row carries the whole AllTabsList, not just this
                                // tab's entry.
                                var listItem = new LocalDB.Tables.CheckedTabs_Table
                                {
                                    TabName = "Skilled_WoundCare",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = Assessments.AssessmentsView.AllTabsList
                                };
                                await dBConnection.AddCheckedTabs(listItem);

                            }
                            catch (Exception)
                            {

                            }
                            // Returns to the previous page only on code "102"; other codes keep
                            // the page open so the user can retry.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            // Any response code other than "102" is treated as not saved.
                            await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
                        }
                        indicatorLayout.IsVisible = false;
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
                    }
                    // Also reached after the page has been popped on success; it only hides the
                    // overlay.
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Covers network errors, non-2xx statuses, JSON that can't be deserialized and a
                // bad clientIndex. Each is logged with its stack trace before the user is alerted.
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
    new Segment.Model.Properties
    {
    {"Exception ",  ex.StackTrace},
    {"Exception Message ", ex.Message},
    {"Exception Class ", "WoundCare/SaveInfo"}
    });
                indicatorLayout.IsVisible = false;
                await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
            }
        }
        /// <summary>
        /// Fetches the saved wound-care record for this appointment and copies it into the form. It
        /// sends the same identifiers as SaveInfo to the matching get endpoint.
        /// </summary>
        async Task GetInfo()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                using (var cl = new System.Net.Http.HttpClient())
                {
                    var obj = new JObject();
                    obj.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    obj.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    obj.Add("loginUUID", Utils.Settings.EmployeUUID);

                    string data = "application/json";
                    var request = await cl.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/SkilledNursingVisitWS/getSkilledNursingWoundCare", new System.Net.Http.StringContent(obj.ToString(), Encoding.UTF8, data));
                    request.EnsureSuccessStatusCode();
                    var response = await request.Content.ReadAsStringAsync();

                    // The reply is read as Response_WoundCare, whose list holds the saved records.
                    var JsonResponse = JsonConvert.DeserializeObject<Models.Response.Response_WoundCare>(response);
                    var statusCode = JsonResponse.responseCode;
                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response",
                                                         new Segment.Model.Properties
                                                         {
                                                             {"User Email", Utils.Settings.Email},
                                                             {"Response Code ", (JsonResponse.responseCode)},
                                                             {"Response Message", (JsonResponse.responseMessage)},
                                                             {"Request Status", request.StatusCode},
                                                             {"WS", "SkilledNursingVisitWS/getSkilledNursingWoundCare"}
                                                         });
                    if (request.IsSuccessStatusCode)
                    {

                        // A null list leaves every control at its XAML default.
                        if (JsonResponse.list != null)
                        {
                            // Each item overwrites the controls in turn. Check boxes always take
                            // the item's values, but text fields change only for non-blank values.
                            // With two items whose notes are "a" and "", edtr_Notes ends as "a",
                            // while the check boxes show the second item.
                            foreach (var i in JsonResponse.list)
                            {
                                cbAseptic.IsChecked = i.asepticTech;
                                cbSterlie.IsChecked = i.sterileTech;
                                cbCleaned.IsChecked = i.cleansedWith;

                                if (!string.IsNullOrWhiteSpace(i.cleansedWithNotes))
                                {
                                    entry_Cleaned.Text = i.cleansedWithNotes;
                                }
                                // This loop only makes dependent sections visible; it never hides
                                // them.
                                if (cbCleaned.IsChecked)
                                {
                                    entry_Cleaned.IsVisible = true;
                                }
                                cbGauze.IsChecked = i.gauze;
                                cbABDPad.IsChecked = i.abdPad;
                                cbTefla.IsChecked = i.tefla;
                                cbWoundVac.IsChecked = i.woundWacApplied;
                                if (cbWoundVac.IsChecked)
                                {
                                    stackWoundSub.IsVisible = true;
                                }
                                cbBlackFoam.IsChecked = i.blackFoam;
                                cbWhiteFoam.IsChecked = i.whiteFoam;
                                cbSilverFoam.IsChecked = i.silverFoam;
                                cbCanister.IsChecked = i.canisterChanged;
                                if (cbCanister.IsChecked)
                                {
                                    stackCanisterSub.IsVisible = true;
                                }
                                cbConstant.IsChecked = i.constantSuction;
                                cbIntermittent.IsChecked = i.intermittentSuction;
                                if (!string.IsNullOrWhiteSpace(i.pressure))
                                {
                                    entry_Pressure.Text = i.pressure;
                                }
                                if (!string.IsNullOrWhiteSpace(i.draingageCanister))
                                {
                                    entry_Draingage.Text = i.draingageCanister;
                                }
                                if (!string.IsNullOrWhiteSpace(i.color))
                                {
                                    entry_Color.Text = i.color;
                                }
                                if (!string.IsNullOrWhiteSpace(i.notes))
                                {
                                    edtr_Notes.Text = i.notes;
                                }
                            }
                        }
                    }
                    // The indicator is hidden whether or not a list came back.
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                // Unlike SaveInfo, a failed load shows no alert: the overlay is hidden, the error
                // is logged, and the form stays empty or partly filled.
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception",
    new Segment.Model.Properties
    {
    {"Exception ",  ex.StackTrace},
    {"Exception Message ", ex.Message},
    {"Exception Class ", "WoundCare/GetInfo"}
    });
            }
        }
    }
}
