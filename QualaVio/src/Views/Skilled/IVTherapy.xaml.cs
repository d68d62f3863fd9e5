/*
 * Loads, edits and saves one client's IV therapy record for a skilled nursing visit. The indexed
 * constructor stores the client position and starts GetInfo without awaiting it. GetInfo posts the
 * client, appointment and login ids to a web service and fills the entries and checkboxes from the
 * reply. Label taps and checkbox handlers show or hide the NS, heparin and peripheral detail
 * sections. The save button calls SaveInfo, which posts the form as JSON and, on response code
 * "102", records the tab as checked in a shared list and the local database before leaving the
 * page.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Assessments;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using static QualaVio.Views.Skilled.ServicesXL;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Skilled
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IVTherapy : ContentPage
    {
        /// <summary>
        /// Set only by the indexed constructor; the parameterless one leaves it null, so the
        /// tab-recording step in SaveInfo would throw there and be swallowed by its inner catch.
        /// </summary>
        DBConnection dBConnection;
        /// <summary>
        /// Position into the parallel Date_Shifts.careClientuuid and Date_Shifts.strAppointmentId
        /// collections; both network calls index them with it, so it must be in range for both.
        /// </summary>
        int clientIndex;

        /// <summary>
        /// Builds the controls only: no database connection is taken and nothing is loaded, and
        /// clientIndex stays 0.
        /// </summary>
        public IVTherapy()
        {
        InitializeComponent();
        }

        /// <summary>
        /// clientIndex is assigned before GetInfo starts because GetInfo reads it immediately to
        /// build its request.
        /// </summary>
        public IVTherapy(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();

            dBConnection = DBConnection.DefaultManager;
            // Not awaited, so the constructor returns while the request is in flight; the fields
            // are filled in later, once the response arrives.
            GetInfo();
        }

        /// <summary>
        /// Lets a tap on a checkbox's caption toggle that checkbox, and clears the related detail
        /// entries when it becomes unticked.
        /// </summary>
        private void CheckLabelTapped(object sender, EventArgs es)
        {
            try
            {
                Label lbl = (Label) sender;
                // Expects the label and its checkbox to share a StackLayout with the checkbox as
                // child 0; any other layout makes a cast fail, and the catch below ignores the
                // tap.
                CheckBox check = (CheckBox) ((StackLayout) lbl.Parent).Children[0];
                check.Color = Color.Black;

                // Branches on the state before the toggle: an already-ticked box is being
                // unticked, so its details are hidden and blanked before IsChecked changes.
                if (check.IsChecked)
                {
                    // Matching is on the exact caption text, so a caption that differs from these
                    // three strings toggles the box but leaves every section unchanged.
                    if (lbl.Text.Equals("NS"))
                    {
                        stackMLS.IsVisible = false;
                        // Blanking the entry keeps SaveInfo from sending "nsmls", since it only
                        // adds non-blank text fields.
                        entryNSMLS.Text = "";
                    }
                    if (lbl.Text.Equals("Used Heparin"))
                    {
                        stackHeparinValue.IsVisible = false;
                        entryCC.Text = "";
                        entryHeparinMls.Text = "";
                    }
                    if (lbl.Text.Equals("Peripheral IV Inserted"))
                    {
                        stackPeripheral.IsVisible = false;
                        entryCatheter.Text = "";
                        entrySite.Text = "";
                    }

                    // Unticking through the label clears the NS and heparin entries;
                    // cbNS_CheckedChanged and cbHeparin_CheckedChanged below only toggle
                    // visibility, so those entries keep their text if the box is unticked
                    // directly.
                    check.IsChecked = false;
                }
                else
                {
                    check.IsChecked = true;

                    if (lbl.Text.Equals("NS"))
                    {
                        stackMLS.IsVisible = true;
                    }
                    if (lbl.Text.Equals("Used Heparin"))
                    {
                        stackHeparinValue.IsVisible = true;
                    }
                    if (lbl.Text.Equals("Peripheral IV Inserted"))
                    {
                        stackPeripheral.IsVisible = true;
                    }
                }
            }
            catch (Exception e)
            {
                return;
            }
        }

        /// <summary>
        /// Keeps the NS millilitre section visible exactly while cbNS is ticked.
        /// </summary>
        private void cbNS_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (cbNS.IsChecked)
                {
                    stackMLS.IsVisible = true;
                }
                else
                {
                    stackMLS.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        /// <summary>
        /// Keeps the heparin amount section visible exactly while cbHeparin is ticked.
        /// </summary>
        private void cbHeparin_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                if (cbHeparin.IsChecked)
                {
                    stackHeparinValue.IsVisible = true;
                }
                else
                {
                    stackHeparinValue.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
               
            }
        }
        
        /// <summary>
        /// Unlike the NS and heparin handlers, this one also blanks the catheter and site entries
        /// on untick, so SaveInfo then omits "usingCatheter" and "site".
        /// </summary>
        private void cbPeripheral_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            if (cbPeripheral.IsChecked)
            {
                stackPeripheral.IsVisible = true;
            }
            else
            {
                stackPeripheral.IsVisible = false;
                entryCatheter.Text = "";
                entrySite.Text = "";
            }
        }

        private void SaveButton_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Tracks the click before saving, so the event is recorded even if the save later
                // fails.
                Analytics.Client.Track(Settings.MobilePhone, "IV Therapy Save Button Click", new Properties()
                {
                    {"Email", Settings.Email}
                });
                // The returned Task is discarded; SaveInfo catches its own failures, so the catch
                // here covers only the Track call above.
                SaveInfo();
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties()
                {
                    {"Exception ", ex.StackTrace},
                    {"Exception Message ", ex.Message},
                    {"Exception Class ", "SkilledVisit/SaveButton_Clicked"},
                });
            }
        }

        private async Task SaveInfo()
        {
            try
            {
                // The loading overlay is hidden again on both the normal and the exception path
                // below.
                indicatorLayout.IsVisible = true;

                using (HttpClient client = new HttpClient())
                {

                    JObject contentObj = new JObject();

                    // Throws if clientIndex is outside the Date_Shifts collections; that lands in
                    // the outer catch, which hides the overlay and shows the failure alert.
                    contentObj.Add("careClientUUID", Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                    contentObj.Add("appointmentId", Views.Home.Date_Shifts.strAppointmentId[clientIndex]);
                    contentObj.Add("loginUUID", Utils.Settings.EmployeUUID);
                    // Optional text fields are added only when non-blank, so empty inputs are left
                    // out of the JSON rather than sent as empty strings.
                    if (!string.IsNullOrWhiteSpace(edtr_Notes.Text))
                    {
                        contentObj.Add("notes", edtr_Notes.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(entry_DrugName.Text))
                    {
                        contentObj.Add("drugName", entry_DrugName.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(entry_Dose.Text))
                    {
                        contentObj.Add("dose", entry_Dose.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(entry_Via.Text))
                    {
                        contentObj.Add("via", entry_Via.Text);
                    }
                    // Unlike the other text fields, duration is always sent, even when the entry
                    // is empty or its text is null.
                    contentObj.Add("durationInMinute", entry_Duration.Text);
                    if (!string.IsNullOrWhiteSpace(entryHeparinMls.Text))
                    {
                        contentObj.Add("usedHeparinmls", entryHeparinMls.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(entryCC.Text))
                    {
                        contentObj.Add("ucc", entryCC.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(entrySite.Text))
                    {
                        contentObj.Add("site", entrySite.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(entryCatheter.Text))
                    {
                        contentObj.Add("usingCatheter", entryCatheter.Text);
                    }
                    if (!string.IsNullOrWhiteSpace(entryNSMLS.Text))
                    {
                        contentObj.Add("nsmls", entryNSMLS.Text);
                    }

                    // Each flag is always sent, false when unticked, so the server gets an
                    // explicit value for every checkbox.
                    if (cbAfterMeds.IsChecked)
                    {
                        contentObj.Add("afterMedsAndbloodDraw", true);
                    }
                    else
                    {
                        contentObj.Add("afterMedsAndbloodDraw", false);
                    }
                    if (cbHeparin.IsChecked)
                    {
                        contentObj.Add("usedHeparin", true);
                    }
                    else
                    {
                        contentObj.Add("usedHeparin", false);
                    }
                    if (cbPeripheral.IsChecked)
                    {
                        contentObj.Add("peripheralIVInserted", true);
                    }
                    else
                    {
                        contentObj.Add("peripheralIVInserted", false);
                    }
                    if (cbBefore.IsChecked)
                    {
                        contentObj.Add("before", true);
                    }
                    else
                    {
                        contentObj.Add("before", false);
                    }
                    if (cbNS.IsChecked)
                    {
                        contentObj.Add("ns", true);
                    }
                    else
                    {
                        contentObj.Add("ns", false);
                    }

                    string contentType = "application/json";
                    // contentObj + "" converts the JObject to its JSON text with ToString, the
                    // same text GetInfo sends through contentObj.ToString().
                    HttpResponseMessage request = await client.PostAsync("https://api.careservice.example/api/SkilledNursingVisitWS/addSkilledNursingIVTherapy", new StringContent(contentObj + "", Encoding.UTF8, contentType));
                    // A non-2xx status throws here and goes to the catch below, which hides the
                    // overlay and shows an alert.
                    request.EnsureSuccessStatusCode();

                    Response_ServicesJson json = JsonConvert.DeserializeObject<Response_ServicesJson>(await request.Content.ReadAsStringAsync());
                    // A missing responseCode leaves this null, and the Equals call below then
                    // throws into the outer catch, which shows the failure alert.
                    string responseCode = json.responseCode;

                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Properties()
                    {
                        {"User Email", Utils.Settings.Email},
                        {"Response Code ", json.responseCode},
                        {"Response Message", json.responseMessage},
                        {"Request Status", request.StatusCode},
                        {"WS", "SkilledNursingVisitWS/addSkilledNursingIVTherapy"},
                    });

                    if (request.IsSuccessStatusCode)
                    {
                        // Only "102" counts as a save; any other code with a 2xx status shows the
                        // retry alert and keeps the page open.
                        if (responseCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data saved successfully.", "Ok");

                            try
                            {
                                CheckTabsModel model = new CheckTabsModel();
                                AddCheckTabs addCheckTab = new AddCheckTabs();
                                addCheckTab.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                addCheckTab.isTabChecked = true;
                                addCheckTab.tabName = "Skilled_IVTherapy";
                                model.DataList.Add(addCheckTab);
                                // AssessmentsView.AllTabsList is shared static state; each
                                // successful save appends another entry for this appointment, and
                                // the whole list is passed into the stored row.
                                AssessmentsView.AllTabsList.Add(addCheckTab);
                                CheckedTabs_Table addTabTable = new CheckedTabs_Table()
                                {
                                    TabName = "Skilled_IVTherapy",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList
                                };

                                // Recording failures are swallowed by the empty catch, so the page
                                // still closes after a confirmed save even if the tab was not
                                // stored.
                                await dBConnection.AddCheckedTabs(addTabTable);
                            }
                            catch (Exception ex)
                            {

                            }

                            // The page is popped before the overlay is hidden; the hide below
                            // still runs on the popped page.
                            await Navigation.PopAsync();
                        }
                        else
                        {
                            await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
                    }


                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties()
                {
                    {"Exception ", ex.StackTrace},
                    {"Exception Message ", ex.Message},
                    {"Exception Class ", "IVTherapy/SaveInfo"},
                });

                indicatorLayout.IsVisible = false;
                await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
            }
        }

        /// <summary>
        /// Fills the form from the server. Unlike SaveInfo, it shows no alert on failure; the
        /// fields keep their XAML defaults and only an analytics event is sent.
        /// </summary>
        private async Task GetInfo()
        {
            try
            {

                indicatorLayout.IsVisible = true;

                using (HttpClient client = new HttpClient())
                {
                    JObject contentObj = new JObject();

                    contentObj.Add("careClientUUID", Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                    contentObj.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    contentObj.Add("loginUUID", Utils.Settings.EmployeUUID);

                    string contentType = "application/json";
                    var request = await client.PostAsync("https://api.careservice.example/api/SkilledNursingVisitWS/getSkilledNursingIVTherapy", new StringContent(contentObj.ToString(), Encoding.UTF8, contentType));
                    // A non-2xx status throws here into the catch, which hides the overlay and
                    // tracks the exception.
                    request.EnsureSuccessStatusCode();

                    Response_IVTherapy json = JsonConvert.DeserializeObject<Response_IVTherapy>(await request.Content.ReadAsStringAsync());
                    string responseCode = json.responseCode;

                    Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Properties()
                    {
                        {"User Email", Utils.Settings.Email},
                        {"Response Code ", json.responseCode},
                        {"Response Message", json.responseMessage},
                        {"Request Status", request.StatusCode},
                        {"WS", "SkilledNursingVisitWS/getSkilledNursingIVTherapy"},
                    });

                    if (request.IsSuccessStatusCode)
                    {
                        // A null list leaves the form as it is. Each item overwrites the fields in
                        // turn, so the last item wins where it has a value. For example, items
                        // with DrugName "A" and then a blank DrugName leave "A", because blank
                        // values never overwrite.
                        if (json.list != null)
                        {
                            foreach (SkilledIVTherapyList list in json.list)
                            {

                                if (!string.IsNullOrWhiteSpace(list.DrugName))
                                {
                                    entry_DrugName.Text = list.DrugName;
                                }
                                if (!string.IsNullOrWhiteSpace(list.Dose))
                                {
                                    entry_Dose.Text = list.Dose;
                                }
                                if (!string.IsNullOrWhiteSpace(list.Via))
                                {
                                    entry_Via.Text = list.Via;
                                }
                                if (!string.IsNullOrWhiteSpace(list.DurationInMinute))
                                {
                                    entry_Duration.Text = list.DurationInMinute;
                                }
                                if (!string.IsNullOrWhiteSpace(list.DurationInMinute))
                                {
                                    entry_Duration.Text = list.DurationInMinute;
                                }
                                // Checkboxes are assigned from every item, blank or not, so the
                                // last item's flags decide them. They are set before the text
                                // entries, so the catheter and site text is written only after any
                                // untick of cbPeripheral.
                                cbNS.IsChecked = list.NS;
                                cbBefore.IsChecked = list.before;
                                cbAfterMeds.IsChecked = list.AfterMedsAndbloodDraw;
                                cbHeparin.IsChecked = list.UsedHeparin;
                                cbPeripheral.IsChecked = list.PeripheralIVInserted;
                                if (!string.IsNullOrWhiteSpace(list.NSmls))
                                {
                                    entryNSMLS.Text = list.NSmls;
                                }
                                if (!string.IsNullOrWhiteSpace(list.UsedHeparinmls))
                                {
                                    entryHeparinMls.Text = list.UsedHeparinmls;
                                }
                                if (!string.IsNullOrWhiteSpace(list.Ucc))
                                {
                                    entryCC.Text = list.Ucc;
                                }
                                if (!string.IsNullOrWhiteSpace(list.Site))
                                {
                                    entrySite.Text = list.Site;
                                }
                                if (!string.IsNullOrWhiteSpace(list.UsingCatheter))
                                {
                                    entryCatheter.Text = list.UsingCatheter;
                                }
                                if (!string.IsNullOrWhiteSpace(list.Notes))
                                {
                                    edtr_Notes.Text = list.Notes;
                                }


                                // Sections are only ever made visible here, never hidden, so a
                                // section shown by an earlier item stays visible even if a later
                                // item unticks its checkbox.
                                if (cbNS.IsChecked)
                                {
                                    stackMLS.IsVisible = true;
                                }
                                if (cbHeparin.IsChecked)
                                {
                                    stackHeparinValue.IsVisible = true;
                                }
                                if (cbPeripheral.IsChecked)
                                {
                                    stackPeripheral.IsVisible = true;
                                }

                            }
                        }
                    }

                    // Runs only when no exception occurred; the catch hides the overlay on the
                    // failure path.
                    indicatorLayout.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                indicatorLayout.IsVisible = false;

                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Properties()
                {
                    {"Exception ", ex.StackTrace},
                    {"Exception Message ", ex.Message},
                    {"Exception Class ", "IVTherapy/GetInfo"},
                });
            }
        }
    }
}
