/*
 * The page lists a client's physicians, hospitals and other contacts for a recurring assessment,
 * and lets the user add or remove entries by tapping icons. The constructor attaches one shared
 * TapGestureRecognizer per action, so a handler tells which view was tapped only by its sender: an
 * Image whose ClassId holds the record's UUID and whose card is found a fixed number of Parent
 * steps up the tree. Removing a physician or hospital changes only local state: the card leaves
 * its layout, any matching pending request entry is dropped, and the record goes back into the
 * list of choices. Removing a contact first posts its UUID to a web service and drops the card
 * only when the service answers with code "102". The handlers share the root grid, the three combo
 * boxes and the list fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Models.OtherModels;
using QualaVio.Views.Assessments.Recurring_Assessments.Information;
using QualaVio.Utils;
using QualaVio.LocalDB;
using QualaVio.Models.Responses;
using QualaVio.Views.Assessments;
using QualaVio.Models;
using QualaVio.Models.Request_Model;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Syncfusion.XForms.ComboBox;
using static QualaVio.Views.Assessments.Recurring_Assessments.Information.Demographics_Rec;
using QualaVio.Models.Response;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    public partial class Demographics_Rec : ContentPage
    {
        Grid gridCareAddress;
        StackLayout stackOtherBillAdd;
        string strIsCareAsSamePrimaryAdd = string.Empty, strCareDeliveryAddessType = string.Empty;
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();

        public static bool OtherCareContact = false;

        /// <summary>
        /// CallServiceGetClientInfo runs every time the page appears, including when the user comes
        /// back from a page pushed from here, such as AddHospitals.
        /// </summary>
        protected override void OnAppearing()
        {
            CallServiceGetClientInfo();
            base.OnAppearing();
        }
        /// <summary>
        /// While a request runs, this indicator replaces the whole page Content, and the page then
        /// puts a ScrollView around root back in its place.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator()
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        AddElements addElements = new AddElements();
        /// <summary>
        /// The field is static, so all instances share one value and the page built most recently
        /// sets it; it is passed on to AddHospitals.
        /// </summary>
        public static int z;
        int i;
        JsonEmergencyContacts[] listEmergency;
        MedicalContactsList[] medicalContactList;
        DBConnection dBConnection;
        string strReferralType = string.Empty;
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer(), tappedPrimaryPhysicians = new TapGestureRecognizer(), tappedOtherPhysicians = new TapGestureRecognizer(), tappedEmergencyContacts = new TapGestureRecognizer(),
            tappedDeletePhysicians = new TapGestureRecognizer(), tappedDeleteOtherPhysicians = new TapGestureRecognizer(), tappedAddHospitals = new TapGestureRecognizer(), tappedDeleteHospitals = new TapGestureRecognizer(),
            deleteContact_Tapped = new TapGestureRecognizer(), editContact_Tapped = new TapGestureRecognizer();
        /// <summary>
        /// These combo boxes must exist before any delete tap, since the delete handlers reset
        /// them; if one is null, the handler throws and its catch only logs the error.
        /// </summary>
        SfComboBox pickPrimaryPhy, pickOthersPhy, pickHospitals;
        Button btnUpdateAdddress;
        CheckboxGroup checkbox = new CheckboxGroup();
        /// <summary>
        /// These are pending selections keyed by referralUUID; a delete tap removes the first entry
        /// whose referralUUID equals the tapped Image's ClassId.
        /// </summary>
        List<ReqPhysiciansData> reqOtherPhysiciansData = new List<ReqPhysiciansData>();
        List<ReqHospitalsData> reqHospitalsData = new List<ReqHospitalsData>();
        TapGestureRecognizer buttonClicked = new TapGestureRecognizer();
        /// <summary>
        /// clientsReferralList and clientAllHospitalsList are where a deleted record is looked up
        /// by UUID; clientPhysiciansList and clientHospitalsList get that record back if they don't
        /// already hold it.
        /// </summary>
        ObservableCollection<ClientAboutReferrals> clientsReferralList = new ObservableCollection<ClientAboutReferrals>();
        ObservableCollection<ClientAboutReferrals> clientPhysiciansList = new ObservableCollection<ClientAboutReferrals>();
        ObservableCollection<JsonClientHospitalModel> clientHospitalsList = new ObservableCollection<JsonClientHospitalModel>();
        ObservableCollection<JsonClientHospitalModel> clientAllHospitalsList = new ObservableCollection<JsonClientHospitalModel>();
        /// <summary>
        /// Primary physician cards sit directly in root, which is why DeletePhysician_Tapped
        /// removes them from root.Children.
        /// </summary>
        Grid root = new Grid();
        bool isDeletePrimary;
        string strPrimaryPhysicianUUID = string.Empty;
        /// <summary>
        /// DeletePhysician_Tapped makes this "+" visible again once the primary physician card is
        /// removed.
        /// </summary>
        Label addPrimaryPhysician = new Label()
        {
            Text = "+",
            TextColor = Color.FromHex("#FF5A09"),
            FontSize = 50,
            HorizontalOptions = LayoutOptions.EndAndExpand,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(10, 0, 20, 0),
        };
        
        /// <summary>
        /// Each handler is subscribed once per page instance, which lets the same recognizer sit on
        /// many icons without firing twice.
        /// </summary>
        public Demographics_Rec(int index)
        {
            NavigationPage.SetBackButtonTitle(this, "Back");
            InitializeComponent();
            buttonClicked.Tapped += ButtonClicked_Tapped;
            checkBoxBtn.Tapped += CheckBoxBtn_Tapped;
            tappedRadioBtn.Tapped += TappedRadioBtn_Tapped;
            tappedPrimaryPhysicians.Tapped += AddPrimaryPhysician_Clicked;
            // the primary physician's "+" is one view, placed again on each load of the page
            addPrimaryPhysician.GestureRecognizers.Add(tappedPrimaryPhysicians);
            tappedOtherPhysicians.Tapped += AddPhysician_Clicked;
            tappedEmergencyContacts.Tapped += ButtonNewContact_Tapped;
            tappedDeletePhysicians.Tapped += DeletePhysician_Tapped;
            tappedDeleteOtherPhysicians.Tapped += TappedDeleteOtherPhysicians_Tapped;
            tappedDeleteHospitals.Tapped += TappedDeleteHospitals_Tapped;
            tappedAddHospitals.Tapped += TappedAddHospitals_Tapped;
            deleteContact_Tapped.Tapped += DeleteContact_Tapped;
            editContact_Tapped.Tapped += EditContact_Tapped;

            // The referral type starts as "physician" for each new page.
            strReferralType = "physician";
            dBConnection = DBConnection.DefaultManager;
            z = index;
            i = 0;
            Analytics.Client.Screen(Settings.MobilePhone, "Contacts Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
        }

        /// <summary>
        /// If the user cancels the dialog, nothing happens and the page Content is left as it was.
        /// </summary>
        async

        void DeleteContact_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                // ClassId on the delete icon carries the contact's UUID, and this is the only
                // value sent to the service.
                Image img = (Image)sender;
                bool answer = await DisplayAlert("Alert", "Are you sure you want to delete this contact?", "Delete", "Cancel");

                if (answer == true)
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Click on delete contact", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "UUID", img.ClassId }, { "Function", "Demographics_Rec/DeleteContact_Tapped" } });

                    indicator.IsRunning = true;
                    indicator.IsVisible = true;
                    Content = indicator;

                    using (var httpClient = new HttpClient())
                    {
                        var uri = new Uri("https://api.example/WebServices-0.0.1-SNAPSHOT/api/CareOtherContact/deleteCareOtherContact");

                        JObject oJsonObject = new JObject();
                        oJsonObject.Add("UUID", img.ClassId);

                        string json = oJsonObject.ToString();

                        var content = new StringContent(json.ToString(), Encoding.UTF8, "application/json");
                        var response = await httpClient.PostAsync(uri, content);
                        // A non-2xx status throws here, so control goes straight to the catch
                        // block, which restores the page without showing a message.
                        response.EnsureSuccessStatusCode();

                        var result = await response.Content.ReadAsStringAsync();
                        JsonResponse jsonResult = JsonConvert.DeserializeObject<JsonResponse>(result);

                        Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareOtherContact/deleteCareOtherContact", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code ", jsonResult.ResponseCode }, { "Response ", result }, { "Req Json", JsonConvert.SerializeObject(oJsonObject) } });

                        if (response.IsSuccessStatusCode)
                        {

                            // Only code "102" counts as a deletion; any other code shows the retry
                            // message and keeps the card on screen.
                            if (jsonResult.ResponseCode.Equals("102"))
                            {
                                await DisplayAlert("Message", "Contact info deleted successfully", "Ok");
                                // The contact card is the third ancestor of the icon, for example
                                // Image → layout → layout → Frame, and it is removed from the
                                // StackLayout that holds it.
                                Frame frameRemove = (Frame)img.Parent.Parent.Parent;
                                StackLayout st = (StackLayout)frameRemove.Parent;
                                st.Children.Remove(frameRemove);
                            }
                            else {
                                await DisplayAlert("Message", "Contact info not deleted, Please try again later", "Ok");
                            }
                        }
                        else
                        {
                            await DisplayAlert("Message", "Contact info not deleted, Please try again later", "Ok");
                        }
                    }
                    // The page comes back after either outcome, so the indicator doesn't stay on
                    // screen.
                    Content = new ScrollView { Content = root };
                }
            }
            catch (Exception ex)
            {
                // The page is restored before logging, so an error never leaves only the spinner
                // showing.
                Content = new ScrollView { Content = root };
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message }, { "Exception Function", "Demographics_Rec/DeleteContact_Tapped" } });
            }
        }


        void TappedAddHospitals_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on add new hospital", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Function ", "Demographics_Rec/TappedAddHospitals_Tapped" } });

                // PushAsync isn't awaited, so this catch only sees errors raised before the push
                // task starts.
                Navigation.PushAsync(new Demographics.AddHospitals(z));
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message }, { "Function ", "Demographics_Rec/TappedAddHospitals_Tapped" } });
            }
        }

        /// <summary>
        /// Hospital removal is local only; nothing is sent to a service here.
        /// </summary>
        void TappedDeleteHospitals_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                Image delete = (Image)sender;

                // The hospital card is the third ancestor of the icon, and it is removed from its
                // parent StackLayout by index.
                Frame st1 = (Frame)delete.Parent.Parent.Parent;
                StackLayout st2 = (StackLayout)st1.Parent;
                var index = st2.Children.IndexOf(st1);
                st2.Children.RemoveAt(index);
                pickHospitals.SelectedItem = string.Empty;

                if (reqHospitalsData.Count > 0)
                {
                    // Only the first match is removed, so if two pending entries share a UUID, one
                    // of them stays.
                    List<ReqHospitalsData> li = reqHospitalsData.Where(arg => arg.referralUUID.Equals(delete.ClassId)).ToList();

                    if (li.Count > 0)
                    {
                        reqHospitalsData.Remove(li[0]);
                    }
                }
                // The hospital goes back into clientHospitalsList only if it is known in
                // clientAllHospitalsList and isn't already listed, so repeated deletes add no
                // duplicates.
                var li2 = clientAllHospitalsList.Where(arg => arg.UUID.Equals(delete.ClassId)).ToList();
                if (li2.Count > 0)
                {
                    if (clientHospitalsList.Where(arg => arg.UUID.Equals(delete.ClassId)).ToList().Count == 0)
                    {
                        clientHospitalsList.Add(li2[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message }, { "Function ", "Demographics_Rec/TappedDeleteHospitals_Tapped" } });

            }
        }

        /// <summary>
        /// This follows the same steps as hospital removal, but it also re-enables the
        /// other-physicians combo box so another physician can be picked.
        /// </summary>
        void TappedDeleteOtherPhysicians_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                Image delete = (Image)sender;

                Frame st1 = (Frame)delete.Parent.Parent.Parent;
                StackLayout st2 = (StackLayout)st1.Parent;
                var index = st2.Children.IndexOf(st1);
                st2.Children.RemoveAt(index);

                pickOthersPhy.IsEnabled = true;
                pickOthersPhy.SelectedItem = string.Empty;

                if (reqOtherPhysiciansData.Count > 0)
                {
                    List<ReqPhysiciansData> li = reqOtherPhysiciansData.Where(arg => arg.referralUUID.Equals(delete.ClassId)).ToList();

                    if (li.Count > 0)
                    {
                        reqOtherPhysiciansData.Remove(li[0]);
                    }
                }
                var li2 = clientsReferralList.Where(arg => arg.UUID.Equals(delete.ClassId)).ToList();
                if (li2.Count > 0)
                {
                    if (clientPhysiciansList.Where(arg => arg.UUID.Equals(delete.ClassId)).ToList().Count == 0)
                    {
                        clientPhysiciansList.Add(li2[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message }, { "Function ", "Demographics_Rec/TappedDeleteOtherPhysicians_Tapped" } });

            }
        }

        /// <summary>
        /// The primary physician is kept apart from other physicians: its card is removed from
        /// root, and reqOtherPhysiciansData isn't touched.
        /// </summary>
        void DeletePhysician_Tapped(System.Object sender, System.EventArgs e)
        {
            try
            {
                Image delete = (Image)sender;

                // The card is the fourth ancestor of the icon. If it isn't a direct child of root,
                // IndexOf returns -1, RemoveAt throws ArgumentOutOfRangeException, and the catch
                // only logs it.
                StackLayout st = (StackLayout)delete.Parent.Parent.Parent.Parent;
                var index = root.Children.IndexOf(st);
                root.Children.RemoveAt(index);

                addPrimaryPhysician.IsVisible = true;
                pickPrimaryPhy.IsEnabled = true;
                // The selection is cleared three ways (item, index -1, value null), and
                // isDeletePrimary records that the primary physician was removed on this page.
                pickPrimaryPhy.SelectedItem = string.Empty;
                strPrimaryPhysicianUUID = string.Empty;
                isDeletePrimary = true;
                pickPrimaryPhy.SelectedIndex = -1;
                pickPrimaryPhy.SelectedValue = null;

                // As with other physicians, the removed record goes back into clientPhysiciansList
                // only when it is found in clientsReferralList and isn't already there.
                var li2 = clientsReferralList.Where(arg => arg.UUID.Equals(delete.ClassId)).ToList();
                if (li2.Count > 0)
                {
                    if (clientPhysiciansList.Where(arg => arg.UUID.Equals(delete.ClassId)).ToList().Count == 0)
                    {
                        clientPhysiciansList.Add(li2[0]);
                    }
                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Exception", ex.StackTrace }, { "Exception Message", ex.Message }, { "Function ", "Demographics_Rec/DeletePhysician_Tapped" } });

            }
        }

        /// <summary>
        /// The app's MainPage is replaced with profileHome, which drops the whole navigation stack
        /// instead of popping this page.
        /// </summary>
        void OnClick(System.Object sender, System.EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
    }
}
