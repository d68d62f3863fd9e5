/*
 * Loads one client's housekeeping evaluation from a web service, shows it as a form of five
 * three-choice radio groups with a notes editor and a SAVE button, and posts the edited answers
 * back. The constructor stores the client's position in the Date_Shifts arrays, wires one shared
 * tap handler and starts the load without awaiting it. ServiceCallGetData copies the server's
 * answers into the string fields and then calls createUI, which reads those fields to preselect
 * options. ServiceSaveData writes the current selections back into the same fields, builds an
 * EmpHouseList and posts it. The index field records how many rows the root grid holds, and
 * createUI and the load's catch block both depend on it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Data;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Models.Request_Model;

namespace QualaVio.Views.Evaluation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class House : ContentPage
    {
        /// <summary>
        /// While a request runs, this spinner replaces the whole page Content. The page is restored
        /// by wrapping root in a new ScrollView.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
        /// <summary>
        /// The page body. Each section takes one row at the position given by index, so calling
        /// createUI a second time would append a second copy of the form.
        /// </summary>
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        Editor otherNotes;
        RadioGroup radioGroup = new RadioGroup();
        AddElements addElements = new AddElements();
        /// <summary>
        /// The grids returned by createRadioGroup are kept here so that ServiceSaveData can read
        /// the selected value of each question.
        /// </summary>
        Grid laundryLayout, vacLayout, removeLayout, bathLayout, kitchenLayout;
        /// <summary>
        /// One recognizer is shared by every radio group. Its handler casts the tapped view to a
        /// StackLayout whose child 0 is an Image and whose parent is a Grid, so each option must
        /// have that shape.
        /// </summary>
        TapGestureRecognizer radioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Before createUI runs, these hold the server's answers. After a save they hold the user's
        /// selections. An empty or whitespace value means no option is preselected.
        /// </summary>
        String strLaundry = "", strVac = "", strRemove = "", strBath = "", strKitchen = "";
        /// <summary>
        /// index is the next free row in root. clientIndex selects the appointment and client in
        /// the Date_Shifts arrays.
        /// </summary>
        int index = 0, clientIndex;
        String strNotes = "";
        public House(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();


            Segment.Analytics.Client.Screen(Settings.MobilePhone, "" + "Housekeeping Screen", new Segment.Model.Properties()
    .Add("type", "QualaVio App"));

            radioBtn.Tapped += TappedRadio_Tapped;
            // This call is not awaited, so the constructor returns while the request is still
            // running. Failures are handled inside the method.
            ServiceCallGetData();
        }

        /// <summary>
        /// Toggles a radio option. Tapping a checked option unchecks it and leaves the question
        /// unanswered. Tapping an unchecked option checks it and unchecks every sibling in the same
        /// grid.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            var temp = (StackLayout)sender;

            var labelNo = (Label)temp.Children[1];
            var grid = (Grid)temp.Parent;
            var radioIndex = grid.Children.IndexOf(temp);
            var radioBox = (Image)temp.Children[0];

            // The test compares the text form of the image source. A file source prints as "File:
            // " followed by the file name, so only the checked image matches.
            if (radioBox.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                radioBox.Source = "NU_radio_unchecked.png";
            }
            else
            {

                // Every child of the grid is cast to a StackLayout with an Image first. A child of
                // any other shape throws here.
                for (int i = 0; i < grid.Children.Count; i++)
                {
                    var sl = (StackLayout)grid.Children[i];
                    var radioBox1 = (Image)sl.Children[0];
                    if (i == radioIndex)
                    {
                        radioBox1.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        radioBox1.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        public async Task ServiceCallGetData()
        {

            try
            {
                Content = indicator;
                indicator.IsVisible = true;
                indicator.IsRunning = true;
                using (HttpClient cl = new HttpClient())
                {
                    var mediaType = "application/json";
                    JObject jsonObject = new JObject();
                    // clientIndex must be a valid index into both Date_Shifts arrays. An
                    // out-of-range value throws inside the try, and the catch then builds an empty
                    // form.
                    jsonObject.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                    jsonObject.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
                    jsonObject.Add("caregiverEvaluationId", Settings.CaregiverEvaluationId);

                    HttpResponseMessage response = await cl.PostAsync(Constants.baseUrl + Constants.housekeepingGet, new StringContent(jsonObject.ToString(), System.Text.Encoding.UTF8, mediaType));
                    // A non-2xx status throws into the catch, which builds the form with nothing
                    // preselected.
                    response.EnsureSuccessStatusCode();
                    var data = JsonConvert.DeserializeObject<Response_House>(await response.Content.ReadAsStringAsync());
                    var responseCode = data.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    // The page is shown again before createUI fills root, so rows appear inside
                    // the existing ScrollView.
                    Content = new ScrollView { Content = root };

                    Segment.Analytics.Client.Track(Settings.MobilePhone, "" + "Response of WS " + Constants.housekeepingGet, new Segment.Model.Properties()
                                .Add("User Email", Settings.Email)
                                .Add("Response Code ", data.responseCode)
                                .Add("Response Message", data.responseMessage));

                    // Only "102" leads to the answers being copied. Any other code leaves the
                    // fields as they are, so the form is built with nothing preselected. A null
                    // responseCode throws here and goes to the catch.
                    if (responseCode.Equals("102"))
                    {
                        // Each entry overwrites the fields, so only the last entry in dataList
                        // counts. An empty list leaves every field at "". A null list throws here
                        // and lands in the catch, which builds the form from the current fields.
                        foreach (var data1 in data.dataList)
                        {
                            strLaundry = data1.loundryOrLines;
                            strKitchen = data1.kitchen;
                            strBath = data1.bathrom;
                            strVac = data1.vacAndSweep;
                            strRemove = data1.removeTrash;
                            strNotes = data1.notes;
                        }

                    }
                    // createUI must run after the fields are set, because it reads them to choose
                    // the preselected options.
                    createUI();
                }
            }
            catch (Exception e)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                // index is still 0 only if createUI never added the header row. The guard builds
                // the form for failures before createUI and avoids appending duplicate rows when
                // createUI itself failed partway.
                if (index == 0)
                {
                    createUI();
                }

                Segment.Analytics.Client.Track(Settings.MobilePhone, "" + "Exception of WS " + Constants.housekeepingGet, new Segment.Model.Properties()
                                .Add("User Email", Settings.Email)
                                .Add("Exception ", e.StackTrace)
                                .Add("Exception Message", e.Message));
            }
        }

        /// <summary>
        /// Adds rows in a fixed order: the employee header, the five questions, then notes and
        /// save. On the first call these take rows 0, 1–5 and 6, which leaves index at 7.
        /// </summary>
        void createUI()
        {
            var caregiverLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(20, 10, 10, 10)
            };
            // The header shows a bold caption next to the name of the caregiver being evaluated,
            // taken from Settings.EvaluationCG.
            var labelSelect = addElements.addLabels("Selected Employee: ", "#000000", 10);
            labelSelect.FontAttributes = FontAttributes.Bold;
            labelSelect.VerticalTextAlignment = TextAlignment.Center;
            caregiverLayout.Children.Add(labelSelect);
            labelSelect = addElements.addLabels(Settings.EvaluationCG, "#000000", 10);
            labelSelect.VerticalTextAlignment = TextAlignment.Center;
            caregiverLayout.Children.Add(labelSelect);

            // Each row is star-sized, so rows share the available height equally.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(caregiverLayout, 0, index);
            index = index + 1;


            var label = addElements.addLabels("Laundry/Linens", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            label.VerticalTextAlignment = TextAlignment.Center;
            // The same three options are offered for all five questions.
            var newSelectoption1 = new List<string>()
            {
                    Constants.satisfactory,
                    Constants.improvementNeeded,
                    Constants.notObserved
            };

            // The list holds at most one value, the answer to preselect. A blank field leaves it
            // empty, so no option starts checked.
            List<string> strTemp = new List<string>();
            if (!String.IsNullOrWhiteSpace(strLaundry))
            {
                strTemp.Add(strLaundry);
            }

            // Each question's group gets a distinct name as its last argument.
            laundryLayout = radioGroup.createRadioGroup(newSelectoption1, strTemp, radioBtn, "houselaundry");
            // index++ passes the current row and then advances index for the next section.
            addElements.createLayoutStack(label, laundryLayout, root, index++);
            var labelVac = addElements.addLabels("Vac,Sweep", "#000000", 10);
            labelVac.FontAttributes = FontAttributes.Bold;
            labelVac.VerticalTextAlignment = TextAlignment.Center;

            strTemp.Clear();
            if (!String.IsNullOrWhiteSpace(strVac))
            {
                strTemp.Add(strVac);
            }

            vacLayout = radioGroup.createRadioGroup(newSelectoption1, strTemp, radioBtn, "housevac");
            addElements.createLayoutStack(labelVac, vacLayout, root, index++);

            label = addElements.addLabels("Remove Trash", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            label.VerticalTextAlignment = TextAlignment.Center;

            strTemp.Clear();
            if (!String.IsNullOrWhiteSpace(strRemove))
            {
                strTemp.Add(strRemove);
            }

            removeLayout = radioGroup.createRadioGroup(newSelectoption1, strTemp, radioBtn,"houseremove");
            addElements.createLayoutStack(label, removeLayout, root, index++);

            var labelBath = addElements.addLabels("Bathroom", "#000000", 10);
            labelBath.VerticalTextAlignment = TextAlignment.Center;
            labelBath.FontAttributes = FontAttributes.Bold;

            strTemp.Clear();
            if (!String.IsNullOrWhiteSpace(strBath))
            {
                strTemp.Add(strBath);
            }

            bathLayout = radioGroup.createRadioGroup(newSelectoption1, strTemp, radioBtn, "housebath");
            addElements.createLayoutStack(labelBath, bathLayout, root, index++);

            label = addElements.addLabels("Kitchen", "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            label.VerticalTextAlignment = TextAlignment.Center;
            strTemp.Clear();
            if (!String.IsNullOrWhiteSpace(strKitchen))
            {
                strTemp.Add(strKitchen);
            }
            kitchenLayout = radioGroup.createRadioGroup(newSelectoption1, strTemp, radioBtn, "housekitchen");
            addElements.createLayoutStack(label, kitchenLayout, root, index++);

            var otherReasonStack = new StackLayout
            {
                
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Vertical,
            };

            var editVoew = new Frame
            {
                Margin = new Thickness(5, 0, 5, 0),
                CornerRadius = 0f,
                BorderColor = Color.FromHex("#393939"),

            };
            // The editor starts with the server's notes, or with an empty string when none were
            // loaded.
            otherNotes = new Editor
            {
                Text = strNotes,


                Margin = new Thickness(2)
            };
            label = addElements.addLabels("Notes", "#000000", 10);
            label.FontSize = 18;
            label.Margin = new Thickness(10, 20, 0, 0);
            label.FontAttributes = FontAttributes.Bold;
            otherReasonStack.Children.Add(label);
            editVoew.Content = otherNotes;
            otherReasonStack.Children.Add(editVoew);

            var addButton = new Button
            {
                Text = "SAVE",
                FontAttributes = FontAttributes.Bold
            };
            addButton.TextColor = Color.White;
            addButton.FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button));
            addButton.BackgroundColor = Color.FromHex("#FF5A09");
            addButton.Margin = new Thickness(10, 10, 10, 10);
            addButton.HorizontalOptions = LayoutOptions.Fill;

            // On iOS the button text is raised to the medium named size. Other platforms keep the
            // small size.
            if (Device.RuntimePlatform == "iOS")
            {
                addButton.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            }
            otherReasonStack.Children.Add(addButton);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(otherReasonStack, 0, index);
            index = index + 1;
            // The handler is attached once, because createUI normally runs only once per page.
            addButton.Clicked += Addbtn_Clicked;

            Content = new ScrollView
            {
                Content = root
            };
        }

        /// <summary>
        /// The save is started without being awaited. The page stays on the spinner until the save
        /// finishes.
        /// </summary>
        void Addbtn_Clicked(object sender, EventArgs e)
        {
            ServiceSaveData();
        }

        /// <summary>
        /// The spinner replaces the page while the save runs. The request carries the client,
        /// nurse, appointment and evaluation IDs, the five answers and the notes.
        /// </summary>
        public async Task ServiceSaveData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            EmpHouseList dataJson = new EmpHouseList();
            dataJson.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
            // Precondition: "nurseId" must already be stored in Application properties. The lookup
            // throws if the key is absent, and it runs before the request's try block.
            dataJson.nurseUUID = Application.Current.Properties["nurseId"].ToString();
            dataJson.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
            dataJson.caregiverEvaluationId = Settings.CaregiverEvaluationId;

            // These calls overwrite the fields loaded from the server with what is selected now. A
            // question left unchecked comes back blank.
            strVac = await radioGroup.GetSelectedValue(vacLayout);
            strBath = await radioGroup.GetSelectedValue(bathLayout);
            strRemove = await radioGroup.GetSelectedValue(removeLayout);
            strKitchen = await radioGroup.GetSelectedValue(kitchenLayout);
            strLaundry = await radioGroup.GetSelectedValue(laundryLayout);

            // A blank answer leaves its property null. Newtonsoft's default settings still write
            // the key, with a null value.
            if (!String.IsNullOrWhiteSpace(strVac))
            {
                dataJson.vacAndSweep = strVac;
            }

            if (!String.IsNullOrWhiteSpace(strBath))
            {
                dataJson.bathrom = strBath;
            }

            if (!String.IsNullOrWhiteSpace(strRemove))
            {
                dataJson.removeTrash = strRemove;
            }

            if (!String.IsNullOrWhiteSpace(strKitchen))
            {
                dataJson.kitchen = strKitchen;
            }

            if (!String.IsNullOrWhiteSpace(strLaundry))
            {
                dataJson.loundryOrLines = strLaundry;
            }

            // otherNotes is null if createUI never ran. In that case reading Text throws, and the
            // notes are sent as "".
            try
            {
                dataJson.notes = otherNotes.Text;
            }
            catch (Exception e)
            {
                dataJson.notes = "";
            }

            try
            {
                using (HttpClient cl = new HttpClient())
                {
                    var mediaType = "application/json";
                    string url = "";

                    url = Constants.baseUrl + Constants.housekeepingAdd;
                    // The body is the EmpHouseList serialized with Newtonsoft, so its property
                    // names become the JSON keys.
                    HttpResponseMessage response = await cl.PostAsync(url, new StringContent(JsonConvert.SerializeObject(dataJson), System.Text.Encoding.UTF8, mediaType));
                    response.EnsureSuccessStatusCode();
                    var data = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
                    var responseCode = data.responseCode;
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    // The form is restored before any alert, so the user's selections stay on
                    // screen whatever the result.
                    Content = new ScrollView { Content = root };

                    Segment.Analytics.Client.Track(Settings.MobilePhone, "" + "Response of WS " + Constants.housekeepingAdd, new Segment.Model.Properties()
                                    .Add("User Email", Settings.Email)
                                    .Add("Response Code ", data.responseCode)
                                    .Add("Response Message", data.responseMessage));

                    // As in the load, "102" means success. Any other code reports that nothing was
                    // saved.
                    if (responseCode.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not saved", "Ok");
                    }
                }
            }
            catch (Exception)
            {
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }

        /// <summary>
        /// The shape of the load response. Each dataList entry reuses EmpHouseList, and the load
        /// keeps only the answer fields and notes from it.
        /// </summary>
        class Response_House
        {
            public string responseCode
            {
                get;
                set;
            }
            public string responseMessage
            {
                get;
                set;
            }
            public EmpHouseList[] dataList
            {
                get;
                set;
            }
        }
    }
    /// <summary>
    /// This type serves both as a load response entry and as the save request body. Newtonsoft maps
    /// the JSON keys to these property names exactly as spelled, so renaming a property changes the
    /// wire format.
    /// </summary>
    public class EmpHouseList
    {
        public string careClientUUID
        {
            get; set;
        }
        public string nurseUUID
        {
            get; set;
        }
        public string appointmentId
        {
            get; set;
        }
        public string caregiverEvaluationId
        {
            get; set;
        }
        public string loundryOrLines
        {
            get; set;
        }
        public string vacAndSweep
        {
            get; set;
        }
        public string removeTrash
        {
            get; set;
        }
        public string bathrom
        {
            get; set;
        }
        public string kitchen
        {
            get; set;
        }
        public string notes
        {
            get; set;
        }
    }
}
