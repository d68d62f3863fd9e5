/*
 * Builds an add-or-edit form for one emergency contact of a care client, sends it to a web service
 * and, after a reported success, marks the "Contacts" assessment tab as done. The two-argument
 * constructor decides between edit and add mode, builds the whole form in code, and fills it from
 * the passed contact when editing. The checkbox taps and the Save handler share the boolean option
 * fields and the `list` payload, so the form must be built before either handler runs. Save checks
 * the required fields, builds the payload, and awaits `CallAddEmergencyContacts`. That call posts
 * JSON and, if the reply code matches its success value, writes the tab state locally and pops the
 * page.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Models.Responses;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Contacts
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmergencyContacts : ContentPage
    {
        /// <summary>
        /// Loading spinner that replaces the whole page content while a save is running;
        /// `Addbtn_Clicked` swaps it in and later restores the scroll view.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };
        /// <summary>
        /// Payload for the request; `Addbtn_Clicked` creates and fills a new one on every save, and
        /// `CallAddEmergencyContacts` serializes whatever this field holds, so the handler has to
        /// run first.
        /// </summary>
        JsonEmergencyContacts list;
        AddElements addElements = new AddElements();
        DBConnection dBConnection;
        /// <summary>
        /// Grid that holds every label/input pair; `createLayout` adds one auto-height row to it
        /// per call.
        /// </summary>
        Grid root = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
        /// <summary>
        /// Outer column of the page, in the order it is filled: the field grid, the option
        /// checkboxes, the certification checkbox, then the Save button.
        /// </summary>
        StackLayout parent = new StackLayout { Margin = new Thickness(20, 20, 20, 0), HorizontalOptions = LayoutOptions.Fill };
        /// <summary>
        /// Next free row index in `root`; only `createLayout` reads and advances it, so fields
        /// appear in the order they are created.
        /// </summary>
        int i = 0;
        Entry firstName, lastName, addressLine1, addressLine2, city, state, country, zip, mobilePhone, workPhone,
            otherPhone, email, othersRelationship, faxNumber;
        /// <summary>
        /// Current state of each option checkbox; these are set from the contact in edit mode and
        /// changed by `CheckBox_Tapped`, and Save turns each into "yes" or "no".
        /// </summary>
        bool carePlan = false, primary = false, emergency = false, financialPOA = false, healthPOA = false, emailInvoice = false, payer = false, isPhysician = false;
        Editor emergencyInstruction;
        Picker relationship;
        /// <summary>
        /// One tap recognizer shared by every checkbox row in both checkbox groups, so
        /// `CheckBox_Tapped` tells the rows apart only by their label text.
        /// </summary>
        TapGestureRecognizer tappedCheckBox = new TapGestureRecognizer();
        /// <summary>
        /// Position of the client in the parallel arrays on `Home.Date_Shifts` (client UUIDs,
        /// identifiers, appointment ids); it has to be a valid index into all of them.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// True when the page was opened on an existing contact; it picks the update endpoint and
        /// decides which UUID fields go into the payload.
        /// </summary>
        bool isEdit = false;
        JsonEmergencyContacts contactToEdit;
        /// <summary>
        /// Holds the certification sentence while its checkbox is ticked, and an empty string
        /// otherwise.
        /// </summary>
        string strCertified = "";
        List<string> pickerList = new List<string>();
        /// <summary>
        /// This constructor only loads the XAML and the database handle; the form, the handlers and
        /// the Save button are built only in the three-argument constructor.
        /// </summary>
        public EmergencyContacts()
        {
            InitializeComponent();
            dBConnection = DBConnection.DefaultManager;

        }
        /// <summary>
        /// `index` only selects the mode: any value of 0 or more means edit mode with
        /// `listEmergency` as the source, and a negative value means a new contact. Every control
        /// is created here in code and placed into `parent`. Any exception while building is
        /// swallowed, which leaves the page with whatever was added before the failure.
        /// </summary>
        public EmergencyContacts(int index, JsonEmergencyContacts listEmergency, int clientIndex)
        {
            this.clientIndex = clientIndex;
            Title = "Emergency Contacts";
            dBConnection = DBConnection.DefaultManager;
            try
            {
                if (index >= 0)
                {
                    isEdit = true;
                    contactToEdit = listEmergency;
                }
                InitializeComponent();
                // Subscribed before the checkbox groups are created, because the same recognizer
                // instance is handed to both groups below.
                tappedCheckBox.Tapped += CheckBox_Tapped;
                // Page content is replaced by a scroll view around `parent`; `Addbtn_Clicked`
                // restores this same wrapper after each save attempt.
                Content = new ScrollView
                {
                    Content = parent
                };
                Label title = addElements.addLabels("Add Emergency Contact", "#000000", 10);
                title.Margin = new Thickness(0, 10, 0, 10);
                title.HorizontalOptions = LayoutOptions.Center;
                title.FontAttributes = FontAttributes.Bold;
                // `root` goes into `parent` before any fields exist, so the rows that
                // `createLayout` adds later show up inside it at the top of the page.
                parent.Children.Add(root);
                //first Name
                title = addElements.addLabels("First Name", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                firstName = new Entry()
                {
                    Placeholder = "Enter here",
                };
                if (isEdit)
                {
                    firstName.Text = listEmergency.firstName;

                }
                createLayout(title, firstName);
                //last name
                title = addElements.addLabels("Last Name", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                lastName = new Entry()
                {
                    Placeholder = "Enter here",
                };
                if (isEdit)
                {
                    lastName.Text = listEmergency.lastName;
                }
                createLayout(title, lastName);
                //relationship
                title = addElements.addLabels("Relationship", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                // Relationship choice; Save treats "no selection" as a missing required field.
                relationship = new Picker
                {
                    Title = "Select",

                };
                StackLayout other = new StackLayout();
                // Display names the picker shows; the edit-mode selection below has to match one
                // of these strings exactly to show as selected.
                relationship.Items.Add("Son");
                relationship.Items.Add("Daughter");
                relationship.Items.Add("Spouse");
                relationship.Items.Add("Brother");
                relationship.Items.Add("Sister");
                relationship.Items.Add("Grand Daughter");
                relationship.Items.Add("Grand Son");
                relationship.Items.Add("Others");
                pickerList.Add("son");
                pickerList.Add("daughter");
                pickerList.Add("spouse");
                pickerList.Add("brother");
                pickerList.Add("sister");
                pickerList.Add("grand daughter");
                pickerList.Add("grand son");
                pickerList.Add("others");
                if (isEdit)
                {

                    // Upper-cases only the first character of the stored relationship to match a
                    // picker item, e.g. "son" becomes "S" + "on" = "Son"; the rest of the text is
                    // left as stored.
                    relationship.SelectedItem = (Char.ToUpper(listEmergency.relationship[0])).ToString() + listEmergency.relationship.Remove(0, 1);
                }
                // Free-text entry for a relationship outside the list; it starts hidden and sits
                // under the picker in the same cell.
                othersRelationship = new Entry
                {
                    Placeholder = "Enter Here",
                    IsVisible = false,
                };

                other.Children.Add(relationship);
                other.Children.Add(othersRelationship);
                createLayout(title, other);
                //mobile Phone
                title = addElements.addLabels("Home Phone", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                // The "Home Phone" row is held in `mobilePhone` and sent as the payload's
                // `mobilePhone` value.
                mobilePhone = new Entry()
                {
                    Placeholder = "Enter here",
                    Keyboard = Keyboard.Telephone
                };
                // Each phone entry gets a `MaskedBehavior`, which acts on the text typed into that
                // entry.
                mobilePhone.Behaviors.Add(new MaskedBehavior());
                createLayout(title, mobilePhone);
                if (isEdit)
                {
                    mobilePhone.Text = listEmergency.mobilePhone;
                }

                //workPhone
                title = addElements.addLabels("Work Phone", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                workPhone = new Entry()
                {
                    Placeholder = "Enter here",
                    Keyboard = Keyboard.Numeric
                };
                if (isEdit)
                {
                    workPhone.Text = listEmergency.workPhone;
                }
                createLayout(title, workPhone);
                workPhone.Behaviors.Add(new MaskedBehavior());
                //otherPhone
                title = addElements.addLabels("Other Phone", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                otherPhone = new Entry()
                {
                    Placeholder = "Enter here",
                    Keyboard = Keyboard.Numeric
                };
                otherPhone.Behaviors.Add(new MaskedBehavior());
                if (isEdit)
                {
                    otherPhone.Text = listEmergency.otherPhone;
                }
                createLayout(title, otherPhone);
                //faxNumber
                title = addElements.addLabels("Fax", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                // Fax input is capped at 10 characters by the entry itself; nothing else checks it
                // on save.
                faxNumber = new Entry()
                {
                    Placeholder = "Enter here",
                    Keyboard = Keyboard.Telephone,
                    MaxLength = 10
                };
                if (isEdit)
                {
                    faxNumber.Text = listEmergency.faxNumber;
                }
                createLayout(title, faxNumber);

                StackLayout flexButtons = new StackLayout();

                //email

                title = addElements.addLabels("Email Address", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                email = new Entry()
                {
                    Placeholder = "Enter here"
                };
                if (isEdit)
                {
                    email.Text = listEmergency.email;
                }
                createLayout(title, email);
                //addressLine1
                title = addElements.addLabels("Address Line1", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                addressLine1 = new Entry()
                {
                    Placeholder = "Enter here"
                };
                if (isEdit)
                {
                    addressLine1.Text = listEmergency.address;
                }
                createLayout(title, addressLine1);
                //addressLine2
                title = addElements.addLabels("Address Line2", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                addressLine2 = new Entry()
                {
                    Placeholder = "Enter here"
                };
                if (isEdit)
                {
                    addressLine2.Text = listEmergency.addressLine2;
                }
                createLayout(title, addressLine2);
                //City
                title = addElements.addLabels("City", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                city = new Entry()
                {
                    Placeholder = "Enter here"
                };
                if (isEdit)
                {
                    city.Text = listEmergency.city;
                }
                createLayout(title, city);
                //state
                title = addElements.addLabels("State", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                state = new Entry()
                {
                    Placeholder = "Enter here"
                };
                if (isEdit)
                {
                    state.Text = listEmergency.state;
                }
                createLayout(title, state);
                //country
                title = addElements.addLabels("Country", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                country = new Entry()
                {
                    Placeholder = "Enter here"
                };
                if (isEdit)
                {
                    country.Text = listEmergency.country;
                }
                createLayout(title, country);
                //zip
                title = addElements.addLabels("Zip", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                zip = new Entry()
                {
                    Placeholder = "Enter here"
                };
                if (isEdit)
                {
                    zip.Text = listEmergency.postalCode;
                }
                createLayout(title, zip);
                //emergencyInstruction
                title = addElements.addLabels("Emergency Instruction", "#000000", 10);
                title.VerticalTextAlignment = TextAlignment.Center;
                title.FontAttributes = FontAttributes.Bold;
                emergencyInstruction = new Editor();
                if (isEdit)
                {
                    emergencyInstruction.Text = listEmergency.emergencyInstruction;
                }
                createLayout(title, emergencyInstruction);
                //Options preferred 
                List<string> optionsList = new List<string>();
                if (isEdit)
                {
                    // Each option gets its own try block, so a missing value on the contact (a
                    // null string throws on `Equals`) shows that one box as unchecked and leaves
                    // the others alone.
                    try
                    {
                        // Only the exact lowercase "yes" counts as ticked; "Yes", "no" or anything
                        // else loads as unchecked and leaves the matching flag false.
                        if (listEmergency.carePlan.Equals("yes"))
                        {
                            optionsList.Add("Available on Care Plan,Checked");
                            carePlan = true;
                        }
                        else
                        {
                            optionsList.Add("Available on Care Plan,Unchecked");
                        }
                    }
                    catch (Exception)
                    {
                        optionsList.Add("Available on Care Plan,Unchecked");
                    }
                    try
                    {
                        if (listEmergency.primary.Equals("yes"))
                        {
                            optionsList.Add("Primary,Checked");
                            primary = true;

                        }
                        else
                        {
                            optionsList.Add("Primary,Unchecked");
                        }
                    }
                    catch (Exception)
                    {
                        optionsList.Add("Primary,Unchecked");
                    }
                    try
                    {
                        if (listEmergency.emergency.Equals("yes"))
                        {
                            optionsList.Add("Emergency,Checked");
                            emergency = true;
                        }
                        else
                        {
                            optionsList.Add("Emergency,Unchecked");
                        }
                    }
                    catch (Exception)
                    {
                        optionsList.Add("Emergency,Unchecked");
                    }
                    try
                    {
                        if (listEmergency.financialPOA.Equals("yes"))
                        {
                            optionsList.Add("Financial POA,Checked");
                            financialPOA = true;
                        }
                        else
                        {
                            optionsList.Add("Financial POA,Unchecked");
                        }
                    }
                    catch (Exception)
                    {
                        optionsList.Add("Financial POA,Unchecked");
                    }
                    try
                    {
                        if (listEmergency.healthPOA.Equals("yes"))
                        {
                            optionsList.Add("Health POA,Checked");
                            healthPOA = true;
                        }
                        else
                        {
                            optionsList.Add("Health POA,Unchecked");
                        }
                    }
                    catch (Exception)
                    {
                        optionsList.Add("Health POA,Unchecked");
                    }
                    try
                    {
                        if (listEmergency.emailInvoice.Equals("yes"))
                        {
                            optionsList.Add("Email Invoice,Checked");
                            emailInvoice = true;
                        }
                        else
                        {
                            optionsList.Add("Email Invoice,Unchecked");
                        }
                    }
                    catch (Exception)
                    {
                        optionsList.Add("Email Invoice,Unchecked");
                    }
                    try
                    {
                        if (listEmergency.payer.Equals("yes"))
                        {
                            optionsList.Add("Payer,Checked");
                            payer = true;
                        }
                        else
                        {
                            optionsList.Add("Payer,Unchecked");
                        }
                    }
                    catch (Exception)
                    {
                        optionsList.Add("Payer,Unchecked");
                    }
                    try
                    {
                        if (listEmergency.physician.Equals("yes"))
                        {
                            optionsList.Add("Physician,Checked");
                            isPhysician = true;

                        }
                        else
                        {
                            optionsList.Add("Physician,Unchecked");
                        }
                    }
                    catch (Exception)
                    {
                        optionsList.Add("Physician,Unchecked");
                    }
                }
                else
                {
                    // A new contact starts with all eight options unchecked, in the same order as
                    // the edit branch, and the flags keep their false defaults.
                    optionsList.Add("Available on Care Plan,Unchecked");
                    optionsList.Add("Primary,Unchecked");
                    optionsList.Add("Emergency,Unchecked");
                    optionsList.Add("Financial POA,Unchecked");
                    optionsList.Add("Health POA,Unchecked");
                    optionsList.Add("Email Invoice,Unchecked");
                    optionsList.Add("Payer,Unchecked");
                    optionsList.Add("Physician,Unchecked");
                }

                // Option checkboxes are added to `parent` directly, under the field grid, not as
                // rows of `root`.
                StackLayout stackOtherHeard = addElements.createCheckboxGroup(optionsList, tappedCheckBox, "optionsExtra");
                stackOtherHeard.Margin = new Thickness(10, 0, 10, 0);
                parent.Children.Add(stackOtherHeard);

                // Save button; its click runs validation and the network call in `Addbtn_Clicked`.
                Button Addbtn = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold };
                Addbtn.TextColor = Color.White;
                Addbtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
                Addbtn.BackgroundColor = Color.FromHex("#FF5A09");
                Addbtn.Margin = new Thickness(10, 10, 10, 10);
                Addbtn.HorizontalOptions = LayoutOptions.Fill;
                Addbtn.HeightRequest = 50;

                // On iOS the Medium size set above is replaced by the Large named size.
                if (Device.RuntimePlatform == Device.iOS)
                    Addbtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));

                Addbtn.Clicked += Addbtn_Clicked;
                //ConfirmSentence
                List<string> listCertified = new List<string>();
                // The certification sentence is built in the same "text,state" form.
                // `CheckBox_Tapped` compares this exact text to set `strCertified`, so the two
                // copies must stay identical.
                listCertified.Add("I certify that I have reviewed the above medical contact information with the client and/or family and determined to be correct.,Unchecked");

                StackLayout certifiedLayout = addElements.createCheckboxGroup(listCertified, tappedCheckBox, "certified");
                parent.Children.Add(certifiedLayout);

                // The button is added last so it sits below both checkbox groups.
                parent.Children.Add(Addbtn);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Replaces the application's root page with the profile home page instead of pushing onto
        /// the current navigation stack.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {

            Application.Current.MainPage = new Home.profileHome();
        }

        /// <summary>
        /// Shows the spinner in place of the form, builds a fresh `list`, and checks that first
        /// name, last name and relationship are filled. It then either lists what is missing or
        /// awaits the web call, and finally puts the form back. Because the same `parent` is
        /// restored, typed values stay in place after a failed check or a failed request.
        /// </summary>
        private async void Addbtn_Clicked(object sender, EventArgs e)
        {
            Content = indicator;
            indicator.IsRunning = true;
            indicator.IsVisible = true;
            list = new JsonEmergencyContacts();
            string content = "";
            // In edit mode the contact's own UUID identifies the record and the client UUID goes
            // in `careClientUUID`. For a new contact the client UUID is sent as `UUID`.
            if (isEdit)
            {
                list.UUID = contactToEdit.uuid;
                list.careClientUUID = Home.Date_Shifts.careClientuuid[clientIndex];
                list.carePlanId = contactToEdit.carePlanId;
            }
            else
            {
                list.UUID = Home.Date_Shifts.careClientuuid[clientIndex];
            }

            list.identifier = Home.Date_Shifts.clientIdentifier[clientIndex];
            // The session id from settings travels inside the JSON body as `jwtToken`; no header
            // is set on the request.
            list.jwtToken = Settings.SessionId;

            // Each checkbox flag becomes the string "yes" or "no", the same values the constructor
            // checks for when it loads a contact for editing.
            if (carePlan == true)
            {
                list.carePlan = "yes";
            }
            else
            {
                list.carePlan = "no";
            }
            if (primary == true)
            {
                list.primary = "yes";
            }
            else
            {
                list.primary = "no";
            }
            if (emergency == true)
            {
                list.emergency = "yes";
            }
            else
            {
                list.emergency = "no";
            }
            if (financialPOA == true)
            {
                list.financialPOA = "yes";
            }
            else
            {
                list.financialPOA = "no";
            }
            if (healthPOA == true)
            {
                list.healthPOA = "yes";
            }
            else
            {
                list.healthPOA = "no";
            }
            if (emailInvoice == true)
            {
                list.emailInvoice = "yes";
            }
            else
            {
                list.emailInvoice = "no";
            }
            if (payer == true)
            {
                list.payer = "yes";
            }
            else
            {
                list.payer = "no";
            }
            if (isPhysician == true)
            {
                list.physician = "yes";
            }
            else
            {
                list.physician = "no";
            }

            // Each optional text field is read inside its own try block, with an empty string as
            // the fallback if reading it throws.
            try
            {
                list.emergencyInstruction = emergencyInstruction.Text;
            }

            catch (Exception)
            {
                list.emergencyInstruction = "";
            }

            try
            {
                list.email = email.Text;
            }
            catch (Exception)
            {
                list.email = "";
            }
            try
            {
                list.address = addressLine1.Text;
            }
            catch (Exception)
            {
                list.address = "";
            }
            try
            {
                list.addressLine2 = addressLine2.Text;
            }
            catch (Exception)
            {
                list.address = "";
            }

            try
            {
                list.city = city.Text;
            }
            catch (Exception)
            {
                list.city = "";
            }
            try
            {
                list.state = state.Text;
            }
            catch (Exception)
            {
                list.state = "";
            }
            try
            {
                list.country = country.Text;
            }
            catch (Exception)
            {
                list.country = "";
            }
            try
            {
                list.postalCode = zip.Text;
            }
            catch (Exception)
            {
                list.postalCode = "";
            }
            //Assigning list values
            try
            {
                list.otherPhone = otherPhone.Text;
            }
            catch (Exception)
            {
                list.otherPhone = "";
            }
            try
            {
                list.faxNumber = faxNumber.Text;
            }
            catch (Exception)
            {
                list.faxNumber = "";
            }
            try
            {

                list.workPhone = workPhone.Text;

            }
            catch (Exception)
            {
                list.workPhone = "";
            }
            // A first name that is null, empty or only whitespace counts as missing: the
            // placeholder turns red and the name is added to the message. A valid name resets the
            // placeholder to light gray.
            if (string.IsNullOrEmpty(firstName.Text) || string.IsNullOrWhiteSpace(firstName.Text))
            {
                firstName.PlaceholderColor = Color.Red;
                content += "First Name,";
            }
            else
            {
                list.firstName = firstName.Text;
                firstName.PlaceholderColor = Color.LightGray;
            }

            if (string.IsNullOrEmpty(lastName.Text) || string.IsNullOrWhiteSpace(lastName.Text))
            {
                lastName.PlaceholderColor = Color.Red;
                content += "Last Name,";
            }
            else
            {
                list.lastName = lastName.Text;
                lastName.PlaceholderColor = Color.LightGray;
            }
            // An empty home phone is sent as an empty string rather than null.
            if (!string.IsNullOrEmpty(mobilePhone.Text))
            {
                list.mobilePhone = mobilePhone.Text;

            }
            else
            {
                list.mobilePhone = "";
            }

            // With no selection, `SelectedItem` is null and `ToString` throws, so the catch marks
            // the picker red and adds it to the missing list. For example, a blank first name plus
            // no relationship gives "First Name,Relationships".
            try
            {
                list.relationship = relationship.SelectedItem.ToString();
                relationship.BackgroundColor = Color.White;
            }
            catch (Exception)
            {
                relationship.BackgroundColor = Color.Red;
                content += "Relationships";
            }
            // Any missing field stops the save; the request is sent only when `content` stayed
            // empty.
            if (!content.Equals(""))
            {
                DisplayAlert("Please Enter these fields as they are mandatory", content, "Ok");

            }
            else
            {
                // Any failure in the request, the status check or the reply parsing ends up here
                // as one generic "unable to save" alert.
                try
                {
                    await CallAddEmergencyContacts();
                }
                catch (Exception)
                {
                    await DisplayAlert("Message", "Unable to save the contact. Please try again.", "Ok");
                }

            }
            // Runs on every path, including after the page has already been popped on success.
            Content = new ScrollView { Content = parent };
        }

        /// <summary>
        /// Posts the already filled `list` as UTF-8 JSON and reads back a `JsonResponse`. Only a
        /// `ResponseCode` of "102" leads to the success message, the local tab update and leaving
        /// the page. Any other code returns without a message, and the caller then restores the
        /// form.
        /// </summary>
        public async Task CallAddEmergencyContacts()
        {
            using (HttpClient cl = new HttpClient())
            {
                string contentTypeHeader = "application/json";
                string addEmergencyJson = JsonConvert.SerializeObject(list);
                HttpResponseMessage response = new HttpResponseMessage();
                // `isEdit` picks the update endpoint, otherwise the add endpoint; both get the
                // same serialized payload.
                if (isEdit)
                {
                    response = await cl.PostAsync("https://api.carecompany.example/WebServices-0.0.1-SNAPSHOT/api/CareOtherContact/updateCareOtherContact", new StringContent(JsonConvert.SerializeObject(list), Encoding.UTF8, contentTypeHeader));

                }
                else
                {
                   response = await cl.PostAsync("https://api.carecompany.example/WebServices-0.0.1-SNAPSHOT/api/CareOtherContact/addCareOtherContact", new StringContent(JsonConvert.SerializeObject(list), Encoding.UTF8, contentTypeHeader));

                }

                // A non-success HTTP status throws here, before the body is read, and the caller
                // reports it as a failed save.
                response.EnsureSuccessStatusCode();
                string addEmergencyRes = await response.Content.ReadAsStringAsync();
                JsonResponse addDataResult = JsonConvert.DeserializeObject<JsonResponse>(addEmergencyRes);

                // A reply without `ResponseCode` leaves the property null, so this comparison
                // throws and the caller shows the failure alert.
                if (addDataResult.ResponseCode.Equals("102"))
                {

                    await DisplayAlert("Message", "Data added successfully", "Ok");
                    try
                    {
                        // Marks the "Contacts" tab as checked for this client's appointment: the
                        // entry is added to the shared `AssessmentsView.AllTabsList` and the row
                        // is written to the local database with that whole list attached.
                        CheckTabsModel checkTabs = new CheckTabsModel();
                        AddCheckTabs addCheckTabs = new AddCheckTabs();
                        addCheckTabs.appointemtnId = Home.Date_Shifts.strAppointmentId[clientIndex];
                        addCheckTabs.isTabChecked = true;
                        addCheckTabs.tabName = "Contacts";
                        checkTabs.DataList.Add(addCheckTabs);
                        AssessmentsView.AllTabsList.Add(addCheckTabs);
                        CheckedTabs_Table checkedTabs_Tab = new CheckedTabs_Table { AppointmentId = Home.Date_Shifts.strAppointmentId[clientIndex], IsTabChecked = true, TabName = "Contacts", ListCheckedTabs = AssessmentsView.AllTabsList };
                        // Errors while recording the tab are swallowed so that a saved contact
                        // still leads back to the previous page.
                        await dBConnection.AddCheckedTabs(checkedTabs_Tab);
                    }
                    catch (Exception)
                    {
                    }
                    // Leaves the page only after the success alert is closed and the tab record
                    // has been attempted.
                    await Navigation.PopAsync();

                }

            }
        }

        /// <summary>
        /// Expects `sender` to be a checkbox row whose first child is the image and second child is
        /// the label. It flips the image between the checked and unchecked files, then updates the
        /// flag whose keyword appears in the label. A sender of any other shape fails a cast, and
        /// the whole tap is ignored by the catch.
        /// </summary>
        public void CheckBox_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stacked = (StackLayout)sender;
                Image img = (Image)stacked.Children[0];
                Label label = (Label)stacked.Children[1];
                bool isChecked = false;
                // The current state is read from the image source's string form, e.g. "File:
                // NU_check_box_Unchecked.png". If it matches neither file name, the image stays
                // the same and `isChecked` stays false, which clears the matching flag.
                if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    img.Source = "NU_check_box_Checked.png";
                    isChecked = true;

                    // Ticking any box other than the certification one also clears `strCertified`.
                    if (label.Text.Equals("I certify that I have reviewed the above medical contact information with the client and/or family and determined to be correct."))
                    {
                        strCertified = label.Text;
                    }
                    else
                    {
                        strCertified = "";
                    }
                }
                else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    img.Source = "NU_check_box_Unchecked.png";
                    isChecked = false;
                    if (label.Text.Equals("I certify that I have reviewed the above medical contact information with the client and/or family and determined to be correct."))
                    {
                        strCertified = "";
                    }

                }



                // Keywords are tested in this order and the first match wins: "Care Plan",
                // "Primary", "Email", "Financial", "Health", "Emergency", "Payer", "Physician".
                // "Email Invoice" is caught by "Email" before "Emergency" is tested. The
                // certification sentence contains none of these, so it changes no flag.
                if (label.Text.Contains("Care Plan"))
                {
                    if (isChecked)
                    {
                        carePlan = true;
                    }
                    else
                    {
                        carePlan = false;
                    }
                }
                else if (label.Text.Contains("Primary"))
                {
                    if (isChecked)
                    {
                        primary = true;
                    }
                    else
                    {
                        primary = false;
                    }
                }
                else if (label.Text.Contains("Email"))
                {
                    if (isChecked)
                    {
                        emailInvoice = true;
                    }
                    else
                    {
                        emailInvoice = false;
                    }
                }
                else if (label.Text.Contains("Financial"))
                {
                    if (isChecked)
                    {
                        financialPOA = true;
                    }
                    else
                    {
                        financialPOA = false;
                    }
                }
                else if (label.Text.Contains("Health"))
                {
                    if (isChecked)
                    {
                        healthPOA = true;
                    }
                    else
                    {
                        healthPOA = false;
                    }
                }
                else if (label.Text.Contains("Emergency"))
                {
                    if (isChecked)
                    {
                        emergency = true;
                    }
                    else
                    {
                        emergency = false;
                    }
                }
                else if (label.Text.Contains("Payer"))
                {
                    if (isChecked)
                    {
                        payer = true;
                    }
                    else
                    {
                        payer = false;
                    }
                }
                else
                {
                    if (label.Text.Contains("Physician"))
                    {
                        if (isChecked)
                        {
                            isPhysician = true;
                        }
                        else
                        {
                            isPhysician = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Puts `child1` (the label) and `child2` (the input) side by side in a two-column grid
        /// inside a white frame. The frame goes into the next row of `root`. Both arguments must be
        /// views, or the casts throw. Rows are taken from `i` in call order, so the order of calls
        /// is the order on screen.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {

            // Every call adds one auto-height row to `root`, keeping the row count equal to `i`
            // after the frame is placed.
            RowDefinition rowDef = new RowDefinition();
            rowDef.Height = new GridLength(1, GridUnitType.Auto);
            root.RowDefinitions.Add(rowDef);
            Frame frmBgInfo = new Frame
            {
                HasShadow = false,
                BorderColor = Color.Transparent,
                CornerRadius = 0,
                Padding = 5,
                BackgroundColor = Color.White
            };

            Grid rootBgInfo = new Grid
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center
            };
            // Two equal star columns split the width in half between the label and the input.
            rootBgInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rootBgInfo.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rootBgInfo.RowDefinitions.Add(
                new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
            );
            rootBgInfo.Children.Add((View)child1, 0, 0);
            rootBgInfo.Children.Add((View)child2, 1, 0);
            frmBgInfo.Content = rootBgInfo;
            // The frame goes into column 0 of row `i`, the row added a few lines above; `i` is
            // then advanced for the next call.
            root.Children.Add(frmBgInfo, 0, i);
            i = i + 1;
            return frmBgInfo;
        }
        /// <summary>
        /// Reply shape for the save call; only `ResponseCode` is mapped, and Json.NET ignores any
        /// other fields in the reply.
        /// </summary>
        public class JsonResponse
        {
            public string ResponseCode { get; set; }
        }

    }
}
