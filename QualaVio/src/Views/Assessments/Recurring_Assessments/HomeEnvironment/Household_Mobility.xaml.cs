/*
 * Shows and saves the telephone-use, transportation and shopping part of a client's
 * home-environment assessment as a Xamarin.Forms page. The constructor starts ServiceCallGetData.
 * That method posts the client's UUID, copies the returned answers and rule lists into fields, and
 * calls createUI, which builds five framed sections of radio and checkbox groups plus a Save
 * button in the root grid. Taps on radio and checkbox rows are handled in place by swapping image
 * sources. Save calls ServiceSaveData, which reads the current selections back from the grids and
 * posts them. On success it records the Transportation tab as checked, both in memory and in the
 * local database.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Views.Home;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomeEnvironment
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Household_Mobility : ContentPage
    {
        /// <summary>
        /// Spinner shown as the whole page content while either web call runs; each success and
        /// failure path hides it and puts a scroll view over root back as the content.
        /// </summary>
        ActivityIndicator indicator;

        /// <summary>
        /// Helper that creates the styled labels and the Save button in createUI.
        /// </summary>
        AddElements addElements;
        /// <summary>
        /// One radio group per question, built in createUI and read back by ServiceSaveData; they
        /// stay null until createUI has run.
        /// </summary>
        Grid gridClientAnswer, gridDialPhone, gridEnglish, gridNeedTranslate, gridPhoneAssist, gridTransportAssist, gridVehicleUsed, gridPassengerVehicle, gridDriveSafety, gridShopping, gridAccessFund, gridAccessVehicle;
        /// <summary>
        /// Answer per question: filled from the loaded record before createUI uses them as
        /// preselected values, then overwritten with the current selections in ServiceSaveData. An
        /// empty or blank string gives no preselected value and no request field.
        /// </summary>
        string strClientAnswer = "", strDialPhone = "", strEnglish = "", strNeedTranslate = "", strPhoneAssist = "", strTransportAssist = "", strVehicleUsed = "", strPassengerVehicle = "", strDriveSafety = "", strShopping = "", strAccessFund = "", strAccessVehicle = "";

        /// <summary>
        /// Checkbox groups for the Medicaid and private pay rules, kept so ServiceSaveData can read
        /// the ticked rules back from them.
        /// </summary>
        StackLayout stackTransport, stackPay;

        /// <summary>
        /// Shared recognizers handed to every checkbox and radio group; the constructor attaches
        /// their handlers, so one handler serves all groups and works out the tapped group from the
        /// sender.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer();
        TapGestureRecognizer tappedRadioBtn = new TapGestureRecognizer();
        /// <summary>
        /// Builders for the checkbox and radio groups; ServiceSaveData also uses them to read
        /// selections back from the views they built.
        /// </summary>
        CheckboxGroup checkbox = new CheckboxGroup();
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// Local database used after a successful save to store the checked tab.
        /// </summary>
        DBConnection dBConnection;

        /// <summary>
        /// Single-column grid holding the page; createUI appends one auto-height row per section
        /// and one for the Save button.
        /// </summary>
        Grid root = new Grid()
        {
            Margin = new Thickness(20, 10, 20, 5),
        };
        /// <summary>
        /// Scratch list reused for each question's option texts and for the rule texts; it is
        /// cleared before each use.
        /// </summary>
        List<string> list;
        /// <summary>
        /// Next free row in root; createUI increments it after each section. On a fresh page the
        /// five frames land in rows 0 to 4 and the Save button in row 5.
        /// </summary>
        int index;
        /// <summary>
        /// Position of the client in the Date_Shifts per-client arrays; it picks both the client
        /// UUID and the appointment ID.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Order matters here. The tap handlers, list and dBConnection are set before the load
        /// starts, because createUI uses list and hands the recognizers to each group. The load is
        /// not awaited, so the constructor returns while the request runs and the page shows the
        /// spinner.
        /// </summary>
        public Household_Mobility(int clientIndex)
        {
            indicator = new ActivityIndicator { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            addElements = new AddElements();
            this.clientIndex = clientIndex;
            InitializeComponent();
            tappedRadioBtn.Tapped += TappedRadio_Tapped;
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            list = new List<string>();
            dBConnection = DBConnection.DefaultManager;

            ServiceCallGetData();
        }

        /// <summary>
        /// This method loads the saved mobility answers for the client at clientIndex and then
        /// builds the form. EnsureSuccessStatusCode throws on a non-success status, and then
        /// only the catch below runs: it stops the indicator and tells the user.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // The spinner replaces the page until the response arrives or the call fails.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;

            try
            {
            using (var cl = new HttpClient())
            {
                var json_contentmessage = "application/json";
                JObject jsonData = new JObject();
                // The request body holds only the client's UUID; an out-of-range clientIndex
                // throws here and is handled by the catch.
                jsonData.Add("careClientUUID", Date_Shifts.careClientuuid[clientIndex]);
                var result = await cl.PostAsync("https://api.careclient.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMobilityInformationWS/getCareClientMobilityInformation", new StringContent(jsonData.ToString(), Encoding.UTF8, json_contentmessage));
                result.EnsureSuccessStatusCode();
                var jsonString = await result.Content.ReadAsStringAsync();
                var response = Newtonsoft.Json.JsonConvert.DeserializeObject<Response_Envirnment_Mobility>(jsonString);

                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // root is still empty at this point; createUI fills it and sets the content again
                // at its end.
                Content = new ScrollView { Content = root };

                // Sends the response code and message to Segment analytics, keyed by the user's
                // phone number and tagged with the email.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS CareClientMobilityInformationWS/getCareClientMobilityInformation", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Response Code ", response.responseCode).Add("Response Message ", response.responseMessage));

                // Rule texts the server holds for this client. They stay empty when the code is
                // not "102" or the records carry no rules, and createUI then lists every rule as
                // unchecked.
                List<string> medicaid = new List<string>();
                List<string> privatepay = new List<string>();
                // Only a responseCode of "102" copies the saved answers; for any other code the
                // fields keep their empty defaults and the form still builds.
                if (response.responseCode.Equals("102"))
                {
                    foreach (var data in response.dataList)
                    {
                        // Each record clears both lists and overwrites every answer field, so with
                        // several records only the last one reaches the form; with an empty
                        // dataList nothing changes.
                        medicaid.Clear();
                        privatepay.Clear();
                        // Only the rule text of each entry is kept; createUI matches these strings
                        // against its own rule texts.
                        for (var i = 0; i < data.medicaidTransportationRulesList.Count; i++)
                        {
                            medicaid.Add(data.medicaidTransportationRulesList[i].rule);
                        }
                        for (var i = 0; i < data.privatePayTransportationRulesList.Count; i++)
                        {
                            privatepay.Add(data.privatePayTransportationRulesList[i].rule);
                        }

                        strClientAnswer = data.canClientAnswerThePhonWithoutAssistance;
                        strDialPhone = data.canClientDialThePhoneWithoutAssistance;
                        strEnglish = data.isClientAbleToCommunicateInEnglish;
                        strNeedTranslate = data.willClientNeedTranslationWhenUsingTheTelephone;
                        strPhoneAssist = data.telephoneUseAssistLevel;
                        strTransportAssist = data.transportationAssistLevel;
                        strVehicleUsed = data.whoseVehiclewillBeUsedForTransportation;
                        strPassengerVehicle = data.canClientRideInAPassengerVehicle;
                        strDriveSafety = data.canClientDriveSafely;
                        strShopping = data.householdShoppingSchedule;
                        strAccessFund = data.doesClientAllowAideAccessToFunds;
                        strAccessVehicle = data.doesClientAllowAideAccessToClientVehicle;

                    }
                }

                // Called for any response code that reaches this line, so the form also appears
                // with blank answers. It is skipped when anything above throws, leaving an empty
                // root under the alert.
                createUI(medicaid, privatepay);

            }
            }
            catch (Exception ex)
            {
                // Logs the stack trace and message, then restores an empty scroll view because
                // createUI was never reached.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS CareClientMobilityInformationWS/getCareClientMobilityInformation", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Exception ", ex.StackTrace).Add("Response Message ", ex.Message));
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Unable to load data.", "Ok");
            }

        }

        /// <summary>
        /// Builds the whole form into root from the answer fields and the two rule lists. Each
        /// question is a bold label over a vertical radio group, placed in a two-column inner grid.
        /// Each section is a bordered frame added to root as a new row. It only appends rows at
        /// index and never clears root, so a second call would add a second copy of the form.
        /// </summary>
        private void createUI(List<string> checkBoxTransport, List<string> checkBoxPayRules)
        {

            StackLayout stack = new StackLayout
            { Margin = new Thickness(6, 0, 0, 0) };
            // Every section frame uses this same flat border style around a left-padded stack.
            Frame frame = new Frame
            { HasShadow = false, BorderColor = Color.FromHex("#393939"), CornerRadius = 0, Padding = 5, Content = stack };

            // Section heading: the label helper's font size is raised by 3, bold and centred; the
            // question labels below use the same style but stay left-aligned.
            Label label = addElements.addLabels("Telephone Use", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            label.HorizontalOptions = LayoutOptions.Center;
            stack.Children.Add(label);

            StackLayout stack1 = new StackLayout();
            // Two equal star columns put two questions side by side; in Children.Add the second
            // argument is the column and the third the row, so (1, 0) is the right-hand cell.
            Grid gridInner = new Grid
            {
                ColumnSpacing = 5,
                Margin = new Thickness(0, 15, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)}
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                }
            };
            label = addElements.addLabels("Can client answer the phone without assistance?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Yes");
            list.Add("No");
            // value holds at most one item, the saved answer, and gets it only when that answer is
            // not blank; it is cleared and reused for each later question.
            List<string> value = new List<string>();
            if (!string.IsNullOrWhiteSpace(strClientAnswer))
            {
                value.Add(strClientAnswer);
            }
            // The last argument is the tag given to the group; all radio groups share
            // tappedRadioBtn, whose handler only touches the grid that was tapped.
            gridClientAnswer = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "ClientAnswer");
            gridClientAnswer.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridClientAnswer);
            gridInner.Children.Add(stack1, 0, 0);
            // The inner grid is added to the frame's stack before its second cell is filled; this
            // works because the stack holds the same grid object that gets the later child.
            stack.Children.Add(gridInner);

            stack1 = new StackLayout();
            label = addElements.addLabels("Can the client dial the phone without assistance?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            list.Clear();
            list.Add("Yes");
            list.Add("No");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strDialPhone))
            {
                value.Add(strDialPhone);
            }
            gridDialPhone = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "DialPhone");
            gridDialPhone.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridDialPhone);
            gridInner.Children.Add(stack1, 1, 0);

            stack1 = new StackLayout();
            gridInner = new Grid
            {
                ColumnSpacing = 5,
                Margin = new Thickness(0, 15, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)}
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                }
            };
            label = addElements.addLabels("Is client able to communicate in English?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Yes");
            list.Add("No");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strEnglish))
            {
                value.Add(strEnglish);
            }
            gridEnglish = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "English");
            gridEnglish.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridEnglish);
            gridInner.Children.Add(stack1, 0, 0);

            stack1 = new StackLayout();
            label = addElements.addLabels("Will client need translation when using the telephone?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Yes");
            list.Add("No");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strNeedTranslate))
            {
                value.Add(strNeedTranslate);
            }
            gridNeedTranslate = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "needTranslate");
            gridNeedTranslate.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridNeedTranslate);
            gridInner.Children.Add(stack1, 1, 0);
            stack.Children.Add(gridInner);

            stack1 = new StackLayout();
            label = addElements.addLabels("Telephone Use Assist Level", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Independent");
            list.Add("Standby Assist");
            list.Add("Hands On Assist");
            list.Add("Dependent");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strPhoneAssist))
            {
                value.Add(strPhoneAssist);
            }
            gridPhoneAssist = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "needTranslate");
            gridPhoneAssist.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridPhoneAssist);
            // The assist level goes in row 1, column 0, below the English question, in the second
            // inner grid, which is already in the stack.
            gridInner.Children.Add(stack1, 0, 1);

            // Each section gets its own auto-height row in root, placed at index, after which
            // index moves on to the next row.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame, 0, index);
            index++;

            StackLayout stack2 = new StackLayout
            { Margin = new Thickness(6, 0, 0, 0) };
            Frame frame2 = new Frame
            { HasShadow = false, BorderColor = Color.FromHex("#393939"), CornerRadius = 0, Padding = 5, Content = stack2 };

            // Second section; it repeats the same label and two-column pattern for the
            // transportation questions.
            label = addElements.addLabels("Transportation", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            label.HorizontalOptions = LayoutOptions.Center;
            stack2.Children.Add(label);

            stack1 = new StackLayout();
            gridInner = new Grid
            {
                ColumnSpacing = 5,
                Margin = new Thickness(0, 15, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)}
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                }
            };
            label = addElements.addLabels("Transportation Assist Level", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Independent");
            list.Add("Standby Assist");
            list.Add("Hands On Assist");
            list.Add("Dependent");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strTransportAssist))
            {
                value.Add(strTransportAssist);
            }
            gridTransportAssist = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "transportAssist");
            gridTransportAssist.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridTransportAssist);
            gridInner.Children.Add(stack1, 0, 0);
            stack2.Children.Add(gridInner);

            stack1 = new StackLayout();
            label = addElements.addLabels("Whose vehicle will be used for transportation?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Client's Car");
            list.Add("Aide's Car");
            list.Add("Handicapped Transportation Required");
            list.Add("No Transportation to be Provided");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strVehicleUsed))
            {
                value.Add(strVehicleUsed);
            }
            gridVehicleUsed = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "vehicleUsed");
            gridVehicleUsed.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridVehicleUsed);
            gridInner.Children.Add(stack1, 1, 0);

            // A third inner grid holds the passenger-vehicle and driving questions below the
            // assist-level and vehicle row.
            gridInner = new Grid
            {
                ColumnSpacing = 5,
                Margin = new Thickness(0, 15, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)}
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                }
            };

            stack1 = new StackLayout();
            label = addElements.addLabels("Can client ride in a passenger vehicle?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Yes");
            list.Add("No");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strPassengerVehicle))
            {
                value.Add(strPassengerVehicle);
            }
            gridPassengerVehicle = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "passangerVehicle");
            gridPassengerVehicle.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridPassengerVehicle);
            gridInner.Children.Add(stack1, 0, 0);
            stack2.Children.Add(gridInner);

            stack1 = new StackLayout();
            label = addElements.addLabels("Can client drive safely?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Yes");
            list.Add("No");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strDriveSafety))
            {
                value.Add(strDriveSafety);
            }
            gridDriveSafety = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "driveSafety");
            gridDriveSafety.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridDriveSafety);
            gridInner.Children.Add(stack1, 1, 0);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame2, 0, index);
            index++;

            StackLayout stack3 = new StackLayout
            { Margin = new Thickness(6, 0, 0, 0) };
            Frame frame3 = new Frame
            { HasShadow = false, BorderColor = Color.FromHex("#393939"), CornerRadius = 0, Padding = 5, Content = stack3 };

            // Third section for shopping and the aide's access to funds and vehicle.
            label = addElements.addLabels("Shopping/Errands", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            label.HorizontalOptions = LayoutOptions.Center;
            stack3.Children.Add(label);

            stack1 = new StackLayout();
            gridInner = new Grid
            {
                ColumnSpacing = 5,
                Margin = new Thickness(0, 15, 0, 0),
                ColumnDefinitions =
                {
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)},
                    new ColumnDefinition{ Width = new GridLength(1, GridUnitType.Star)}
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                }
            };
            label = addElements.addLabels("Household Shopping Schedule", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("Waived/PRN");
            list.Add("Waived/Refused");
            list.Add("Not Required");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strShopping))
            {
                value.Add(strShopping);
            }
            gridShopping = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "shopping");
            gridShopping.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridShopping);
            gridInner.Children.Add(stack1, 0, 0);
            stack3.Children.Add(gridInner);

            stack1 = new StackLayout();
            label = addElements.addLabels("Does client allow aide access to funds?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Yes");
            list.Add("No");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strAccessFund))
            {
                value.Add(strAccessFund);
            }
            gridAccessFund = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "accessFunds");
            gridAccessFund.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridAccessFund);
            // Funds and vehicle access share row 1; column 1 of row 0 has no question.
            gridInner.Children.Add(stack1, 0, 1);

            stack1 = new StackLayout();
            label = addElements.addLabels("Does client allow aide access to client's vehicle?", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("Yes");
            list.Add("No");
            value.Clear();
            if (!string.IsNullOrWhiteSpace(strAccessVehicle))
            {
                value.Add(strAccessVehicle);
            }
            gridAccessVehicle = radioGroup.createRadioGroupVertical(list, value, tappedRadioBtn, "accessVehicle");
            gridAccessVehicle.Margin = new Thickness(10, 0, 0, 0);
            stack1.Children.Add(label);
            stack1.Children.Add(gridAccessVehicle);
            gridInner.Children.Add(stack1, 1, 1);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame3, 0, index);
            index++;

            StackLayout stack4 = new StackLayout
            { Margin = new Thickness(6, 0, 0, 0) };
            Frame frame4 = new Frame
            { HasShadow = false, BorderColor = Color.FromHex("#393939"), CornerRadius = 0, Padding = 5, Content = stack4 };

            // Full text of each Medicaid rule. Saved rules from the server are matched against
            // these exact strings, so a change in wording here stops the saved ticks from
            // matching.
            list.Clear();
            list.Add("Educated client that Medicaid Transportation must be used for all doctor's appointments.  Aides are not allowed to transport client's to medical appointments.");
            list.Add("Educated client that errands will only be run once per week and with a maximum of a 10 mile round trip when using the aide's car.");

            label = addElements.addLabels("Medicaid Transportation Rules", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            label.HorizontalOptions = LayoutOptions.Center;
            stack4.Children.Add(label);

            // Each entry passed to createCheckboxGroupOne is the rule text followed by a comma and
            // its state. With no saved rules, both rules are listed as unchecked.
            if (checkBoxTransport.Count == 0)
            {
                list.Clear();
                list.Add("Educated client that Medicaid Transportation must be used for all doctor's appointments.  Aides are not allowed to transport client's to medical appointments.,Unchecked");
                list.Add("Educated client that errands will only be run once per week and with a maximum of a 10 mile round trip when using the aide's car.,Unchecked");
                checkBoxTransport = list;
            }
            else
            {
                // Replacing each item at the same index keeps the count and order, so the loop
                // visits every rule once. Example: if the server returned only the first rule, the
                // result is the first text plus ",Checked" and the second text plus ",UnChecked".
                for (int i = 0; i < list.Count; i++)
                {
                    if (checkBoxTransport.IndexOf(list[i]) < 0)
                    {
                        var str = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, str + ",UnChecked");
                    }
                    else
                    {
                        var str = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, str + ",Checked");
                    }
                }
                checkBoxTransport = list;
            }

            // checkBoxTransport now points at list, so the group is built here, before list is
            // cleared below for the pay rules.
            stackTransport = checkbox.createCheckboxGroupOne(checkBoxTransport, checkBoxclicked, "rulesTransport");
            stack4.Children.Add(stackTransport);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame4, 0, index);
            index++;

            // Same matching as for the Medicaid rules, applied to the single private pay rule.
            list.Clear();
            list.Add("Educated client all transportation provided in the aide's car is subject to a mileage charge as mentioned by agency.  Client accepts this mileage charge by signing the Service Agreement.");

            if (checkBoxPayRules.Count == 0)
            {
                list.Clear();
                list.Add("Educated client all transportation provided in the aide's car is subject to a mileage charge as mentioned by agency.  Client accepts this mileage charge by signing the Service Agreement.,Unchecked");
                checkBoxPayRules = list;
            }
            else
            {
                for (int i = 0; i < list.Count; i++)
                {
                    if (checkBoxPayRules.IndexOf(list[i]) < 0)
                    {
                        var str = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, str + ",UnChecked");
                    }
                    else
                    {
                        var str = list[i];
                        list.RemoveAt(i);
                        list.Insert(i, str + ",Checked");
                    }
                }
                checkBoxPayRules = list;
            }

            StackLayout stack5 = new StackLayout
            { Margin = new Thickness(6, 0, 0, 0) };
            Frame frame5 = new Frame
            { HasShadow = false, BorderColor = Color.FromHex("#393939"), CornerRadius = 0, Padding = 5, Content = stack5 };

            label = addElements.addLabels("Private Pay Transportation Rules", "#000000", 10);
            label.FontSize = label.FontSize + 3;
            label.FontAttributes = FontAttributes.Bold;
            label.HorizontalOptions = LayoutOptions.Center;
            stack5.Children.Add(label);

            stackPay = checkbox.createCheckboxGroupOne(checkBoxPayRules, checkBoxclicked, "payRules");
            stack5.Children.Add(stackPay);

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(frame5, 0, index);
            index++;

            // Save is only created here, so ServiceSaveData can be reached only after the form has
            // been built.
            Button addbtn = addElements.addButtons("Save", "#000000", 20);
            addbtn.BackgroundColor = Color.FromHex("#FF5A09");
            addbtn.FontAttributes = FontAttributes.Bold;
            addbtn.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(addbtn, 0, index);
            index++;

            // Replaces the content set in ServiceCallGetData with a new scroll view over the
            // filled root.
            Content = new ScrollView { Content = root };
        }

        /// <summary>
        /// ServiceSaveData is started without await, so this handler returns at its first await.
        /// Errors after that point are handled by ServiceSaveData's own catch; this try only sees
        /// exceptions thrown before it.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                ServiceSaveData();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Toggles a checkbox row. The sender is a row whose child 0 is the box image and child 1
        /// its label. The row's grandparent is first taken as a StackLayout; if any cast fails, the
        /// catch retries it as a Grid. When child 1 of the grandparent is an Entry, it is shown
        /// when an "Other" row is ticked and hidden when the row is unticked; otherwise a detached
        /// Entry absorbs the change.
        /// </summary>
        void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout stackLayout = (StackLayout)sender;
                // The optional Entry is expected as child 1 of the row's grandparent; the inner
                // try keeps a failed cast from stopping the toggle.
                StackLayout stackLayoutMain = (StackLayout)stackLayout.Parent.Parent;
                Entry entry = new Entry();
                try
                {
                    entry = (Entry)stackLayoutMain.Children[1];
                }
                catch (Exception ex)
                {

                }

                Image image = (Image)stackLayout.Children[0];
                Label label = (Label)stackLayout.Children[1];

                // The state is read from the image. The string form of a file image source carries
                // a "File: " prefix, so only these exact file names match, and any other source is
                // left unchanged.
                if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    image.Source = "NU_check_box_Checked.png";
                    // This path needs the label to be exactly "Other"; the Grid path below accepts
                    // any label that contains it.
                    if (label.Text.Equals("Other"))
                    {
                        entry.IsVisible = true;
                    }
                }
                else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    image.Source = "NU_check_box_Unchecked.png";
                    entry.IsVisible = false;
                }

            }
            catch (Exception ex)
            {
                // Same toggle for rows whose grandparent is a Grid; failures here are ignored, so
                // a tap never raises.
                try
                {
                    StackLayout stackLayout = (StackLayout)sender;
                    Grid stackLayoutMain = (Grid)stackLayout.Parent.Parent;
                    Entry entry = new Entry();
                    try
                    {
                        entry = (Entry)stackLayoutMain.Children[1];
                    }
                    catch (Exception ec)
                    {

                    }

                    Image image = (Image)stackLayout.Children[0];
                    Label label = (Label)stackLayout.Children[1];

                    if (image.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        image.Source = "NU_check_box_Checked.png";
                        if (label.Text.Contains("Other"))
                        {
                            entry.IsVisible = true;
                        }
                    }
                    else if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        image.Source = "NU_check_box_Unchecked.png";
                        entry.IsVisible = false;
                    }

                }
                catch (Exception exc)
                {

                }
            }
        }

        /// <summary>
        /// Collects the current selections into a Req_Environment_Mobility, posts it and reports
        /// the outcome in an alert. Any exception, including a missing "nurseId" key in
        /// Application.Current.Properties or a failed request, is logged and shown as "Unable to
        /// save data.". The form then comes back with the user's selections still in the grids.
        /// </summary>
        public async Task ServiceSaveData()
        {
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
                Req_Environment_Mobility jsonArray = new Req_Environment_Mobility();
                jsonArray.careClientUUID = Date_Shifts.careClientuuid[clientIndex];
                // The nurse UUID comes from the application properties; a missing key throws and
                // lands in the catch.
                jsonArray.nurseUUID = Application.Current.Properties["nurseId"].ToString();

                // The answer fields are overwritten with what the grids show now, so from here on
                // they mirror the form rather than the loaded record.
                strClientAnswer = await radioGroup.GetSelectedValue(gridClientAnswer);
                strDialPhone = await radioGroup.GetSelectedValue(gridDialPhone);
                strEnglish = await radioGroup.GetSelectedValue(gridEnglish);
                strNeedTranslate = await radioGroup.GetSelectedValue(gridNeedTranslate);
                strPhoneAssist = await radioGroup.GetSelectedValue(gridPhoneAssist);
                strTransportAssist = await radioGroup.GetSelectedValue(gridTransportAssist);
                strVehicleUsed = await radioGroup.GetSelectedValue(gridVehicleUsed);
                strPassengerVehicle = await radioGroup.GetSelectedValue(gridPassengerVehicle);
                strDriveSafety = await radioGroup.GetSelectedValue(gridDriveSafety);
                strShopping = await radioGroup.GetSelectedValue(gridShopping);
                strAccessFund = await radioGroup.GetSelectedValue(gridAccessFund);
                strAccessVehicle = await radioGroup.GetSelectedValue(gridAccessVehicle);
                // Blank selections are not copied, so those request properties keep the values the
                // request object was created with.
                if (!string.IsNullOrWhiteSpace(strClientAnswer))
                {
                    jsonArray.canClientAnswerThePhonWithoutAssistance = strClientAnswer;
                }
                if (!string.IsNullOrWhiteSpace(strDialPhone))
                {
                    jsonArray.canClientDialThePhoneWithoutAssistance = strDialPhone;
                }
                if (!string.IsNullOrWhiteSpace(strEnglish))
                {
                    jsonArray.isClientAbleToCommunicateInEnglish = strEnglish;
                }
                if (!string.IsNullOrWhiteSpace(strNeedTranslate))
                {
                    jsonArray.willClientNeedTranslationWhenUsingTheTelephone = strNeedTranslate;
                }
                if (!string.IsNullOrWhiteSpace(strPhoneAssist))
                {
                    jsonArray.telephoneUseAssistLevel = strPhoneAssist;
                }
                if (!string.IsNullOrWhiteSpace(strPhoneAssist))
                {
                    jsonArray.telephoneUseAssistLevel = strPhoneAssist;
                }
                if (!string.IsNullOrWhiteSpace(strTransportAssist))
                {
                    jsonArray.transportationAssistLevel = strTransportAssist;
                }
                if (!string.IsNullOrWhiteSpace(strVehicleUsed))
                {
                    jsonArray.whoseVehiclewillBeUsedForTransportation = strVehicleUsed;
                }
                if (!string.IsNullOrWhiteSpace(strPassengerVehicle))
                {
                    jsonArray.canClientRideInAPassengerVehicle = strPassengerVehicle;
                }
                if (!string.IsNullOrWhiteSpace(strDriveSafety))
                {
                    jsonArray.canClientDriveSafely = strDriveSafety;
                }
                if (!string.IsNullOrWhiteSpace(strShopping))
                {
                    jsonArray.householdShoppingSchedule = strShopping;
                }
                if (!string.IsNullOrWhiteSpace(strAccessFund))
                {
                    jsonArray.doesClientAllowAideAccessToFunds = strAccessFund;
                }
                if (!string.IsNullOrWhiteSpace(strAccessVehicle))
                {
                    jsonArray.doesClientAllowAideAccessToClientVehicle = strAccessVehicle;
                }


                // Each ticked Medicaid rule text becomes one AddTransportRules entry; when none
                // are ticked, no entries are added.
                List<string> listTransport = await checkbox.GetVerticalSelectedValue(stackTransport);
                for (int i = 0; i < listTransport.Count; i++)
                {
                    AddTransportRules addTransportRules = new AddTransportRules();
                    addTransportRules.medicaidTransportationRules = listTransport[i];
                    jsonArray.medicaidTransportationRulesList.Add(addTransportRules);

                }
                // Same for the private pay rule, one AddPayRules entry per ticked text.
                List<string> listPayRule = await checkbox.GetVerticalSelectedValue(stackPay);
                for (int i = 0; i < listPayRule.Count; i++)
                {
                    AddPayRules addPayRules = new AddPayRules();
                    addPayRules.privatePayTransportationRule = listPayRule[i];
                    jsonArray.privatePayTransportationRulesList.Add(addPayRules);

                }
                using (var client = new HttpClient())
                {
                    var json_contentmessage = "application/json";
                    string url = "";
                    url = "https://api.careclient.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMobilityInformationWS/addCareClientMobilityInformation";
                    // The body is the request object serialized to JSON by Newtonsoft.
                    var result = await client.PostAsync(url, new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(jsonArray), Encoding.UTF8, json_contentmessage));
                    JObject jObject = JObject.Parse(Newtonsoft.Json.JsonConvert.SerializeObject(jsonArray));
                    // A non-success status throws here before the body is read, so the response
                    // event is not sent and the catch below shows the failure alert.
                    result.EnsureSuccessStatusCode();
                    var jsonString = await result.Content.ReadAsStringAsync();
                    var response = Newtonsoft.Json.JsonConvert.DeserializeObject<Response_Status>(jsonString);
                    var jsonStatus = response.responseCode;

                    Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS CareClientMobilityInformationWS/addCareClientMobilityInformation", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Response Code ", response.responseCode).Add("Response Message ", response.responseMessage));

                    // The form is restored before the alert, so the user sees it behind the
                    // message.
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView { Content = root };
                    // Only "102" counts as success; any other code shows "Data not found" and
                    // records no tab.
                    if (jsonStatus.Equals("102"))
                    {
                        await DisplayAlert("Message", "Data added successfully.", "Ok");

                        // A failure while recording the tab is swallowed here; the server save has
                        // already succeeded and its alert has been shown.
                        try
                        {
                            // Marks the Transportation tab as done for this client's appointment.
                            // The entry goes into the shared AssessmentsView.AllTabsList, and that
                            // whole list is stored with the row in the local database.
                            CheckTabsModel checkTabsModels = new CheckTabsModel();
                            AddCheckTabs checkTabs = new AddCheckTabs();
                            checkTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                            checkTabs.isTabChecked = true;
                            checkTabs.tabName = "Transportation";
                            checkTabsModels.DataList.Add(checkTabs);
                            AssessmentsView.AllTabsList.Add(checkTabs);

                            CheckedTabs_Table checkedTabs_Table = new LocalDB.Tables.CheckedTabs_Table();
                            checkedTabs_Table.TabName = "Transportation";
                            checkedTabs_Table.AppointmentId = Date_Shifts.strAppointmentId[clientIndex];
                            checkedTabs_Table.IsTabChecked = true;
                            checkedTabs_Table.ListCheckedTabs = AssessmentsView.AllTabsList;
                            await dBConnection.AddCheckedTabs(checkedTabs_Table);
                        }
                        catch (Exception exc)
                        {

                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "Data not found", "Ok");
                    }

                }


            }
            catch (Exception ex)
            {
                // Logs the exception, restores the form and tells the user.
                Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS CareClientMobilityInformationWS/addCareClientMobilityInformation", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Exception ", ex.StackTrace).Add("Response Message ", ex.Message));
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView { Content = root };
                await DisplayAlert("Message", "Unable to save data.", "Ok");

            }
        }

        /// <summary>
        /// Acts as a single-select radio group that can also be deselected. The sender is an option
        /// row whose child 0 is its image; its parent Grid holds all options of the question.
        /// Tapping the selected option clears it and leaves the question unanswered. Tapping any
        /// other option selects it and clears the rest. Example: three options with none selected,
        /// tap the second, and index 1 gets the checked image while 0 and 2 get the unchecked one.
        /// </summary>
        private void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout stackLayout = (StackLayout)sender;
            Grid parent = (Grid)stackLayout.Parent;
            int i = parent.Children.IndexOf(stackLayout);
            Image img1 = (Image)stackLayout.Children[0];
            if (img1.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                img1.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // Every child of the parent grid must be a StackLayout with an Image first, or the
                // cast throws, since this handler has no catch.
                for (int j = 0; j < parent.Children.Count; j++)
                {
                    Image imgChange = (Image)((StackLayout)parent.Children[j]).Children[0];
                    if (j == i)
                    {
                        imgChange.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        imgChange.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }
    }
}
