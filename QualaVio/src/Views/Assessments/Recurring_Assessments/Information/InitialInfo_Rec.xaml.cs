/*
 * Builds and saves a DME checklist for one care client in a recurring assessment, plus an
 * alternate assessment layout with a frail radio group and service checkboxes. GetCategoryDME
 * posts the nurse and client ids and turns each returned category into a label row and a frame row
 * in the shared root grid. Each frame holds a three-column name, Used and Needed grid, and a SAVE
 * button follows the last category. Tap handlers toggle checkbox and radio image sources, and
 * Addbtn_Clicked later reads the checked state back from those same file names to build the
 * payload that CallSaveDataList posts. The field i is the next free row of root, and every method
 * that adds a row to root advances it.
 */
namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    using System;
    using System.Collections.Generic;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using QualaVio.LocalDB;
    using QualaVio.LocalDB.Tables;
    using QualaVio.Models.OtherModels;
    using QualaVio.Utils;
    using QualaVio.Views.Home;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using Segment;
    using Segment.Model;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitialInfo_Rec: ContentPage
    {
        /// <summary>
        /// Spinner that replaces the whole page Content while a request runs; both async flows swap
        /// it in first and put a ScrollView over root back at the end.
        /// </summary>
        private ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center,
        };
        /// <summary>
        /// One recognizer shared by every checkbox group on the page; CheckBoxBtn_Tapped works out
        /// which group was tapped from the sender's place in the visual tree.
        /// </summary>
        private TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        /// <summary>
        /// Recognizer for the radio options; only the string constructor attaches its handler.
        /// </summary>
        private TapGestureRecognizer radioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Factory for labels, buttons and checkbox or radio groups; the tap and save handlers cast
        /// their way through the layouts it returns.
        /// </summary>
        private AddElements addElements = new AddElements();
        bool validBool;
        /// <summary>
        /// Single-column grid holding every row of the page; each child is placed at the row in i,
        /// so children stay in the order they were added.
        /// </summary>
        private Grid root = new Grid
        {
            RowSpacing = 0,
            ColumnSpacing = 0,
            Margin = new Thickness(15, 20, 10, 0),
        };
        /// <summary>
        /// Outer stack used only by the string constructor, which puts the date label above root.
        /// </summary>
        private StackLayout r = new StackLayout();
        /// <summary>
        /// i is the next free row of root and is advanced after each add by createLayout and
        /// GetCategoryDME; clientIndex picks the entry in Date_Shifts' per-client collections used
        /// for the client and appointment ids.
        /// </summary>
        private int i, clientIndex;
        /// <summary>
        /// Holds the SAVE button created at the end of GetCategoryDME.
        /// </summary>
        private Button addbtn;
        /// <summary>
        /// Local database manager, used after a successful save to store the checked tab.
        /// </summary>
        private DBConnection dBConnection;
        /// <summary>
        /// Opens the DME checklist for the client at index. GetCategoryDME is started without being
        /// awaited, so the constructor returns while the request is still running, and the page
        /// shows the spinner until it finishes.
        /// </summary>
        public InitialInfo_Rec(int index)
        {
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "DME Screen", new Properties()
            {
                { "type", "QualaVio App" }
            });
            // Must be set before GetCategoryDME runs, because the request reads
            // Date_Shifts.careClientuuid at this index.
            clientIndex = index;
            dBConnection = DBConnection.DefaultManager;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            GetCategoryDME();
        }
        /// <summary>
        /// Same flow as the index constructor, and it also titles the page DME.
        /// </summary>
        public InitialInfo_Rec(int index, string fromMedications)
        {
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "DME Screen", new Properties()
            {
                { "type", "QualaVio App" }
            });
            clientIndex = index;
            Title = "DME";
            dBConnection = DBConnection.DefaultManager;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            GetCategoryDME();
        }
        /// <summary>
        /// Builds the alternate assessment layout: a date label, then rows added through
        /// createLayout, plus toolbar items. No request is made and no SAVE button is added.
        /// </summary>
        public InitialInfo_Rec(string m)
        {
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "DME Screen", new Properties()
            {
                { "type", "QualaVio App" }
            });
            dBConnection = DBConnection.DefaultManager;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            // Only this constructor hooks the radio handler, because only it builds a radio group.
            radioBtn.Tapped += RadioBtn_Tapped;

            // Shows today's date as two-digit month, two-digit day and four-digit year, separated
            // by hyphens.
            Label date = addElements.addLabels("Assessment Date:" + DateTime.Now.ToString("MM-dd-yyyy"), "#000000");
            date.Margin = new Thickness(0, 10, 0, 10);
            date.HorizontalOptions = LayoutOptions.Center;
            date.FontAttributes = FontAttributes.Bold;
            addElements.addLabels(DateTime.Now.ToString("MM-dd-yyyy"), "#000000");
            date.VerticalTextAlignment = TextAlignment.Center;
            r.Children.Add(date);

            // root sits under the date label inside r, and here r, not root, is what scrolls.
            r.Children.Add(root);
            Content = new ScrollView
            {
                Content = r
            };

            Label frail = addElements.addLabels("Medically Frail/Compromised", "#000000");
            frail.VerticalTextAlignment = TextAlignment.Center;
            frail.FontAttributes = FontAttributes.Bold;
            List<string> list = new List<string>();
            list.Add("Yes");
            list.Add("No");
            // Two-option radio group tagged Frail; RadioBtn_Tapped keeps at most one of its
            // options selected.
            Grid grid_frail = addElements.createRadioGroup(list, radioBtn, "Frail");
            // Places the label and the group side by side in the next row of root and advances i.
            createLayout(frail, grid_frail);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            Label service = addElements.addLabels("Types of services to be provided:", "#000000");
            service.FontAttributes = FontAttributes.Bold;
            service.VerticalTextAlignment = TextAlignment.Center;
            list = new List<string>();
            // Each option carries its text, then a comma and its starting state, the same form
            // GetCategoryDME builds from Yes or No.
            list.Add("Medicaid,Unchecked");
            list.Add("Personal Care,Unchecked");
            list.Add("Companion Care,Unchecked");
            // ClassId typeService matches neither used nor needed, so CheckBoxBtn_Tapped toggles
            // these boxes independently of each other.
            StackLayout grid_service = addElements.createCheckboxGroup(list, checkBoxBtn, "typeService");
            createLayout(service, grid_service);

            Label diagnosis = addElements.addLabels("Review Diagnoses", "#000000");
            diagnosis.VerticalTextAlignment = TextAlignment.Center;
            diagnosis.FontAttributes = FontAttributes.Bold;
            Image point = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                ClassId = "diagnosis",
            };
            point.GestureRecognizers.Add(checkBoxBtn);

            Label review = addElements.addLabels("Review Devices Used", "#000000");
            review.VerticalTextAlignment = TextAlignment.Center;
            review.FontAttributes = FontAttributes.Bold;
            Image point2 = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                ClassId = "devices",
            };
            point2.GestureRecognizers.Add(checkBoxBtn);
            createLayout(review, point2);

            ToolbarItem toolbar_Demographics = new ToolbarItem
            {
                Text = "Demographics",
                Order = ToolbarItemOrder.Secondary
            };
            ToolbarItem toolbar_Information = new ToolbarItem
            {
                Text = "Information",
                Order = ToolbarItemOrder.Secondary
            };
            toolbar_Information.Order = ToolbarItemOrder.Secondary;
            ToolbarItem toolbar_Schedule = new ToolbarItem
            {
                Text = "Schedule",
                Order = ToolbarItemOrder.Secondary
            };
            ToolbarItem toolbar_Appearance = new ToolbarItem
            {
                Text = "Appearance",
                Order = ToolbarItemOrder.Secondary
            };
            ToolbarItem toolbar_Satisfaction = new ToolbarItem
            {
                Text = "Satisfaction",
                Order = ToolbarItemOrder.Secondary
            };
            ToolbarItem toolbar_Contacts = new ToolbarItem
            {
                Text = "Contacts",
                Order = ToolbarItemOrder.Secondary
            };
            ToolbarItem toolbar_Home = new ToolbarItem
            {
                Text = "Home",
                Order = ToolbarItemOrder.Primary
            };
            ToolbarItems.Add(toolbar_Home);
        }
        /// <summary>
        /// Loads the DME categories for the client and renders them. The indicator replaces the
        /// page until the end, when a ScrollView over root is set whether or not the request
        /// succeeded.
        /// </summary>
        public async Task GetCategoryDME()
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            try
            {
                using (HttpClient httpClient = new HttpClient())
                {
                    var contentType = "application/json";
                    JObject oJsonObject = new JObject();
                    // Reads the nurse id kept in application properties; a missing key throws into
                    // the catch, which leaves root without the SAVE button.
                    oJsonObject.Add("nurseUuid", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
                    oJsonObject.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                    HttpResponseMessage response = await httpClient.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/DevicesCategoryWS/getDevicesCategoryByName", new StringContent(oJsonObject.ToString(), Encoding.UTF8, contentType));
                    // A non-success HTTP status throws here and skips all rendering, including the
                    // SAVE button.
                    response.EnsureSuccessStatusCode();
                    string JsonResponse = await response.Content.ReadAsStringAsync();
                    JsonResponseDME JsonObject_Response = JsonConvert.DeserializeObject<JsonResponseDME>(JsonResponse);
                    string Response_Code = JsonObject_Response.responseCode;
                    // Reports the response code to Segment, keyed on the phone number.
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS DevicesCategoryWS/getDevicesCategoryByName", new Properties() {
                        { "User Email", Settings.Email },
                        { "Response Code", JsonObject_Response.responseCode }
                    });
                    // Response code 102 is treated as success, and only the first list entry's
                    // categories are used. Any other code leaves just the SAVE button on the page.
                    if (Response_Code.Equals("102") && JsonObject_Response.list[0].categoryList != null)
                    {
                        foreach (JsonCategoryDME model in JsonObject_Response.list[0].categoryList)
                        {
                            // Categories named Other are skipped, so each rendered category adds
                            // exactly two root rows: its name label and its frame.
                            if (!model.categoryName.Equals("Other"))
                            {
                                Label categoryName = addElements.addLabels(model.categoryName, "#000000");
                                categoryName.FontSize = categoryName.FontSize + 3;
                                categoryName.VerticalTextAlignment = TextAlignment.Center;
                                categoryName.FontAttributes = FontAttributes.Bold;
                                categoryName.Margin = new Thickness(0, 10, 0, 10);
                                // root starts empty in the constructors that call this method, so
                                // each label lands at an even child index and its frame at the
                                // next odd one. Addbtn_Clicked relies on that pairing.
                                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                root.Children.Add(categoryName, 0, i);
                                i++;
                                Frame frame = new Frame
                                {
                                    HasShadow = false,
                                    BorderColor = Color.FromHex("#393939"),
                                    Margin = new Thickness(10, 10, 10, 5)
                                };
                                // j is the next row of innerGrid. Row 0 is the header, so
                                // innerGrid's children run header, header, header, then name, Used
                                // and Needed for each device.
                                int j = 0;
                                StackLayout innerLayout = new StackLayout();
                                Grid innerGrid = new Grid();
                                innerLayout.Children.Add(innerGrid);
                                // The name column gets three fifths of the width and each checkbox
                                // column one fifth (3:1:1 star).
                                innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                                innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                Label header = addElements.addLabels("DME Name", "#000000");
                                header.FontAttributes = FontAttributes.Bold;
                                Label used = addElements.addLabels("Used", "#000000");
                                used.FontAttributes = FontAttributes.Bold;
                                used.HorizontalOptions = LayoutOptions.Center;
                                Label needed = addElements.addLabels("Needed", "#000000");
                                needed.FontAttributes = FontAttributes.Bold;
                                needed.HorizontalOptions = LayoutOptions.Center;
                                innerGrid.Children.Add(header, 0, j);
                                innerGrid.Children.Add(used, 1, j);
                                innerGrid.Children.Add(needed, 2, j);
                                j++;
                                List<string> usedOptions = new List<string>();
                                List<string> neededOptions = new List<string>();
                                // Builds an entry row and an Add Another button below innerGrid.
                                // ButtonSave_Clicked relies on innerLayout's children being
                                // innerGrid, then this grid, then the button's stack, in that
                                // order.
                                if (model.categoryName.Equals("Other"))
                                {
                                    Grid grid_otherDME = new Grid();
                                    grid_otherDME.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                                    grid_otherDME.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                    grid_otherDME.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                                    innerLayout.Children.Add(grid_otherDME);
                                    Entry otherEntry = new Entry { Placeholder = "Enter Name", };
                                    usedOptions.Clear();
                                    neededOptions.Clear();
                                    // Empty text before the comma gives a box with no caption.
                                    usedOptions.Add(",Unchecked");
                                    neededOptions.Add(",Unchecked");
                                    StackLayout chx1 = addElements.createCheckboxGroup(usedOptions, checkBoxBtn, "used");
                                    StackLayout chx2 = addElements.createCheckboxGroup(neededOptions, checkBoxBtn, "needed");
                                    chx1.HorizontalOptions = LayoutOptions.Center;
                                    chx2.HorizontalOptions = LayoutOptions.Center;
                                    grid_otherDME.Children.Add(otherEntry, 0, j);
                                    grid_otherDME.Children.Add(chx1, 1, j);
                                    grid_otherDME.Children.Add(chx2, 2, j);
                                    j++;
                                    StackLayout layout_addBtn = new StackLayout
                                    {
                                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                                    };
                                    innerLayout.Children.Add(layout_addBtn);
                                    Button addbtn = addElements.addButtons("Add Another", "#FF5A09");
                                    addbtn.BackgroundColor = Color.White;
                                    addbtn.FontAttributes = FontAttributes.Bold;
                                    addbtn.BorderWidth = 1;
                                    addbtn.BorderColor = Color.FromHex("#FF5A09");
                                    addbtn.TextColor = Color.FromHex("#FF5A09");
                                    addbtn.WidthRequest = 250;
                                    // Add Another copies the entry row into innerGrid through
                                    // ButtonSave_Clicked.
                                    addbtn.Clicked += ButtonSave_Clicked;
                                    addbtn.Margin = new Thickness(20, 20, 20, 20);
                                    layout_addBtn.Children.Add(addbtn);
                                }
                                else if (model.deviceList != null)
                                {
                                    foreach (JsonDeviceList device in model.deviceList)
                                    {
                                        Label deviceName = addElements.addLabels(device.deviceName, "#000000");
                                        // The device id is kept in ClassId so Addbtn_Clicked can
                                        // read it back from the label when saving.
                                        deviceName.ClassId = device.deviceId;
                                        usedOptions.Clear();
                                        neededOptions.Clear();
                                        // Only the first mapping entry counts. A uses or required
                                        // value of exactly Yes starts that box checked; any other
                                        // value, or no mapping at all, starts it unchecked.
                                        if (device.listDevideCategoyMappingWithNurseBO != null && device.listDevideCategoyMappingWithNurseBO.Length > 0)
                                        {
                                            if (device.listDevideCategoyMappingWithNurseBO[0].uses.Equals("Yes"))
                                            {
                                                usedOptions.Add(",Checked");
                                            }
                                            else
                                            {
                                                usedOptions.Add(",Unchecked");
                                            }
                                            if (device.listDevideCategoyMappingWithNurseBO[0].required.Equals("Yes"))
                                            {
                                                neededOptions.Add(",Checked");
                                            }
                                            else
                                            {
                                                neededOptions.Add(",Unchecked");
                                            }
                                        }
                                        else
                                        {
                                            usedOptions.Add(",Unchecked");
                                            neededOptions.Add(",Unchecked");
                                        }
                                        // The groups are tagged used and needed so that
                                        // CheckBoxBtn_Tapped can find the partner box in the
                                        // adjacent column of innerGrid.
                                        StackLayout chx1 = addElements.createCheckboxGroup(usedOptions, checkBoxBtn, "used");
                                        StackLayout chx2 = addElements.createCheckboxGroup(neededOptions, checkBoxBtn, "needed");
                                        chx1.HorizontalOptions = LayoutOptions.Center;
                                        chx2.HorizontalOptions = LayoutOptions.Center;
                                        // Example: the first device fills children 3, 4 and 5 in
                                        // row 1 and the second fills 6, 7 and 8 in row 2;
                                        // Addbtn_Clicked reads them back in steps of three from
                                        // index 3.
                                        innerGrid.Children.Add(deviceName, 0, j);
                                        innerGrid.Children.Add(chx1, 1, j);
                                        innerGrid.Children.Add(chx2, 2, j);
                                        j++;
                                    }
                                }
                                // The frame wraps the whole stack, so Addbtn_Clicked reaches
                                // innerGrid as the first child of the frame's content.
                                frame.Content = innerLayout;

                                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                root.Children.Add(frame, 0, i);
                                i++;
                            }
                        }
                    }
                }
                // Add Save button
                addbtn = new Button
                {
                    Text = "SAVE",
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.White,
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Button)),
                    BackgroundColor = Color.FromHex("#FF5A09"),
                    Margin = new Thickness(10, 10, 10, 10),
                    HorizontalOptions = LayoutOptions.Fill,
                    HeightRequest = 40
                };
                // iOS gets a medium font size and Android a taller button; other platforms keep
                // the values set above.
                if (Device.RuntimePlatform == "iOS")
                {
                    addbtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    addbtn.HeightRequest = 60;
                }
                // SAVE sits directly in root, so in Addbtn_Clicked the sender's parent is root
                // itself.
                addbtn.Clicked += Addbtn_Clicked;
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // Placed after all category pairs, so with n categories it is child 2n and root's
                // child count is 2n+1.
                root.Children.Add(addbtn, 0, i);
                i++;

                // Set here and again after the catch, so the page is shown on both the success and
                // the failure path.
                Content = new ScrollView
                {
                    Content = root
                };
            }
            catch (Exception m)
            {
                // Failures are only reported to Segment. No alert is shown, and any rows added
                // before the failure stay on the page.
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS DevicesCategoryWS/getDevicesCategoryByName", new Properties() {
                    { "User Email", Settings.Email },
                    { "Exception ", m.StackTrace },
                    { "Exception Message ", m.Message }
                });
            }

            // Runs on both paths and replaces the indicator with whatever rows were built.
            Content = new ScrollView
            {
                Content = root
            };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }
        /// <summary>
        /// Builds the save payload from the on-screen checkbox states and posts it. The indicator
        /// replaces the page during the work, and the ScrollView over root comes back afterwards.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            // The SAVE button is a direct child of root, so this is root itself; grid and root
            // below refer to the same grid.
            var grid = (Grid)((Button)sender).Parent;
            JsonSendData oJsonObject = new JsonSendData();
            // Client and nurse ids come from the same sources as the load request.
            oJsonObject.careClientUuiId = Date_Shifts.careClientuuid[clientIndex];
            oJsonObject.nurseUuid = Xamarin.Forms.Application.Current.Properties["nurseId"].ToString();
            oJsonObject.notes = "";
            try
            {
                // Odd child indices are category frames, and the index just before each one is its
                // name label. Example with two categories: label, frame, label, frame, SAVE gives
                // a count of 5, and frames are read at 1 and 3.
                int countSize = grid.Children.Count;
                for (int itemNumber = 0; itemNumber < countSize; itemNumber++)
                {
                    if (itemNumber % 2 != 0)
                    {
                        Label label = (Label)root.Children[itemNumber - 1];
                        StackLayout layoutData = (StackLayout)((Frame)root.Children[itemNumber]).Content;
                        Grid mainGrid = (Grid)layoutData.Children[0];
                        // This i is a local that hides the field, so root's row counter is not
                        // changed. It starts at 3 to skip the three header labels.
                        for (int i = 3; i < mainGrid.Children.Count; i++)
                        {
                            JsonSaveDeviceList jdata = new JsonSaveDeviceList();
                            Label deviceName = (Label)mainGrid.Children[i];
                            jdata.deviceId = deviceName.ClassId;
                            // Two extra increments plus the loop's own step move i by three per
                            // device, so each pass lands on the next name label; for example,
                            // names sit at 3 and 6 for two devices.
                            i++;
                            StackLayout stack1 = (StackLayout)mainGrid.Children[i];
                            i++;
                            StackLayout stack2 = (StackLayout)mainGrid.Children[i];
                            // Each checkbox group's first child is a stack whose first child is
                            // the image, the same path CheckBoxBtn_Tapped walks from the image's
                            // stack.
                            StackLayout used = (StackLayout)stack1.Children[0];
                            StackLayout needed = (StackLayout)stack2.Children[0];
                            Image img_used = (Image)used.Children[0];
                            Image img_needed = (Image)needed.Children[0];

                            // A row in a category labelled Other is sent with isother yes and its
                            // shown name; all other rows are sent by device id only.
                            if (label.Text.Equals("Other"))
                            {
                                jdata.isother = "yes";
                                jdata.deviceName = deviceName.Text;
                            }
                            else
                            {
                                jdata.isother = "no";
                            }

                            // State is read from the image file name. A file image source's text
                            // form is File: followed by the file name, so any other source leaves
                            // uses null.
                            if ((img_used.Source).ToString().Equals("File: NU_check_box_Unchecked.png"))
                            {
                                jdata.uses = "No";
                            }
                            else if ((img_used.Source).ToString().Equals("File: NU_check_box_Checked.png"))
                            {
                                jdata.uses = "Yes";
                            }

                            if ((img_needed.Source).ToString().Equals("File: NU_check_box_Unchecked.png"))
                            {
                                jdata.required = "No";
                            }
                            else if ((img_needed.Source).ToString().Equals("File: NU_check_box_Checked.png"))
                            {
                                jdata.required = "Yes";
                            }
                            oJsonObject.deviceUsesInfo.Add(jdata);
                        }
                    }
                }
                // Awaited inside the try. A cast failure earlier in the walk jumps to the empty
                // catch, so nothing is posted and no message is shown.
                await CallSaveDataList(oJsonObject);
            }
            catch (Exception)
            {
            }
            oJsonObject.deviceUsesInfo.ToString();

            Content = new ScrollView
            {
                Content = root
            };
            indicator.IsRunning = false;
            indicator.IsVisible = false;
        }
        /// <summary>
        /// Posts the payload. On response code 102 it confirms to the user and marks the DME tab of
        /// this appointment as checked, both in the static tab list and in the local database.
        /// </summary>
        public async Task CallSaveDataList(JsonSendData data)
        {
            try {
                using (HttpClient httpClient = new HttpClient())
                {
                    var contentType = "application/json";
                    // Serializing and then parsing into a JObject keeps the same JSON, which
                    // JObject.ToString sends as indented text.
                    JObject json_DataObject = JObject.Parse(JsonConvert.SerializeObject(data));
                    HttpResponseMessage response = await httpClient.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/DeviceCategoryMappingWithNurseWS/addDeviceCategoryMappingWithNurse", new StringContent(json_DataObject.ToString(), Encoding.UTF8, contentType));
                    // A failed HTTP status throws to the outer catch, which only reports to
                    // Segment; the user gets no message.
                    response.EnsureSuccessStatusCode();
                    string JsonResponse = await response.Content.ReadAsStringAsync();
                    JsonResponseDME JsonObject_Response = JsonConvert.DeserializeObject<JsonResponseDME>(JsonResponse);
                    string Response_Code = JsonObject_Response.responseCode;
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS DeviceCategoryMappingWithNurseWS/addDeviceCategoryMappingWithNurse", new Properties()
                    {
                        { "User Email", Settings.Email },
                        { "Response Code", JsonObject_Response.responseCode }
                    });

                    // Any code other than 102 ends here without a message.
                    if (Response_Code.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data saved successfully", "Ok");
                        try
                        {
                            CheckTabsModel tabsdata = new CheckTabsModel();
                            AddCheckTabs addtab = new AddCheckTabs();
                            // The appointment id comes from Date_Shifts at clientIndex, matching
                            // the client the payload was built for.
                            addtab.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            addtab.isTabChecked = true;
                            addtab.tabName = "DME";
                            tabsdata.DataList.Add(addtab);

                            // Appended to a static list shared with AssessmentsView; each
                            // successful save adds another entry, even for the same appointment.
                            AssessmentsView.AllTabsList.Add(addtab);

                            // The stored row carries the whole current tab list, not just this
                            // tab.
                            CheckedTabs_Table mDbItem = new CheckedTabs_Table
                            {
                                TabName = "DME",
                                AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList,
                            };

                            // Local-store failures are swallowed by the inner catch after the
                            // success alert has already been shown.
                            await dBConnection.AddCheckedTabs(mDbItem);
                        }
                        catch (Exception)
                        {
                        }
                    } 
                }
            }
            catch (Exception m)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS DeviceCategoryMappingWithNurseWS/addDeviceCategoryMappingWithNurse", new Properties() {
                    { "User Email", Settings.Email },
                    { "Exception Message", m.Message },
                    { "Exception", m.StackTrace }
                });
            }
        }
        /// <summary>
        /// Handles Add Another: it copies the entry row's text and checkbox states into a new row
        /// at the end of innerGrid, or flags the entry when it is empty.
        /// </summary>
        private void ButtonSave_Clicked(object sender, EventArgs e)
        {
            try {
                // The button's parent is its own stack, whose parent is innerLayout. Children 0
                // and 1 of innerLayout are innerGrid and the entry grid, in the order
                // GetCategoryDME adds them.
                var layout = (StackLayout)((StackLayout)((Button)sender).Parent).Parent;
                var grid_main = (Grid)layout.Children[1];
                var grid = (Grid)layout.Children[0];
                // innerGrid holds three children per row, so count / 3 is the next free row.
                // Example: the header plus two devices is 9 children, so the new row is 3.
                int count = grid.Children.Count;
                Entry entry = (Entry)grid_main.Children[0];
                StackLayout used = (StackLayout)grid_main.Children[1];
                StackLayout needed = (StackLayout)grid_main.Children[2];
                StackLayout usedInner = (StackLayout)used.Children[0];
                StackLayout neededInner = (StackLayout)needed.Children[0];
                Image img_used = (Image)usedInner.Children[0];
                Image img_needed = (Image)neededInner.Children[0];
                // Blank or whitespace-only text adds nothing; instead the placeholder turns red
                // and the entry takes focus.
                if (!string.IsNullOrWhiteSpace(entry.Text))
                {
                    List<string> usedOptions = new List<string>();
                    List<string> neededOptions = new List<string>();
                    // The new label gets no ClassId. When saved under the Other category, its text
                    // goes out as deviceName.
                    Label label = addElements.addLabels(entry.Text, "#000000");
                    label.FontAttributes = FontAttributes.Bold;
                    usedOptions.Clear();
                    neededOptions.Clear();
                    // Copies the current state of the entry row's boxes; the entry row's own boxes
                    // and text stay as they are.
                    if ((img_used.Source).ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        usedOptions.Add(",Checked");
                    }
                    else
                    {
                        usedOptions.Add(",Unchecked");
                    }

                    if ((img_needed.Source).ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        neededOptions.Add(",Checked");
                    }
                    else
                    {
                        neededOptions.Add(",Unchecked");
                    }

                    StackLayout chx1 = addElements.createCheckboxGroup(usedOptions, checkBoxBtn, "used");
                    StackLayout chx2 = addElements.createCheckboxGroup(neededOptions, checkBoxBtn, "needed");
                    chx1.HorizontalOptions = LayoutOptions.Center;
                    chx2.HorizontalOptions = LayoutOptions.Center;
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    grid.Children.Add(label, 0, count / 3);
                    grid.Children.Add(chx1, 1, count / 3);
                    grid.Children.Add(chx2, 2, count / 3);
                    grid.IsVisible = true;
                }
                else
                {
                    entry.PlaceholderColor = Color.Red;
                    entry.Focus();
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Radio behaviour for one group grid. Tapping the selected option clears it, leaving none
        /// selected; tapping another option selects it and clears every sibling.
        /// </summary>
        private void RadioBtn_Tapped(Object sender, EventArgs e)
        {
            var stack = (StackLayout)sender;
            var grid1 = (Grid)stack.Parent;
            // Every child of the group grid must be a StackLayout with the radio image first, or
            // the casts below throw; this handler has no catch.
            int position = grid1.Children.IndexOf(stack);
            var image2 = (Image)stack.Children[0];
            // The selected state is read from the image file name in its File: text form.
            if ((image2.Source).ToString().Equals("File: NU_checked_radio.png"))
            {
                image2.Source = "NU_radio_unchecked.png";
            }
            else
            {
                for (int i = 0; i < grid1.Children.Count; i++)
                {
                    var st = (StackLayout)grid1.Children[i];
                    var radio = (Image)st.Children[0];
                    if (i == position)
                    {
                        radio.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        radio.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }
        /// <summary>
        /// Toggles a checkbox image. Checking a used box clears the needed box beside it and vice
        /// versa, so a device row can't end up with both checked.
        /// </summary>
        private void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try {
                // Expected tree: grid, then group stack (ClassId used, needed or another tag),
                // then option stack holding an image and a label. Any failed cast ends in the
                // empty catch, and the tap does nothing.
                var stackOuter = (StackLayout)sender;
                var stackInner = (StackLayout)stackOuter.Parent;
                var grid1 = (Grid)stackInner.Parent;
                // position is the group's index in the grid, so the partner sits at position+1 for
                // used and position-1 for needed. Example: used at 4 pairs with needed at 5.
                int position = grid1.Children.IndexOf(stackInner);
                var text = (Label)stackOuter.Children[1];
                var image2 = (Image)stackOuter.Children[0];
                if ((image2.Source).ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image2.Source = "NU_check_box_Checked.png";
                    validBool = true;
                    if (stackInner.ClassId.Equals("used"))
                    {
                        StackLayout stackInner_2 = (StackLayout)grid1.Children[position + 1];
                        StackLayout send = (StackLayout)stackInner_2.Children[0];
                        Image image = (Image)send.Children[0];
                        image.Source = "NU_check_box_Unchecked.png";
                    }
                    else if (stackInner.ClassId.Equals("needed"))
                    {
                        StackLayout stackInner_2 = (StackLayout)grid1.Children[position - 1];
                        StackLayout send = (StackLayout)stackInner_2.Children[0];
                        Image image = (Image)send.Children[0];
                        image.Source = "NU_check_box_Unchecked.png";
                    }
                }
                else if ((image2.Source).ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image2.Source = "NU_check_box_Unchecked.png";
                }                
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Adds one two-column row to root: child1 on the left half and child2 on the right, inside
        /// a flat grey frame at row i. It then advances i.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            // This row is Star-sized, unlike the Auto rows that GetCategoryDME adds.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            Frame frameDevice1 = new Frame
            {
                HasShadow = false,
            };
            frameDevice1.BorderColor = Color.FromHex("#f0efed");
            frameDevice1.CornerRadius = 0f;
            frameDevice1.Padding = 0;
            frameDevice1.BackgroundColor = Color.FromHex("#f0efed");
            Grid mgrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0, 20, 0),
                ColumnSpacing = 5
            };
            mgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mgrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // Both children must be Views, or the casts throw.
            mgrid.Children.Add((View)child1, 0, 0);
            mgrid.Children.Add((View)child2, 1, 0);
            frameDevice1.Content = mgrid;
            root.Children.Add(frameDevice1, 0, i);
            i++;
            // The frame is returned so a caller can restyle it; the constructor ignores it.
            return frameDevice1;
        }             
        #region JSON Declarations
        /// <summary>
        /// Shape of both service responses; a responseCode of 102 is treated as success.
        /// </summary>
        public class JsonResponseDME
        {
            public string responseCode { get; set; }
            public JsonCategoryList[] list { get; set; }
        }
        public class JsonCategoryList
        {
            public JsonCategoryDME[] categoryList { get; set; }
        }
        public class JsonCategoryDME
        {
            public JsonDeviceList[] deviceList { get; set; }
            public string categoryId { get; set; }
            public string categoryName { get; set; }
        }
        public class JsonDeviceList
        {
            /// <summary>
            /// The nurse's saved state for the device; only the first entry is read when rendering.
            /// </summary>
            public DMEMapping[] listDevideCategoyMappingWithNurseBO { get; set; }
            public AllDMEList[] dMELists { get; set; }
            public string deviceName { get; set; }
            public string deviceId { get; set; }
        }
        public class DMEMapping
        {
            public string uses { get; set; }
            public string required { get; set; }
            public string DMEName { get; set; }
        }
        public class AllDMEList
        {
            public string DMEName { get; set; }
            public string uses { get; set; }
            public string required { get; set; }
        }
        /// <summary>
        /// Request body for the save call; member names become the JSON keys.
        /// </summary>
        public class JsonSendData
        {
            public string nurseUuid { get; set; }
            public string careClientUuiId { get; set; }
            public string notes { get; set; }
            /// <summary>
            /// A public field, not a property. Json.NET still serializes public fields by default,
            /// and initializing it here lets Addbtn_Clicked add to it without a null check.
            /// </summary>
            public List<JsonSaveDeviceList> deviceUsesInfo = new List<JsonSaveDeviceList>();
        }
        /// <summary>
        /// One device row of the save payload: uses and required hold Yes or No, and isother holds
        /// yes or no.
        /// </summary>
        public class JsonSaveDeviceList
        {
            public string deviceId { get; set; }
            public string uses { get; set; }
            public string required { get; set; }
            public string isother { get; set; }
            public string deviceName { get; set; }
        }
        #endregion
    }
}
