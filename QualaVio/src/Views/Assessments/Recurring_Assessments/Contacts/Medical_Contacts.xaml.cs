/*
 * Shows a form for adding or editing one care client's medical contact and posts it as JSON to a
 * web service. The constructor picks add or edit mode and stores the contact to prefill. createUI
 * then builds label and entry rows into the grid root through AddElements, placing each at row i.
 * The SAVE button leads to ServiceSaveData, which swaps the page for a spinner, builds a
 * Req_Medical_Contacts from the entries, posts it, and restores the form behind an alert.
 * ServiceCallGetData fetches the client's contacts, copies the last one into the str fields, and
 * rebuilds the form with createUI, reusing the same root, parent and row counter.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Contacts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Medical_Contacts : ContentPage
    {
        /// <summary>
        /// Spinner shown alone as the page Content while a request runs; the form in root stays in
        /// memory so its entries can still be read.
        /// </summary>
        private ActivityIndicator indicator = new ActivityIndicator() { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        private AddElements addElements = new AddElements();
        /// <summary>
        /// Set only in edit mode; createUI and ServiceSaveData read it only when isEdit is true, so
        /// in add mode it stays null.
        /// </summary>
        private Models.Responses.MedicalContactsList medicalContactList;
        private Grid root = new Grid();
        private StackLayout parent = new StackLayout() { Margin = new Thickness(20, 20, 20, 0) };
        /// <summary>
        /// Next free grid row for createUI; as a field it keeps counting across calls instead of
        /// restarting at zero.
        /// </summary>
        private int i;
        /// <summary>
        /// Position of this client in Date_Shifts.careClientuuid, used to look up the client's UUID
        /// for every request.
        /// </summary>
        private int clientIndex;
        private bool isEdit;
        /// <summary>
        /// These hold the fields of the last contact returned by ServiceCallGetData.
        /// </summary>
        private string strContactID = "";
        private string strPhysicianName = "";
        private string strPhysicianFax = "";
        private string strOfficePhone = "";
        private string strZip = "";
        private string strAddress1 = "";
        private string strAddress2 = "";
        private string strCity = "";
        private string strState = "";
        private string strCountry = "";
        private Entry name;
        private Entry addressLine1;
        private Entry addressLine2;
        private Entry city;
        private Entry state;
        private Entry country;
        private Entry zip;
        private Entry officePhone;
        private Entry officeFax;
        private Entry upin;
        private Entry physicianType;
        private Entry additionalPhone;
        private Entry additionalFax;
        private TapGestureRecognizer tappedCheckBox = new TapGestureRecognizer();

        /// <summary>
        /// Only the sign of index matters: any value of 0 or more turns on edit mode, and a
        /// negative value leaves medicalContactList null for a new contact.
        /// </summary>
        public Medical_Contacts(int index, Models.Responses.MedicalContactsList listMedical,int clientIndex)
        {
            this.clientIndex = clientIndex;
            if (index >= 0)
            {
                isEdit = true;
                medicalContactList = listMedical;
            }
            // InitializeComponent runs first, so the Content that createUI assigns is not replaced
            // by the XAML content.
            InitializeComponent();
            createUI();
        }
        private void Home_Activated(object sender, EventArgs e)
        {
        }
        private void OnClick(Object sender, EventArgs e)
        {
            // Replaces the whole main page instead of pushing onto a navigation stack, so this
            // page cannot be reached with Back afterwards.
            Application.Current.MainPage = (new profileHome());

        }

        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The returned task is not awaited, so this catch sees only exceptions thrown
                // before its first await; ServiceSaveData handles its own later failures.
                ServiceSaveData();
            }
            catch (Exception ex)
            {

            }
        }

        public async System.Threading.Tasks.Task ServiceSaveData()
        {
            // Swapping Content for the spinner hides the form during the save; each exit path
            // below puts a new ScrollView around root back.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {

                Req_Medical_Contacts dataJsonArray = new Req_Medical_Contacts();
                try
                {
                    // The two branches differ only in contactId, which the edit request carries so
                    // the server knows which record to change.
                    if (isEdit)
                    {
                        dataJsonArray.contactId = medicalContactList.contactId;
                        // An index outside careClientuuid, or a missing "nurseId" entry in
                        // Application.Current.Properties, throws here and is handled by the inner
                        // catch.
                        dataJsonArray.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                        dataJsonArray.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                        dataJsonArray.phySicianName = name.Text;
                        dataJsonArray.addressLine1 = addressLine1.Text;
                        dataJsonArray.addressLine2 = addressLine2.Text;
                        dataJsonArray.city = city.Text;
                        dataJsonArray.state = state.Text;
                        dataJsonArray.country = country.Text;
                        dataJsonArray.zipCode = zip.Text;
                        dataJsonArray.officePhone = officePhone.Text;
                        dataJsonArray.physicianFax = officeFax.Text;

                    } else
                    {
                        dataJsonArray.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                        dataJsonArray.nurseUUID = Application.Current.Properties["nurseId"].ToString();
                        dataJsonArray.phySicianName = name.Text;
                        dataJsonArray.addressLine1 = addressLine1.Text;
                        dataJsonArray.addressLine2 = addressLine2.Text;
                        dataJsonArray.city = city.Text;
                        dataJsonArray.state = state.Text;
                        dataJsonArray.country = country.Text;
                        dataJsonArray.zipCode = zip.Text;
                        dataJsonArray.officePhone = officePhone.Text;
                        dataJsonArray.physicianFax = officeFax.Text;
                    }
                }
                catch (Exception ex)
                {
                    // When building the request throws, the text fields are cleared, nothing is
                    // sent, and the form is shown again with a message.
                    dataJsonArray.phySicianName = "";
                    dataJsonArray.addressLine1 = "";
                    dataJsonArray.addressLine2 = "";
                    dataJsonArray.city = "";
                    dataJsonArray.state = "";
                    dataJsonArray.country = "";
                    dataJsonArray.zipCode = "";
                    dataJsonArray.officePhone = "";
                    dataJsonArray.physicianFax = "";
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView() { Content = root };
                    await DisplayAlert("Message", "Unable to save. Please try again.", "Ok");
                    return;
                }

                using (var httpClient = new HttpClient())
                {


                    // Newtonsoft serializes the request using Req_Medical_Contacts property names,
                    // so an entry whose Text is null is sent as a JSON null.
                    StringContent content =
                                               new StringContent(JsonConvert.SerializeObject(dataJsonArray), Encoding.UTF8, "application/json");
                    String strUrl = "";
                    // Edit mode posts to the update endpoint and add mode to the add endpoint;
                    // both receive the same body shape.
                    if (isEdit)
                    {
                        strUrl = "https://api.careapp.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMedicalContactsWS/updateCareClientMedicalContacts";
                    }
                    else
                    {
                        strUrl = "https://api.careapp.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMedicalContactsWS/addCareClientMedicalContacts";
                    }
                    var jsonContent = JsonConvert.SerializeObject(dataJsonArray);
                    HttpResponseMessage response = await httpClient.PostAsync(strUrl, content);
                    var jo = Newtonsoft.Json.Linq.JObject.Parse(jsonContent);
                    // A non-success HTTP status throws HttpRequestException here, which skips the
                    // alerts below and lands in the outer catch with the "Unable to save" message.
                    response.EnsureSuccessStatusCode();
                    // If the body has no responseCode, the Equals call below throws a
                    // NullReferenceException, which the outer catch also handles.
                    Response_Status json = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());

                    String responseCode = json.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView() { Content = root };
                    // Only the exact string "102" shows the success alert; any other code,
                    // including "102 " with a space, shows "Data not found".
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }


                }
            }
            catch (Exception ex)
            {
                // Covers network, status and parse failures: the spinner is hidden and the form is
                // shown again before the alert, so the user's typed values survive.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView() { Content = root };
                await DisplayAlert("Message", "Unable to save. Please try again.", "Ok");
            }
        }
        private void CheckBox_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Expects the tapped view to be a StackLayout whose first child is the checkbox
                // Image; any other sender throws and falls into the catch.
                var img = (Image)((StackLayout)sender).Children[0];
                // FileImageSource.ToString returns "File: " followed by the file name, so the
                // comparison tests which picture is shown; setting a string converts it back to an
                // ImageSource. A Source with any other text is left unchanged.
                if (img.Source.ToString().Equals("File: check_box_Unchecked.png"))
                {
                    img.Source = "check_box_Checked.png";
                }
                else if (img.Source.ToString().Equals("File: check_box_Checked.png"))
                {
                    img.Source = "check_box_Unchecked.png";
                }

            }
            catch (Exception ex)
            {
                var img1 = (Image)sender;
            }
        }
        /// <summary>
        /// Posts the client and nurse UUIDs to fetch this client's medical contacts. With no
        /// try/catch here, a network error or a non-success status propagates to whoever awaits
        /// this task.
        /// </summary>
        public async System.Threading.Tasks.Task ServiceCallGetData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            using (var httpClient = new HttpClient())
            {
                string mediaType = "application/json";
                var jsonParam1 = new Newtonsoft.Json.Linq.JObject();
                // Same lookup as in ServiceSaveData: an out-of-range clientIndex or a missing
                // "nurseId" key throws before any request is sent.
                jsonParam1.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                jsonParam1.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());
                string url2 = "https://api.careapp.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMedicalContactsWS/getCareClientMedicalContacts";
                HttpContent strContent = new StringContent(
                         jsonParam1.ToString(),
                         Encoding.UTF8,
                         mediaType
                     );

                HttpResponseMessage response =
                     await httpClient.PostAsync(url2,
                     strContent);

                response.EnsureSuccessStatusCode();

                Models.Responses.Response_Medical_Contacts json = JsonConvert.DeserializeObject<Models.Responses.Response_Medical_Contacts>(await response.Content.ReadAsStringAsync());
                String responseCode = json.responseCode;
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView() { Content = root };
                List<string> list = new List<string>();
                // The str fields are filled only when the code is "102"; otherwise they keep their
                // previous values.
                if (responseCode.Equals("102"))
                {
                    list.Clear();
                    // Each pass overwrites the same fields, so with three contacts they end up
                    // holding the third; an empty list changes nothing, and a null list throws.
                    foreach (Models.Responses.MedicalContactsList medical in json.list)
                    {

                        strPhysicianName = medical.phySicianName;
                        strAddress1 = medical.addressLine1;
                        strAddress2 = medical.addressLine2;
                        strZip = medical.zipCode;
                        strCity = medical.city;
                        strState = medical.state;
                        strOfficePhone = medical.officePhone;
                        strPhysicianFax = medical.physicianFax;
                        strCountry = medical.country;
                        strContactID = medical.contactId;
                    }
                   
                }
                      // Runs whatever responseCode came back, rebuilding the form inside the same
                      // root and parent.
                      createUI();
            }
        }
        private void createUI()
        {
            // Wraps parent in a ScrollView as the page content; root, the grid holding every row,
            // is added to parent a few lines below.
            Content = new ScrollView() { Content = parent };
            // Taps on the checkbox group route through this shared recognizer to CheckBox_Tapped.
            tappedCheckBox.Tapped += CheckBox_Tapped;
            Label label = addElements.addLabels("Add Medical Contacts", "#000000", 10);
            label.Margin = new Thickness(0, 10, 0, 10);
            label.HorizontalOptions = LayoutOptions.Center;
            label.FontAttributes = FontAttributes.Bold;
            parent.Children.Add(root);
            label = addElements.addLabels("Physician Name", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            // Every entry follows the same pattern: create it, prefill it from medicalContactList
            // in edit mode, then hand it to createLayout at row i.
            name = new Entry() { Placeholder = "Enter here" };
            if (isEdit)
            {
                name.Text = medicalContactList.phySicianName;
            }
            // createLayout puts the label and entry into root at row i; the increment after it
            // stacks the fields. On a first build from i = 0, Physician Name takes row 0, Address
            // Line1 row 1, and so on down to Physician Fax at row 8.
            addElements.createLayout(label, name, root, i);
            i++;
            label = addElements.addLabels("Address Line1", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            addressLine1 = new Entry() { Placeholder = "Enter here" };
            if (isEdit)
            {
                addressLine1.Text = medicalContactList.addressLine1;
            }
            addElements.createLayout(label, addressLine1, root, i);
            i++;
            label = addElements.addLabels("Address Line2", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            addressLine2 = new Entry() { Placeholder = "Enter here" };
            if (isEdit)
            {
                addressLine2.Text = medicalContactList.addressLine2;
            }
            addElements.createLayout(label, addressLine2, root, i);
            i++;
            label = addElements.addLabels("City", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            city = new Entry() { Placeholder = "Enter here" };
            if (isEdit)
            {
                city.Text = medicalContactList.city;
            }
            addElements.createLayout(label, city, root, i);
            i++;
            label = addElements.addLabels("State", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            state = new Entry() { Placeholder = "Enter here" };
            if (isEdit)
            {
                state.Text = medicalContactList.state;
            }
            addElements.createLayout(label, state, root, i);
            i++;
            label = addElements.addLabels("Country", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            country = new Entry() { Placeholder = "Enter here" };
            if (isEdit)
            {
                country.Text = medicalContactList.country;
            }
            addElements.createLayout(label, country, root, i);
            i++;
            label = addElements.addLabels("Zip Code", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            zip = new Entry() { Placeholder = "Enter here" };
            if (isEdit)
            {
                zip.Text = medicalContactList.zipCode;
            }
            addElements.createLayout(label, zip, root, i);
            i++;
            label = addElements.addLabels("Office Phone", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            // Telephone keyboard, and MaxLength caps the text at 10 characters.
            officePhone = new Entry() { Placeholder = "Enter here", Keyboard=Keyboard.Telephone,MaxLength=10};
            if (isEdit)
            {
                officePhone.Text = medicalContactList.officePhone;
            }
            addElements.createLayout(label, officePhone, root, i);
            i++;
            label = addElements.addLabels("Physician Fax", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            // Also capped at 10 characters, but with the default keyboard, unlike Office Phone.
            officeFax = new Entry() { Placeholder = "Enter here",MaxLength=10 };
            if (isEdit)
            {
                officeFax.Text = medicalContactList.physicianFax;
            }
            addElements.createLayout(label, officeFax, root, i);
            i++;
            label = addElements.addLabels("UPIN #", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            upin = new Entry() { Placeholder = "Enter here" };

            label = addElements.addLabels("Physician Type", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            physicianType = new Entry() { Placeholder = "Enter here" };
            label = addElements.addLabels("Additional Phone", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            additionalPhone = new Entry() { Placeholder = "Enter here" };
            label = addElements.addLabels("Additional Fax", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            additionalFax = new Entry() { Placeholder = "Enter here" };
            List<String> al = new List<String>();
            al.Add("Physician has multiple offices,Unchecked");
            // Passing tappedCheckBox links the checkbox to CheckBox_Tapped; each string names the
            // option, and the comma and "Unchecked" part is read by createCheckboxGroup.
            addElements.createCheckboxGroup(al, tappedCheckBox, "multipleOffices").Margin = new Thickness(10, 5, 10, 5);
            ToolbarItem SaveButton = new ToolbarItem();
            SaveButton.Text = "Continue";
            SaveButton.Order = ToolbarItemOrder.Primary;
            SaveButton.Activated += Home_Activated;
            Button addButton = new Button()
            {
                Text = "SAVE",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                BackgroundColor = Color.FromHex("#32cd32"),
                Margin = new Thickness(10, 10, 10, 10),
                HorizontalOptions = LayoutOptions.Fill,
                HeightRequest = 40
            };
            // On iOS the button text is made Large instead of Medium.
            if (Device.RuntimePlatform == "iOS")
            { addButton.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button)); }
            // SAVE is the only path to ServiceSaveData, through Addbtn_Clicked.
            addButton.Clicked += Addbtn_Clicked;
            addButton.Margin = new Thickness(30, 20, 20, 0);
            // Adds an auto-height row for the button and places it at column 0, row i, which on a
            // first build is row 9, just below Physician Fax.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(addButton, 0, i);
            // Leaves i pointing past the button, so anything placed later lands below it.
            i++;
        }
    }
}
