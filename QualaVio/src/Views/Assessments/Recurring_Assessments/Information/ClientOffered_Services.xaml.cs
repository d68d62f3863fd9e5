/*
 * Shows the services a care client can be offered as a list of checkboxes and saves the chosen
 * ones back to the web service. The constructor starts GetServices. GetServices posts the client
 * uuid, login uuid and session token, builds one checkbox row per returned item, and pre-fills
 * addClientServices with the items already marked selected. CheckName_CheckedChanged keeps that
 * list in step with the checkboxes, and ButtonSave_Clicked sends it through UpdatServices only
 * when it holds at least one entry. Each web response, checkbox change and caught exception is
 * tracked through Segment, keyed by the stored mobile phone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment.Model;
using SignaturePad.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    public partial class ClientOffered_Services : ContentPage
    {
        /// <summary>
        /// Position of this client in Date_Shifts.careClientuuid, used by both web calls to pick
        /// the client uuid.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Current selection, shared by all three steps: seeded by GetServices, changed by the
        /// checkbox handler and sent as-is by UpdatServices. Entries carry only serviceId.
        /// </summary>
        List<AddClientServices> addClientServices = new List<AddClientServices>();

        public ClientOffered_Services(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // Started without awaiting, so the constructor returns and the page can appear before
            // the rows are built; the overlay covers the page until loading ends.
            GetServices();
        }
        async Task GetServices()
        {
            try
            {
                overlay.IsVisible = true;
                using (var cl = new HttpClient())
                {
                    string url = "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareContactInformation/getCareClientServiceProvider";
                    var contentType = "application/json";
                    JObject userJson = new JObject();
                    // An index outside Date_Shifts.careClientuuid throws here and lands in the
                    // catch, which hides the overlay without an alert.
                    userJson.Add("uuid", Date_Shifts.careClientuuid[clientIndex]);
                    userJson.Add("loginUUID", Settings.EmployeUUID);
                    userJson.Add("jwtToken", Settings.SessionId);
                    var request = await cl.PostAsync(url, new StringContent(userJson.ToString(), System.Text.Encoding.UTF8, contentType));
                    // Copy of the request body minus the jwtToken property, so the logged request
                    // JSON leaves out the session token.
                    string requestJson = JsonConvert.SerializeObject(new JObject(userJson.Properties().Where(prop => prop.Name != "jwtToken")));
                    // A non-success status throws here, so the catch below logs it and hides the
                    // overlay before any row or the save button is shown.
                    request.EnsureSuccessStatusCode();
                    var response = await request.Content.ReadAsStringAsync();
                    var res = JsonConvert.DeserializeObject<JsonResponseClientServices>(response);
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareContactInformation/getCareClientServiceProvider", new Properties {
                        { "User Email", Settings.Email },
                        { "Response Code ", res.responseCode },
                        { "Request Status Code", request.StatusCode },
                        { "Req Json ", requestJson }
                    });
                    if (request.IsSuccessStatusCode)
                    {
                        // With a null list no rows are added, yet the save button is still
                        // revealed below.
                        if (res.list != null)
                        {
                            foreach (var item in res.list)
                            {
                                // One horizontal row per item; an item whose Services text is
                                // blank or whitespace still adds this row, just with no checkbox
                                // or label.
                                StackLayout stack = new StackLayout
                                {
                                    Orientation = StackOrientation.Horizontal
                                };
                                if (!string.IsNullOrWhiteSpace(item.Services))
                                {
                                    // ClassId carries the service id so the checkbox handler can
                                    // map a toggle back to its service.
                                    CheckBox checkName = new CheckBox
                                    {
                                        HeightRequest = 30,
                                        WidthRequest = 30,
                                        Visual = VisualMarker.Material,
                                        ClassId = item.Id
                                    };
                                    // Services already chosen on the server start checked and are
                                    // put straight into the selection list, so saving without
                                    // changes resends them.
                                    if (item.isSelected)
                                    {
                                        AddClientServices addClientServices = new AddClientServices();
                                        addClientServices.serviceId = item.Id;
                                        this.addClientServices.Add(addClientServices);
                                        checkName.IsChecked = true;
                                    }
                                    else
                                    {
                                        checkName.IsChecked = false;
                                    }
                                    // Attached only after IsChecked is set, so the initial state
                                    // does not fire the handler and add the same service a second
                                    // time.
                                    checkName.CheckedChanged += CheckName_CheckedChanged;
                                    Label label = new Label
                                    {
                                        Text = item.Services,
                                    };
                                    label.TextColor = Color.Black;
                                    label.FontSize =18;
                                    label.VerticalOptions = LayoutOptions.Center;
                                    stack.Children.Add(checkName);
                                    stack.Children.Add(label);
                                }
                                services.Children.Add(stack);
                            }
                        }
                        // The save button appears only after a loaded response.
                        btnSave.IsVisible = true;
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }
                    overlay.IsVisible = false;
                    userJson = null;
                    request = null;
                    requestJson = null;
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties
                {
                    { "Exception ", ex.StackTrace },
                    { "Exception Message ", ex.Message },
                    { "Exception Class ", "ClientOffered_Services/GetServices" },
                    {"WS","CareContactInformation/getCareClientServiceProvider" }
                });
                overlay.IsVisible = false;
            }
        }
        /// <summary>
        /// For a checkbox toggle, adds or removes one selection entry keyed by the checkbox
        /// ClassId, then logs the id and the new selection count.
        /// </summary>
        private void CheckName_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                CheckBox checkName = (CheckBox)sender;
                if (checkName.IsChecked)
                {
                    AddClientServices addClientServices = new AddClientServices();
                    addClientServices.serviceId = checkName.ClassId;
                    this.addClientServices.Add(addClientServices);
                }
                else
                {
                    // Only the first entry with a matching id is removed; if the same id were
                    // present twice, one copy would stay and still be sent.
                    var remove = this.addClientServices.Where(arg => arg.serviceId.Equals(checkName.ClassId)).ToList();
                    if (remove.Count > 0)
                    {
                        this.addClientServices.Remove(remove[0]);
                    }
                }
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Check Client Service", new Segment.Model.Properties {
                    { "Service Id", checkName.ClassId },
                    { "Service Count", addClientServices.Count }
                });
            }catch(Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties
                {
                    { "Exception ", ex.StackTrace },
                    { "Exception Message ", ex.Message },
                    { "Exception Class ", "ClientOffered_Services/CheckName_CheckedChanged" },
                    {"WS","CareContactInformation/addCareClientServiceProvider" }
                });
            }
        }
        /// <summary>
        /// Posts the login uuid, the client uuid and the current selection list as JSON, then
        /// reports the outcome with an alert.
        /// </summary>
        async Task UpdatServices() {
            try
            {
                overlay.IsVisible = true;
                using (var cl = new HttpClient())
                {
                    string url = "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareContactInformation/addCareClientServiceProvider";
                    var contentType = "application/json";
                    Req_ProvidedServices req_ProvidedServices = new Req_ProvidedServices();                    
                    req_ProvidedServices.loginUUID = Settings.EmployeUUID;
                    req_ProvidedServices.uuid = Date_Shifts.careClientuuid[clientIndex];
                    // The field list itself is assigned, so the request carries exactly what the
                    // checkboxes hold at the moment of the call.
                    req_ProvidedServices.agencyServicesProviderList = addClientServices;             
                    string json = JsonConvert.SerializeObject(req_ProvidedServices);
                    var request = await cl.PostAsync(url, new StringContent(json, System.Text.Encoding.UTF8, contentType));
                    // As in GetServices, a failed status throws before the alerts, so the failure
                    // message is shown by the catch below and the else branch is never reached.
                    request.EnsureSuccessStatusCode();
                    var response = await request.Content.ReadAsStringAsync();
                    // Only responseCode and responseMessage are read, and only for the tracked
                    // event; the alert depends on the HTTP status alone.
                    var res = JsonConvert.DeserializeObject<Response_WoundCare>(response);
                    var resCode = res.responseCode;
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties
                    {
                        {"User Email", Settings.Email },
                        {"Response Code ",res.responseCode },
                        {"Response Message",res.responseMessage },
                        {"Request Json",json },
                        {"Request Status",request.StatusCode },
                        {"WS","CareContactInformation/addCareClientServiceProvider" }
                    });
                    if (request.IsSuccessStatusCode)
                    {
                        await DisplayAlert("Message", "Data saved successfully.", "Ok");
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved.", "Ok");

                    }
                    overlay.IsVisible = false;
                }
                }
                catch (Exception ex)
                {
                    // The overlay is hidden before the alert so the page is usable again once the
                    // message is dismissed.
                    overlay.IsVisible = false;
                    await DisplayAlert("Message", "Data not saved.", "Ok");
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties
                    {
                        { "Exception ", ex.StackTrace },
                        { "Exception Message ", ex.Message },
                        { "Exception Class ", "ClientOffered_Services/UpdatServices" },
                        {"WS","CareContactInformation/addCareClientServiceProvider" }
                    });
                }
        }

        /// <summary>
        /// Guards the save: with at least one selected service it starts UpdatServices, otherwise
        /// it only shows a prompt. For example, unchecking every box brings the count to 0, so the
        /// prompt appears and nothing is posted.
        /// </summary>
        private void ButtonSave_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (addClientServices.Count > 0)
                {
                    // Started without awaiting, so the handler returns at once; errors raised
                    // inside the request are handled by UpdatServices' own catch, not the one
                    // here.
                    UpdatServices();
                }
                else
                {
                    DisplayAlert("Alert", "Please select a service", "Ok");
                }
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties
                {
                    { "Exception ", ex.StackTrace },
                    { "Exception Message ", ex.Message },
                    { "Exception Class ", "ClientOffered_Services/ButtonSave_Clicked" }
                });
            }
        }
    }
}
