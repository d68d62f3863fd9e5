/*
 * Builds the physicians part of a client's recurring-assessment demographics form in code, appends
 * it to a grid the caller supplies, and then passes on to the hospitals section. referrals first
 * posts the session token, the current client's UUID and location, and the referral type to a
 * referral web service. It fills clientsReferralList from the reply and records the call with
 * Segment analytics. It then lays out a Physicians heading, a primary-physician section, an
 * other-physicians picker and one card per linked physician, each in its own auto-height row. Only
 * responseList[0] is read; page fields such as clientPhysiciansList, pickPrimaryPhy, pickOthersPhy
 * and reqOtherPhysiciansData are shared with the handlers wired up here, and the row counter is
 * passed on to GetHospitalsList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models.Response;
using QualaVio.Services;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    public partial class Demographics_Rec : ContentPage
    {
        /// <summary>
        /// indices is the first free row of root and is passed by value, so each section added here
        /// takes the next row and the caller's variable is not changed. Each call creates new
        /// pickPrimaryPhy and pickOthersPhy instances, replacing the earlier references, and
        /// rebuilds clientPhysiciansList.
        /// </summary>
        public async Task referrals(List<ClientDemographics> responseList, Grid root, int indices)
    {
        // Any exception after the network step is swallowed by the outer catch. An example is an
        // empty responseList failing at responseList[0]. The rows already added stay in the grid
        // and GetHospitalsList is not reached.
        try
        {
            // The inner catch keeps the page building after a network, status or parse failure.
            // When that happens, clientsReferralList is emptied and the user is told that the
            // referrals could not be loaded.
            try
            {
                // A new HttpClient is made for this call and disposed when the using block ends.
                using (var client = new HttpClient())
                {
                    var contentType = "application/json";
                    // The request body holds the session token, the UUID and location id of the
                    // client at Settings.indexOfClient in SwitchAgency.agencyData, and the current
                    // strReferralType.
                    var request = new JObject();
                    request.Add("jwtToken", Settings.SessionId);
                    request.Add("clients", SwitchAgency.agencyData[Settings.indexOfClient].UUID);
                    request.Add("clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                    request.Add("type", strReferralType);

                    var response = await client.PostAsync(
                        "https://api.healthcare-app.example/WebServices-0.0.1-SNAPSHOT/api/Referrals/getReferralHospitals",
                        new StringContent(request.ToString(), Encoding.UTF8, contentType));
                    // A non-success status throws here and goes straight to the inner catch,
                    // before anything is parsed or tracked.
                    response.EnsureSuccessStatusCode();
                    // The body is read as Response_ContactReferral; its referralList feeds the
                    // list below and its responseCode goes into the analytics event.
                    var result = JsonConvert.DeserializeObject<Response_ContactReferral>(await response.Content.ReadAsStringAsync());

                    // A deep clone is logged with the token removed, so the request object keeps
                    // its token and the token is not among the analytics properties.
                    var loggedRequest = (JObject)request.DeepClone();
                    loggedRequest.Remove("jwtToken");
                    var properties = new Segment.Model.Properties();
                    properties.Add("User Email", Settings.Email);
                    properties.Add("Response Code ", result.responseCode);
                    properties.Add("Request Json ", JsonConvert.SerializeObject(loggedRequest));
                    // The event is keyed by Settings.MobilePhone and carries the email, the body's
                    // response code and the token-free request JSON. The property names are sent
                    // exactly as written, trailing spaces included, so anything reading them
                    // depends on those spellings.
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS Referrals/getReferralHospitals", properties);

                    if (response.IsSuccessStatusCode)
                    {
                        // The list is refilled only after a successful response, and a failed call
                        // empties it in the catch below. A null referralList throws after
                        // the clear, which leaves the list empty.
                        clientsReferralList.Clear();
                        foreach (var referral in result.referralList)
                        {
                            clientsReferralList.Add(referral);
                        }
                    }
                }
            }
            catch (Exception)
            {
                clientsReferralList.Clear();
                // DisplayAlert is awaited, so the layout below is built only after the user closes
                // the alert.
                await DisplayAlert("Referrals", "Referrals could not be loaded. Please try again.", "OK");
            }

            // Section headings take the size from addLabels plus 3 and are bold. The Primary
            // Physicians and Other Physicians headings below use the same styling.
            var lblPhysicians =
                addElements.addLabels("Physicians", "#000000", 10);
            lblPhysicians.FontSize = lblPhysicians.FontSize + 3;
            lblPhysicians.Margin = new Thickness(10, 10, 0, 0);
            lblPhysicians.FontAttributes = FontAttributes.Bold;
            root.Children.Add(lblPhysicians, 0, indices);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            // Row trace, starting at indices 5: this heading takes row 5, the primary header 6,
            // the primary picker 7, the primary card stack 8, the other header 9, the other picker
            // 10 and the card list 11, and GetHospitalsList starts at 12. Both branches below add
            // exactly two rows, so the trace holds either way.
            indices++;

            // primaryPhysicians holds the card of an existing primary physician; in the else
            // branch it stays empty but still takes its own row.
            var primaryPhysicians = new StackLayout
            {
                Margin = new Thickness(15),
                HorizontalOptions = LayoutOptions.Fill
            };
            
            // The branch depends on the first record's physician name, not its UUID. With a name,
            // the primary physician is shown as a card with a disabled picker; without one, the
            // add control and an enabled picker are shown.
            if (!string.IsNullOrWhiteSpace(responseList[0].physicianName))
            {
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var lblPrimaryPhysicians =
                    addElements.addLabels("Primary Physicians", "#000000", 10);
                lblPrimaryPhysicians.FontSize = lblPrimaryPhysicians.FontSize + 3;
                lblPrimaryPhysicians.Margin = new Thickness(10, 10, 0, 0);
                lblPrimaryPhysicians.FontAttributes = FontAttributes.Bold;
                layout.Children.Add(lblPrimaryPhysicians);
                // The add control is hidden here. The else branch adds it without setting
                // IsVisible, so once hidden by an earlier call it stays hidden there unless other
                // code shows it again.
                addPrimaryPhysician.IsVisible = false;
                layout.Children.Add(addPrimaryPhysician);
                root.Children.Add(layout, 0, indices);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                indices++;


                // strPrimaryPhysicianUUID is assigned only in this branch, from the first record's
                // primary UUID.
                strPrimaryPhysicianUUID = responseList[0].primaryPhysicanUUID;
                clientPhysiciansList.Clear();

                // clientPhysiciansList is rebuilt from the referral results minus the current
                // primary physician. For example, referrals A, B and C with primary UUID B give A
                // and C. A referral with no phone number takes the primary's office phone, and
                // that change is made on the referral object held in clientsReferralList.
                foreach (var item in clientsReferralList)
                {
                    // The check uses the same record for every item. With an empty primary UUID,
                    // every referral is added unchanged and no phone is filled in.
                    if (!string.IsNullOrWhiteSpace(responseList[0].primaryPhysicanUUID))
                    {
                        if (string.IsNullOrWhiteSpace(item.PhoneNo))
                        {
                            item.PhoneNo = responseList[0].physicianOfficePhone;
                        }
                        if (responseList[0].primaryPhysicanUUID != item.UUID)
                        {
                            clientPhysiciansList.Add(item);
                        }
                    }
                    else {
                        clientPhysiciansList.Add(item);
                    }

                }

                // A new combo box replaces any earlier pickPrimaryPhy. Here it starts disabled
                // with no selection, showing the choices while a primary physician already exists.
                pickPrimaryPhy = new Syncfusion.XForms.ComboBox.SfComboBox
                {
                    Margin = new Thickness(15, 10, 15, 5),
                    IsEnabled = false,
                    HeightRequest = 40,
                    ShowClearButton = false,
                    SelectedIndex = -1
                };

                // DataSource is the clientPhysiciansList object itself, and pickOthersPhy is given
                // the same object below. Later removals from that list therefore act on the data
                // both pickers hold.
                pickPrimaryPhy.DataSource = clientPhysiciansList;
                pickPrimaryPhy.DisplayMemberPath = "physicianName";

                root.Children.Add(pickPrimaryPhy, 0, indices);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                indices++;

                // The selection handler is attached on every rebuild, each time to a new picker
                // instance, and isDeletePrimary is reset to false.
                pickPrimaryPhy.SelectionChanged += PickPrimaryPhy_SelectedIndexChanged;
                isDeletePrimary = false;
                // The frame and the delete icon both carry the primary UUID in ClassId, which is
                // the value that ties this card to its physician.
                var frame = new Frame
                {
                    HasShadow = false,
                    BorderColor = Color.FromHex("#393939"),
                    Margin = new Thickness(0, 0, 0, 10),
                    BackgroundColor = Color.White,
                    ClassId = responseList[0].primaryPhysicanUUID

                };
                var stkFrame = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Fill
                };

                // The card grid has a star column for the details stack and a 40-unit column,
                // added later, for the delete icon.
                var root1 = new Grid { HorizontalOptions = LayoutOptions.Fill };
                root1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                root1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                var lblphysicianname = addElements.addLabelsPastVisit();
                var fLblphysicianname = new FormattedString();
                // This repeats the branch condition, so within this branch the name label is
                // always added.
                if (!string.IsNullOrWhiteSpace(responseList[0].physicianName))
                {
                    fLblphysicianname.Spans.Add(new Span
                    {
                        Text = "Physician Name : ",
                        FontAttributes = FontAttributes.Bold,
                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                        FontFamily = "Segoe UI"
                    });

                    fLblphysicianname.Spans.Add(new Span
                    {
                        Text = responseList[0].physicianName,
                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                        FontFamily = "Segoe UI"
                    });

                    lblphysicianname.FormattedText = fLblphysicianname;
                    stkFrame.Children.Add(lblphysicianname);
                }

                // The primary card shows only AddressLine1, while the other-physician cards join
                // all address parts.
                if (!string.IsNullOrWhiteSpace(responseList[0].physicianAddressLine1))
                {
                    var lbllocation = addElements.addLabelsPastVisit();
                    var fLbllocation = new FormattedString();
                    fLbllocation.Spans.Add(new Span
                    {
                        Text = "Address : ",
                        FontAttributes = FontAttributes.Bold,
                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                        FontFamily = "Segoe UI"
                    });

                    fLbllocation.Spans.Add(new Span
                    {
                        Text = responseList[0].physicianAddressLine1,
                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                        FontFamily = "Segoe UI"
                    });

                    lbllocation.FormattedText = fLbllocation;
                    stkFrame.Children.Add(lbllocation);
                }

                // The phone label appears only when the record has an office phone.
                if (!string.IsNullOrWhiteSpace(responseList[0].physicianOfficePhone))
                {
                    var lblphone = addElements.addLabelsPastVisit();
                    var fLblphone = new FormattedString();
                    fLblphone.Spans.Add(new Span
                    {
                        Text = "Contact Number : ",
                        FontAttributes = FontAttributes.Bold,
                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                        FontFamily = "Segoe UI"
                    });

                    fLblphone.Spans.Add(new Span
                    {
                        Text = responseList[0].physicianOfficePhone,
                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                        FontFamily = "Segoe UI"
                    });


                    lblphone.FormattedText = fLblphone;
                    stkFrame.Children.Add(lblphone);
                }

                var btn = new StackLayout
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                var deleteIcon = new Image
                {
                    Source = "close_button.png",
                    HeightRequest = 20,
                    WidthRequest = 20,
                    VerticalOptions = LayoutOptions.Start,
                    ClassId = responseList[0].primaryPhysicanUUID
                };

                // Tapping this icon goes to tappedDeletePhysicians; the other-physician cards use
                // tappedDeleteOtherPhysicians instead.
                deleteIcon.GestureRecognizers.Add(tappedDeletePhysicians);

                btn.Children.Add(deleteIcon);

                root1.Children.Add(stkFrame, 0, 0);
                root1.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                root1.Children.Add(btn, 1, 0);
                frame.Content = root1;
                primaryPhysicians.Children.Add(frame);
            }
            else
            {
                // No primary physician name: this branch shows the header with the add control,
                // then an enabled picker, and no card.
                var layout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                var lblPrimaryPhysicians =
                    addElements.addLabels("Primary Physicians", "#000000", 10);
                lblPrimaryPhysicians.FontSize = lblPrimaryPhysicians.FontSize + 3;
                lblPrimaryPhysicians.Margin = new Thickness(10, 10, 0, 0);
                lblPrimaryPhysicians.FontAttributes = FontAttributes.Bold;
                layout.Children.Add(lblPrimaryPhysicians);
                layout.Children.Add(addPrimaryPhysician);
                root.Children.Add(layout, 0, indices);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                indices++;

                // This uses the same filtering as the other branch without the phone fill-in. A
                // UUID without a name still keeps that referral out of both pickers.
                clientPhysiciansList.Clear();

                foreach (var item in clientsReferralList)
                {
                    if (!string.IsNullOrWhiteSpace(responseList[0].primaryPhysicanUUID))
                    {
                        if (responseList[0].primaryPhysicanUUID != item.UUID) {
                            clientPhysiciansList.Add(item);
                        }
                    }
                    else
                    {
                        clientPhysiciansList.Add(item);
                    }
                    
                }

                // The picker is created hidden and disabled, then both flags are switched on after
                // the data source is set, leaving it visible and enabled. ShowClearButton is not
                // set here.
                pickPrimaryPhy = new Syncfusion.XForms.ComboBox.SfComboBox
                {
                    Margin = new Thickness(15, 10, 15, 5),
                    IsEnabled = false,
                    IsVisible = false,
                    HeightRequest = 40,
                    SelectedIndex = -1
                };

                pickPrimaryPhy.DataSource = clientPhysiciansList;
                pickPrimaryPhy.DisplayMemberPath = "physicianName";
                pickPrimaryPhy.IsEnabled = true;
                pickPrimaryPhy.IsVisible = true;

                root.Children.Add(pickPrimaryPhy, 0, indices);
                root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                indices++;

                pickPrimaryPhy.SelectionChanged += PickPrimaryPhy_SelectedIndexChanged;
                isDeletePrimary = false;
            }


            // The primary card stack takes its row even when it is empty.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(primaryPhysicians, 0, indices);
            indices++;

            var otherPhysician = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var lblOtherPhysicians =
                addElements.addLabels("Other Physicians", "#000000", 10);
            lblOtherPhysicians.FontSize = lblOtherPhysicians.FontSize + 3;
            lblOtherPhysicians.Margin = new Thickness(10, 10, 0, 0);
            lblOtherPhysicians.FontAttributes = FontAttributes.Bold;
            otherPhysician.Children.Add(lblOtherPhysicians);
            // A plain Label with a large orange plus acts as the add button for other physicians,
            // through the tappedOtherPhysicians recognizer.
            var btnaddPrimaryPhy = new Label
            {
                Text = "+",
                TextColor = Color.FromHex("#FF5A09"),
                FontSize = 50,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(10, 0, 20, 0)
            };
            otherPhysician.Children.Add(btnaddPrimaryPhy);
            btnaddPrimaryPhy.GestureRecognizers.Add(tappedOtherPhysicians);
            root.Children.Add(otherPhysician, 0, indices);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            indices++;


            // pickOthersPhy shares clientPhysiciansList with the primary picker. Unlike the
            // primary picker, it is always enabled and has no SelectedIndex set here.
            pickOthersPhy = new Syncfusion.XForms.ComboBox.SfComboBox
            {
                Margin = new Thickness(15, 0, 15, 5),
                IsEnabled = true,
                HeightRequest = 40,
                ShowClearButton = false
            };

            pickOthersPhy.DataSource = clientPhysiciansList;
            pickOthersPhy.DisplayMemberPath = "physicianName";
            root.Children.Add(pickOthersPhy, 0, indices);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            indices++;
            pickOthersPhy.SelectionChanged += PickOthersPhy_SelectedIndexChanged;

            var stkOtherPhysician = new StackLayout { Margin = new Thickness(15, 5, 15, 5), HorizontalOptions = LayoutOptions.Fill };

            // A null physicianList skips every card, but the empty card stack still takes its row
            // below.
            if (responseList[0].physicianList != null)
            {
                // For each linked physician, its UUID is recorded for the request data, it is
                // taken out of the shared picker list, and a card is drawn for it.
                foreach (var item in responseList[0].physicianList)
                {
                    var mod = new QualaVio.Models.Request_Model.ReqPhysiciansData();
                    mod.referralUUID = item.PhysicianUUID;
                    // Nothing in this method clears reqOtherPhysiciansData, so each call appends
                    // to whatever the field already holds.
                    reqOtherPhysiciansData.Add(mod);
                    try
                    {
                        item.PhoneNo = item.PhoneNo;
                        // Only the first matching entry is removed. If any entry in
                        // clientPhysiciansList has a null UUID, Equals throws and the empty catch
                        // skips the removal for this physician, while its card is still drawn.
                        var toBeRemoved = clientPhysiciansList.Where(arg => arg.UUID.Equals(item.PhysicianUUID)).ToList();
                        if (toBeRemoved.Count > 0)
                        {
                            clientPhysiciansList.Remove(toBeRemoved[0]);
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // The frame and the delete icon both carry the physician's UUID in ClassId,
                    // the value that ties the card to that physician.
                    var frame = new Frame
                    {
                        HasShadow = false,
                        BorderColor = Color.FromHex("#393939"),
                        BackgroundColor = Color.White,
                        ClassId = item.PhysicianUUID

                    };
                    var stkFrame = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Fill
                    };

                    var root1 = new Grid { HorizontalOptions = LayoutOptions.Fill };
                    root1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    root1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    var lblphysicianname = addElements.addLabelsPastVisit();
                    var fLblphysicianname = new FormattedString();
                    if (!string.IsNullOrWhiteSpace(item.PhysicianName))
                    {
                        fLblphysicianname.Spans.Add(new Span
                        {
                            Text = "Physician Name : ",
                            FontAttributes = FontAttributes.Bold,
                            FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                            FontFamily = "Segoe UI"
                        });

                        fLblphysicianname.Spans.Add(new Span
                        {
                            Text = item.PhysicianName,
                            FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                            FontFamily = "Segoe UI"
                        });

                        lblphysicianname.FormattedText = fLblphysicianname;
                        stkFrame.Children.Add(lblphysicianname);

                    }

                    // Non-blank address parts are kept in a fixed order and joined with commas.
                    // For example, AddressLine1 "12 Main St", a blank AddressLine2, City
                    // "Springfield" and Zip "12345" give "12 Main St, Springfield, 12345".
                    var addressLine = new List<string>();

                    if (!string.IsNullOrWhiteSpace(item.AddressLine1))
                    {
                        addressLine.Add(item.AddressLine1);
                    }

                    if (!string.IsNullOrWhiteSpace(item.AddressLine2))
                    {
                        addressLine.Add(item.AddressLine2);
                    }

                    if (!string.IsNullOrWhiteSpace(item.City))
                    {
                        addressLine.Add(item.City);
                    }

                    if (!string.IsNullOrWhiteSpace(item.State))
                    {
                        addressLine.Add(item.State);
                    }

                    if (!string.IsNullOrWhiteSpace(item.Country))
                    {
                        addressLine.Add(item.Country);
                    }

                    if (!string.IsNullOrWhiteSpace(item.Zip))
                    {
                        addressLine.Add(item.Zip);
                    }


                    var lbllocation = addElements.addLabelsPastVisit();
                    var fLbllocation = new FormattedString();
                    fLbllocation.Spans.Add(new Span
                    {
                        Text = "Address : ",
                        FontAttributes = FontAttributes.Bold,
                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                        FontFamily = "Segoe UI"
                    });

                    fLbllocation.Spans.Add(new Span
                    {
                        Text = string.Join(", ", addressLine),
                        FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                        FontFamily = "Segoe UI"
                    });

                    lbllocation.FormattedText = fLbllocation;
                    // The address label is always built but is added only when at least one part
                    // exists, so no card shows an empty address line.
                    if (addressLine.Count > 0)
                    {
                        stkFrame.Children.Add(lbllocation);
                    }

                    // The same variables are reused for the phone label, which is added only when
                    // PhoneNo is not blank.
                    if (!string.IsNullOrWhiteSpace(item.PhoneNo))
                    {
                        lbllocation = addElements.addLabelsPastVisit();
                        fLbllocation = new FormattedString();
                        fLbllocation.Spans.Add(new Span
                        {
                            Text = "Contact Number : ",
                            FontAttributes = FontAttributes.Bold,
                            FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                            FontFamily = "Segoe UI"
                        });

                        fLbllocation.Spans.Add(new Span
                        {
                            Text = item.PhoneNo,
                            FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
                            FontFamily = "Segoe UI"
                        });

                        lbllocation.FormattedText = fLbllocation;
                        stkFrame.Children.Add(lbllocation);
                    }


                    var btn = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.EndAndExpand
                    };

                    var deleteIcon = new Image
                    {
                        Source = "close_button.png",
                        HeightRequest = 20,
                        WidthRequest = 20,
                        VerticalOptions = LayoutOptions.Start,
                        ClassId = item.PhysicianUUID
                    };

                    btn.Children.Add(deleteIcon);

                    // Tapping this icon goes to tappedDeleteOtherPhysicians, not the primary
                    // card's handler.
                    deleteIcon.GestureRecognizers.Add(tappedDeleteOtherPhysicians);

                    root1.Children.Add(stkFrame, 0, 0);
                    root1.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                    // This card grid gets a second auto row, which the primary card grid does not;
                    // both children still sit in row 0.
                    root1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    root1.Children.Add(btn, 1, 0);
                    frame.Content = root1;
                    stkOtherPhysician.Children.Add(frame);
                }

            }

            // The card stack takes one row whatever its number of cards.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stkOtherPhysician, 0, indices);
            indices++;

            // indices now points at the first row after the physicians part, and the hospitals
            // section is laid out from there.
            await GetHospitalsList(responseList, root, indices);

        }
        catch (Exception)
        {
        }
    }

        /// <summary>
        /// The hospitals section below the physicians. The client's linked hospitals come in the
        /// same client record, so getClientInfo builds the section from them, then the update
        /// button, and shows the page.
        /// </summary>
        public async Task GetHospitalsList(List<ClientDemographics> responseList, Grid root, int indices)
        {
            // Each record becomes a JsonClientInfo that carries only its hospitalList, in the same
            // order. That array and the current row index are passed to getClientInfo.
            await getClientInfo(root, indices, responseList.Select(each => new JsonClientInfo { hospitalList = each.hospitalList }).ToArray());
        }
    }
}
