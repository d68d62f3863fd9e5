/*
 * Loads, shows and saves a home-condition rating for one client's appointment on a Xamarin.Forms
 * page. The constructor stores the client index and starts ServiceCallGetData. That method posts
 * the client UUID, appointment id and caregiver evaluation id, copies any returned ratings into
 * string fields, and then has createUI build the page as rows of one grid. Each rating is a radio
 * group of three options, preselected from the loaded value, and every option tap goes through
 * TappedRadio_Tapped. The SAVE button runs ServiceSaveData, which reads each group's selection
 * back and posts it. The `index` row counter is shared across these methods, and createUI must run
 * after loading so the preselection strings are already set.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models.Request_Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

using QualaVio.Models.OtherModels;

namespace QualaVio.Views.Evaluation
{
    public partial class Condition_Home : ContentPage
    {

        /// <summary>
        /// Spinner that replaces the whole page content while a request is running; each path that
        /// finishes a request puts the scrolling grid back.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        /// <summary>
        /// Single grid holding every row of the page, with one row per section placed at the
        /// current `index`.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        Editor otherNotes;

        RadioGroup radioGroup = new RadioGroup();
        AddElements addElements = new AddElements();

        /// <summary>
        /// Grids returned by createRadioGroup, kept so ServiceSaveData can read the current
        /// selection of each group.
        /// </summary>
        Grid kitchenCHLayout, bathCHLayout, livingCHLayout, bedCHLayout, clinetCHLayout;

        /// <summary>
        /// Hold the loaded values used for preselection; ServiceSaveData overwrites the rating
        /// strings with the user's current selections.
        /// </summary>
        string strNotes = "", strKitchen = "", strBath = "", strLiving = "", strBed = "", strClient = "";

        /// <summary>
        /// One tap recognizer is shared by every option of every group, so the handler finds the
        /// option's group through the sender's parent.
        /// </summary>
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();
        /// <summary>
        /// `index` is the next free grid row and is never reset, so it keeps counting across any
        /// later createUI call.
        /// </summary>
        int index, clientIndex;

        public Condition_Home(int clientIndex)
        {
            // Must be set before the load starts, because it indexes the shift arrays used in both
            // requests.
            this.clientIndex = clientIndex;
            InitializeComponent();
            radioBtn.Tapped += TappedRadio_Tapped;
            // Not awaited, so the constructor returns while the request is in flight and the
            // spinner shows meanwhile. Failures are caught inside the method.
            ServiceCallGetData();
        }

        public async Task ServiceCallGetData()
        {
            try
            {
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;

                using (var cl = new HttpClient())
                {
                    string sType = "application/json";
                    JObject jsonRequest = new JObject();
                    // An out-of-range clientIndex throws here, and the catch below turns that into
                    // the "Data not loaded" alert.
                    jsonRequest.Add("careClientUUID", QualaVio.Views.Home.Date_Shifts.careClientuuid[clientIndex]);
                    jsonRequest.Add("appointmentId", QualaVio.Views.Home.Date_Shifts.strAppointmentId[clientIndex]);
                    jsonRequest.Add("caregiverEvaluationId", QualaVio.Utils.Settings.CaregiverEvaluationId);

                    var response = await cl.PostAsync("https://api.careapp.example/WebServices-0.0.1-SNAPSHOT/api/SkillsObservationWS/getConditionOfHome",
                                                      new StringContent(jsonRequest.ToString(), Encoding.UTF8, sType));
                    // A non-success HTTP status throws and leads to the catch, which still builds
                    // an empty form.
                    response.EnsureSuccessStatusCode();
                    Response_HomeConditions requestModel = JsonConvert.DeserializeObject<Response_HomeConditions>(await response.Content.ReadAsStringAsync());
                    string responseCode = requestModel.responseCode;

                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    this.Content = new ScrollView { Content = root };

                    // "102" is the success code checked by both requests here. A null responseCode
                    // or a null dataList throws and goes to the catch. If the list has several
                    // entries, the last one's values win.
                    if (responseCode.Equals("102"))
                    {
                        foreach (EmpHomeList data in requestModel.dataList)
                        {
                            strKitchen = data.kitchen;
                            strBed = data.bedroom;
                            strBath = data.bathroom;
                            strLiving = data.livingArea;
                            strClient = data.clientAppearance;
                            strNotes = data.notes;
                        }
                    }

                    // Called after the load attempt, so any preselected values that arrived are in
                    // place. Each row uses the running index, and each group passes
                    // its own tag to createRadioGroup.
                    createUI();
                }
            }
            catch (Exception)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                this.Content = new ScrollView { Content = root };
                // Builds the form only if createUI has not already added rows. After a full build
                // `index` is 7 (employee row 0, five ratings in rows 1–5, button in row 6), so a
                // failure after that point adds no duplicate rows.
                if (index == 0)
                {
                    createUI();
                }
                await DisplayAlert("Message", "Data not loaded", "Ok");
            }
        }

        /// <summary>
        /// Appends seven rows starting at `index`: the selected-employee line, five rating groups
        /// and the SAVE button. It assumes `index` starts at 0, and each call subscribes a new
        /// button to Addbtn_Clicked.
        /// </summary>
        private void createUI()
        {
            //Home Condition
            StackLayout layoutEmp = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 10, 10, 10)
            };
            var homeEmp = addElements.addLabels("Selected Employee: ", "#000000", 10);
            homeEmp.FontAttributes = FontAttributes.Bold;
            homeEmp.VerticalTextAlignment = TextAlignment.Center;
            layoutEmp.Children.Add(homeEmp);
            homeEmp = addElements.addLabels(QualaVio.Utils.Settings.EvaluationCG, "#000000", 10);
            homeEmp.VerticalTextAlignment = TextAlignment.Center;
            layoutEmp.Children.Add(homeEmp);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) });
            root.Children.Add(layoutEmp, 0, index);
            index = index + 1;

            var home = addElements.addLabels("Kitchen", "#000000", 10);
            home.FontAttributes = FontAttributes.Bold;
            home.VerticalTextAlignment = TextAlignment.Center;
            // The same three options are used for all five groups. strRadioValue is cleared before
            // each group, so it carries at most that group's own loaded value.
            List<string> radioButtonValue = new List<string>();
            List<string> strRadioValue = new List<string>();
            radioButtonValue.Add("Satisfactory");
            radioButtonValue.Add("Improvement Needed");
            radioButtonValue.Add("Not Observed");
            strRadioValue.Clear();
            // A null, empty or whitespace loaded value leaves the list empty, so the group gets no
            // preselected value.
            if (!string.IsNullOrWhiteSpace(strKitchen))
            {
                strRadioValue.Add(strKitchen);
            }

            kitchenCHLayout = radioGroup.createRadioGroup(radioButtonValue, strRadioValue, radioBtn, "cohkitchen");
            // Places the label and its radio group together at row `index`; the counter is then
            // advanced for the next section.
            addElements.createLayoutStack(home, kitchenCHLayout, root, index);
            index = index + 1;
            Label Bathroom = addElements.addLabels("Bathroom", "#000000", 10);
            Bathroom.FontAttributes = FontAttributes.Bold;
            Bathroom.VerticalTextAlignment = TextAlignment.Center;
            strRadioValue.Clear();
            if (!string.IsNullOrWhiteSpace(strBath))
            {
                strRadioValue.Add(strBath);
            }
            bathCHLayout = radioGroup.createRadioGroup(radioButtonValue, strRadioValue, radioBtn, "cohbath");
            addElements.createLayoutStack(Bathroom, bathCHLayout, root, index);
            index = index + 1;

            home = addElements.addLabels("Living Area", "#000000", 10);
            home.VerticalTextAlignment = TextAlignment.Center;
            home.FontAttributes = FontAttributes.Bold;
            strRadioValue.Clear();
            if (!string.IsNullOrWhiteSpace(strLiving))
            {
                strRadioValue.Add(strLiving);
            }
            livingCHLayout = radioGroup.createRadioGroup(radioButtonValue, strRadioValue, radioBtn, "cohliving");
            addElements.createLayoutStack(home, livingCHLayout, root, index);
            index = index + 1;

            Bathroom = addElements.addLabels("Bedroom", "#000000", 10);
            Bathroom.FontAttributes = FontAttributes.Bold;
            Bathroom.VerticalTextAlignment = TextAlignment.Center;
            strRadioValue.Clear();
            if (!string.IsNullOrWhiteSpace(strBed))
            {
                strRadioValue.Add(strBed);
            }
            bedCHLayout = radioGroup.createRadioGroup(radioButtonValue, strRadioValue, radioBtn, "cohbed");

            addElements.createLayoutStack(Bathroom, bedCHLayout, root, index);
            index = index + 1;

            home = addElements.addLabels("Client Appearance", "#000000", 10);
            home.FontAttributes = FontAttributes.Bold;
            home.VerticalTextAlignment = TextAlignment.Center;
            strRadioValue.Clear();
            if (!string.IsNullOrWhiteSpace(strClient))
            {
                strRadioValue.Add(strClient);
            }
            clinetCHLayout = radioGroup.createRadioGroup(radioButtonValue, strRadioValue, radioBtn, "cohcli");
            addElements.createLayoutStack(home, clinetCHLayout, root, index);
            index = index + 1;

            Button addbtn = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold };
            addbtn.TextColor = Color.White;
            addbtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            addbtn.BackgroundColor = Color.FromHex("#FF5A09");
            addbtn.Margin = new Thickness(10, 10, 10, 10);
            addbtn.HorizontalOptions = LayoutOptions.Fill;
            // iOS gets the Large named size in place of Medium.
            if (Device.RuntimePlatform == "iOS")
            {
                addbtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) });
            root.Children.Add(addbtn, 0, index);
            index = index + 1;
            addbtn.Clicked += Addbtn_Clicked;

            this.Content = new ScrollView { Content = root };
        }
        /// <summary>
        /// Toggles radio images inside one group. It assumes the sender is a StackLayout with an
        /// Image at child 0 and a Label at child 1, inside a Grid whose children all have that
        /// shape; otherwise the casts throw.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout selectBtn = (StackLayout)sender;
            Label btnTxt = (Label)selectBtn.Children[1];
            Grid groupGrid = (Grid)selectBtn.Parent;
            int selectedIndex = groupGrid.Children.IndexOf(selectBtn);
            Image btnImg = (Image)selectBtn.Children[0];
            // Tapping an option that is already checked only unchecks it and returns, which lets
            // the user leave a group with no selection. The comparison relies on the text form of
            // a file image source.
            if (btnImg.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                btnImg.Source = "NU_radio_unchecked.png";
                return;
            }
            // Otherwise, only the tapped position is checked. For example, tapping the third
            // option of a group whose first option is checked sets child 2 to checked and children
            // 0 and 1 to unchecked.
            for (int i = 0; i < groupGrid.Children.Count; i++)
            {
                Image checkBtn = (Image)((StackLayout)groupGrid.Children[i]).Children[0];
                if (i == selectedIndex)
                {
                    checkBtn.Source = "NU_checked_radio.png";
                }
                else
                {
                    checkBtn.Source = "NU_radio_unchecked.png";
                }
            }
        }

        /// <summary>
        /// As an async void event handler, this is where any exception from ServiceSaveData is
        /// caught. The catch restores the page and shows the failure alert.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                await ServiceSaveData();
            }
            catch (Exception)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                this.Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        public async Task ServiceSaveData()
        {
            // The spinner replaces the page until the response is handled, either below or in the
            // handler's catch.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            EmpHomeList dataJson = new EmpHomeList();
            dataJson.careClientUUID = QualaVio.Views.Home.Date_Shifts.careClientuuid[clientIndex];
            // Throws if "nurseId" was never stored in the application properties; the click
            // handler catches that.
            dataJson.nurseUUID = (Application.Current.Properties["nurseId"]).ToString();
            dataJson.appointmentId = QualaVio.Views.Home.Date_Shifts.strAppointmentId[clientIndex];
            dataJson.caregiverEvaluationId = QualaVio.Utils.Settings.CaregiverEvaluationId;
            // Each group's selection is awaited in turn, and the results replace the preselection
            // strings.
            strKitchen = await radioGroup.GetSelectedValue(kitchenCHLayout);
            strBath = await radioGroup.GetSelectedValue(bathCHLayout);
            strLiving = await radioGroup.GetSelectedValue(livingCHLayout);
            strBed = await radioGroup.GetSelectedValue(bedCHLayout);
            strClient = await radioGroup.GetSelectedValue(clinetCHLayout);

            // A blank selection leaves that property null. notes is never set here, so it is
            // always sent as null.
            if (!string.IsNullOrWhiteSpace(strKitchen))
            {
                dataJson.kitchen = strKitchen;
            }
            if (!string.IsNullOrWhiteSpace(strBath))
            {
                dataJson.bathroom = strBath;
            }
            if (!string.IsNullOrWhiteSpace(strLiving))
            {
                dataJson.livingArea = strLiving;
            }
            if (!string.IsNullOrWhiteSpace(strBed))
            {
                dataJson.bedroom = strBed;
            }
            if (!string.IsNullOrWhiteSpace(strClient))
            {
                dataJson.clientAppearance = strClient;
            }

            using (var cl = new HttpClient())
            {
                string sType = "application/json";
                string url = "";
                url = "https://api.careapp.example/WebServices-0.0.1-SNAPSHOT/api/SkillsObservationWS/addConditionOfHome";
                var res = await cl.PostAsync(url
                    , new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8, sType));
                var convert = JsonConvert.SerializeObject(dataJson);
                JObject jData = JObject.Parse(convert);
                // The status is checked only after the request is posted; a non-success status
                // throws to the click handler's catch.
                res.EnsureSuccessStatusCode();

                string responseCode = JsonConvert.DeserializeObject<Response_Status>(await res.Content.ReadAsStringAsync()).responseCode;

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                this.Content = new ScrollView { Content = root };

                // Any code other than "102" shows the failure alert. The form is restored either
                // way, so the user can change the ratings and retry.
                if (responseCode.Equals("102"))
                {
                    await DisplayAlert("Message", "Data added successfully.", "Ok");
                }
                else
                    await DisplayAlert("Message", "Data not saved", "Ok");

            }
        }

        /// <summary>
        /// Shape of the load response. Only dataList entries are read, and only when responseCode
        /// is "102".
        /// </summary>
        private class Response_HomeConditions
        {
            public string responseCode { get; set; }
            public string responseMessage { get; set; }
            public EmpHomeList[] dataList { get; set; }
        }

    }
    /// <summary>
    /// Serves both as one entry of the load response and as the body of the save request; the
    /// serialized keys are these property names.
    /// </summary>
    public class EmpHomeList
    {
        public string careClientUUID { get; set; }
        public string nurseUUID { get; set; }
        public string appointmentId { get; set; }
        public string caregiverEvaluationId { get; set; }
        public string clientAppearance { get; set; }
        public string kitchen { get; set; }
        public string bathroom { get; set; }
        public string livingArea { get; set; }
        public string bedroom { get; set; }
        public string notes { get; set; }
    }
}
