/*
 * Turns a hospital or physician picked in one of four Syncfusion combo boxes into a bordered card
 * that shows the entry's name, address and phone, with a close image tagged by the entry's UUID.
 * Each handler reads the entry at the picked index, builds the card, and removes the entry from
 * clientHospitalsList or clientPhysiciansList. It then records the UUID in reqHospitalsData,
 * reqOtherPhysiciansData, reqPhysiciansData or strPrimaryPhysicianUUID and clears the picker.
 * Three handlers index into the shared clientPhysiciansList, so a pick in any of them shifts the
 * indices the other two rely on. Every handler catches all exceptions, so a failure never reaches
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QualaVio.Models.OtherModels;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;
using QualaVio.Models.Responses;
using Newtonsoft.Json;
using System.Net.Http;
using Microsoft.AppCenter.Analytics;
using Plugin.Settings;
using QualaVio.Models.Response;
using QualaVio.Models.Request_Model;
using System.Net.Http.Headers;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    public partial class Demographics_Rec : ContentPage
    {
        /// <summary>
        /// Handles a hospital pick. It builds a card from clientHospitalsList at the picked index
        /// and appends it to the StackLayout that sits right after the picker in its parent grid.
        /// It then removes the hospital from the list, adds its UUID once to reqHospitalsData and
        /// clears the picker. The card's close image gets the shared tappedDeleteHospitals
        /// recognizer.
        /// </summary>
        private void PickHospitals_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This outer catch swallows anything thrown outside the inner try, such as a failed
            // cast of the sender, its parent or the sibling. The handler then ends with no card
            // and the picker's selection unchanged.
            try
            {
                SfComboBox picker = (SfComboBox)sender;
                Grid gridLayout = (Grid)picker.Parent;
                // pos is the picker's index in root.Children but is used to index
                // gridLayout.Children, so the two only agree when the picker's parent is root. If
                // the picker is not in root, IndexOf gives -1 and pos + 1 picks child 0.
                int pos = root.Children.IndexOf(picker);
                // The element after the picker must be the StackLayout that holds the cards; any
                // other type makes this cast throw into the outer catch.
                StackLayout stackMedicarePlan = (StackLayout)gridLayout.Children[pos + 1];

                Int32 selectedIndex = picker.SelectedIndex;
                // This runs before the index check, so it also runs on the -1 calls that follow a
                // reset.
                picker.TextColor = Color.Transparent;
                try
                {
                    // -1 means nothing is picked, as after the reset at the end of this branch. In
                    // that case nothing but the text colour changes.
                    if (selectedIndex > -1)
                    {

                        // The frame's ClassId holds the hospital UUID. The duplicate check further
                        // down reads the UUID back from the frame, not from the list.
                        Frame frame = new Frame
                        {
                            HasShadow = false,
                            BorderColor = Color.FromHex("#393939"),
                            BackgroundColor = Color.White,
                            ClassId = clientHospitalsList[selectedIndex].UUID
                        };

                        StackLayout stackLayout = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        Grid grid = new Grid
                        {
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        // The star column holds the details; the fixed 40-unit column for the
                        // close image is added only after the details are placed in column 0.
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                        // The label is always created, but it is only attached when CompanyName is
                        // not blank, so a hospital with no name shows no name row.
                        Label lblHospitalName = addElements.addLabelsPastVisit();

                        FormattedString fsHospitalName = new FormattedString();
                        if (!string.IsNullOrWhiteSpace(clientHospitalsList[selectedIndex].CompanyName))
                        {
                            fsHospitalName.Spans.Add(new Span { Text = "Hospital Name : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                            fsHospitalName.Spans.Add(new Span { Text = clientHospitalsList[selectedIndex].CompanyName, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });

                            lblHospitalName.FormattedText = fsHospitalName;
                            stackLayout.Children.Add(lblHospitalName);
                        }

                        Label lblPhyAddress = addElements.addLabelsPastVisit();

                        // Non-blank parts are gathered in a fixed order: AddressLine1,
                        // AddressLine2, City, State, Country, Zip. Blank or whitespace parts are
                        // skipped, so no empty segment appears between commas.
                        var address = new List<string>();
                        if(!string.IsNullOrWhiteSpace(clientHospitalsList[selectedIndex].AddressLine1))
                        {
                            address.Add(clientHospitalsList[selectedIndex].AddressLine1);
                        }
                        if (!string.IsNullOrWhiteSpace(clientHospitalsList[selectedIndex].AddressLine2))
                        {
                            address.Add(clientHospitalsList[selectedIndex].AddressLine2);
                        }
                        if (!string.IsNullOrWhiteSpace(clientHospitalsList[selectedIndex].City))
                        {
                            address.Add(clientHospitalsList[selectedIndex].City);
                        }
                        if (!string.IsNullOrWhiteSpace(clientHospitalsList[selectedIndex].State))
                        {
                            address.Add(clientHospitalsList[selectedIndex].State);
                        }
                        if (!string.IsNullOrWhiteSpace(clientHospitalsList[selectedIndex].Country))
                        {
                            address.Add(clientHospitalsList[selectedIndex].Country);
                        }
                        if (!string.IsNullOrWhiteSpace(clientHospitalsList[selectedIndex].Zip))
                        {
                            address.Add(clientHospitalsList[selectedIndex].Zip);
                        }

                        FormattedString fsPhyAddress = new FormattedString();

                        fsPhyAddress.Spans.Add(new Span { Text = "Address : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                        // For example, AddressLine1 "12 Main St", a whitespace AddressLine2, City
                        // "Springfield" and Zip "62704" join to "12 Main St, Springfield, 62704".
                        fsPhyAddress.Spans.Add(new Span { Text = String.Join(", ", address), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });

                        lblPhyAddress.FormattedText = fsPhyAddress;

                        // The address label is built in every case but only shown when at least
                        // one part survived the filter. A hospital with no address parts gets no
                        // "Address :" row.
                        if (address.Count > 0)
                        {
                            stackLayout.Children.Add(lblPhyAddress);
                        }

                        if (!string.IsNullOrWhiteSpace(clientHospitalsList[selectedIndex].Phone))
                        {
                            Label lblPhyPhoneNo = addElements.addLabelsPastVisit();

                            // The variable is reused for a new FormattedString. The address label
                            // keeps the instance already assigned to it, so the phone text does
                            // not overwrite it.
                            fsPhyAddress = new FormattedString();

                            fsPhyAddress.Spans.Add(new Span { Text = "Contact Number : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                            fsPhyAddress.Spans.Add(new Span { Text = clientHospitalsList[selectedIndex].Phone, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });

                            lblPhyPhoneNo.FormattedText = fsPhyAddress;
                            stackLayout.Children.Add(lblPhyPhoneNo);
                        }

                        StackLayout stackLayoutDelete = new StackLayout
                        {
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.EndAndExpand

                        };


                        // The close image carries the same UUID as the frame. That UUID is the
                        // only link between the tapped image and its hospital entry.
                        Image plus = new Image
                        {
                            Source = "close_button.png",
                            HeightRequest = 20,
                            WidthRequest = 20,
                            VerticalOptions = LayoutOptions.Start,
                            ClassId = clientHospitalsList[selectedIndex].UUID

                        };

                        stackLayoutDelete.Children.Add(plus);
                        // Details go in column 0 and the close image in column 1 of row 0. The
                        // second auto row added below has no children.
                        grid.Children.Add(stackLayout, 0, 0);
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        grid.Children.Add(stackLayoutDelete, 1, 0);
                        // The same tappedDeleteHospitals instance is attached to the close image
                        // of every hospital card.
                        plus.GestureRecognizers.Add(tappedDeleteHospitals);
                        frame.Content = grid;

                        // The removal must come after every read of
                        // clientHospitalsList[selectedIndex]; done earlier, those reads would hit
                        // the next entry or go out of range. Later entries shift down by one:
                        // picking index 2 of 5 leaves 4 entries, and the old index 3 becomes 2.
                        clientHospitalsList.RemoveAt(selectedIndex);
                        stackMedicarePlan.Children.Add(frame);

                        try
                        {
                            // Adds the UUID only if no entry already has it as referralUUID. If
                            // some entry has a null referralUUID, Equals throws, the empty catch
                            // skips the add, and the card stays on screen with no record.
                            if (reqHospitalsData.Where(arg => arg.referralUUID.Equals(frame.ClassId)).ToList().Count == 0)
                            {
                                ReqHospitalsData model = new ReqHospitalsData
                                {
                                    referralUUID = frame.ClassId
                                };

                                reqHospitalsData.Add(model);
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                        // The picker is closed, unfocused and cleared. Setting SelectedIndex to -1
                        // comes last; if that re-raises this handler, the -1 guard makes the
                        // nested call do nothing beyond the text colour.
                        picker.IsDropDownOpen = false;
                        picker.Unfocus();
                        picker.SelectedItem = null;
                        picker.SelectedValue = string.Empty;
                        picker.SelectedIndex = -1;
                        selectedIndex = -1;
                    }
                }
                catch (InvalidOperationException invalidOperation)
                {
                    // Only an InvalidOperationException gets this reset. An index past the end of
                    // clientHospitalsList raises ArgumentOutOfRangeException, which falls to the
                    // next catch and leaves the selection in place.
                    picker.SelectedItem = null;
                    picker.SelectedValue = string.Empty;
                    picker.IsDropDownOpen = false;
                    picker.SelectedIndex = -1;
                    selectedIndex = -1;

                }
                catch (System.Exception exception)
                { }
            }
            catch (Exception ex)
            { }
        }

        


        /// <summary>
        /// Handles a pick from the other-physicians combo in the same way as the hospital handler.
        /// It reads physicianName and PhoneNo from clientPhysiciansList, wires
        /// tappedDeleteOtherPhysicians to the close image, and records the UUID in
        /// reqOtherPhysiciansData. clientPhysiciansList is shared with the other two physician
        /// handlers, so this picker's indices must match that list at the moment of the pick.
        /// </summary>
        private void PickOthersPhy_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SfComboBox picker = (SfComboBox)sender;
                Grid gridLayout = (Grid)picker.Parent;
                // This has the same precondition as the hospital handler: the picker's index in
                // root must match its index in its parent, and the next child must be the card
                // StackLayout.
                int pos = root.Children.IndexOf(picker);
                StackLayout stackMedicarePlan = (StackLayout)gridLayout.Children[pos + 1];

                Int32 selectedIndex = picker.SelectedIndex;
                // The colour is set before the -1 check, so it also applies to the reset-triggered
                // calls.
                picker.TextColor = Color.Transparent;
                try
                {
                    if (selectedIndex > -1)
                    {

                        // The frame's ClassId is the physician's UUID. The duplicate check reads
                        // it from the frame after the list entry has been removed.
                        Frame frame = new Frame
                        {
                            HasShadow = false,
                            BorderColor = Color.FromHex("#393939"),
                            BackgroundColor = Color.White,
                            ClassId = clientPhysiciansList[selectedIndex].UUID
                        };

                        StackLayout stackLayout = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        Grid grid = new Grid
                        {
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                        Label lblPhyName = addElements.addLabelsPastVisit();

                        FormattedString fsPhyName = new FormattedString();
                        // The name row appears only when physicianName is not blank.
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].physicianName))
                        {
                            fsPhyName.Spans.Add(new Span { Text = "Physician Name : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                            fsPhyName.Spans.Add(new Span { Text = clientPhysiciansList[selectedIndex].physicianName, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });

                            lblPhyName.FormattedText = fsPhyName;
                            stackLayout.Children.Add(lblPhyName);
                        }

                        Label lblPhyAddress = addElements.addLabelsPastVisit();

                        var address = new List<string>();
                        // Address parts are filtered and ordered as in the hospital card. For
                        // example, City "Springfield" and State "IL" alone give "Springfield, IL".
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].AddressLine1))
                        {
                            address.Add(clientPhysiciansList[selectedIndex].AddressLine1);
                        }
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].AddressLine2))
                        {
                            address.Add(clientPhysiciansList[selectedIndex].AddressLine2);
                        }
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].City))
                        {
                            address.Add(clientPhysiciansList[selectedIndex].City);
                        }
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].State))
                        {
                            address.Add(clientPhysiciansList[selectedIndex].State);
                        }
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].Country))
                        {
                            address.Add(clientPhysiciansList[selectedIndex].Country);
                        }
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].Zip))
                        {
                            address.Add(clientPhysiciansList[selectedIndex].Zip);
                        }

                        FormattedString fsPhyAddress = new FormattedString();

                        fsPhyAddress.Spans.Add(new Span { Text = "Address : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                        fsPhyAddress.Spans.Add(new Span { Text = String.Join(", ", address), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });

                        lblPhyAddress.FormattedText = fsPhyAddress;

                        // An empty address list leaves the label unattached, so no bare "Address
                        // :" row shows.
                        if (address.Count > 0)
                        {
                            stackLayout.Children.Add(lblPhyAddress);
                        }

                        // The phone row appears only when PhoneNo is not blank, and it gets its
                        // own FormattedString.
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].PhoneNo))
                        {

                            Label lblPhyPhoneNo = addElements.addLabelsPastVisit();

                            fsPhyAddress = new FormattedString();

                            fsPhyAddress.Spans.Add(new Span { Text = "Contact Number : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                            fsPhyAddress.Spans.Add(new Span { Text = clientPhysiciansList[selectedIndex].PhoneNo, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });

                            lblPhyPhoneNo.FormattedText = fsPhyAddress;
                            stackLayout.Children.Add(lblPhyPhoneNo);
                        }

                        StackLayout stackLayoutDelete = new StackLayout
                        {
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.EndAndExpand

                        };


                        // The close image is tagged with the physician's UUID, matching the frame.
                        Image plus = new Image
                        {
                            Source = "close_button.png",
                            HeightRequest = 20,
                            WidthRequest = 20,
                            VerticalOptions = LayoutOptions.Start,
                            ClassId = clientPhysiciansList[selectedIndex].UUID

                        };

                        stackLayoutDelete.Children.Add(plus);
                        grid.Children.Add(stackLayout, 0, 0);
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        grid.Children.Add(stackLayoutDelete, 1, 0);
                        // Other-physician cards use tappedDeleteOtherPhysicians, not the
                        // tappedDeletePhysicians recognizer used by the provider and primary
                        // cards.
                        plus.GestureRecognizers.Add(tappedDeleteOtherPhysicians);
                        frame.Content = grid;

                        // Here the removal comes before the card is attached, which still works
                        // because the card is complete and later steps read only frame.ClassId.
                        clientPhysiciansList.RemoveAt(selectedIndex);

                        try
                        {
                            // The duplicate check looks only at reqOtherPhysiciansData, not at
                            // reqPhysiciansData. A null referralUUID in the list throws into the
                            // empty catch and skips the add.
                            if (reqOtherPhysiciansData.Where(arg => arg.referralUUID.Equals(frame.ClassId)).ToList().Count == 0)
                            {
                                ReqPhysiciansData model = new ReqPhysiciansData
                                {
                                    referralUUID = frame.ClassId
                                };

                                reqOtherPhysiciansData.Add(model);
                            }
                        }
                        catch (Exception ex)
                        {

                        }

                        // The card is attached after the UUID is recorded, so a failure in the
                        // record step still shows the card.
                        stackMedicarePlan.Children.Add(frame);
                        // In this handler Unfocus comes before the dropdown is closed. The
                        // selection is then cleared, with SelectedIndex set to -1 last.
                        picker.Unfocus();
                        picker.IsDropDownOpen = false;

                        picker.SelectedItem = null;
                        picker.SelectedValue = string.Empty;
                        selectedIndex = -1;
                        picker.SelectedIndex = -1;
                        selectedIndex = -1;

                    }
                }
                catch (InvalidOperationException invalidOperation)
                {
                    // An InvalidOperationException resets the selection. An out-of-range index or
                    // any other exception falls to the general catch and leaves the picker as it
                    // is.
                    picker.SelectedItem = null;
                    picker.SelectedValue = string.Empty;
                    picker.IsDropDownOpen = false;
                    picker.SelectedIndex = -1;
                    selectedIndex = -1;

                }
                catch (System.Exception exception)
                { }
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// This handles a healthcare-provider pick from pickPhysicians. It adds a card like the
        /// linked providers' ones under the combo, takes the provider out of clientPhysiciansList,
        /// and records its UUID once in reqPhysiciansData. A SelectedIndex of -1 is ignored.
        /// </summary>
        private void PickPhysicians_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SfComboBox pickProvider = (SfComboBox)sender;
                Grid gridLayout = (Grid)pickProvider.Parent;
                // This has the same layout precondition as the other handlers: pos from root must
                // also index the parent grid, and the next child must be the card StackLayout.
                int pos = root.Children.IndexOf(pickProvider);
                StackLayout stackCards = (StackLayout)gridLayout.Children[pos + 1];

                Int32 selectedIndex = pickProvider.SelectedIndex;
                pickProvider.TextColor = Color.Transparent;
                // This handler has no inner try, so any exception, including one from the
                // duplicate check, goes to the single outer catch and skips the picker reset.
                if (selectedIndex > -1)
                {
                    // The entry is read once into provider, so every card field comes from the
                    // same object.
                    ClientAboutReferrals provider = clientPhysiciansList[selectedIndex];

                    Frame frame = new Frame
                    {
                        HasShadow = false,
                        BorderColor = Color.FromHex("#393939"),
                        BackgroundColor = Color.White,
                        ClassId = provider.UUID
                    };

                    StackLayout stackLayout = new StackLayout
                    {
                        HorizontalOptions = LayoutOptions.Fill
                    };

                    Grid grid = new Grid
                    {
                        HorizontalOptions = LayoutOptions.Fill
                    };

                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    // The name row is labelled from CompanyName. If CompanyName, every address
                    // part and PhoneNo are all blank, the card holds only the close image.
                    if (!string.IsNullOrWhiteSpace(provider.CompanyName))
                    {
                        Label lblName = addElements.addLabelsPastVisit();
                        FormattedString fsName = new FormattedString();
                        fsName.Spans.Add(new Span { Text = "Hospital Name: ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                        fsName.Spans.Add(new Span { Text = provider.CompanyName, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                        lblName.FormattedText = fsName;
                        stackLayout.Children.Add(lblName);
                    }

                    // The same six parts are filtered in one pass. For example, parts "5 Oak Rd",
                    // "", "Dover", null, "", "19901" leave "5 Oak Rd, Dover, 19901".
                    var address = new List<string> { provider.AddressLine1, provider.AddressLine2, provider.City, provider.State, provider.Country, provider.Zip }.Where(part => !string.IsNullOrWhiteSpace(part)).ToList();
                    // The address label is created only when there is something to show, unlike
                    // the other handlers, which always build it.
                    if (address.Count > 0)
                    {
                        Label lblAddress = addElements.addLabelsPastVisit();
                        FormattedString fsAddress = new FormattedString();
                        fsAddress.Spans.Add(new Span { Text = "Address: ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                        fsAddress.Spans.Add(new Span { Text = String.Join(", ", address), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                        lblAddress.FormattedText = fsAddress;
                        stackLayout.Children.Add(lblAddress);
                    }

                    if (!string.IsNullOrWhiteSpace(provider.PhoneNo))
                    {
                        Label lblPhone = addElements.addLabelsPastVisit();
                        FormattedString fsPhone = new FormattedString();
                        fsPhone.Spans.Add(new Span { Text = "Contact Number: ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                        fsPhone.Spans.Add(new Span { Text = provider.PhoneNo, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                        lblPhone.FormattedText = fsPhone;
                        stackLayout.Children.Add(lblPhone);
                    }

                    StackLayout stackLayoutDelete = new StackLayout
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.EndAndExpand
                    };

                    // The close image carries the provider UUID, as on the linked providers' cards.
                    Image delete = new Image
                    {
                        Source = "close_button.png",
                        HeightRequest = 20,
                        WidthRequest = 20,
                        VerticalOptions = LayoutOptions.Start,
                        ClassId = provider.UUID
                    };

                    stackLayoutDelete.Children.Add(delete);
                    // tappedDeletePhysicians is shared with the primary-physician card's close
                    // image.
                    delete.GestureRecognizers.Add(tappedDeletePhysicians);
                    grid.Children.Add(stackLayout, 0, 0);
                    // Only the column is added here. Unlike the other handlers, the grid gets no
                    // second row definition.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                    grid.Children.Add(stackLayoutDelete, 1, 0);
                    frame.Content = grid;

                    // Removing the entry shifts every later index in clientPhysiciansList down by
                    // one, and that list is also what the other two physician handlers index.
                    clientPhysiciansList.RemoveAt(selectedIndex);
                    stackCards.Children.Add(frame);

                    // A null referralUUID already in reqPhysiciansData makes Equals throw into the
                    // outer catch. The card is already attached at that point and the picker keeps
                    // its selection.
                    if (reqPhysiciansData.Where(arg => arg.referralUUID.Equals(frame.ClassId)).ToList().Count == 0)
                    {
                        reqPhysiciansData.Add(new ReqPhysiciansData { referralUUID = frame.ClassId });
                    }

                    // The picker is cleared so the next pick raises SelectedIndexChanged again.
                    // The -1 this sets does nothing in the guard above beyond the text colour.
                    pickProvider.IsDropDownOpen = false;
                    pickProvider.Unfocus();
                    pickProvider.SelectedItem = null;
                    pickProvider.SelectedValue = string.Empty;
                    pickProvider.SelectedIndex = -1;
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Handles the primary-physician pick. It puts one card in a new margin-wrapped StackLayout
        /// placed in a new root row after the picker, stores the UUID in strPrimaryPhysicianUUID
        /// instead of a request list, removes the physician from clientPhysiciansList, and then
        /// hides addPrimaryPhysician and disables the picker.
        /// </summary>
        private void PickPrimaryPhy_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                SfComboBox picker = (SfComboBox)sender;
                Grid gridLayout = (Grid)picker.Parent;
                // pos is the picker's child index in root.Children. Further down it is used as a
                // row number, not as a child index.
                int pos = root.Children.IndexOf(picker);

                Int32 selectedIndex = picker.SelectedIndex;
                picker.TextColor = Color.Transparent;

                // This container is created on every call, including -1 calls, but it is only
                // added to root when a physician is picked.
                StackLayout stackMedicarePlan = new StackLayout
                {
                    Margin = new Thickness(15.0, 15.0, 15.0, 15.0),
                    HorizontalOptions = LayoutOptions.Fill
                };

                try
                {
                    if (selectedIndex > -1)
                    {

                        // The frame's ClassId holds the UUID, which is also stored in
                        // strPrimaryPhysicianUUID.
                        Frame frame = new Frame
                        {
                            HasShadow = false,
                            BorderColor = Color.FromHex("#393939"),
                            BackgroundColor = Color.White,
                            ClassId = clientPhysiciansList[selectedIndex].UUID
                        };

                        StackLayout stackLayout = new StackLayout
                        {
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        Grid grid = new Grid
                        {
                            HorizontalOptions = LayoutOptions.Fill
                        };

                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });


                        Label lblPhyName = addElements.addLabelsPastVisit();

                        FormattedString fsPhyName = new FormattedString();
                        // The name row appears only when physicianName is not blank.
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].physicianName))
                        {
                            fsPhyName.Spans.Add(new Span { Text = "Physician Name : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                            fsPhyName.Spans.Add(new Span { Text = clientPhysiciansList[selectedIndex].physicianName, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });

                            lblPhyName.FormattedText = fsPhyName;
                            stackLayout.Children.Add(lblPhyName);
                        }

                        // The address row depends on AddressLine1 alone. A physician with City
                        // "Springfield" and Zip "62704" but a blank AddressLine1 shows no address.
                        // When the row is built, AddressLine1 is already in the list, so the count
                        // check inside always passes.
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].AddressLine1))
                        {
                            Label lblPhyAddress = addElements.addLabelsPastVisit();

                            var address = new List<string>();
                            if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].AddressLine1))
                            {
                                address.Add(clientPhysiciansList[selectedIndex].AddressLine1);
                            }
                            if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].AddressLine2))
                            {
                                address.Add(clientPhysiciansList[selectedIndex].AddressLine2);
                            }
                            if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].City))
                            {
                                address.Add(clientPhysiciansList[selectedIndex].City);
                            }
                            if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].State))
                            {
                                address.Add(clientPhysiciansList[selectedIndex].State);
                            }
                            if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].Country))
                            {
                                address.Add(clientPhysiciansList[selectedIndex].Country);
                            }
                            if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].Zip))
                            {
                                address.Add(clientPhysiciansList[selectedIndex].Zip);
                            }

                            FormattedString fsPhyAddress = new FormattedString();

                            fsPhyAddress.Spans.Add(new Span { Text = "Address : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                            fsPhyAddress.Spans.Add(new Span { Text = String.Join(", ", address), FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });

                            lblPhyAddress.FormattedText = fsPhyAddress;

                            if (address.Count > 0)
                            {
                                stackLayout.Children.Add(lblPhyAddress);
                            }
                        }

                        // The phone row appears only when PhoneNo is not blank.
                        if (!string.IsNullOrWhiteSpace(clientPhysiciansList[selectedIndex].PhoneNo))
                        {
                            Label lblPhyPhoneNo = addElements.addLabelsPastVisit();
                            FormattedString fsPhyAddress = new FormattedString();

                            fsPhyAddress.Spans.Add(new Span { Text = "Contact Number : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                            fsPhyAddress.Spans.Add(new Span { Text = clientPhysiciansList[selectedIndex].PhoneNo, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });

                            lblPhyPhoneNo.FormattedText = fsPhyAddress;
                            stackLayout.Children.Add(lblPhyPhoneNo);
                        }

                        StackLayout stackLayoutDelete = new StackLayout
                        {
                            VerticalOptions = LayoutOptions.Center,
                            HorizontalOptions = LayoutOptions.EndAndExpand

                        };

                        // The UUID is stored before RemoveAt, while the index still points at this
                        // physician. No reqPhysiciansData entry is made for the primary.
                        strPrimaryPhysicianUUID = clientPhysiciansList[selectedIndex].UUID;
                        Image plus = new Image
                        {
                            Source = "close_button.png",
                            HeightRequest = 20,
                            WidthRequest = 20,
                            VerticalOptions = LayoutOptions.Start,
                            ClassId = clientPhysiciansList[selectedIndex].UUID

                        };

                        stackLayoutDelete.Children.Add(plus);
                        grid.Children.Add(stackLayout, 0, 0);
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        grid.Children.Add(stackLayoutDelete, 1, 0);
                        // This uses the same tappedDeletePhysicians instance as the provider
                        // cards, so both kinds of card reach one tap handler that has only the
                        // image's ClassId to tell them apart.
                        plus.GestureRecognizers.Add(tappedDeletePhysicians);
                        frame.Content = grid;

                        stackMedicarePlan.Children.Add(frame);
                        // root gains an auto row, and the card container goes in column 0 at row
                        // pos + 1. That is the row after the picker only when the picker's child
                        // index equals its row: a picker that is child 3 in row 3 puts the card in
                        // row 4. If row pos + 1 already has an element, both share the cell.
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        clientPhysiciansList.RemoveAt(selectedIndex);
                        root.Children.Add(stackMedicarePlan, 0, pos + 1);
                        // Nothing in this handler re-enables the picker or shows
                        // addPrimaryPhysician again, so after one pick no second primary can be
                        // chosen through this picker.
                        addPrimaryPhysician.IsVisible = false;
                        picker.IsEnabled = false;
                        picker.Unfocus();
                        picker.SelectedItem = null;
                        picker.SelectedValue = string.Empty;
                        picker.IsDropDownOpen = false;
                        // SelectedIndex is reset last. A call this raises hits the -1 guard after
                        // the card is already in place.
                        picker.SelectedIndex = -1;
                        selectedIndex = -1;

                    }
                }
                catch (InvalidOperationException invalidOperation)
                {
                    // An InvalidOperationException resets the selection. If it was thrown after
                    // the root row was added, that row stays. Other exceptions leave the picker as
                    // it is.
                    picker.SelectedItem = null;
                    picker.SelectedValue = string.Empty;
                    picker.IsDropDownOpen = false;
                    picker.SelectedIndex = -1;
                    selectedIndex = -1;

                }
                catch (System.Exception exception)
                { }
            }
            catch (Exception ex)
            { }
        }

    }
}
