/*
 * Builds and runs the medical-contacts part of the recurring-assessment demographics page. The two
 * add buttons log a Segment event and push a physician page. GetMedicalContacts takes the contact
 * left in DBHelper._sqlite.CareClientAddresses.guidResult, rebuilds the field views of every row
 * in a given grid from it, and clears that shared result. TappedRadioBtn_Tapped and
 * CheckBoxBtn_Tapped flip image-based radio buttons and check boxes by comparing image source
 * strings, and the radio handler also sets the care-delivery strings and the visibility of
 * stackCareDAddress and btnUpdateAdddress. The create* helpers return white, borderless two-column
 * frames that pair a bold caption with a value, and createRadioGroupThree lays out radio groups
 * three to a row.
 */
using SignaturePad.Forms;
using System;
using System.Collections.Generic;
using QualaVio.Models.OtherModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using Syncfusion.XForms.ComboBox;
using QualaVio.Utils;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    public partial class Demographics_Rec : ContentPage
    {
        // Field captions of the other-contact rows, and the arguments AddAddress is opened with.
        string strMiddleName = "Middle name", strEmail = "Email", strBillingAddress = "Billing Address", strPhysWord = "Physical Address";
        /// <summary>
        /// Passed unchanged as the fifth AddAddress argument in GetMedicalContacts; inside
        /// createRadioGroupThree a local q hides it.
        /// </summary>
        int q = 0;

        private void AddPrimaryPhysician_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The tap is logged against the user's phone and email before navigating, so the
                // event is recorded even if the push then fails.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on add primary physician", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Function ", "Demographics_Rec/AddPrimaryPhysician_Clicked" } });
                // PushAsync is not awaited, so the handler returns once navigation starts, and
                // only exceptions raised while building the page or starting the push reach the
                // catch.
                Navigation.PushAsync(new Demographics.AddPrimaryPhysicians(z));
            }
            catch (Exception ex)
            {
                // A failure is only sent to analytics with its stack trace and message; the user
                // sees nothing and stays on this page.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Function ", "Demographics_Rec/AddPrimaryPhysician_Clicked" }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }

        private void AddPhysician_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Follows the same pattern as the primary physician button, but logs its own event
                // name and opens the other-physicians page with the same z.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on add other physician", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Function ", "Demographics_Rec/AddPhysician_Clicked" } });
                Navigation.PushAsync(new Demographics.AddOtherPhysicians(z));
            }
            catch (Exception ex)
            {
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Function ", "Demographics_Rec/AddPhysician_Clicked" }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }
        }

        /// <summary>
        /// Fills every row of root from the contact in the shared guidResult. Each child of root
        /// must be a Layout&lt;View&gt; with at least fourteen children, because slots 1 to 13 are
        /// replaced in place. A shorter row throws ArgumentOutOfRangeException, which ends the loop
        /// and goes to the catch, so earlier rows stay rebuilt. indices is handed on to the
        /// contact-type picker and to AddAddress.
        /// </summary>
        public async Task GetMedicalContacts(Grid root, int indices)
        {
            try
            {
                // A fixed half-second pause comes before the shared store is read.
                await System.Threading.Tasks.Task.Delay(500);

                // When the store holds addresses, AddAddress is opened with the current result.
                // The awaited PushAsync completes once that page is shown, not when it closes, so
                // the next line reads guidResult right after the push.
                if (DBHelper._sqlite.CareClientAddresses.Count != 0)
                {
                    CareClientOtherContacts contact = (CareClientOtherContacts)DBHelper._sqlite.CareClientAddresses.guidResult;
                    await Navigation.PushAsync(new AddAddress(93, contact, 0, "", q, 1, indices, true, false, strPhysWord, true));//to call AddAddress
                }
                // Read once and reused for every row, so all rows of root show the same contact. A
                // null result leaves the text fields empty and sets the phone and fax codes to
                // +00.
                var selectedContact = (CareClientOtherContacts)DBHelper._sqlite.CareClientAddresses.guidResult;
                // Because the result is cleared here, a later call with no new result builds its
                // rows from null.
                DBHelper._sqlite.CareClientAddresses.guidResult = null;//for clearing guid result

                for (int j = 0; j < root.Children.Count; j++)
                {
                    var otherCareContactAlso = selectedContact;
                    ((Layout<View>)root.Children[j]).Children[1] = addElements.createPickerFrameA("Contact Type", "", 5, otherCareContactAlso?.ContactType == null ? "" : otherCareContactAlso.ContactType, indices);
                    ((Layout<View>)root.Children[j]).Children[2] = addElements.createEnterFrame("First name", 1, otherCareContactAlso?.FirstName == null ? "" : otherCareContactAlso.FirstName);
                    ((Layout<View>)root.Children[j]).Children[3] = addElements.createEnterFrame(strMiddleName, 2, otherCareContactAlso?.MiddleName == null ? "" : otherCareContactAlso.MiddleName);
                    ((Layout<View>)root.Children[j]).Children[4] = addElements.createEnterFrame("Last name", 3, otherCareContactAlso?.LastName == null ? "" : otherCareContactAlso.LastName);
                    ((Layout<View>)root.Children[j]).Children[5] = addElements.createEnterPhoneFrame(new PhoneEntryView() { Title = "Phone #", DisplayModel = true, CountryCodeEntry = otherCareContactAlso?.PhoneCode == null || otherCareContactAlso.PhoneCode == "" ? "+00" : otherCareContactAlso.PhoneCode, PhoneNumberEntry = otherCareContactAlso?.Phone == null || otherCareContactAlso.Phone == "" ? "" : otherCareContactAlso.Phone, PickerPlaceholder = "Choose from Country List", ClassID = "" }, 4);
                    ((Layout<View>)root.Children[j]).Children[6] = addElements.createEnterPhoneMultilineFrame(new PhoneEntryView() { Title = "Fax #", DisplayModel = true, CountryCodeEntry = otherCareContactAlso?.FaxCode == null || otherCareContactAlso.FaxCode == "" ? "+00" : otherCareContactAlso.FaxCode, PhoneNumberEntry = otherCareContactAlso?.Fax == null || otherCareContactAlso.Fax == "" ? "" : otherCareContactAlso.Fax, PickerPlaceholder = "Choose from Country List", ClassID = "" }, 5);
                    ((Layout<View>)root.Children[j]).Children[7] = addElements.createEnterFrame(strEmail, 6, otherCareContactAlso?.Emailid == null ? "" : otherCareContactAlso.Emailid);
                    ((Layout<View>)root.Children[j]).Children[8] = addElements.createCheckBox((otherCareContactAlso?.IsPayor == null || otherCareContactAlso.IsPayor == "Yes") ? true : false, "This is a payor.", 7);
                    // A null IsPayor counts as Yes for both the check box and
                    // addElements.payorCheck. This line only ever sets the flag to true, so a row
                    // with No leaves an earlier true in place.
                    if ((otherCareContactAlso?.IsPayor == null || otherCareContactAlso.IsPayor == "Yes") ? true : false)
                        addElements.payorCheck = true;

                    Label l = new Label();
                    l.Text = strBillingAddress;
                    l.FontAttributes = FontAttributes.Bold;
                    l.HorizontalOptions = LayoutOptions.Start;
                    l.VerticalOptions = LayoutOptions.Center;
                    l.FontSize = 13;
                    l.Margin = new Thickness(0);
                    ((Layout<View>)root.Children[j]).Children[9] = l;

                    // Entries use the "caption,state" form that createRadioGroupThree in this
                    // class splits on commas. The contact's own AddressType comes first and is
                    // checked, so a null AddressType gives an empty checked caption. The two fixed
                    // options follow, unchecked.
                    List<string> secondList = new List<string> { otherCareContactAlso?.AddressType + ",Checked", "Other than Billing Address" + ",Unchecked", "Same as Billing Address" + ",Unchecked" };
                    Grid radioGroup = addElements.createRadioGroupThree(secondList, tappedRadioBtn, "ResButtons");
                    ((Layout<View>)root.Children[j]).Children[10] = radioGroup;

                    // Built the same way for the care type, with Preferred and Alternate as the
                    // unchecked choices.
                    List<string> thirdRadioList = new List<string> { otherCareContactAlso?.CareType + ",Checked", "Preferred" + ",Unchecked", "Alternate" + ",Unchecked" };
                    Grid thirdRadioGroup = addElements.createRadioGroupThree(thirdRadioList, tappedRadioBtn, "ResButtons");
                    ((Layout<View>)root.Children[j]).Children[11] = thirdRadioGroup;

                    // Builds slot 12 the way createLayout does, except that the same caption
                    // appears in both columns.
                    Frame address = new Frame { BorderColor = Color.White, CornerRadius = 0 };
                    address.BackgroundColor = Color.White;
                    address.Padding = 0;
                    address.HasShadow = false;
                    Grid addressG = new Grid { HorizontalOptions = LayoutOptions.Fill, Margin = new Thickness(30, 10, 20, 0) };
                    addressG.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                    addressG.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                    Label lCare = addElements.addLabels("Other Contact Care Delivery Address", "#000000", 10);
                    Label data_Care = addElements.addLabels("Other Contact Care Delivery Address", "#000000", 10);
                    lCare.HorizontalOptions = LayoutOptions.StartAndExpand;
                    data_Care.XAlign = TextAlignment.Start;
                    lCare.FontAttributes = FontAttributes.Bold;
                    addressG.Children.Add(lCare, 0, 0);
                    addressG.Children.Add(data_Care, 1, 0);
                    address.Content = addressG;
                    ((Layout<View>)root.Children[j]).Children[12] = address;
                    // The one-option group is tagged CareAddress. When the group's grid carries
                    // that tag as its ClassId, TappedRadioBtn_Tapped pushes
                    // CareClientOther_Contacts on a tap of this caption.
                    List<string> careType = new List<string> { "Other Contact Care Delivery Address" + ",Unchecked" };
                    Grid careTypeList = addElements.createRadioGroupThree(careType, tappedRadioBtn, "CareAddress");
                    ((Layout<View>)root.Children[j]).Children[13] = careTypeList;
                }
                DBHelper._sqlite.CareClientAddresses.guidResult = null;//for clearing guid result

            }
            catch (Exception ex)
            {
                // Logged under the AddOtherContactPage function name, so failures of this method
                // show up under that label in analytics.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Utils.Settings.Email }, { "Function ", "Demographics.xaml.cs/AddOtherContactPage" }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message } });
            }

        }

        /// <summary>
        /// Handles taps on any radio row. The sender must be a StackLayout whose parent is the
        /// group Grid, with an Image at child 0 and a Label at child 1, which is the order
        /// createRadioGroupThree adds them. Tapping a checked row unchecks it, so a group can end
        /// with nothing selected. Tapping any other row checks it and unchecks all its siblings.
        /// </summary>
        void TappedRadioBtn_Tapped(object sender, EventArgs e)
        {
            var radioBtn_StackLayoutList = (StackLayout)sender;
            var root = (Grid)radioBtn_StackLayoutList.Parent;
            var indices = root.Children.IndexOf(radioBtn_StackLayoutList);
            var imageIcon = (Image)radioBtn_StackLayoutList.Children[0];
            var textIcon = (Label)radioBtn_StackLayoutList.Children[1];
            // FileImageSource.ToString gives "File: " plus the file name, so this matches only the
            // checked icon file; any other source counts as unchecked.
            if (imageIcon.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                imageIcon.Source = "NU_radio_unchecked.png";
                // Both branches clear the same state, so unchecking a row in any group hides
                // stackCareDAddress and resets both strings, whatever the group's ClassId.
                if (root.ClassId.Equals("CareAddress"))
                {
                    stackCareDAddress.IsVisible = false;
                    strIsCareAsSamePrimaryAdd = "";
                    strCareDeliveryAddessType = "";
                }
                else
                {
                    stackCareDAddress.IsVisible = false;
                    strIsCareAsSamePrimaryAdd = "";
                    strCareDeliveryAddessType = "";
                }

                // Unchecking the care-delivery caption also hides the update button.
                if (textIcon.Text.Contains("Other Contact Care Delivery Address"))
                {
                    btnUpdateAdddress.IsVisible = false;
                }
            }
            else
            {
                // Every child of the group is cast to StackLayout. Any other child type throws
                // InvalidCastException here, and this handler has no catch.
                for (int i = 0; i < root.Children.Count; i++)
                {
                    var imageQ = (Image)((StackLayout)root.Children[i]).Children[0];
                    if (i == indices)
                    {
                        imageQ.Source = "NU_checked_radio.png";
                        // Only the CareAddress group maps captions to state.
                        // strIsCareAsSamePrimaryAdd becomes "no", "yes" or "", and
                        // strCareDeliveryAddessType takes the caption; for example, tapping "Same
                        // as Billing Address" gives "yes" and that caption.
                        if (root.ClassId.Equals("CareAddress"))
                        {

                            if (textIcon.Text.Equals("Other than Billing Address"))
                            {
                                stackCareDAddress.IsVisible = true;
                                strIsCareAsSamePrimaryAdd = "no";
                            }
                            else if (textIcon.Text.Equals("Same as Billing Address"))
                            {
                                stackCareDAddress.IsVisible = false;
                                strIsCareAsSamePrimaryAdd = "yes";
                            }
                            else if (textIcon.Text.Contains("Other Contact Care Delivery Address"))
                            {
                                strIsCareAsSamePrimaryAdd = "";
                                stackCareDAddress.IsVisible = false;
                                // Opens the other-contacts page without awaiting it, and
                                // stackCareDAddress stays hidden.
                                Navigation.PushAsync(new CareClientOther_Contacts(z));
                            }
                            strCareDeliveryAddessType = textIcon.Text;
                        }
                        else
                        {
                            // Any other group, such as the ResButtons groups built in
                            // GetMedicalContacts, clears the care-address state, even when the
                            // tapped caption is "Other than Billing Address".
                            stackCareDAddress.IsVisible = false;
                            strIsCareAsSamePrimaryAdd = "";
                            strCareDeliveryAddessType = "";
                        }

                        // The update button shows for every selection except the care-delivery
                        // caption. This runs once, for the tapped row only.
                        if (textIcon.Text.Contains("Other Contact Care Delivery Address"))
                        {
                            btnUpdateAdddress.IsVisible = false;
                        }
                        else
                        {
                            btnUpdateAdddress.IsVisible = true;
                        }
                    }
                    else
                    {
                        imageQ.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        /// <summary>
        /// A read-only row: the bold heading fills the left half and the data label the right, in
        /// two equal star columns. The grid has a 30,10,20,0 margin and sits inside a white,
        /// borderless, unpadded frame.
        /// </summary>
        public Frame createLayout(string heading, string data)
        {

            Frame frame = new Frame { HasShadow = false };
            frame.BorderColor = Color.White;
            frame.CornerRadius = 0;
            frame.Padding = 0;
            frame.BackgroundColor = Color.White;

            Grid mainG = new Grid { HorizontalOptions = LayoutOptions.Fill, Margin = new Thickness(30, 10, 20, 0) };
            mainG.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mainG.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Label l = addElements.addLabels(heading, "#000000", 10);
            Label data_ = addElements.addLabels(data, "#000000", 10);
            l.HorizontalOptions = LayoutOptions.StartAndExpand;
            l.FontAttributes = FontAttributes.Bold;
            data_.XAlign = TextAlignment.Start;
            mainG.Children.Add(l, 0, 0);
            mainG.Children.Add(data_, 1, 0);
            frame.Content = mainG;
            return frame;
        }

        /// <summary>
        /// The same row with a disabled input: "Office Notes" gets a disabled Editor that grows as
        /// its text changes, and every other heading a disabled Entry. heading must not be null,
        /// because heading.Equals is called on it.
        /// </summary>
        public Frame createLayoutEditText(string heading, string data)
        {

            Frame frame = new Frame { HasShadow = false };
            frame.BorderColor = Color.White;
            frame.CornerRadius = 0;
            frame.Padding = 0;
            frame.BackgroundColor = Color.White;

            Grid mainG = new Grid { HorizontalOptions = LayoutOptions.Fill, Margin = new Thickness(30, 10, 20, 0) };
            mainG.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mainG.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Label l = addElements.addLabels(heading, "#000000", 10);
            Label data_ = addElements.addLabels(data, "#000000", 10);
            if (heading.Equals("Office Notes"))
            {
                l.VerticalOptions = LayoutOptions.Center;
            }
            else
            {
                l.HorizontalOptions = LayoutOptions.StartAndExpand;
            }
            data_.XAlign = TextAlignment.Start;
            l.FontAttributes = FontAttributes.Bold;


            Frame frame2 = new Frame();
            frame2.Padding = 0;
            frame2.BorderColor = Color.FromHex("#dedede");
            frame2.BackgroundColor = Color.White;
            Editor editor = new Editor { AutoSize = EditorAutoSizeOption.TextChanges, Margin = new Thickness(0, 0, 0, 5), IsEnabled = false, BackgroundColor = Color.White };
            Entry entry = new Entry { IsEnabled = false };

            if (heading.Equals("Office Notes"))
            {
                editor.Text = data;
                mainG.Children.Add(editor, 1, 0);

            }
            else
            {
                entry.Text = data;
                mainG.Children.Add(entry, 1, 0);
            }
            // The heading goes into column 0 after the input control is added, so only the control
            // chosen above sits in column 1.
            mainG.Children.Add(l, 0, 0);
            frame.Content = mainG;
            return frame;
        }

        /// <summary>
        /// Like createLayoutEditText, but the Entry is left enabled, so the value can be edited in
        /// place.
        /// </summary>
        public Frame createLayoutEditTextForAddress(string heading, string data)
        {

            Frame frame = new Frame { HasShadow = false };
            frame.BorderColor = Color.White;
            frame.CornerRadius = 0;
            frame.Padding = 0;
            frame.BackgroundColor = Color.White;

            Grid mainG = new Grid { HorizontalOptions = LayoutOptions.Fill, Margin = new Thickness(30, 10, 20, 0) };
            mainG.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mainG.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Label l = addElements.addLabels(heading, "#000000", 10);
            Label data_ = addElements.addLabels(data, "#000000", 10);
            Entry entry = new Entry { Text = data };
            l.HorizontalOptions = LayoutOptions.StartAndExpand;
            data_.XAlign = TextAlignment.Start;
            l.FontAttributes = FontAttributes.Bold;
            mainG.Children.Add(l, 0, 0);
            mainG.Children.Add(entry, 1, 0);
            frame.Content = mainG;
            return frame;
        }

        /// <summary>
        /// The value label is wrapped in an inner frame with a light blue background, which makes
        /// it a highlighted box in the right column.
        /// </summary>
        public Frame createLayoutFrame(string heading, string data)
        {

            Frame frame = new Frame { HasShadow = false };
            frame.BorderColor = Color.White;
            frame.CornerRadius = 0;
            frame.Padding = 0;
            frame.BackgroundColor = Color.White;

            Grid mainG = new Grid { HorizontalOptions = LayoutOptions.Fill, Margin = new Thickness(30, 10, 20, 0) };
            mainG.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            mainG.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            Label l = addElements.addLabels(heading, "#000000", 10);
            Frame frame1 = new Frame { HasShadow = false };
            frame1.BorderColor = Color.White;
            frame1.BackgroundColor = Color.FromHex("#d4e1f7");
            Label data_ = addElements.addLabels(data, "#000000", 10);
            frame1.Content = data_;
            l.HorizontalOptions = LayoutOptions.StartAndExpand;
            data_.XAlign = TextAlignment.Start;
            l.FontAttributes = FontAttributes.Bold;
            mainG.Children.Add(l, 0, 0);
            mainG.Children.Add(frame1, 1, 0);
            frame.Content = mainG;
            return frame;
        }

        /// <summary>
        /// Toggles between the two check-box images by their FileImageSource text. A source
        /// matching neither is left unchanged, and any exception, such as a sender that is not a
        /// StackLayout, is swallowed so the tap does nothing.
        /// </summary>
        void CheckBoxBtn_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout senderCheckBox = (StackLayout)sender;
                var imageIcon = (Image)senderCheckBox.Children[0];
                if (imageIcon.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    imageIcon.Source = "NU_check_box_Checked.png";
                }
                else if (imageIcon.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    imageIcon.Source = "NU_check_box_Unchecked.png";
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each list entry is "caption,state", and only a state of exactly Checked selects the
        /// checked icon. The text is split on every comma, so a caption containing a comma loses
        /// its tail and takes the next piece as its state, and an entry with no comma throws
        /// IndexOutOfRangeException. id becomes the grid's ClassId, which the tap handler checks.
        /// </summary>
        public Grid createRadioGroupThree(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid q = new Grid();
            q.ClassId = id;
            q.RowSpacing = 0;
            q.ColumnSpacing = 0;
            int s = 0;
            for (int i = 0; i < list.Count; i++)
            {
                StackLayout grid_ = new StackLayout();
                grid_.Orientation = StackOrientation.Horizontal;
                var splitData = list[i].Split(',');
                Label aLabel = addElements.addLabels(splitData[0], "#000000", 9);
                aLabel.VerticalTextAlignment = TextAlignment.Center;
                aLabel.Margin = new Thickness(0, 0, 5, 0);
                string checkedOrNot = "";
                if (splitData[1].Equals("Checked"))
                {
                    checkedOrNot = "NU_checked_radio.png";
                }
                else
                {
                    checkedOrNot = "NU_radio_unchecked.png";
                }
                // The icon is added before the label because TappedRadioBtn_Tapped reads the Image
                // at child 0 and the Label at child 1.
                Image icon = new Image { Source = checkedOrNot, WidthRequest = 20, HeightRequest = 20 };
                grid_.Children.Add(icon);
                // The same recognizer instance is attached to every row, so the tap handler tells
                // rows apart only by sender.
                grid_.GestureRecognizers.Add(radioBtn);
                grid_.Children.Add(aLabel);
                // One Auto row definition is added per item, though three items share a row. For 5
                // items there are 5 definitions but only rows 0 and 1 hold content; the empty Auto
                // rows take no height.
                q.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // Items fill columns 0, 1 and 2, and s moves to the next row after the third. For
                // 5 items, items 0 to 2 go in row 0 and items 3 and 4 in row 1, columns 0 and 1.
                if (i % 3 == 0)
                {
                    q.Children.Add(grid_, 0, s);
                }
                else if (i % 3 == 1)
                {
                    q.Children.Add(grid_, 1, s);
                }
                else
                {
                    q.Children.Add(grid_, 2, s);
                    s++;
                }
            }
            return q;
        }
    }
}
