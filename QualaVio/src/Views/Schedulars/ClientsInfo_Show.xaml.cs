/*
 * Shows one client's details on a page with three collapsible sections: addresses, other contacts
 * and plan of care. The two-argument constructor stores the client's uuid, sets the page title and
 * starts Get_AllClientsInfo. That method posts the uuid and the session token to a web service and
 * keeps the reply's address, contact and plan-of-care arrays in fields. Each tap handler toggles
 * its section and, the first time the section opens empty, builds its rows from the matching
 * field, so a tap shows content only after the request has finished. Screens, responses and caught
 * exceptions are reported to analytics along with the user's phone and email.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Schedulars
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClientsInfo_Show : ContentPage
    {
        /// <summary>
        /// Client identifier sent in the request body; it stays empty when the parameterless
        /// constructor is used.
        /// </summary>
        private String uuid = "";

        /// <summary>
        /// These three arrays are filled by Get_AllClientsInfo and read later by the tap handlers;
        /// until the request succeeds they are null.
        /// </summary>
        private ClientsInfo_Address[] address_array;
        private ClientsInfo_Contacts[] otherContacts_array;
        private ClientsInfo_POC[] poc_array;
        /// <summary>
        /// Builds only the XAML layout: no uuid is set and no data is loaded, so the arrays stay
        /// null.
        /// </summary>
        public ClientsInfo_Show()
        {
            InitializeComponent();
        }

        public ClientsInfo_Show(String uuid, String name)
        {
            InitializeComponent();

            // Records a screen view in analytics, tagged with the stored phone number and email,
            // before any data is requested.
            Analytics.Client.Screen(Settings.MobilePhone, "Clients Information", new Segment.Model.Properties()
            {
                { "User Email", Settings.Email },
            });

            this.uuid = uuid;
            this.Title = name;
            // The call is not awaited, so the constructor returns and the page appears while the
            // request is still running.
            Get_AllClientsInfo();
        }

        /// <summary>
        /// Fetches the client's information and stores its arrays in the fields. Network,
        /// HTTP-status and parsing failures are all caught below and only reported to analytics, so
        /// the page shows no alert for them.
        /// </summary>
        async Task Get_AllClientsInfo()
        {
            // The loading indicator stays up for the whole request and is hidden after the
            // try/catch, whichever way it ends.
            loading.IsVisible = true;
            try
            {
                JObject jsonbody = new JObject();
                jsonbody.Add("uuid", uuid);
                // The session token travels in the JSON body next to the uuid, not in a header.
                jsonbody.Add("jwtToken", Utils.Settings.SessionId);

                using (var client = new HttpClient())
                {
                    var response = await client.PostAsync("https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/CareContactInformation/getCareClientBasicInfoForNotesApp",
                         new StringContent(jsonbody.ToString(), Encoding.UTF8, "application/json"));
                    // Throws on a non-success HTTP status, which jumps straight to the catch; the
                    // response is then neither tracked nor parsed.
                    response.EnsureSuccessStatusCode();
                    Json_GetClientsAllInfo json_GetClientsAllInfo = JsonConvert.DeserializeObject<Json_GetClientsAllInfo>(
                         await response.Content.ReadAsStringAsync());

                    // Every parsed reply is reported with its code and message before the code is
                    // checked, so failures are tracked as well as successes.
                    Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties()
                    {
                        { "User Email", Settings.Email },
                        { "Response Code", json_GetClientsAllInfo.responseCode },
                        { "Response", json_GetClientsAllInfo.responseMessage },
                        { "Web-Service",   "CareContactInformation/getCareClientBasicInfoForNotesApp"},
                    });

                    // The arrays are stored only when responseCode equals "102"; any other code
                    // shows the not-found alert and leaves the page.
                    if (json_GetClientsAllInfo.responseCode.Equals("102"))
                    {
                        foreach (ClientInfo_Obj clientInfo_Obj in json_GetClientsAllInfo.list)
                        {
                            // Each list item overwrites all three fields, so when the list holds
                            // several items the last one's arrays are kept.
                            address_array = clientInfo_Obj.addressArray;
                            otherContacts_array = clientInfo_Obj.OtherContact;
                            poc_array = clientInfo_Obj.planOfCare;
                            foreach (ClientsInfo_POC poc in clientInfo_Obj.planOfCare)
                            {
                                foreach (ClientsInfo_POC_Taks task in poc.task)
                                {
                                }
                            }
                        }
                    }

                    else
                    {
                        // The alert is awaited, so the page is popped only after the user
                        // dismisses it.
                        await DisplayAlert("Message", "Client's Information not found.", "Ok");
                        Navigation.PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Reports the exception object and its message, and the page stays open with
                // whatever it already shows.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email },
                    { "Exception", ex },
                    { "Exception Message", ex.Message },
                    { "Line No", 90 },
                    { "Class", "ClientsInfo_Show" },
                });
            }
            loading.IsVisible = false;
        }

        /// <summary>
        /// Shows or hides the address section. The rows are built only on an open while the section
        /// has no children, so later opens reuse them.
        /// </summary>
        void Handle_Info_Tapped(object sender, EventArgs e)
        {
            if (stack_address.IsVisible)
            {
                stack_address.IsVisible = false;
            }
            else
            {
                // If the array produced no rows, the section stays childless and this build runs
                // again on the next open.
                if (stack_address.Children.Count <= 0)
                {
                    // Any exception while building rows goes to analytics, and the section is
                    // still made visible with whatever rows were added before the failure.
                    try
                    {
                        foreach (ClientsInfo_Address addressObj in address_array)
                        {
                            // Each contact detail gets a row only when its value is non-blank, so
                            // one address object can give zero to three rows: mail, phone,
                            // address.
                            if (!String.IsNullOrWhiteSpace(addressObj.EmailId))
                            {
                                StackLayout stack_mail = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Padding = new Thickness(5, 5)
                                };
                                stack_mail.Children.Add(new Image() { Source = "client_info_mail.png", HeightRequest = 20, VerticalOptions = LayoutOptions.Center });
                                stack_mail.Children.Add(new Label() { Text = addressObj.EmailId, TextColor = Color.Black, FontSize = 16, VerticalOptions = LayoutOptions.Center });
                                stack_address.Children.Add(stack_mail);
                            }
                            if (!String.IsNullOrWhiteSpace(addressObj.HomePhone))
                            {
                                StackLayout stack_phone = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Padding = new Thickness(5, 5)
                                };
                                stack_phone.Children.Add(new Image() { Source = "client_info_phone.png", HeightRequest = 20, VerticalOptions = LayoutOptions.Center });
                                stack_phone.Children.Add(new Label() { Text = addressObj.HomePhone, TextColor = Color.Black, FontSize = 16, VerticalOptions = LayoutOptions.Center });
                                stack_address.Children.Add(stack_phone);
                            }
                            if (!String.IsNullOrWhiteSpace(addressObj.Address))
                            {
                                String addr = addressObj.Address;
                                if (!String.IsNullOrWhiteSpace(addressObj.AddressLine))
                                {
                                    addr += ", " + addressObj.AddressLine;
                                }
                                // City, State and Country are appended without checks;
                                // concatenating null adds nothing. For example, Address "A",
                                // AddressLine "B", City null, State "D", Country "E" gives "A, B,
                                // , D, E".
                                addr += ", " + addressObj.City + ", " + addressObj.State + ", " + addressObj.Country;

                                // This local shares its name with the page's stack_address field
                                // and hides it inside this block, which is why the next lines use
                                // this.stack_address to reach the page's layout.
                                StackLayout stack_address = new StackLayout()
                                {
                                    Orientation = StackOrientation.Horizontal,
                                    Padding = new Thickness(5, 5)
                                };
                                stack_address.Children.Add(new Image() { Source = "client_info_address.png", HeightRequest = 20, VerticalOptions = LayoutOptions.Center });
                                stack_address.Children.Add(new Label() { Text = addr, TextColor = Color.Black, FontSize = 16, VerticalOptions = LayoutOptions.Center });
                                this.stack_address.Children.Add(stack_address);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                        {
                            { "User Email", Settings.Email },
                            { "Exception", ex },
                            { "Exception Message", ex.Message },
                            { "Line No", 145 },
                            { "Class", "ClientsInfo_Show" },
                        });
                    }
                }
                stack_address.IsVisible = true;
            }
        }

        /// <summary>
        /// Shows or hides the other-contacts section, building one framed card per contact on the
        /// first open that finds it empty.
        /// </summary>
        void Handle_Contact_Tapped(object sender, EventArgs e)
        {
            if (stack_contacts.IsVisible)
            {
                stack_contacts.IsVisible = false;
            }
            else
            {
                // Counts the contacts already added, so a separator line goes between cards but
                // not after the last.
                int itmCountLoop = 0;
                if (stack_contacts.Children.Count <= 0)
                {
                    try
                    {
                        // A null array produces a single "No Other Contacts" row; that row makes
                        // the section non-empty, so the build is not repeated.
                        if (otherContacts_array != null)
                        {
                            foreach (ClientsInfo_Contacts contactObj in otherContacts_array)
                            {
                                Frame frame = new Frame()
                                {
                                    HasShadow = false,
                                    BorderColor = Color.Transparent
                                };
                                StackLayout stack = new StackLayout();
                                // The heading puts the last name before the first name, joined by
                                // one space.
                                stack.Children.Add(new Label()
                                {
                                    Text = contactObj.LastName + " " + contactObj.FirstName,
                                    FontSize = 18,
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.Black
                                });

                                if (!String.IsNullOrWhiteSpace(contactObj.MobilePhone))
                                {
                                    StackLayout stack_phone = new StackLayout()
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        Padding = new Thickness(5, 5)
                                    };
                                    stack_phone.Children.Add(new Image() { Source = "client_info_phone.png", HeightRequest = 20, VerticalOptions = LayoutOptions.Center });
                                    stack_phone.Children.Add(new Label() { Text = contactObj.MobilePhone, TextColor = Color.Black, FontSize = 16, VerticalOptions = LayoutOptions.Center });
                                    stack.Children.Add(stack_phone);
                                }
                                if (!String.IsNullOrWhiteSpace(contactObj.RelationShip))
                                {
                                    StackLayout stack_relationShip = new StackLayout()
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        Padding = new Thickness(5, 5)
                                    };
                                    stack_relationShip.Children.Add(new Image() { Source = "client_info_relationship.png", HeightRequest = 20, VerticalOptions = LayoutOptions.Center });
                                    // The relationship is shown in upper case, using the current
                                    // culture's casing rules.
                                    stack_relationShip.Children.Add(new Label() { Text = contactObj.RelationShip.ToUpper(), TextColor = Color.Black, FontSize = 16, VerticalOptions = LayoutOptions.Center });
                                    stack.Children.Add(stack_relationShip);
                                }

                                // Collects role names in a fixed order: Primary, Emergency,
                                // HealthPOA, Payer, Physician. Each flag counts only when it
                                // equals "yes" exactly, so "Yes" or "YES" adds nothing.
                                List<String> responsibility = new List<String>();
                                if (!String.IsNullOrWhiteSpace(contactObj.Primary))
                                {
                                    if (contactObj.Primary.Equals("yes"))
                                    {
                                        responsibility.Add("Primary");
                                    }
                                }
                                if (!String.IsNullOrWhiteSpace(contactObj.Emergency))
                                {
                                    if (contactObj.Emergency.Equals("yes"))
                                    {
                                        responsibility.Add("Emergency");
                                    }
                                }
                                if (!String.IsNullOrWhiteSpace(contactObj.HealthPOA) || !String.IsNullOrWhiteSpace(contactObj.AvailableOnCarePlan))
                                {
                                    // A "yes" in either HealthPOA or AvailableOnCarePlan gives the
                                    // single label HealthPOA; two "yes" values still add it once.
                                    if ("yes".Equals(contactObj.HealthPOA) || "yes".Equals(contactObj.AvailableOnCarePlan))
                                    {
                                        responsibility.Add("HealthPOA");
                                    }
                                }
                                if (!String.IsNullOrWhiteSpace(contactObj.Payer) || !String.IsNullOrWhiteSpace(contactObj.Invoice) || !String.IsNullOrWhiteSpace(contactObj.FinancialPOA))
                                {
                                    // Payer, Invoice and FinancialPOA all map to one "Payer"
                                    // label, which is added at most once.
                                    if ("yes".Equals(contactObj.Payer) || "yes".Equals(contactObj.Invoice) || "yes".Equals(contactObj.FinancialPOA))
                                    {
                                        responsibility.Add("Payer");
                                    }
                                }
                                // As with the other roles, only a "yes" Physician value counts.
                                if (!String.IsNullOrWhiteSpace(contactObj.Physician) && contactObj.Physician.Equals("yes"))
                                {
                                    responsibility.Add("Physician");
                                }

                                // Joins the roles with ", " and no trailing comma; for example
                                // ["Primary", "Payer"] gives "Primary, Payer". A contact with no
                                // roles gets no responsibility row.
                                if (responsibility.Count > 0)
                                {
                                    String res = "";
                                    for (int resCount = 0; resCount < responsibility.Count; resCount++)
                                    {
                                        if (resCount != (responsibility.Count - 1))
                                        {
                                            res += responsibility[resCount] + ", ";
                                        }
                                        else
                                        {
                                            res += responsibility[resCount];
                                        }
                                    }

                                    if (!String.IsNullOrWhiteSpace(res))
                                    {
                                        StackLayout stack_responsibility = new StackLayout()
                                        {
                                            Orientation = StackOrientation.Horizontal,
                                            Padding = new Thickness(5, 5)
                                        };
                                        stack_responsibility.Children.Add(new Image() { Source = "client_info_responsibility.png", HeightRequest = 20, VerticalOptions = LayoutOptions.Center });
                                        stack_responsibility.Children.Add(new Label() { Text = res, TextColor = Color.Black, FontSize = 16, VerticalOptions = LayoutOptions.Center });
                                        stack.Children.Add(stack_responsibility);
                                    }
                                }
                                frame.Content = stack;
                                stack_contacts.Children.Add(frame);

                                // With three contacts, the counter is 0 and 1 for the first two
                                // (both below 2), so separators follow them; for the third it is
                                // 2, so none follows.
                                if (itmCountLoop < otherContacts_array.Length - 1)
                                {
                                    stack_contacts.Children.Add(new BoxView() { HeightRequest = 1, Color = Color.Black, HorizontalOptions = LayoutOptions.Fill });
                                }
                                itmCountLoop += 1;
                            }
                        }
                        else
                        {
                            StackLayout stack = new StackLayout() { Orientation = StackOrientation.Horizontal, Padding = new Thickness(5, 5) };
                            stack.Children.Add(new Label() { Text = "No Other Contacts", TextColor = Color.Black, FontSize = 16, VerticalOptions = LayoutOptions.Center });
                            stack_contacts.Children.Add(stack);
                        }
                    }
                    catch (Exception ex)
                    {
                        Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                        {
                            { "User Email", Settings.Email },
                            { "Exception", ex },
                            { "Exception Message", ex.Message },
                            { "Line No", 259 },
                            { "Class", "ClientsInfo_Show" },
                        });
                    }
                }
                stack_contacts.IsVisible = true;
            }
        }

        /// <summary>
        /// Shows or hides the plan-of-care section. On the first open that finds it empty, it
        /// builds one block per care plan that has tasks, each split into a Care Tasks part and a
        /// Care Details part.
        /// </summary>
        void Handle_POC_Tapped(object sender, EventArgs e)
        {
            if (stack_poc.IsVisible)
            {
                stack_poc.IsVisible = false;
            }
            else
            {
                int itmCountLoop = 0;
                if (stack_poc.Children.Count <= 0)
                {
                    try
                    {
                        foreach (ClientsInfo_POC planOfCareGroup in poc_array)
                        {
                            // A plan with a null task list gets no block but still changes
                            // itmCountLoop in the else branch below.
                            if (planOfCareGroup.task != null)
                            {
                                StackLayout pocGroupStack = new StackLayout();
                                pocGroupStack.Children.Add(new Label()
                                {
                                    Text = "Type : " + planOfCareGroup.CarePlanName.ToUpper(),
                                    FontSize = 18,
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.Black
                                });
                                // Both parts start hidden and are shown only when a task of their
                                // kind arrives, so a plan with only one kind shows just that
                                // heading.
                                StackLayout oneTimeStack = new StackLayout() { IsVisible = false, Margin = new Thickness(15, 2, 15, 2) };
                                StackLayout everydayStack = new StackLayout() { IsVisible = false, Margin = new Thickness(15, 2, 15, 2) };
                                pocGroupStack.Children.Add(oneTimeStack);
                                pocGroupStack.Children.Add(everydayStack);

                                // These lists hold subcategory ids in the order their frames were
                                // added, so an id's index in the list locates its frame in the
                                // matching stack.
                                List<String> oneTimeSubCatgry = new List<string>();
                                List<String> everydaySubCatgry = new List<string>();
                                List<String> prnList = new List<string>();
                                Label oneTimeHeader = new Label()
                                {
                                    Text = "Care Tasks",
                                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) + 2,
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.FromHex("#21194c"),
                                };
                                // The header ends at the medium named size plus 3; if the medium
                                // size is 16, the header is 19.
                                oneTimeHeader.FontSize += 1;
                                oneTimeStack.Children.Add(oneTimeHeader);

                                Label everydayHeader = new Label()
                                {
                                    Text = "Care Details",
                                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) + 2,
                                    FontAttributes = FontAttributes.Bold,
                                    TextColor = Color.FromHex("#21194c")
                                };
                                everydayHeader.FontSize += 1;
                                everydayStack.Children.Add(everydayHeader);
                                foreach (ClientsInfo_POC_Taks tasksObj in planOfCareGroup.task)
                                {
                                    // Type "T" tasks go to Care Tasks and every other type goes to
                                    // Care Details; the comparison is case-sensitive.
                                    if (tasksObj.type.Equals("T"))
                                    {
                                        // A "T" task with a non-blank PRN value goes into prnList
                                        // instead of Care Tasks and does not make that part
                                        // visible.
                                        if (!String.IsNullOrWhiteSpace(tasksObj.PRN))
                                        {
                                            prnList.Add(tasksObj.questions);
                                        }
                                        else
                                        {
                                            oneTimeStack.IsVisible = true;
                                            // The first task of a subcategory creates a frame with
                                            // a bold subcategory title and its question. Later
                                            // tasks with the same subCatId add only their question
                                            // to that frame.
                                            int catIndex = oneTimeSubCatgry.IndexOf(tasksObj.subCatId);
                                            if (catIndex < 0)
                                            {
                                                oneTimeSubCatgry.Add(tasksObj.subCatId);
                                                Frame frame = new Frame()
                                                {
                                                    HasShadow = false,
                                                    BorderColor = Color.FromHex("#f0efed"),
                                                    Padding = new Thickness(10, 0, 0, 0)
                                                };
                                                StackLayout stack = new StackLayout();
                                                stack.Children.Add(new Label()
                                                {
                                                    Text = tasksObj.subCategory,
                                                    FontAttributes = FontAttributes.Bold,
                                                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) + 2
                                                });
                                                stack.Children.Add(new Label()
                                                {
                                                    Text = tasksObj.questions,
                                                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                                    Margin = new Thickness(10, 0, 10, 0)
                                                });
                                                frame.Content = stack;
                                                oneTimeStack.Children.Add(frame);
                                            }
                                            else
                                            {
                                                // Child 0 is the header label, so the frame for list
                                                // index i sits at child i + 1. For subCatIds "s1",
                                                // "s2", "s1", the third question is added to the
                                                // frame at child 1.
                                                StackLayout catStack = (StackLayout)((Frame)oneTimeStack.Children[catIndex + 1]).Content;
                                                Label q_label = new Label()
                                                {
                                                    Text = tasksObj.questions,
                                                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                                    Margin = new Thickness(10, 0, 10, 0)
                                                };
                                                catStack.Children.Add(q_label);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        everydayStack.IsVisible = true;
                                        int catIndex = everydaySubCatgry.IndexOf(tasksObj.subCatId);
                                        if (catIndex < 0)
                                        {
                                            everydaySubCatgry.Add(tasksObj.subCatId);
                                            Frame frame = new Frame()
                                            {
                                                HasShadow = false,
                                                BorderColor = Color.FromHex("#f0efed"),
                                                Padding = new Thickness(10, 0, 0, 0)
                                            };
                                            StackLayout stack = new StackLayout();
                                            // In Care Details the subcategory title uses the plain
                                            // medium size, while the Care Tasks title uses medium
                                            // plus 2.
                                            stack.Children.Add(new Label()
                                            {
                                                Text = tasksObj.subCategory,
                                                FontAttributes = FontAttributes.Bold,
                                                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
                                            });
                                            stack.Children.Add(new Label()
                                            {
                                                Text = tasksObj.questions,
                                                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                                Margin = new Thickness(10, 0, 10, 0)
                                            });
                                            frame.Content = stack;
                                            everydayStack.Children.Add(frame);
                                        }
                                        else
                                        {
                                            StackLayout catStack = (StackLayout)((Frame)everydayStack.Children[catIndex + 1]).Content;
                                            Label q_label = new Label()
                                            {
                                                Text = tasksObj.questions,
                                                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                                                Margin = new Thickness(10, 0, 10, 0)
                                            };
                                            catStack.Children.Add(q_label);
                                        }
                                    }
                                }

                                stack_poc.Children.Add(pocGroupStack);

                                // The separator test compares the counter with the total plan
                                // count, including plans without tasks. Three plans with tasks get
                                // separators after the first two.
                                if (itmCountLoop < poc_array.Length - 1)
                                {
                                    stack_poc.Children.Add(new BoxView() { HeightRequest = 1, Color = Color.Black, HorizontalOptions = LayoutOptions.Fill });
                                }
                                itmCountLoop += 1;
                            }
                            else
                            {
                                // A skipped plan adds 2 to the counter. With three plans where the
                                // first has no tasks, the counter is 2 at the second plan, and 2 <
                                // 2 fails, so no separator follows it.
                                itmCountLoop += 2;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure part-way through keeps the blocks already added, and the
                        // section is still shown below.
                        Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                        {
                            { "User Email", Settings.Email },
                            { "Exception", ex },
                            { "Exception Message", ex.Message },
                            { "Line No", 450 },
                            { "Class", "ClientsInfo_Show" },
                        });
                    }
                }
                stack_poc.IsVisible = true;
            }
        }
    }
}
