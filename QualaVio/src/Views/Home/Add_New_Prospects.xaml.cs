/*
 * Drives a four-step form for entering a new client prospect, with personal, address, Medicaid and
 * other-information layouts swapped in and out of layout_content. The Next handler validates the
 * personal step and checks the last-contact service before it advances. The Back handler reverses
 * each move and greys that step's progress bar again. Choice buttons for county, phone ownership
 * and housing keep their selected state in their background colour, with white meaning unselected,
 * and copy the chosen button's text into string fields. Typing a five-character zip code fetches
 * counties and writes them onto a fixed set of county buttons.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.Utils;
using QualaVio.Utils.Models;
using Newtonsoft.Json;
using Segment;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Add_New_Prospects : ContentPage
    {
        string selected_rfr_type;

        /// <summary>
        /// Counties from the latest zip lookup, with empty names dropped; entry i labels the i-th
        /// button in Counties_Layout, so order matters.
        /// </summary>
        List<string> preferredCountyList = new List<string>();

        List<string> countyList = new List<string>();

        /// <summary>
        /// Text of the selected county button, or "" when none; it is kept across zip lookups so a
        /// county still in the new list shows as selected again.
        /// </summary>
        string selected_county = "";

        /// <summary>
        /// Text of the selected Yes/No phone button, or "" when neither is selected.
        /// </summary>
        string selected_hasPhone = "";

        /// <summary>
        /// Text of whichever housing button is selected, or "" when none; the handlers below keep
        /// at most one selected.
        /// </summary>
        string selected_housing_arrangments = "";

        public Add_New_Prospects()
        {
            InitializeComponent();

            // Records a screen view in Segment, using the stored mobile phone as the user id and
            // the email as a property.
            Analytics.Client.Screen(Settings.MobilePhone, "Add New Prospect", new Segment.Model.Properties()
            {
                { "User Email",  Settings.Email }
            });

            // Only the personal layout stays in layout_content at start; the other three are
            // removed here and added back one at a time as Next advances.
            layout_content.Children.Remove(layout_address);
            layout_content.Children.Remove(layout_medicaid);
            layout_content.Children.Remove(layout_other);

                // RGB 33, 25, 76 is the same colour as hex #21194c, the selected background used
                // below, so unselected buttons show their text in the selection colour.
                btn_alone.TextColor = Color.FromRgb(33, 25, 76);
                btn_personal_care.TextColor = Color.FromRgb(33, 25, 76);
                btn_hospital.TextColor = Color.FromRgb(33, 25, 76);
                btn_yes.TextColor = Color.FromRgb(33, 25, 76);
                btn_no.TextColor = Color.FromRgb(33, 25, 76);
                btn_other.TextColor = Color.FromRgb(33, 25, 76);
                btn_relatives.TextColor = Color.FromRgb(33, 25, 76);
                btn_nursing_home.TextColor = Color.FromRgb(33, 25, 76);
                btn_rfr_source.TextColor = Color.FromRgb(33, 25, 76);
                btn_rfr_caregiver.TextColor = Color.FromRgb(33, 25, 76);
                btn_rfr_client.TextColor = Color.FromRgb(33, 25, 76);

                // Each step icon starts as its disabled image; Back resets the icons to these
                // names with a .png suffix.
                others_image.Source = "prospect_other_info_disable";
                medicaid_image.Source = "prospect_medicaid_disable";
                address_image.Source = "prospect_address_disable";

            clientList1.ItemTemplate = CreateReferralItemTemplate();
        }

        /// <summary>
        /// Next button handler. The step that runs depends on which layout is visible, checked in
        /// the order personal, address, Medicaid; if none of them is visible, the prospect is
        /// submitted. A button text of "CANCEL" or "Cancel" is checked first and simply pops the
        /// page.
        /// </summary>
        private async void Handle_Clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            if (btn_next.Text == "CANCEL" || btn_next.Text == "Cancel")
            {
                await Navigation.PopAsync();
            }
            else if (layout_personal.IsVisible)
            {
                // The busy overlay stays up while the page validates and calls the service, and
                // each exit from this branch hides it again. The referral overlay is closed so it
                // cannot stay open over the next step.
                OverlayVisible(true);
                overlay_referrals.IsVisible = false;
                // The phone must be non-blank and pass CheckISValidPhone, while first and last
                // name only need to be non-blank.
                bool check_hasPhone = CheckISValidPhone(entry_home_phone.Text);
                if (string.IsNullOrWhiteSpace(entry_first_name.Text) || string.IsNullOrWhiteSpace(entry_last_name.Text) || string.IsNullOrWhiteSpace(entry_home_phone.Text) || check_hasPhone == false)
                {

                    // Pink marks a blank required field and AliceBlue restores a filled one. The
                    // phone field is coloured by blankness only, so a non-blank number that fails
                    // the phone check stays AliceBlue while the alert still appears.
                    if (string.IsNullOrWhiteSpace(entry_first_name.Text))
                    {
                        entry_first_name.BackgroundColor = Color.LightPink;
                    }
                    else
                    {
                        entry_first_name.BackgroundColor = Color.AliceBlue;
                    }

                    if (string.IsNullOrWhiteSpace(entry_last_name.Text))
                    {
                        entry_last_name.BackgroundColor = Color.LightPink;
                    }
                    else
                    {
                        entry_last_name.BackgroundColor = Color.AliceBlue;

                    }

                    if (string.IsNullOrWhiteSpace(entry_home_phone.Text))
                    {

                        entry_home_phone.BackgroundColor = Color.LightPink;
                    }
                    else
                    {
                        entry_home_phone.BackgroundColor = Color.AliceBlue;
                    }

                    await DisplayAlert("Alert", "Please enter the required information.", TranslateExtension.GetValueFromDictionary("OK_label"));
                    OverlayVisible(false);
                    return;
                }
                // Email is optional: a blank entry skips the format check, and anything else must
                // pass ValidateOnlyEmail before the form moves on.
                if (!(string.IsNullOrWhiteSpace(entry_email.Text)))
                {
                    if (!(ValidateOnlyEmail(entry_email.Text)))
                    {
                        await DisplayAlert("Alert", "Please enter the valid email.", TranslateExtension.GetValueFromDictionary("OK_label"));
                        OverlayVisible(false);
                        return;
                    }
                }

                // A "FAILURE" or "NOT AUTHORIZED" status, or a null payload, stops the flow only
                // when UserLogoutAfterunauthorizedAccess returns true, and then the app logs out.
                // Otherwise execution falls through and the address step is still shown.
                var last_contact = await GetLastContactDetails();
                if (last_contact.serviceStatus == "FAILURE" || last_contact.serviceStatus == "NOT AUTHORIZED" || last_contact.payload == null)
                {
                    OverlayVisible(false);
                    if (await UserLogoutAfterunauthorizedAccess(last_contact.serviceStatus))
                    {
                        ((App)Xamarin.Forms.Application.Current).ForceLogoutApp();
                        return;
                    }
                }

                OverlayVisible(false);
                // Hides and removes the personal layout, adds and shows the address layout, and
                // turns the first progress bar green before counties_layout runs.
                layout_personal.IsVisible = false;
                boxview_1.Color = Color.FromHex("#5ECB4D");
                layout_content.Children.Add(layout_address);
                layout_address.IsVisible = true;
                layout_content.Children.Remove(layout_personal);
                counties_layout();
            }
            else if (layout_address.IsVisible)
            {
                // The address layout is hidden but stays in layout_content. The Medicaid layout is
                // added, and a loading overlay covers the page for 1.5 seconds before it is hidden
                // again.
                layout_address.IsVisible = false;
                boxview_2.Color = Color.FromHex("#5ECB4D");
                layout_content.Children.Add(layout_medicaid);
                indicator2.IsRunning = true;
                loadingLabel.IsVisible = true;
                overlay.IsVisible = true;
                await Task.Delay(1500);
                overlay.IsVisible = false;
            }
            else if (layout_medicaid.IsVisible)
            {

                // This is the last forward move: afterwards the Next button reads "Cancel", so its
                // next tap pops the page through the first branch.
                layout_medicaid.IsVisible = false;
                boxview_3.Color = Color.FromHex("#5ECB4D");
                layout_content.Children.Add(layout_other);
                btn_next.Text = "Cancel";

            }
            else
            {
                // The success alert and pop happen only when GetNewClientProspect returns true; on
                // false the page stays as it is.
                if (await GetNewClientProspect())
                {
                    await DisplayAlert("Success", "Congratulations, you have just added a new client prospect !", TranslateExtension.GetValueFromDictionary("OK_label"));
                    await Navigation.PopAsync();
                }
            }

        }

        /// <summary>
        /// Replaces the whole main page with profileHome instead of pushing it, so this page and
        /// the navigation stack behind it are discarded.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Xamarin.Forms.Application.Current.MainPage = new profileHome();
        }

        private void ClickNotifications(object sender, EventArgs e)
        {
            // The push is not awaited, so the handler returns before navigation finishes.
            Navigation.PushAsync(new Notifications.Notification_Form());
        }

        /// <summary>
        /// Back button handler, mirroring Handle_Clicked. From the personal step it leaves the
        /// page. From any later step it restores the previous layout, greys that step's progress
        /// bar and resets its icon to the disabled image.
        /// </summary>
        private void Handle_Clicked_1(object sender, EventArgs e)
        {
            var button = (Button)sender;
            if (layout_personal.IsVisible)
            {
                Navigation.PopAsync();
            }
            else if (layout_address.IsVisible)
            {
                layout_address.IsVisible = false;

                layout_content.Children.Add(layout_personal);
                layout_content.Children.Remove(layout_address);

                layout_personal.IsVisible = true;
                boxview_1.Color = Color.Gray;
                address_image.Source = "prospect_address_disable.png";
            }
            else if (layout_medicaid.IsVisible)
            {
                layout_medicaid.IsVisible = false;
                layout_content.Children.Remove(layout_medicaid);
                layout_content.Children.Add(layout_address);
                layout_address.IsVisible = true;
                boxview_2.Color = Color.Gray;
                medicaid_image.Source = "prospect_medicaid_disable.png";
            }
            else if (layout_other.IsVisible)
            {
                layout_other.IsVisible = false;
                layout_content.Children.Remove(layout_other);
                layout_content.Children.Add(layout_medicaid);
                layout_medicaid.IsVisible = true;
                // Leaving the last step restores "NEXT", so the forward handler advances again
                // instead of popping the page.
                btn_next.Text = "NEXT";
                boxview_3.Color = Color.Gray;
                others_image.Source = "prospect_other_info_disable.png";
            }
        }

        /// <summary>
        /// Fills the referrer entry from the chosen referral source, showing "lastName firstName"
        /// and storing the uuid in the entry's ClassId so the selected id travels with the entry.
        /// </summary>
        void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // When the selection is cleared, SelectedItem is null and the member access below
                // throws. That case and a wrong item type both land in the catch, which only
                // reports the exception to Segment.
                var item = (JsonResponseGet_RfrSources)e.SelectedItem;
                entry_referrar.Text = item.lastName + " " + item.firstName;
                ((Xamarin.Forms.Element)entry_referrar).ClassId = item.uuid;
                entry_referrar.IsVisible = true;
                overlay_referrals.IsVisible = false;

            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    { "User Email", Settings.Email }, {"Exception Code ", ex.StackTrace },{"Exception Message ", ex.Message }
                });
            }
        }

        /// <summary>
        /// Runs on every keystroke, but a lookup starts only when the zip has exactly five
        /// characters. For example, "1234" does nothing, while "12345" clears the old counties and
        /// fetches new ones.
        /// </summary>
        void Handle_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(entry_zip_code.Text) && entry_zip_code.Text.Length == 5)
            {
                preferredCountyList.Clear();
                // The call is not awaited, so the handler returns before the county buttons are
                // refreshed.
                CallServiceGetCountyList();
            }
        }

        /// <summary>
        /// Loads counties for the entered zip into preferredCountyList and maps them onto the
        /// existing buttons in Counties_Layout. The label and button grid are hidden when the
        /// service returns no list, or only empty names.
        /// </summary>
        public async Task CallServiceGetCountyList()
        {
            List<string> counties;
            List<string> stateList;
            (counties, stateList) = await GetCountyList();

            if (counties != null)
            {
                // Empty strings are dropped, so for ["A", "", "B"] two buttons are filled, not
                // three.
                foreach (var y in counties)
                {
                    if (y != "")
                        preferredCountyList.Add(y);
                }

                if (preferredCountyList != null)
                {
                    if (preferredCountyList.Count > 0)
                    {
                        lbl_county.IsVisible = true;
                        Counties_Layout.IsVisible = true;

                        // Every button is hidden first, so buttons left over from a longer
                        // previous list do not stay visible.
                        for (int i = 0; i < Counties_Layout.Children.Count; i++)
                        {
                            ((Button)Counties_Layout.Children[i]).IsVisible = false;
                        }

                        // Counties_Layout must hold at least as many children as there are
                        // counties, and each child must be a Button, or the index or the cast
                        // throws.
                        for (int i = 0; i < preferredCountyList.Count; i++)
                        {
                            ((Button)Counties_Layout.Children[i]).IsVisible = true;
                            ((Button)Counties_Layout.Children[i]).Text = preferredCountyList[i].ToString();

                            // Re-applies the highlight to a county selected before the zip changed
                            // and clears it from the rest.
                            if (selected_county == preferredCountyList[i])
                            {
                                ((Button)Counties_Layout.Children[i]).BackgroundColor = Color.FromHex("#21194c");
                                ((Button)Counties_Layout.Children[i]).TextColor = Color.White;
                            }
                            else
                            {
                                ((Button)Counties_Layout.Children[i]).BackgroundColor = Color.White;
                                ((Button)Counties_Layout.Children[i]).TextColor = Color.FromHex("#21194c");
                            }
                        }
                    }
                    else
                    {
                        lbl_county.IsVisible = false;
                        Counties_Layout.IsVisible = false;
                    }
                }
            }
            else
            {
                lbl_county.IsVisible = false;
                Counties_Layout.IsVisible = false;
            }

        }

        /// <summary>
        /// Toggles the referral overlay and the referrer entry in opposite directions, then
        /// requests the referrer list using the overlay heading text; the request is not awaited.
        /// </summary>
        void Handle_Referrer_Clicked(object sender, EventArgs e)
        {
            overlay_referrals.IsVisible = !overlay_referrals.IsVisible;
            entry_referrar.IsVisible = !entry_referrar.IsVisible;
            GetReferrarList(lbl_overlay_rfr_head.Text);
        }

        /// <summary>
        /// Single-choice county selection. Tapping a white button selects it and resets all its
        /// siblings to white, while tapping the selected button clears selected_county to "".
        /// </summary>
        private void Btn_County_Clicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            if (button.BackgroundColor == Color.White)
            {
                button.BackgroundColor = Color.FromHex("#21194c");
                button.TextColor = Color.White;
                selected_county = button.Text;
                // Each child of Counties_Layout is cast to Button here, hidden ones included.
                foreach (Button btn in Counties_Layout.Children)
                {
                    if (btn != button)
                    {
                        btn.BackgroundColor = Color.White;
                        btn.TextColor = Color.FromHex("#21194c");
                    }
                }
            }
            else
            {
                button.BackgroundColor = Color.White;
                button.TextColor = Color.FromHex("#21194c");
                selected_county = "";
            }
        }

        /// <summary>
        /// Yes/No handler for phone ownership. The tapped text is stored first and reset to "" if
        /// the tap deselects. Only the exact text "YES" takes the first branch, so any other text
        /// is handled as the No button.
        /// </summary>
        private void Handle_Clicked_2(object sender, EventArgs e)
        {
            var button = (Button)sender;
            selected_hasPhone = button.Text;
            if (button.Text.Equals("YES"))
            {
                if (button.BackgroundColor == Color.White)
                {
                    button.BackgroundColor = Color.FromHex("#21194c");
                    button.TextColor = Color.White;
                    btn_no.BackgroundColor = Color.White;
                    btn_no.TextColor = Color.FromHex("#21194c");
                }
                else
                {
                    button.BackgroundColor = Color.White;
                    button.TextColor = Color.FromHex("#21194c");
                    selected_hasPhone = "";
                }

            }
            else
            {
                if (button.BackgroundColor == Color.White)
                {
                    button.BackgroundColor = Color.FromHex("#21194c");
                    button.TextColor = Color.White;
                    btn_yes.BackgroundColor = Color.White;
                    btn_yes.TextColor = Color.FromHex("#21194c");
                }
                else
                {
                    button.BackgroundColor = Color.White;
                    button.TextColor = Color.FromHex("#21194c");
                    selected_hasPhone = "";
                }
            }
        }

        /// <summary>
        /// Housing choices form a single-select group of six buttons. Each handler stores its
        /// button's text and, when selecting, resets the other five to white; tapping the selected
        /// button clears the choice.
        /// </summary>
        private void Handle_Clicked_Alone(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // The text is stored before the colour check and overwritten with "" if this tap
            // deselects the button.
            selected_housing_arrangments = button.Text;
            if (button.BackgroundColor == Color.White)
            {
                button.BackgroundColor = Color.FromHex("#21194c");
                button.TextColor = Color.White;
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromHex("#21194c");
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromHex("#21194c");
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromHex("#21194c");
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromHex("#21194c");
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromHex("#21194c");
            }
            else
            {
                button.BackgroundColor = Color.White;
                button.TextColor = Color.FromHex("#21194c");
                selected_housing_arrangments = "";
            }

        }

        /// <summary>
        /// Same pattern as Handle_Clicked_Alone, with btn_alone among the five buttons that get
        /// reset.
        /// </summary>
        private void Handle_Clicked_Relatives(object sender, EventArgs e)
        {
            var button = (Button)sender;
            selected_housing_arrangments = button.Text;
            if (button.BackgroundColor == Color.White)
            {
                button.BackgroundColor = Color.FromHex("#21194c");
                button.TextColor = Color.White;
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromHex("#21194c");
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromHex("#21194c");
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromHex("#21194c");
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromHex("#21194c");
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromHex("#21194c");
            }
            else
            {
                button.BackgroundColor = Color.White;
                button.TextColor = Color.FromHex("#21194c");
                selected_housing_arrangments = "";
            }
        }
        /// <summary>
        /// Same single-select pattern, resetting every housing button except the tapped one.
        /// </summary>
        private void Handle_Clicked_Hospital(object sender, EventArgs e)
        {
            var button = (Button)sender;
            selected_housing_arrangments = button.Text;
            if (button.BackgroundColor == Color.White)
            {
                button.BackgroundColor = Color.FromHex("#21194c");
                button.TextColor = Color.White;
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromHex("#21194c");
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromHex("#21194c");
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromHex("#21194c");
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromHex("#21194c");
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromHex("#21194c");
            }
            else
            {
                button.BackgroundColor = Color.White;
                button.TextColor = Color.FromHex("#21194c");
                selected_housing_arrangments = "";
            }
        }
        /// <summary>
        /// Same single-select pattern; a second tap on the selected button clears
        /// selected_housing_arrangments.
        /// </summary>
        private void Handle_Clicked_Personal_Care(object sender, EventArgs e)
        {
            var button = (Button)sender;
            selected_housing_arrangments = button.Text;
            if (button.BackgroundColor == Color.White)
            {
                button.BackgroundColor = Color.FromHex("#21194c");
                button.TextColor = Color.White;
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromHex("#21194c");
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromHex("#21194c");
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromHex("#21194c");
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromHex("#21194c");
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromHex("#21194c");
            }
            else
            {
                button.BackgroundColor = Color.White;
                button.TextColor = Color.FromHex("#21194c");
                selected_housing_arrangments = "";
            }
        }
        /// <summary>
        /// Same single-select pattern; the white background is the only record of whether this
        /// button was already selected.
        /// </summary>
        private void Handle_Clicked_Nursing_Home(object sender, EventArgs e)
        {
            var button = (Button)sender;
            selected_housing_arrangments = button.Text;
            if (button.BackgroundColor == Color.White)
            {
                button.BackgroundColor = Color.FromHex("#21194c");
                button.TextColor = Color.White;
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromHex("#21194c");
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromHex("#21194c");
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromHex("#21194c");
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromHex("#21194c");
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromHex("#21194c");
            }
            else
            {
                button.BackgroundColor = Color.White;
                button.TextColor = Color.FromHex("#21194c");
                selected_housing_arrangments = "";
            }
        }
    }
}
