/*
 * Builds the hospital and healthcare-provider sections of a client's demographics page inside a
 * Grid supplied by the caller. Each method posts the session token, the selected agency client's
 * UUID and location id, and a type of "hospital" or "physician" to the client-hospital web
 * service, and keeps the referrals that have a company name as the agency's choices. It then lays
 * out a header row with a "+" label, a combo box of choices not yet linked, and a column of framed
 * cards for the items already linked in responseList[0]. Each linked item with an id is also
 * recorded as a ReqHospitalsData or ReqPhysiciansData entry holding its UUID. Only getClientInfo
 * adds the update button and sets the page Content to a ScrollView around root, so rows that
 * getClientPhysiciansList adds to the same root show once that happens. Network, parsing and
 * layout exceptions are caught and dropped, so a section can end up partly built or missing.
 */
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments;
using QualaVio.Views.Assessments.Single_Assessments;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Syncfusion.XForms.ComboBox;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    public partial class Demographics_Rec : ContentPage
    {
        // The physicians section of getClientPhysiciansList: the agency's providers, the picker
        // of those not yet linked, its "+" and the providers linked to the client.
        List<JsonClientHospitalModel> clientAllPhysiciansList = new List<JsonClientHospitalModel>();
        /// <summary>
        /// Recreated on each getClientPhysiciansList call, bound to clientPhysiciansList and added
        /// to root as the picker row under the providers header.
        /// </summary>
        SfComboBox pickPhysicians;
        /// <summary>
        /// One shared recognizer instance, attached to the providers "+" label; its Tapped handler
        /// is not attached in these methods.
        /// </summary>
        TapGestureRecognizer tappedAddPhysicians = new TapGestureRecognizer();
        /// <summary>
        /// getClientPhysiciansList appends one entry per linked provider with a non-blank
        /// HospitalUUID, holding that id as referralUUID, and does not clear the list first.
        /// </summary>
        List<ReqPhysiciansData> reqPhysiciansData = new List<ReqPhysiciansData>();

        /// <summary>
        /// Fetches the agency's hospital referrals, then adds to root a header row, the hospital
        /// picker, the cards for the client's linked hospitals and the update button, starting at
        /// row indices. If every step succeeds it fills rows indices to indices+3. Because indices
        /// is passed by value, the caller cannot learn how many rows were used. It ends by making
        /// root the page content.
        /// </summary>
        public async Task getClientInfo(Grid root, int indices, JsonClientInfo[] responseList)
        {
            try
            {
                // The fetch has its own catch, so a failed request still lets the layout below
                // run, using whatever clientAllHospitalsList already holds.
                try
                {
                    using HttpClient client = new HttpClient();
                    string strContentType = "application/json";
                    // Request body: session token, the client picked through
                    // Settings.indexOfClient in SwitchAgency.agencyData, its location id, and the
                    // referral type that selects hospitals.
                    var jsonObject = new JObject
                    {
                        { "jwtToken", Settings.SessionId },
                        { "clients", SwitchAgency.agencyData[Settings.indexOfClient].UUID },
                        { "clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId },
                        { "type", "hospital" }
                    };

                    // The same ClientHospitalUrl endpoint serves both sections; only the "type"
                    // value in the body differs.
                    HttpResponseMessage response = await client.PostAsync(WebService.url + WebService.ClientHospitalUrl, new StringContent(jsonObject.ToString(), Encoding.UTF8, strContentType));
                    // Throws on a non-2xx status, which jumps to the empty catch before the list
                    // is cleared, so the previous hospital choices stay.
                    response.EnsureSuccessStatusCode();
                    string data = await response.Content.ReadAsStringAsync();
                    QualaVio.Models.Response.ClientHospitalModel jsonResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<QualaVio.Models.Response.ClientHospitalModel>(data);

                    string responseCode = jsonResponse.responseCode;

                    // Records the raw response body and its code in Segment, keyed by the stored
                    // mobile phone, before any response code is acted on.
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS Referrals/getReferralHospitals", new Segment.Model.Properties()
                        .Add("User Email", Settings.Email)
                        .Add("Response Code ", jsonResponse.responseCode)
                        .Add("Response", data));

                    if (response.IsSuccessStatusCode)
                    {
                        // On code "102" the list is left as it was, with no clearing.
                        if (jsonResponse.responseCode.Equals("102"))
                        {

                        }
                        else
                        {
                            // On code "205" nothing happens in this section, whereas the providers
                            // section sends the user to sign-in on the same code.
                            if (jsonResponse.responseCode.Equals("205"))
                            {
                              
                            }
                            else
                            {
                                // Cleared only on a code that is neither "102" nor "205", so a
                                // successful fetch replaces the agency's choices instead of
                                // appending to them.
                                clientAllHospitalsList.Clear();

                                // A null referralList throws here and the catch leaves the list
                                // cleared and empty.
                                foreach (var each in jsonResponse.referralList)
                                {
                                    // Referrals with a blank company name are dropped, because
                                    // CompanyName is the field the picker displays.
                                    if (!string.IsNullOrWhiteSpace(each.CompanyName))
                                    {
                                        // Copies the referral fields into the hospital-shaped
                                        // fields that the cards and matching code read.
                                        each.HospitalName = each.CompanyName;
                                        each.HospitalUUID = each.UUID;
                                        each.Phone = each.Phone;

                                        clientAllHospitalsList.Add(each);
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                // The layout has its own catches, so the update button and page content below are
                // still set even if building this section fails.
                try
                {
                    try
                    {
                        // Header row: a bold "Hospitals" label on the left and an orange "+"
                        // pushed to the right by EndAndExpand.
                        StackLayout outerStacklayout = new StackLayout
                        {
                            Orientation = StackOrientation.Horizontal,
                            VerticalOptions = LayoutOptions.Fill,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                        };

                        Label hospitalLabel = addElements.addLabels("Hospitals", "#000000", 10);
                        // Makes the header three points larger than the size addElements.addLabels
                        // returns.
                        hospitalLabel.FontSize = hospitalLabel.FontSize + 3;
                        hospitalLabel.Margin = new Thickness(10, 10, 0, 0);
                        hospitalLabel.FontAttributes = FontAttributes.Bold;

                        outerStacklayout.Children.Add(hospitalLabel);

                        Label addHospitalLabel = new Label
                        {
                            Text = "+",
                            TextColor = Color.FromHex("#FF5A09"),
                            FontSize = 50,
                            HorizontalOptions = LayoutOptions.EndAndExpand,
                            VerticalOptions = LayoutOptions.Center,
                            Margin = new Thickness(10, 0, 20, 0),
                        };

                        outerStacklayout.Children.Add(addHospitalLabel);


                        addHospitalLabel.GestureRecognizers.Add(tappedAddHospitals);

                        // Each section row goes into column 0 at the current indices, gets an
                        // Auto-height row definition, and then indices moves on by one.
                        root.Children.Add(outerStacklayout, 0, indices);

                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        indices++;

                        // Vertical container for the linked-hospital cards; it is added to root
                        // only after the picker row, so the cards appear below the picker.
                        StackLayout concernStacklayout = new StackLayout
                        {
                            Orientation = StackOrientation.Vertical,
                            VerticalOptions = LayoutOptions.Fill,
                            HorizontalOptions = LayoutOptions.FillAndExpand,
                            Margin = new Thickness(15, 0, 15, 5)
                        };

                        // A new picker is made on each call and stored in pickHospitals.
                        pickHospitals = new SfComboBox()
                        {
                            Margin = new Thickness(15, 0, 15, 5),
                            IsEnabled = true,
                            HeightRequest = 40

                        };

                        // Seeds the picker source with the agency's hospitals before the linked
                        // ones are appended to clientAllHospitalsList below, so only agency
                        // referrals can be offered.
                        foreach (var each in clientAllHospitalsList)
                        {
                            clientHospitalsList.Add(each);
                        }


                        // A null or empty responseList throws here. The header row is already in
                        // root, but the picker and cards are never added.
                        if (responseList[0].hospitalList != null)
                        {
                            foreach (JsonClientHospitalModel hospitals in responseList[0].hospitalList)
                            {
                                // This try covers only the field mapping and matching, so a card
                                // is still built for the entry even if they throw.
                                try
                                {
                                    // Linked hospitals arrive with HospitalUUID and HospitalName;
                                    // copying them into UUID and CompanyName gives them the same
                                    // shape as the agency referrals.
                                    hospitals.UUID = hospitals.HospitalUUID;
                                    hospitals.CompanyName = hospitals.HospitalName;
                                    hospitals.Phone = hospitals.Phone;

                                    // After this loop clientAllHospitalsList holds the agency
                                    // referrals followed by the linked hospitals, so a hospital
                                    // can appear in it twice.
                                    clientAllHospitalsList.Add(hospitals);
                                    // Entries without an id get a card but no request entry and no
                                    // removal from the picker.
                                    if (!string.IsNullOrWhiteSpace(hospitals.HospitalUUID))
                                    {
                                        ReqHospitalsData reqHospitalsData = new ReqHospitalsData
                                        {
                                            referralUUID = hospitals.HospitalUUID,

                                        };
                                        this.reqHospitalsData.Add(reqHospitalsData);

                                        // Removes only the first picker entry with the same UUID.
                                        // For example, agency choices H1, H2 and H3 with H2 linked
                                        // leave H1 and H3 in the picker and add H2 to
                                        // reqHospitalsData. A picker entry with a null UUID throws
                                        // here and ends the matching for this hospital.
                                        var emergencyContact = clientHospitalsList.Where(arg => arg.UUID.Equals(hospitals.HospitalUUID)).ToList();
                                        if (emergencyContact.Count > 0)
                                        {
                                            clientHospitalsList.Remove(emergencyContact[0]);
                                        }
                                    }
                                }
                                catch (Exception)
                                {
                                }

                                // ClassId on the frame and on its delete image both carry the
                                // linked hospital's HospitalUUID, which ties the icon to its card.
                                Frame fm = new Frame
                                {
                                    HasShadow = false,
                                    BorderColor = Color.FromHex("#393939"),
                                    BackgroundColor = Color.White,
                                    ClassId = hospitals.HospitalUUID,
                                };

                                StackLayout stacklayout = new StackLayout
                                {
                                    HorizontalOptions = LayoutOptions.Fill,
                                };

                                // Two columns: a star column for the detail labels and, added
                                // further down, a fixed 40-unit column for the delete icon.
                                Grid grid_new = new Grid
                                {

                                    HorizontalOptions = LayoutOptions.Fill
                                };


                                grid_new.ColumnDefinitions.Add(new ColumnDefinition
                                {
                                    Width = new GridLength(1, GridUnitType.Star)
                                });

                                grid_new.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                                Label hospital = addElements.addLabelsPastVisit();

                                FormattedString formattedString_Hospital = new FormattedString();

                                // Each detail line is a bold caption span followed by a plain
                                // value span, and is shown only when its value is non-blank.
                                if (!string.IsNullOrWhiteSpace(hospitals.HospitalName))
                                {
                                    formattedString_Hospital.Spans.Add(new Span
                                    {
                                        Text = "Hospital Name : ",
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });
                                    formattedString_Hospital.Spans.Add(new Span
                                    {

                                        Text = hospitals.HospitalName,
                                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });
                                    hospital.FormattedText = formattedString_Hospital;
                                    stacklayout.Children.Add(hospital);
                                }

                                // The address line depends on AddressLine1. If AddressLine1 is
                                // blank, the other address parts are not shown even when they are
                                // set.
                                if (!string.IsNullOrWhiteSpace(hospitals.AddressLine1))
                                {
                                    Label address = addElements.addLabelsPastVisit();
                                    FormattedString formattedString_Address = new FormattedString();

                                    formattedString_Address.Spans.Add(new Span
                                    {
                                        Text = "Address : ",
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });

                                    // Collects only the non-blank parts, in this order, so no
                                    // empty gaps appear between commas.
                                    List<string> list = new List<string>();

                                    if (!string.IsNullOrWhiteSpace(hospitals.AddressLine1))
                                    {
                                        list.Add(hospitals.AddressLine1);
                                    }

                                    if (!string.IsNullOrWhiteSpace(hospitals.AddressLine2))
                                    {
                                        list.Add(hospitals.AddressLine2);
                                    }

                                    if (!string.IsNullOrWhiteSpace(hospitals.City))
                                    {
                                        list.Add(hospitals.City);
                                    }

                                    if (!string.IsNullOrWhiteSpace(hospitals.State))
                                    {
                                        list.Add(hospitals.State);
                                    }

                                    if (!string.IsNullOrWhiteSpace(hospitals.Country))
                                    {
                                        list.Add(hospitals.Country);
                                    }

                                    if (!string.IsNullOrWhiteSpace(hospitals.Zip))
                                    {
                                        list.Add(hospitals.Zip);
                                    }

                                    formattedString_Address.Spans.Add(new Span
                                    {
                                        Text = string.Join(", ", list),
                                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });

                                    address.FormattedText = formattedString_Address;




                                    if (list.Count > 0)
                                    {
                                        stacklayout.Children.Add(address);
                                    }
                                }

                                if (!string.IsNullOrWhiteSpace(hospitals.Phone))
                                {
                                    Label phone = addElements.addLabelsPastVisit();
                                    FormattedString formattedString_Phone = new FormattedString();

                                    formattedString_Phone.Spans.Add(new Span
                                    {
                                        Text = "Contact Number : ",
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });
                                    formattedString_Phone.Spans.Add(new Span
                                    {
                                        Text = hospitals.Phone,
                                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });

                                    phone.FormattedText = formattedString_Phone;

                                    stacklayout.Children.Add(phone);
                                }

                                StackLayout stacklayout_delete = new StackLayout
                                {
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.EndAndExpand
                                };
                                // The close icon carries the same HospitalUUID as its frame in
                                // ClassId.
                                Image delete = new Image
                                {
                                    Source = "close_button.png",
                                    HeightRequest = 20,
                                    WidthRequest = 20,
                                    VerticalOptions = LayoutOptions.Start,
                                    ClassId = hospitals.HospitalUUID
                                };

                                stacklayout_delete.Children.Add(delete);

                                // Every delete icon shares the one tappedDeleteHospitals
                                // recognizer, so its ClassId is the only thing that tells them
                                // apart.
                                delete.GestureRecognizers.Add(tappedDeleteHospitals);

                                grid_new.Children.Add(stacklayout, 0, 0);


                                // The 40-unit column is added after the star column, so the delete
                                // stack at column 1 sits at the right edge of the card.
                                grid_new.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                                grid_new.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                grid_new.Children.Add(stacklayout_delete, 1, 0);

                                fm.Content = grid_new;

                                concernStacklayout.Children.Add(fm);
                            }
                        }
                        // After the matching above, the picker lists only agency hospitals not
                        // already linked to the client.
                        pickHospitals.DataSource = clientHospitalsList;
                        // Shows CompanyName, the field both the agency referrals and the remapped
                        // linked hospitals fill in.
                        pickHospitals.DisplayMemberPath = "CompanyName";

                        root.Children.Add(pickHospitals, 0, indices);
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        indices++;

                        pickHospitals.ShowClearButton = false;
                        // The handler is attached after DataSource is set, on this new picker
                        // instance.
                        pickHospitals.SelectionChanged += PickHospitals_SelectedIndexChanged;

                        // The card column goes in the row after the picker.
                        root.Children.Add(concernStacklayout, 0, indices);
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                        indices++;
                    }
                    catch (Exception)
                    {
                    }
                }
                catch (Exception)
                {
                }

                // This button sits after the hospital rows, and its Clicked handler is
                // UpdatePhysiciansClicked.
                Button updatePhysiciansInfo = new Button
                {
                    Text = "Update Health Care Information",
                    TextColor = Color.White,
                    Margin = 10,
                    Padding = 10,
                    HorizontalOptions = LayoutOptions.Center,
                    BackgroundColor = Color.FromHex("#FF5A09")

                };

                updatePhysiciansInfo.Clicked += UpdatePhysiciansClicked;

                // The row definition is added before the child here, the reverse of the order used
                // in the other rows. The button still lands in row indices.
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                root.Children.Add(updatePhysiciansInfo, 0, indices);
                indices++;

                // Replaces the page content with a scrolling view of root, so all rows any method
                // has added to root become visible at this point.
                Content = new ScrollView { Content = root };
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Builds the "Healthcare Providers" section: it fetches the agency's physician referrals,
        /// then adds the header, the picker of unlinked providers and the linked-provider cards to
        /// root from row indices. If every step succeeds it fills three rows. It neither adds a
        /// button nor sets Content, so its rows show only once the page content holds root.
        /// </summary>
        public async Task getClientPhysiciansList(Grid root, int indices, JsonClientInfo[] responseList)
        {
            using HttpClient client = new HttpClient();
            // A failed fetch falls through to the empty catch, and the layout below still runs
            // with the previous clientAllPhysiciansList.
            try
            {
                string strContentType = "application/json";
                // Same body as the hospital request except for the type, which selects physicians.
                var jsonObject = new JObject
                    {
                        { "jwtToken", Settings.SessionId },
                        { "clients", SwitchAgency.agencyData[Settings.indexOfClient].UUID },
                        { "clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId },
                        { "type", "physician" }
                    };

                HttpResponseMessage response = await client.PostAsync(WebService.url + WebService.ClientHospitalUrl, new StringContent(jsonObject.ToString(), Encoding.UTF8, strContentType));
                // A non-2xx status throws before the list is cleared.
                response.EnsureSuccessStatusCode();
                string data = await response.Content.ReadAsStringAsync();
                QualaVio.Models.Response.ClientHospitalModel jsonResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<QualaVio.Models.Response.ClientHospitalModel>(data);

                string responseCode = jsonResponse.responseCode;

                // The Segment event name is built from the endpoint path instead of a fixed text.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of " + WebService.ClientHospitalUrl, new Segment.Model.Properties()
                    .Add("User Email", Settings.Email)
                    .Add("Response Code ", jsonResponse.responseCode)
                    .Add("Response", data));

                if (response.IsSuccessStatusCode)
                {
                    if (jsonResponse.responseCode.Equals("102"))
                    {

                    }
                    else
                    {
                        // Code "205" swaps the app's main page for a new sign-in NavigationPage,
                        // dropping the current navigation stack. This method still goes on to
                        // build its rows into root afterwards.
                        if (jsonResponse.responseCode.Equals("205"))
                        {
                            App.Current.MainPage = new NavigationPage(new SignIn());
                        }
                        else
                        {
                            // Cleared only on a code that is neither "102" nor "205".
                            clientAllPhysiciansList.Clear();

                            // A null referralList throws here and leaves the list empty.
                            foreach (var each in jsonResponse.referralList)
                            {
                                // Providers with a blank company name are skipped, since
                                // CompanyName is what the picker shows.
                                if (!string.IsNullOrWhiteSpace(each.CompanyName))
                                {
                                    each.UUID = each.UUID;
                                    each.CompanyName = each.CompanyName;
                                    each.HospitalUUID = each.CompanyName;
                                    each.Phone = each.Phone;
                                    clientAllPhysiciansList.Add(each);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Layout errors are caught at two levels, so a throw part way leaves whatever rows
            // were already added to root.
            try
            {
                try
                {
                    StackLayout outerStacklayout = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                    };

                    // Same header pattern as the hospital section: a bold label three points above
                    // its base size and an orange "+" on the right.
                    Label physiciansLabel = addElements.addLabels("Healthcare Providers", "#000000", 10);
                    physiciansLabel.FontSize = physiciansLabel.FontSize + 3;
                    physiciansLabel.Margin = new Thickness(10, 10, 0, 0);
                    physiciansLabel.FontAttributes = FontAttributes.Bold;

                    outerStacklayout.Children.Add(physiciansLabel);

                    Label addPhysicians = new Label
                    {
                        Text = "+",
                        TextColor = Color.FromHex("#FF5A09"),
                        FontSize = 50,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        Margin = new Thickness(10, 0, 20, 0),
                    };


                    // The "+" gets the shared tappedAddPhysicians recognizer.
                    addPhysicians.GestureRecognizers.Add(tappedAddPhysicians);

                    outerStacklayout.Children.Add(addPhysicians);

                    root.Children.Add(outerStacklayout, 0, indices);

                    root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    indices++;

                    // Bottom margin is 55 here, against 5 in the hospital section, leaving space
                    // below the last card.
                    StackLayout concernStacklayout = new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        VerticalOptions = LayoutOptions.Fill,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Margin = new Thickness(15, 0, 15, 55)
                    };

                    // The picker is recreated on each call and replaces the one held in
                    // pickPhysicians.
                    pickPhysicians = new SfComboBox()
                    {
                        Margin = new Thickness(15, 0, 15, 5),
                        IsEnabled = true,
                        HeightRequest = 40
                    };

                    // Picker items are new ClientAboutReferrals objects copied from
                    // clientAllPhysiciansList, so removing one from clientPhysiciansList leaves
                    // clientAllPhysiciansList unchanged. Both CompanyName and physicianName take
                    // the company name, and PhoneNo takes Phone.
                    foreach (var each in clientAllPhysiciansList)
                    {
                        clientPhysiciansList.Add(new QualaVio.Models.Response.ClientAboutReferrals { UUID = each.UUID, CompanyName = each.CompanyName, physicianName = each.CompanyName, PhoneNo = each.Phone, AddressLine1 = each.AddressLine1, AddressLine2 = each.AddressLine2, City = each.City, State = each.State, Country = each.Country, Zip = each.Zip });
                    }

                    // A null or empty responseList throws here. The header is already in root, but
                    // the picker and cards are not added.
                    if (responseList[0].physicianList != null)
                    {
                        foreach (JsonClientHospitalModel hospitals in responseList[0].physicianList)//physicians
                        {
                            // Unlike the hospital loop, this try also wraps the card, so an
                            // exception drops the card for that provider.
                            try
                            {
                                // Linked providers come in hospital-shaped fields; copying
                                // HospitalUUID and HospitalName to UUID and CompanyName lets them
                                // be matched and displayed like referrals.
                                hospitals.UUID = hospitals.HospitalUUID;
                                hospitals.CompanyName = hospitals.HospitalName;
                                hospitals.Phone = hospitals.Phone;

                                // Linked providers are appended after the agency referrals, after
                                // the picker items were already copied, so they never reach the
                                // picker from here.
                                clientAllPhysiciansList.Add(hospitals);
                                // A blank id means no ReqPhysiciansData entry and no removal from
                                // the picker, though the card is still built.
                                if (!string.IsNullOrWhiteSpace(hospitals.HospitalUUID))
                                {
                                    ReqPhysiciansData reqPhysiciansData = new ReqPhysiciansData
                                    {
                                        referralUUID = hospitals.HospitalUUID,
                                    };
                                    this.reqPhysiciansData.Add(reqPhysiciansData);

                                    // Removes the first picker item whose UUID equals the linked
                                    // provider's id. For example, choices P1 and P2 with P1 linked
                                    // leave only P2 to pick. An item with a null UUID throws, and
                                    // the catch skips this provider's card.
                                    var emergencyContact = clientPhysiciansList.Where(arg => arg.UUID.Equals(hospitals.HospitalUUID)).ToList();
                                    if (emergencyContact.Count > 0)
                                    {
                                        clientPhysiciansList.Remove(emergencyContact[0]);
                                    }
                                }

                                // The frame's ClassId holds the provider's HospitalUUID, the same
                                // value as its delete icon.
                                Frame fm = new Frame
                                {
                                    HasShadow = false,
                                    BorderColor = Color.FromHex("#393939"),
                                    BackgroundColor = Color.White,
                                    ClassId = hospitals.HospitalUUID,
                                };

                                StackLayout stacklayout = new StackLayout
                                {
                                    HorizontalOptions = LayoutOptions.Fill,
                                };

                                // Same two-column card as the hospital section: details in the
                                // star column, the delete icon in a 40-unit column.
                                Grid grid_new = new Grid
                                {
                                    VerticalOptions = LayoutOptions.Fill,
                                    HorizontalOptions = LayoutOptions.Fill
                                };


                                grid_new.ColumnDefinitions.Add(new ColumnDefinition
                                {
                                    Width = new GridLength(1, GridUnitType.Star)
                                });

                                grid_new.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                                Label hospital = addElements.addLabelsPastVisit();

                                FormattedString formattedString_Hospital = new FormattedString();

                                // The name line reads CompanyName, copied from HospitalName above,
                                // and uses the Small named size where the hospital cards use
                                // Default.
                                if (!string.IsNullOrWhiteSpace(hospitals.CompanyName))
                                {
                                    formattedString_Hospital.Spans.Add(new Span
                                    {
                                        Text = "Hospital Name: ",
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });
                                    formattedString_Hospital.Spans.Add(new Span
                                    {

                                        Text = hospitals.CompanyName,
                                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });
                                    hospital.FormattedText = formattedString_Hospital;
                                    stacklayout.Children.Add(hospital);
                                }

                                // As in the hospital cards, the whole address line is left out
                                // when AddressLine1 is blank.
                                if (!string.IsNullOrWhiteSpace(hospitals.AddressLine1))
                                {
                                    Label address = addElements.addLabelsPastVisit();
                                    FormattedString formattedString_Address = new FormattedString();

                                    formattedString_Address.Spans.Add(new Span
                                    {
                                        Text = "Address: ",
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });

                                    List<string> list = new List<string>();

                                    if (!string.IsNullOrWhiteSpace(hospitals.AddressLine1))
                                    {
                                        list.Add(hospitals.AddressLine1);
                                    }

                                    if (!string.IsNullOrWhiteSpace(hospitals.AddressLine2))
                                    {
                                        list.Add(hospitals.AddressLine2);
                                    }

                                    if (!string.IsNullOrWhiteSpace(hospitals.City))
                                    {
                                        list.Add(hospitals.City);
                                    }

                                    if (!string.IsNullOrWhiteSpace(hospitals.State))
                                    {
                                        list.Add(hospitals.State);
                                    }

                                    if (!string.IsNullOrWhiteSpace(hospitals.Country))
                                    {
                                        list.Add(hospitals.Country);
                                    }

                                    if (!string.IsNullOrWhiteSpace(hospitals.Zip))
                                    {
                                        list.Add(hospitals.Zip);
                                    }

                                    // Non-blank parts are joined with ", ", e.g. "4 Elm Rd,
                                    // Austin, TX" when AddressLine2, Country and Zip are blank.
                                    formattedString_Address.Spans.Add(new Span
                                    {
                                        Text = string.Join(", ", list),
                                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });

                                    address.FormattedText = formattedString_Address;



                                    if (list.Count > 0)
                                    {
                                        stacklayout.Children.Add(address);
                                    }
                                }

                                // The phone line appears only for a non-blank Phone.
                                if (!string.IsNullOrWhiteSpace(hospitals.Phone))
                                {
                                    Label phone = addElements.addLabelsPastVisit();
                                    FormattedString formattedString_Phone = new FormattedString();

                                    formattedString_Phone.Spans.Add(new Span
                                    {
                                        Text = "Contact Number: ",
                                        FontAttributes = FontAttributes.Bold,
                                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });


                                    formattedString_Phone.Spans.Add(new Span
                                    {
                                        Text = hospitals.Phone,
                                        FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                                        FontFamily = "Segoe UI"

                                    });

                                    phone.FormattedText = formattedString_Phone;

                                    stacklayout.Children.Add(phone);
                                }

                                StackLayout stacklayout_delete = new StackLayout
                                {
                                    VerticalOptions = LayoutOptions.Center,
                                    HorizontalOptions = LayoutOptions.EndAndExpand
                                };
                                // The delete icon's ClassId matches its card's frame, and all
                                // icons share the tappedDeletePhysicians recognizer.
                                Image delete = new Image
                                {
                                    Source = "close_button.png",
                                    HeightRequest = 20,
                                    VerticalOptions = LayoutOptions.Start,
                                    WidthRequest = 20,
                                    ClassId = hospitals.HospitalUUID
                                };

                                stacklayout_delete.Children.Add(delete);

                                delete.GestureRecognizers.Add(tappedDeletePhysicians);

                                grid_new.Children.Add(stacklayout, 0, 0);


                                // The fixed column is added after the detail stack is placed, and
                                // the icon stack then goes into column 1.
                                grid_new.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                                grid_new.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                                grid_new.Children.Add(stacklayout_delete, 1, 0);

                                fm.Content = grid_new;

                                concernStacklayout.Children.Add(fm);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    // The picker now holds the agency providers minus those matched to linked
                    // ones.
                    pickPhysicians.DataSource = clientPhysiciansList;
                    pickPhysicians.DisplayMemberPath = "CompanyName";

                    root.Children.Add(pickPhysicians, 0, indices);
                    root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    indices++;

                    pickPhysicians.ShowClearButton = false;
                    // The selection handler is attached after the data source is assigned.
                    pickPhysicians.SelectionChanged += PickPhysicians_SelectedIndexChanged;


                    // The cards go in the row after the picker, and this is the last row the
                    // method fills.
                    root.Children.Add(concernStacklayout, 0, indices);
                    root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                    // This increment changes only the local copy, so the caller's row index stays
                    // where it was.
                    indices++;
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
