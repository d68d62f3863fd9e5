/*
 * Shows and saves one client's respirations vitals for the current appointment on a Xamarin.Forms
 * page whose form is built in code. The constructor starts ServiceCallGetData, which posts the
 * client, nurse and appointment ids and copies the returned values into the page's string and bool
 * fields. It then calls createUI to build the form from those fields and SetPickersData to fill
 * the two diagnosis pickers. Taps on the hand-built checkboxes and radio options go through shared
 * gesture recognizers, whose handlers update the same fields and show or hide dependent sections
 * by walking the view tree. ServiceSaveData reads the controls and fields back into a request,
 * posts it, and on response code "102" records the tab as checked locally and pops the page.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals.PastVitalAlerts;
using QualaVio.Views.Assessments.Recurring_Assessments.HomePages;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.Vitals
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Respirations : ContentPage
    {
        /// <summary>
        /// Alert flags loaded from the server, used as the initial state of the two CheckBoxes,
        /// updated by their CheckedChanged handlers and sent unchanged on save.
        /// </summary>
        bool boolAlertMe, boolAlertFamily;
        /// <summary>
        /// Free-text reason shown beside the Refused checkbox; ServiceSaveData sends its text as
        /// refusedReason only when it is not blank.
        /// </summary>
        Entry entry_Refused;
        
        /// <summary>
        /// Refusal reason from the load response, used only as the initial text of entry_Refused.
        /// </summary>
        string strRefusedReason = "";
        /// <summary>
        /// Spinner that replaces the whole page Content while a request runs, so the form and its
        /// Save button cannot be reached until root is put back.
        /// </summary>
        ActivityIndicator indicator = new ActivityIndicator()
        {
            HorizontalOptions = LayoutOptions.Center,
            VerticalOptions = LayoutOptions.Center
        };

        AddElements addElements = new AddElements();
        /// <summary>
        /// Builds the vertical radio groups in createUI and reads each group's selection back in
        /// ServiceSaveData.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        /// <summary>
        /// One recognizer instance is attached to many option layouts; the handlers tell which
        /// option was tapped from the sender, not from the recognizer.
        /// </summary>
        TapGestureRecognizer checkBoxclicked = new TapGestureRecognizer(), tappedRadioBtn = new TapGestureRecognizer(),subCheckBoxclicked = new TapGestureRecognizer() ;
        /// <summary>
        /// Hidden "Enter Here" entry made by the checkbox group builders when asked for an Other
        /// field; each such call replaces the previous one.
        /// </summary>
        Entry otherLimitation;
        /// <summary>
        /// Upper and lower alert thresholds, saved as CreateAlertWhenRespirationGreaterthan and
        /// CreateAlertWhenRespirationLessthan.
        /// </summary>
        Entry highResp;
        Entry lowResp;

        /// <summary>
        /// Values copied from the load response and used to preset the form; strRefused and strNoDX
        /// also change on checkbox taps, and the radio-backed ones are overwritten from the UI
        /// during save.
        /// </summary>
        string strRefused = "", strAbnormalWNL= "", strAbnormalType = "", strRespMonitor = "", strSplitShifts = "", strNoDX = "", strBodyTemp = "", strClientSitting = "", strAlertLessThan = "", strAlertGreater = "", strCurrent = "", strSecondDX = "", strFirstDX = "";
                      
        /// <summary>
        /// References kept to the radio groups so ServiceSaveData can read each selection with
        /// radioGroup.GetSelectedValue.
        /// </summary>
        Grid gridReadingSpecific, gridAbnormalType, gridClientSitting, gridArms, girdBloodMonitoring, gridSplitShift;

        Entry temp,mmBP;
        DatePicker dateLastBM;
        /// <summary>
        /// Single-column page grid that every section is appended to, one auto-height row per
        /// section, at the row given by index.
        /// </summary>
        Grid root = new Grid()
        {
            Margin = new Thickness(20, 10, 20, 5)
        };
        /// <summary>
        /// Notes editor; its text is sent only when it is not blank.
        /// </summary>
        Editor otherNotes;
        String strNotes = "";
        /// <summary>
        /// Scratch list cleared and refilled with the options of each group createUI builds.
        /// </summary>
        List<String> list;
        /// <summary>
        /// Next free row in root; createUI adds a row definition and places a section at this row,
        /// then increments it.
        /// </summary>
        int index;
        /// <summary>
        /// Shown or hidden by TappedRadio_Tapped for a group whose ClassId is "isBowel".
        /// </summary>
        StackLayout woundLayout = new StackLayout()
        {
            IsVisible = false
        };
        /// <summary>
        /// Created once with the page, so SetPickersData can fill them whether or not createUI has
        /// placed them in the layout yet.
        /// </summary>
        Picker dxPicker1 = new Picker()
        {
            Title = "Select"
        },dxPicker2 = new Picker()
        {
            Title = "Select"
        };


        /// <summary>
        /// Position of this client in the Date_Shifts arrays, used to look up the client uuid and
        /// appointment id for every request.
        /// </summary>
        int clientIndex = 0;
        /// <summary>
        /// Local database used after a successful save to store the checked-tab record.
        /// </summary>
        DBConnection dBConnection;


        /// <summary>
        /// The constructor returns as soon as the load has started; the page shows the spinner
        /// until ServiceCallGetData or its catch builds the form.
        /// </summary>
        public Respirations(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Respirations Screen", new Segment.Model.Properties()
            {
                {
                    "type", "QualaVio App"
                }
            });
            dBConnection = DBConnection.DefaultManager;
           
            // Both recognizers must have their handlers before createUI attaches them to the
            // options it builds.
            checkBoxclicked.Tapped += CheckBoxclicked_Tapped;
            tappedRadioBtn.Tapped += TappedRadio_Tapped;



            list = new List<string>();
            // Started without await, so the load continues after the constructor returns.
            ServiceCallGetData();

        }
        /// <summary>
        /// Static, so one value is shared by every instance of this page; checkbox taps and radio
        /// deselection set it to "Completed".
        /// </summary>
        public static String isCompleted = "False";
        /// <summary>
        /// Lays out radio options four per row in a grid tagged with id, each option being a
        /// horizontal StackLayout of an unchecked image and a label wired to radioBtn. For six
        /// items, items 0 to 3 fill row 0 and items 4 and 5 go to columns 0 and 1 of row 1.
        /// </summary>
        public Grid createRadioGroup4(List<String> list, TapGestureRecognizer radioBtn, String id)
        {
            Grid root = new Grid()
            {
                ClassId = id,
                RowSpacing = 0,
                ColumnSpacing = 20
            };

            int index = 0;

            root.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            root.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });

            root.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });

            root.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });

            for (int i = 0; i < list.Count; i++)
            {
                StackLayout option = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,

                };
                Label txt = addElements.addLabels(list[i], "#000000", 10);
                txt.VerticalTextAlignment = TextAlignment.Center;

                Image img = new Image
                {
                    Source = "NU_radio_unchecked.png",
                    WidthRequest = 20,
                    HeightRequest = 20
                };
                option.Children.Add(img);
                option.GestureRecognizers.Add(radioBtn);
                option.Children.Add(txt);

                // i % 4 picks the column, and index only advances after the fourth column, so a
                // row is complete before the next one starts.
                if (i % 4 == 0)
                {
                    root.Children.Add(option, 0, index);
                }
                else if (i % 4 == 1)
                {
                    root.Children.Add(option, 1, index);
                }
                else if(i % 4 == 2)
                {
                    root.Children.Add(option, 2, index);
                }
                else
                {
                    // A row definition is added only when a row's fourth column is filled.
                    root.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    });
                    root.Children.Add(option, 3, index);
                    index++;
                }
            }
            return root;
        }
        /// <summary>
        /// Loads the stored respirations data, fills the state fields, then builds the form; if
        /// anything in the request or parsing throws, the catch builds the same form from whatever
        /// the fields already hold.
        /// </summary>
        public async Task ServiceCallGetData()
        {
            // Page content is the spinner alone until root is shown.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;
            try
            {
            using (var _httpClient = new HttpClient())
            {
                string content_type = "application/json";
                JObject jsonElements = new JObject();
                // Request body identifies the client and appointment by clientIndex and the nurse
                // by the nurseId application property; a missing property throws and leads to the
                // catch.
                jsonElements.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
                jsonElements.Add("nurseUuid", Application.Current.Properties["nurseId"].ToString());
                jsonElements.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);

                var httpContent = new StringContent(jsonElements.ToString(), Encoding.UTF8, content_type);
                var response = await _httpClient.PostAsync("https://api.caregiver-service.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/VitalWS/getCareClientRespirationsInformation", httpContent);


                // Throws on any non-2xx status, so stored values below are loaded only after a
                // successful HTTP response.
                response.EnsureSuccessStatusCode();
                var result = await response.Content.ReadAsStringAsync();
                Response_Respirations clients = JsonConvert.DeserializeObject<Response_Respirations>(result);
                // Reading responseCode throws if the body deserialized to null, which also ends in
                // the catch.
                String responseCode = clients.responseCode;


                indicator.IsVisible = false;
                indicator.IsRunning = false;
                // root is shown here while still empty; createUI fills it and sets Content again
                // when it finishes.
                Content = new ScrollView
                {
                    Content = root
                };

                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS VitalWS/getCareClientRespirationsInformation", new Segment.Model.Properties()
                {
                    {
                        "User Email",QualaVio.Utils.Settings.Email
                    },
                    {
                        "Response Code",clients.responseCode
                    },
                    {
                        "Response Message",clients.responseMessage
                    }
                });



                List<string> checkBoxSpeech = new List<string>();
                // Only response code "102" copies data into the fields; any other code leaves them
                // at their initial values and the form is built empty.
                if (responseCode.Equals("102"))
                {

                    checkBoxSpeech.Clear();
                    // With several items the fields are overwritten in order. Fields copied
                    // unconditionally take the last item's value, while the ones guarded by
                    // IsNullOrWhiteSpace keep the last non-blank value. With two items where the
                    // first has reading "18" and the second a blank reading, strCurrent stays "18"
                    // while strNotes comes from the second item.
                    foreach (VitalsRespList client in clients.list)
                    {
                        if (!String.IsNullOrWhiteSpace(client.refusedForRespirationReading))
                        {
                            strRefused = client.refusedForRespirationReading;
                        }


                        // These are copied even when null or blank, so a later item can clear a
                        // value set by an earlier one.
                        strAbnormalWNL = client.situation;
                        strAbnormalType = client.abnormalType;
                        strRespMonitor = client.respirationsMonitoringSchedule;
                        strSplitShifts = client.splitShiftMonitoring;
                        strNoDX = client.noCorrespondingDXForRespirations;

                        strClientSitting = client.position;
                        strNotes = client.notes;

                        if (!String.IsNullOrWhiteSpace(client.currentRespirationsReading))
                        {
                            strCurrent = client.currentRespirationsReading;
                        }
                        if (!String.IsNullOrWhiteSpace(client.createAlertWhenRespirationLessthan))
                        {
                            strAlertLessThan = client.createAlertWhenRespirationLessthan;

                        }
                        if (!String.IsNullOrWhiteSpace(client.createAlertWhenRespirationGreaterthan))
                        {
                            strAlertGreater = client.createAlertWhenRespirationGreaterthan;
                        }

                        strFirstDX = client.firstCorrespondingDXForRespirations;
                        strSecondDX = client.secondCorrespondingDXForRespirations;
                        boolAlertMe = client.alertMe;
                        boolAlertFamily = client.alertFamily;

                        if (!string.IsNullOrWhiteSpace(client.refusedReason))
                        {
                            strRefusedReason = client.refusedReason;
                        }
                    }
                }
                // createUI is async void, so this call returns at its first await and
                // SetPickersData runs while createUI is still fetching diagnoses.
                createUI(checkBoxSpeech);

                // Pickers are filled from a separate diagnosis lookup after the form build has
                // been started.
                await SetPickersData();
            }
            }
            catch (Exception)
            {
                // On failure the spinner is stopped and the form is built from the fields' current
                // values, so the user can still enter a new reading.
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                createUI(new List<string>());
                await SetPickersData();
            }
        }
        /// <summary>
        /// Builds the whole form into root in a fixed order: reading and refusal, alert thresholds,
        /// alert checkboxes, Past Alerts link, reading specifics with abnormality type and
        /// position, monitoring schedule and split shift, diagnosis checkbox and pickers, notes,
        /// View Past Notes link and Save. It awaits the diagnosis lookup part way through and sets
        /// Content only at the end. index and root live on the instance, so each call appends
        /// further rows below any earlier ones.
        /// </summary>
        async void createUI(List<String> checkBoxSpeech)
        {
            var temFrame = new StackLayout
            {
            };

            Grid sampleGird = new Grid
            {
                ColumnSpacing = 5
            };
            sampleGird.Margin = new Thickness(0, 15, 0, 0);

            sampleGird.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            sampleGird.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            Label txtSamp = addElements.addLabels("Current Respirations Reading", "#000000", 8);
            txtSamp.FontAttributes = FontAttributes.Bold;

            StackLayout mmLayout = new StackLayout()
            {
                Margin = new Thickness(10, 0, 0, 0),
                Orientation = StackOrientation.Horizontal
            };

            // Current reading entry, prefilled from the loaded value; the Refused checkbox
            // disables and clears it when ticked.
            mmBP = new Entry()
            {
                Placeholder = "bpm",
                Text = strCurrent,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            mmLayout.Children.Add(mmBP);

            // Reused for the Refused checkbox's single "Label,State" entry.
            list.Clear();
            StackLayout refusedLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };

            // Prefilled with the loaded reason; its visibility is set just below from the loaded
            // refusal.
            entry_Refused = new Entry()
            {
                Placeholder = "Enter reason",
                Margin = new Thickness(10, 0, 0, 0),
                Text = strRefusedReason,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // Only the exact text "Refused" counts as refused. That is also the label
            // CheckBoxclicked_Tapped stores in strRefused, so a refusal saved from this page
            // reloads as checked.
            if (strRefused.Equals("Refused"))
            {
                list.Add("Refused,Checked");
                entry_Refused.IsVisible = true;
            }
            else
            {
                // The reason is cleared here, so a stale reason with no refusal is not resent,
                // because save skips a blank refusedReason.
                list.Add("Refused,Unchecked");
                entry_Refused.IsVisible = false;
                entry_Refused.Text = "";
            }

            // The "refused" ClassId is what CheckBoxclicked_Tapped checks to toggle the reading
            // entry and the reason entry.
            StackLayout chBR = addElements.createCheckboxGroup(list, checkBoxclicked, "refused");
            chBR.VerticalOptions = LayoutOptions.Center;
            chBR.HorizontalOptions = LayoutOptions.Center;
            refusedLayout.Children.Add(chBR);
            refusedLayout.Children.Add(entry_Refused);


            temFrame.Children.Add(txtSamp);
            temFrame.Children.Add(mmLayout);
            temFrame.Children.Add(refusedLayout);
            temFrame.Margin = new Thickness(10, 0, 0, 0);

            // sampleGird stacks the reading block in row 0 and the thresholds block in row 1, and
            // the whole grid takes one row of root.
            sampleGird.Children.Add(temFrame, 0, 0);

            temFrame = new StackLayout
            {
            };

            temFrame.Margin = new Thickness(10, 0, 0, 0);
            txtSamp = addElements.addLabels("Create Alert When", "#000000", 8);
            txtSamp.FontAttributes = FontAttributes.Bold;
            temFrame.Children.Add(txtSamp);

            StackLayout limitedFrame = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10, 0, 0, 10)
            };

            txtSamp = addElements.addLabels("Respirations   >   ", "#000000", 8);
            txtSamp.FontAttributes = FontAttributes.Bold;
            limitedFrame.Children.Add(txtSamp);
            // Threshold entries are prefilled from the loaded alert values and read back as plain
            // text on save, with no numeric check here.
            highResp = new Entry()
            {
                Placeholder = "bpm",
                Text = strAlertGreater,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            limitedFrame.Children.Add(highResp);
            temFrame.Children.Add(limitedFrame);

            limitedFrame = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10, 0, 0, 10)
            };

            txtSamp = addElements.addLabels("Respirations   <   ", "#000000", 8);
            txtSamp.FontAttributes = FontAttributes.Bold;
            limitedFrame.Children.Add(txtSamp);
            lowResp = new Entry()
            {
                Placeholder = "bpm",
                Text = strAlertLessThan,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            limitedFrame.Children.Add(lowResp);
            temFrame.Children.Add(limitedFrame);

            sampleGird.Children.Add(temFrame, 0, 1);
            // Every section follows the same step: add an auto-height row, place the section at
            // index, then increment index.
            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });
            root.Children.Add(sampleGird, 0, index);
            index++;


            // Holds the Alert Me and Alert Family checkboxes on one line.
            StackLayout alertLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(10, 0, 0, 0),
                BackgroundColor = Color.White
            };

            Label btnAlertMe = addElements.addLabels("Alert Me", "#000000", 8);
            btnAlertMe.FontAttributes = FontAttributes.Bold;
            btnAlertMe.VerticalOptions = LayoutOptions.Center;
            alertLayout.Children.Add(btnAlertMe);
            // Initial state comes from the loaded flag; later changes reach boolAlertMe only
            // through the CheckedChanged handler.
            CheckBox alertMe = new CheckBox
            {
                Visual = VisualMarker.Material,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Color = Color.Black,
                IsChecked = boolAlertMe
            };
            alertMe.CheckedChanged += CheckBoxAlertMe_CheckedChanged;
            alertLayout.Children.Add(alertMe);


            Label btnAlertFamily = addElements.addLabels("Alert Family", "#000000", 8);
            btnAlertFamily.FontAttributes = FontAttributes.Bold;
            btnAlertFamily.VerticalOptions = LayoutOptions.Center;
            alertLayout.Children.Add(btnAlertFamily);

            CheckBox alertFamily = new CheckBox
            {
                Visual = VisualMarker.Material,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Color = Color.Black,
                IsChecked = boolAlertFamily
            };
            alertFamily.CheckedChanged += CheckBoxAlertFamily_CheckedChanged;
            alertLayout.Children.Add(alertFamily);


            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });
            root.Children.Add(alertLayout, 0, index);
            index++;


            // Underlined label used as a link; its tap opens the past respirations alerts page for
            // this client.
            btnAlertFamily = addElements.addLabels("Past Alerts", "#000000", 10, false, false);
            btnAlertFamily.FontSize = btnAlertFamily.FontSize + 3;
            btnAlertFamily.TextDecorations = TextDecorations.Underline;
            btnAlertFamily.FontAttributes = FontAttributes.Italic;
            btnAlertFamily.Margin = new Thickness(10, 0, 10, 10);


            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });
            root.Children.Add(btnAlertFamily, 0, index);
            index++;

            var TapGestureAlertsChanges = new TapGestureRecognizer();
            TapGestureAlertsChanges.Tapped += TapGestureAlertsChanges_Tapped;
            btnAlertFamily.GestureRecognizers.Add(TapGestureAlertsChanges);

            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });


            // Heading for the WNL/Abnormal group; the group itself is placed in innerGrid below.
            btnAlertFamily = addElements.addLabels("Reading Specifics", "#000000", 8);
            btnAlertFamily.FontAttributes = FontAttributes.Bold;

            list.Clear();
            list.Add("WNL");
            list.Add("Abnormal");

            // Carries the stored selection for each radio group as a one-item list, or an empty
            // list when nothing was stored.
            List<String> radioList = new List<String>();

            if (!string.IsNullOrWhiteSpace(strAbnormalWNL))
            {
                radioList.Add(strAbnormalWNL);
            }

            // The "WNLAbnormal" ClassId makes TappedRadio_Tapped show or hide the abnormality type
            // section when an option is tapped.
            gridReadingSpecific = radioGroup.createRadioGroupVertical(list, radioList, tappedRadioBtn, "WNLAbnormal");
            gridReadingSpecific.Margin = new Thickness(10, 0, 0, 0);

            root.Children.Add(btnAlertFamily, 0, index);
            index++;


            Grid innerGrid = new Grid()
            {
                ColumnSpacing = 10
            };
            innerGrid.Margin = new Thickness(0, 15, 0, 0);


            list.Clear();
            list.Add("Low");
            list.Add("High"); 

            StackLayout abnormalGrid = new StackLayout();

            // abnormalGrid must hold gridReadingSpecific directly followed by abnormalType,
            // because TappedRadio_Tapped finds the abnormality section as the next child after the
            // WNL/Abnormal grid.
            abnormalGrid.Children.Add(gridReadingSpecific);

            // Starts hidden whatever was loaded; it becomes visible only when Abnormal is tapped.
            StackLayout abnormalType = new StackLayout()
            {
                IsVisible = false,
                Margin = new Thickness(10, 0, 0, 10)
            };
            abnormalGrid.Children.Add(abnormalType);

            btnAlertFamily = addElements.addLabels("Select Abnormality Type", "#000000", 10);
            radioList.Clear();
            if (!string.IsNullOrWhiteSpace(strAbnormalType))
            {
                radioList.Add(strAbnormalType);
            }
            // Low/High choice; ServiceSaveData reads it even while its section is hidden.
            gridAbnormalType = radioGroup.createRadioGroupVertical(list, radioList, tappedRadioBtn, "abnormalType");
            abnormalType.Children.Add(btnAlertFamily);
            abnormalType.Children.Add(gridAbnormalType);

            innerGrid.Children.Add(abnormalGrid, 0, 0);


            // Client position options; the selection is sent as Positions.
            list.Clear();
            list.Add("Client Sitting");
            list.Add("Client Standing");
            list.Add("Client Lying Down");

            radioList.Clear();
            if (!string.IsNullOrWhiteSpace(strClientSitting))
            {
                radioList.Add(strClientSitting);
            }
            gridClientSitting = radioGroup.createRadioGroupVertical(list, radioList, tappedRadioBtn, "clientSitting");



            innerGrid.Children.Add(gridClientSitting, 1, 0);
            gridClientSitting.Margin = new Thickness(10, 0, 0, 10);

            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            root.Children.Add(innerGrid, 0, index);
            index++;



            // Two equal-width columns: monitoring schedule on the left, split shift on the right.
            innerGrid = new Grid()
            {
                ColumnSpacing = 10
            };
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Star)
            });
            innerGrid.Margin = new Thickness(0, 15, 0, 0);

            StackLayout sampleStack = new StackLayout();
            btnAlertFamily = addElements.addLabels("Respirations Monitoring Schedule", "#000000", 8);
            btnAlertFamily.FontAttributes = FontAttributes.Bold;
            // Monitoring schedule options; a selection in this group is required before
            // ServiceSaveData will post anything.
            list.Clear();
            list.Add("Daily");
            list.Add("Weekly");
            list.Add("Waived/PRN");
            list.Add("Waived/Refused");
            list.Add("Not Required");


            radioList.Clear();
            if (!string.IsNullOrWhiteSpace(strRespMonitor))
            {
                radioList.Add(strRespMonitor);
            }
            // "RespirMonitor" group; its reference is kept in girdBloodMonitoring and read on save
            // into RespirationsMonitoringSchedule.
            girdBloodMonitoring = radioGroup.createRadioGroupVertical(list, radioList, tappedRadioBtn, "RespirMonitor");
            girdBloodMonitoring.Margin = new Thickness(10, 0, 0, 10);
            sampleStack.Children.Add(btnAlertFamily);
            sampleStack.Children.Add(girdBloodMonitoring);
            innerGrid.Children.Add(sampleStack, 0, 0);

            // Split shift options; the selection is sent as SplitShiftMonitoring when not blank.
            btnAlertFamily = addElements.addLabels("Split Shift Monitoring", "#000000", 8);
            btnAlertFamily.FontAttributes = FontAttributes.Bold;
            sampleStack = new StackLayout();
            sampleStack.Children.Add(btnAlertFamily);
            list.Clear();
            list.Add("AM");
            list.Add("PM");
            list.Add("All Shifts");
            list.Add("Waived");
            list.Add("Not Required");
            radioList.Clear();

            if (!string.IsNullOrWhiteSpace(strSplitShifts))
            {
                radioList.Add(strSplitShifts);
            }

            gridSplitShift = radioGroup.createRadioGroupVertical(list, radioList, tappedRadioBtn, "splitShift");
            gridSplitShift.Margin = new Thickness(10, 0, 0, 10);
            sampleStack.Children.Add(gridSplitShift);
            innerGrid.Children.Add(sampleStack, 1, 0);

            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            root.Children.Add(innerGrid, 0, index);
            index++;



            innerGrid = new Grid()
            {
                ColumnSpacing = 10
            };
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            innerGrid.Margin = new Thickness(0, 15, 0, 0);
            sampleStack = new StackLayout();


            list.Clear();

            // The box starts checked when any non-blank strNoDX was loaded, not only the exact
            // label text.
            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                list.Add("No corresponding Diagnosis for Respirations,Checked");
            }
            else
            {
                list.Add("No corresponding Diagnosis for Respirations,Unchecked");
            }

            // Uses this page's createCheckboxGroup, whose options sit in a Grid tagged "noDX", so
            // tap handling goes through the Grid branch of CheckBoxclicked_Tapped.
            var noDX = createCheckboxGroup(list, checkBoxclicked, "noDX", false);

            sampleStack.Children.Add(noDX);

            // Pickers section; it must be the child right after noDX in sampleStack, because the
            // checkbox handler hides or shows the sibling that follows the checkbox group.
            StackLayout middleLayout = new StackLayout()
            {
                Margin = new Thickness(10, 0, 0, 10)
            };

            // Hidden when the client is marked as having no corresponding diagnosis, shown
            // otherwise.
            if (!string.IsNullOrWhiteSpace(strNoDX))
            {
                middleLayout.IsVisible = false;
            }
            else
            {
                middleLayout.IsVisible = true;
            }
            Label generic = addElements.addLabels("1st corresponding Diagnosis for Respirations", "#000000", 10);
            generic.FontAttributes = FontAttributes.Bold;
            middleLayout.Children.Add(generic);
            // The shared picker fields are placed here; SetPickersData fills their items and
            // selections separately.
            middleLayout.Children.Add(dxPicker1);

            generic = addElements.addLabels("2nd corresponding Diagnosis for Respirations", "#000000", 10);
            generic.FontAttributes = FontAttributes.Bold;
            middleLayout.Children.Add(generic);
            middleLayout.Children.Add(dxPicker2);

            sampleStack.Children.Add(middleLayout);
           
            
            innerGrid.Children.Add(sampleStack, 0, 0);

            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            root.Children.Add(innerGrid, 0, index);
            index++;
         

            List<string> diagnosisList = new List<string>();

            // When the client has no diagnoses, both the checkbox and the pickers are hidden.
            // Saving then sends the loaded strNoDX unchanged, and SetPickersData fills the pickers
            // with an empty list.
            // A failed lookup (the load's catch also builds this form) counts as no diagnoses.
            try { diagnosisList = await new GetClientsData().GetDiagnosisName(clientIndex); } catch (Exception) { }

            // An empty or failed lookup hides both the checkbox and the pickers regardless of the
            // loaded strNoDX.
            if (diagnosisList.Count <= 0)
            {
                noDX.IsVisible = false;
                middleLayout.IsVisible = false;
            }



            // White frame around the notes editor; the editor grows with its text.
            Frame frameNotes = new Frame
            {
                CornerRadius = 0,
                BorderColor = Color.White,
                Margin = new Thickness(10,0,10,5),
                BackgroundColor = Color.White
            };
            otherNotes = new Editor()
            {
                Text = strNotes,
                AutoSize = EditorAutoSizeOption.TextChanges
            };
            btnAlertFamily = addElements.addLabels("Notes", "#000000", 8);
            btnAlertFamily.FontAttributes = FontAttributes.Bold;
            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            root.Children.Add(btnAlertFamily, 0, index);
            index++;

            frameNotes.Content = otherNotes;
            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            root.Children.Add(frameNotes, 0, index);
            index++;


            // Underlined link to the past respiration notes for this client.
            btnAlertFamily = addElements.addLabels("View Past Notes", "#000000", 10, false, false);
            btnAlertFamily.FontSize = btnAlertFamily.FontSize + 3;
            btnAlertFamily.TextDecorations = TextDecorations.Underline;
            btnAlertFamily.FontAttributes = FontAttributes.Italic;
            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            root.Children.Add(btnAlertFamily, 0, index);
            index++;

            var gestureRecognizer = new TapGestureRecognizer();
            gestureRecognizer.Tapped += TapGestureNotes_Tapped;
            btnAlertFamily.GestureRecognizers.Add(gestureRecognizer);



            // Save starts ServiceSaveData, which replaces the page with the spinner while it runs.
            Button button = addElements.addButtons("Save", "#000000", 20);
            button.BackgroundColor = Color.FromHex("#FF5A09");
            button.FontAttributes = FontAttributes.Bold;
            button.Clicked += Addbtn_Clicked;
            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });

            root.Children.Add(button, 0, index);
            index++;

            // The form becomes visible only here, after the diagnosis lookup has finished.
            Content = new ScrollView
            { 
                Content = root 
            };
        }

        /// <summary>
        /// Opens the past notes page for this client with the "Respiration" tag; the push is not
        /// awaited.
        /// </summary>
        void TapGestureNotes_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new ViewPastNotes(clientIndex, "Respiration"));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps boolAlertMe in step with the checkbox so the save request carries the current
        /// choice.
        /// </summary>
        private void CheckBoxAlertMe_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                var ischecked = e.Value;
                boolAlertMe = e.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Keeps boolAlertFamily in step with the checkbox for the save request.
        /// </summary>
        private void CheckBoxAlertFamily_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                var ischecked = e.Value;
                boolAlertFamily = e.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fetches the client's diagnosis names and gives the same list to both pickers, then
        /// preselects the loaded first and second diagnoses when they are not blank. A failed
        /// lookup leaves the pickers as they were.
        /// </summary>
        public async Task SetPickersData()
        {
            try
            {
                List<string> list = new List<string>();

                // A second lookup, separate from the one createUI makes to decide whether the
                // diagnosis section is shown.
                list = await new GetClientsData().GetDiagnosisName(clientIndex);
                dxPicker1.ItemsSource = list;
                dxPicker2.ItemsSource = list;

                if(!string.IsNullOrWhiteSpace(strFirstDX))
                {
                    dxPicker1.SelectedItem = strFirstDX;
                }
                if (!string.IsNullOrWhiteSpace(strSecondDX))
                {
                    dxPicker2.SelectedItem = strSecondDX;
                }


            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Starts the save without awaiting it; failures inside the save are reported by
        /// ServiceSaveData's own catch.
        /// </summary>
        private void Addbtn_Clicked(object sender, EventArgs e)
        {
            try
            {
                ServiceSaveData();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Toggles one hand-built checkbox. It reads the state from the image file name, swaps the
        /// image, and applies side effects by the group's ClassId: "noDX" stores or clears strNoDX
        /// and hides or shows the pickers section after the group; "refused" stores or clears
        /// strRefused and switches the reading and reason entries. The first pass expects the
        /// option's parent to be a StackLayout; when that cast fails, the catch repeats the work
        /// for a Grid parent.
        /// </summary>
        void CheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            isCompleted = "Completed";
            try
            {
                // Tree expected: option StackLayout, then its group container, then the group's
                // outer StackLayout, whose child 1 may be an Other entry.
                StackLayout settingslayout = (StackLayout)sender;
                StackLayout radioButtonLayout = (StackLayout)settingslayout.Parent;
                StackLayout parentLayout = (StackLayout)radioButtonLayout.Parent;
                Entry otherOption = new Entry();
                // Groups built without an Other entry have no child 1, so the lookup throws and
                // otherOption stays a detached Entry whose visibility changes have no effect.
                try
                {
                    otherOption = (Entry)parentLayout.Children[1];
                }
                catch (Exception)
                {
                }
                Image img = (Image)settingslayout.Children[0];
                Label txt = (Label)settingslayout.Children[1];

                // When a file name was assigned to Source, its string form is "File: " plus that
                // name, so the comparison reads the checkbox state from which image is showing.
                if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    img.Source = "NU_check_box_Checked.png";
                    if (txt.Text.Equals("Other"))
                    {
                        otherOption.IsVisible = true;
                    }

                    if (radioButtonLayout.ClassId.Equals("noDX"))
                    {
                        strNoDX = txt.Text;
                        // The group's outer StackLayout sits inside a parent whose next child is
                        // the section to hide; for noDX that is the pickers layout.
                        StackLayout tempLayout = (StackLayout)parentLayout.Parent;
                        int index = tempLayout.Children.IndexOf(parentLayout);
                        StackLayout dxLayout = (StackLayout)tempLayout.Children[index + 1];
                        dxLayout.IsVisible = false;
                    }
                    else if (radioButtonLayout.ClassId.Equals("refused"))
                    {
                        // Refusing stores the label text ("Refused"), disables the reading entry
                        // and blanks it, so no reading is sent with a refusal.
                        strRefused = txt.Text;
                        mmBP.IsEnabled = false;
                        mmBP.Text = "";
                        entry_Refused.IsVisible = true;
                    }

                }
                else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    // Unchecking hides any Other entry and reverses the side effects for the same
                    // ClassIds.
                    img.Source = "NU_check_box_Unchecked.png";
                    otherOption.IsVisible = false;

                    if (radioButtonLayout.ClassId.Equals("noDX"))
                    {
                        strNoDX = "";
                        StackLayout tempLayout = (StackLayout)parentLayout.Parent;
                        int index = tempLayout.Children.IndexOf(parentLayout);
                        StackLayout dxLayout = (StackLayout)tempLayout.Children[index + 1];
                        dxLayout.IsVisible = true;


                    }
                    else if (radioButtonLayout.ClassId.Equals("refused"))
                    {
                        strRefused = "";
                        mmBP.IsEnabled = true;
                        entry_Refused.IsVisible = false;
                        entry_Refused.Text = "";
                    }
                }
            }
            catch (Exception)
            {
                // Same toggle for options whose direct parent is a Grid, as built by this page's
                // createCheckboxGroup; the Grid carries the ClassId.
                isCompleted = "Completed";
                try
                {
                    StackLayout settingslayout = (StackLayout)sender;
                    Grid radioButtonLayout = (Grid)settingslayout.Parent;
                    StackLayout parentLayout = (StackLayout)radioButtonLayout.Parent;
                    Entry otherOption = new Entry();
                    try
                    {
                        otherOption = (Entry)parentLayout.Children[1];
                    }
                    catch (Exception)
                    {
                    }
                    Image img = (Image)settingslayout.Children[0];
                    Label txt = (Label)settingslayout.Children[1];

                    if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                    {
                        img.Source = "NU_check_box_Checked.png";
                        // In this branch any label containing "Other" reveals the Other entry, not
                        // only an exact match.
                        if (txt.Text.Contains("Other"))
                        {
                            otherOption.IsVisible = true;
                        }

                        if (radioButtonLayout.ClassId.Equals("noDX"))
                        {
                            strNoDX = txt.Text;
                            StackLayout tempLayout = (StackLayout)parentLayout.Parent;
                            int index = tempLayout.Children.IndexOf(parentLayout);
                            StackLayout dxLayout = (StackLayout)tempLayout.Children[index + 1];
                            dxLayout.IsVisible = false;
                        }
                        else if (radioButtonLayout.ClassId.Equals("refused"))
                        {
                            strRefused = txt.Text;
                            mmBP.IsEnabled = false;
                            mmBP.Text = "";
                            entry_Refused.IsVisible = true;
                        }

                    }
                    else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                    {
                        img.Source = "NU_check_box_Unchecked.png";
                        otherOption.IsVisible = false;

                        if (radioButtonLayout.ClassId.Equals("noDX"))
                        {
                            StackLayout tempLayout = (StackLayout)parentLayout.Parent;
                            strNoDX = "";
                            int index = tempLayout.Children.IndexOf(parentLayout);
                            StackLayout dxLayout = (StackLayout)tempLayout.Children[index + 1];
                            dxLayout.IsVisible = true;


                        }
                        else if (radioButtonLayout.ClassId.Equals("refused"))
                        {
                            strRefused = "";
                            mmBP.IsEnabled = true;
                            entry_Refused.IsVisible = false;
                            entry_Refused.Text = "";
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Replaces the application's main page with the profile home page instead of pushing onto
        /// the navigation stack.
        /// </summary>
        void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }

        /// <summary>
        /// Lays out radio options three per row in a grid tagged with id, each option wired to
        /// radioBtn. With five items, items 0 to 2 fill row 0 and items 3 and 4 go to columns 0 and
        /// 1 of row 1.
        /// </summary>
        public Grid createRadioGroup3(List<String> list, TapGestureRecognizer radioBtn, String id)
        {
            Grid root = new Grid()
            {
                ClassId = id,
                RowSpacing = 0,
                ColumnSpacing = 20,

            };

            int index = 0;

            root.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });
            root.ColumnDefinitions.Add(new ColumnDefinition()
            {
                Width = new GridLength(1, GridUnitType.Auto)
            });

            root.RowDefinitions.Add(new RowDefinition()
            {
                Height = new GridLength(1, GridUnitType.Auto)
            });


            for (int i = 0; i < list.Count; i++)
            {
                StackLayout option = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,

                };
                Label txt = addElements.addLabels(list[i], "#000000", 10);
                txt.VerticalTextAlignment = TextAlignment.Center;

                Image img = new Image
                {
                    Source = "NU_radio_unchecked.png",
                    WidthRequest = 20,
                    HeightRequest = 20
                };
                option.Children.Add(img);
                option.GestureRecognizers.Add(radioBtn);
                option.Children.Add(txt);

                // i % 3 picks the column, and index advances after the third column.
                if (i % 3 == 0)
                {
                    root.Children.Add(option, 0, index);
                }
                else if (i % 3 == 1)
                {
                    root.Children.Add(option, 1, index);
                }
                else
                {
                    root.Children.Add(option, 2, index);
                    index++;
                }
            }
            return root;
        }

        /// <summary>
        /// Toggles a checkbox option and, when its parent is a StackLayout, shows or hides the Grid
        /// placed right after it, matching the option/sub-grid pairs from createCheckboxSubGroup.
        /// With children [option0, grid0, option1, grid1], tapping option1 (index 2) toggles child
        /// 3.
        /// </summary>
        void subCheckBoxclicked_Tapped(object sender, EventArgs e)
        {
            try
            {
                StackLayout settingslayout = (StackLayout)sender;
                StackLayout radioButtonLayout = new StackLayout();
                int index = 0;
                bool isSubGroup = false;

                // A parent that is not a StackLayout makes the cast throw; the tap is then treated
                // as a sub-option and only its image is toggled.
                try
                {
                    radioButtonLayout = (StackLayout)settingslayout.Parent;
                    index = radioButtonLayout.Children.IndexOf(settingslayout);
                }
                catch (Exception)
                {
                    isSubGroup = true;
                }

                Image img = (Image)settingslayout.Children[0];
                Label txt = (Label)settingslayout.Children[1];

                if (img.Source.ToString().Equals("File: NU_check_box_Unchecked.png"))
                {
                    img.Source = "NU_check_box_Checked.png";
                    if (!isSubGroup)
                    {
                        Grid grid = (Grid)radioButtonLayout.Children[index + 1];
                        grid.IsVisible = true;
                    }
                }
                else if (img.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    img.Source = "NU_check_box_Unchecked.png";
                    if (!isSubGroup)
                    {
                        Grid grid = (Grid)radioButtonLayout.Children[index + 1];
                        grid.IsVisible = false;
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles a tap on a radio option. Tapping the selected option deselects it; tapping
        /// another selects it and clears every other option in the same grid. ClassId "WNLAbnormal"
        /// shows the abnormality section only for Abnormal, and "isBowel" shows woundLayout only
        /// for Yes. Each child of the grid must be a StackLayout with its image first and its label
        /// second.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            StackLayout settingslayout = (StackLayout)sender;
            Label txt = (Label)settingslayout.Children[1];
            Grid parentLayout = (Grid)settingslayout.Parent;
            int parentIndex = parentLayout.Children.IndexOf(settingslayout);

            Image img = (Image)settingslayout.Children[0];
            // The image file name is the only record of which option is selected.
            if (img.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                isCompleted = "Completed";
                img.Source = "NU_radio_unchecked.png";
                if (parentLayout.ClassId.Equals("isBowel"))
                {
                    woundLayout.IsVisible = false;
                }
                else if (parentLayout.ClassId.Equals("WNLAbnormal"))
                {
                    // Deselecting WNL or Abnormal hides the abnormality section, found as the next
                    // sibling of the radio grid.
                    StackLayout tempLayout = (StackLayout)parentLayout.Parent;
                    int index = tempLayout.Children.IndexOf(parentLayout);
                    StackLayout abnormalLayout = (StackLayout)tempLayout.Children[index + 1];
                    abnormalLayout.IsVisible = false;
                }
            }
            else
            {
                // Walks every option in the grid so only the tapped one ends with the checked
                // image.
                for (int i = 0; i < parentLayout.Children.Count; i++)
                {
                    Image image = (Image)((StackLayout)parentLayout.Children[i]).Children[0];
                    if (i == parentIndex)
                    {
                        image.Source = "NU_checked_radio.png";
                        if (parentLayout.ClassId.Equals("isBowel"))
                        {
                            if (txt.Text == "Yes")
                            {
                                woundLayout.IsVisible = true;
                            }
                            else if (txt.Text == "No")
                            {
                                woundLayout.IsVisible = false;
                            }
                        }
                        else if (parentLayout.ClassId.Equals("WNLAbnormal"))
                        {
                            StackLayout tempLayout = (StackLayout)parentLayout.Parent;
                            int index = tempLayout.Children.IndexOf(parentLayout);
                            StackLayout abnormalLayout = (StackLayout)tempLayout.Children[index + 1];
                            if (txt.Text == "Abnormal")
                            {
                                abnormalLayout.IsVisible = true;
                            }
                            else
                            {
                                abnormalLayout.IsVisible = false;
                            }
                        }
                    }
                    else
                    {
                        image.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        /// <summary>
        /// Builds checkbox options from "Label,State" entries, where State "Checked" picks the
        /// checked image, placing three per row in a Grid that carries the ClassId read by
        /// CheckBoxclicked_Tapped. Any failure, such as an entry without a comma, returns null
        /// instead of a layout.
        /// </summary>
        public StackLayout createCheckboxGroup(List<String> list, TapGestureRecognizer radioBtn, String id, bool includeOthers)
        {
            try
            {
                StackLayout root = new StackLayout();

                Grid radioBtns = new Grid()
                {
                    ClassId = id,
                    ColumnSpacing = 15
                };

                int index = 0;

                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout option = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,

                    };
                    // "Refused,Checked" gives label "Refused" and a checked box; an entry with no
                    // comma makes parts[1] throw, which leads to the null return.
                    string[] parts = list[i].Split(',');
                    Label txt = addElements.addLabels(parts[0], "#000000", 10);
                    txt.VerticalTextAlignment = TextAlignment.Center;

                    String imgClicked;
                    if (parts[1].Equals("Checked"))
                    {
                        imgClicked = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        imgClicked = "NU_check_box_Unchecked.png";
                    }
                    Image img = new Image
                    {
                        Source = imgClicked,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };
                    option.Children.Add(img);
                    option.GestureRecognizers.Add(radioBtn);
                    option.Children.Add(txt);

                    // A row and three columns are added for every item, so the column definitions
                    // grow by three per option even though only three columns are used.
                    radioBtns.RowDefinitions.Add(new RowDefinition()
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    });

                    radioBtns.ColumnDefinitions.Add(new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });

                    radioBtns.ColumnDefinitions.Add(new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });
                    radioBtns.ColumnDefinitions.Add(new ColumnDefinition()
                    {
                        Width = new GridLength(1, GridUnitType.Auto)
                    });

                    // i % 3 picks the column, and index advances after the third item; with four
                    // items, item 3 starts row 1 in column 0.
                    if (i % 3 == 0)
                    {
                        radioBtns.Children.Add(option, 0, index);
                    }
                    else if (i % 3 == 1)
                    {
                        radioBtns.Children.Add(option, 1, index);
                    }
                    else
                    {
                        radioBtns.Children.Add(option, 2, index);
                        index++;
                    }
                }
                root.Children.Add(radioBtns);
                // When requested, the hidden Other entry becomes child 1 of the returned layout,
                // which is where CheckBoxclicked_Tapped looks for it.
                if (includeOthers)
                {
                    otherLimitation = new Entry
                    {
                        Placeholder = "Enter Here",
                        IsVisible = false
                    };

                    root.Children.Add(otherLimitation);
                }
                return root;
            }
            catch (Exception)
            {
                // Callers receive null on failure and must not add it to a layout.
                return null;
            }
        }

        /// <summary>
        /// Builds checkbox options in a StackLayout tagged with id. When isOther is false, each
        /// option uses radioBtn and is followed by a hidden Grid of sub-options from subList, the
        /// pairing subCheckBoxclicked_Tapped expects. When isOther is true, options use
        /// checkBoxclicked, no sub-grids are attached, and a hidden Other entry is appended.
        /// Returns null on any failure.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<String> list, List<String> subList, TapGestureRecognizer radioBtn, String id, bool addSubgroup, bool isOther)
        {
            try
            {
                StackLayout root = new StackLayout();

                StackLayout rootMember = new StackLayout
                {
                    ClassId = id
                };


                for (int i = 0; i < list.Count; i++)
                {
                    StackLayout option = new StackLayout
                    {
                        Orientation = StackOrientation.Horizontal,

                    };
                    string[] parts = list[i].Split(',');
                    Label txt = addElements.addLabels(parts[0], "#000000", 10);
                    txt.VerticalTextAlignment = TextAlignment.Center;
                    String imgClicked;
                    if (parts[1].Equals("Checked"))
                    {
                        imgClicked = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        imgClicked = "NU_check_box_Unchecked.png";
                    }
                    Image img = new Image
                    {
                        Source = imgClicked,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };
                    option.Children.Add(img);
                    // Other groups use the page's checkbox handler, whose StackLayout branch finds
                    // the Other entry as child 1 of the returned root.
                    if (!isOther)
                    {
                        option.GestureRecognizers.Add(radioBtn);
                    }
                    else
                    {
                        option.GestureRecognizers.Add(checkBoxclicked);
                    }
                    option.Children.Add(txt);

                    // Starts hidden; the option's tap handler reveals it.
                    Grid subGrid = new Grid()
                    {
                        IsVisible = false
                    };
                    if (addSubgroup)
                    {
                        for (int j = 0; j < subList.Count; j++)
                        {
                            StackLayout suboption = new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Margin = new Thickness(10, 0, 0, 0)

                            };
                            parts = subList[j].Split(',');
                            Label subTxt = addElements.addLabels(parts[0], "#000000", 10);
                            subTxt.VerticalTextAlignment = TextAlignment.Center;

                            // Sub-options start in the same checked state as their parent option
                            // and are placed left to right in row 0 of the sub-grid.
                            Image subimg = new Image
                            {
                                Source = imgClicked,
                                WidthRequest = 20,
                                HeightRequest = 20
                            };
                            suboption.Children.Add(subimg);
                            suboption.GestureRecognizers.Add(radioBtn);
                            suboption.Children.Add(subTxt);
                            subGrid.Children.Add(suboption, j, 0);
                        }
                    }

                    rootMember.Children.Add(option);
                    // The sub-grid is attached only when isOther is false.
                    if (!isOther)
                    {
                        rootMember.Children.Add(subGrid);
                    }
                }
                root.Children.Add(rootMember);
                if (isOther)
                {
                    otherLimitation = new Entry
                    {
                        Placeholder = "Enter Here",
                        IsVisible = false
                    };

                    root.Children.Add(otherLimitation);
                }
                return root;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Saves the form. It fills AddRespirationData from the entries, the state fields, the
        /// pickers and the radio groups, and refuses to post when no monitoring schedule is
        /// selected. On response code "102" it bumps the vitals counters, records the
        /// Vitals_Respiration tab as checked in memory and in the local database, and pops the
        /// page. Any exception stops the spinner, restores the form and shows "Data not saved".
        /// </summary>
        public async Task ServiceSaveData()
        {
            // Hides the form behind the spinner; every exit path below puts root back, except the
            // success path, which pops the page.
            Content = indicator;
            indicator.IsVisible = true;
            indicator.IsRunning = true;


            try
            {
               
                Req_Respitation_Vitals dataJson = new Req_Respitation_Vitals();
                AddRespirationData data = new AddRespirationData();
                // Client uuid and appointment id come from the same clientIndex position used when
                // loading.
                data.CareClientUuid = Date_Shifts.careClientuuid[clientIndex];
                data.NurseUuid = Application.Current.Properties["nurseId"].ToString();

                // Each text read is guarded so a missing control sends an empty string instead of
                // ending the save.
                try
                {
                    data.CurrentRespirationsReading = mmBP.Text;
                }
                catch (Exception)
                {
                    data.CurrentRespirationsReading = "";
                }
                try
                {
                    data.CreateAlertWhenRespirationGreaterthan = highResp.Text;

                }
                catch (Exception)
                {
                    data.CreateAlertWhenRespirationGreaterthan = "";

                }
                try
                {
                    data.CreateAlertWhenRespirationLessthan = lowResp.Text;

                }
                catch (Exception)
                {
                    data.CreateAlertWhenRespirationLessthan = "";

                }
                try
                {
                    // A picker with no selection leaves its diagnosis null, and the other picker
                    // is still read.
                    data.NoCorrespondingDXForRespirations = strNoDX;
                    data.RefusedForRespirationReading = strRefused;
                    data.FirstCorrespondingDXForRespirations = dxPicker1.SelectedItem?.ToString();
                    data.SecondCorrespondingDXForRespirations = dxPicker2.SelectedItem?.ToString();

                }
                catch (Exception)
                {
                }


                // Blank notes leave Notes unset rather than sending whitespace.
                if (!string.IsNullOrWhiteSpace(otherNotes.Text))
                {
                    data.Notes = otherNotes.Text;
                }

                // The radio selections overwrite the loaded values, so what is sent is what the
                // form shows now, not what was loaded.
                strAbnormalWNL = await radioGroup.GetSelectedValue(gridReadingSpecific);
                strClientSitting = await radioGroup.GetSelectedValue(gridClientSitting);
                strRespMonitor = await radioGroup.GetSelectedValue(girdBloodMonitoring);
                strSplitShifts = await radioGroup.GetSelectedValue(gridSplitShift);
                strAbnormalType = await radioGroup.GetSelectedValue(gridAbnormalType);


                // Only non-blank selections are copied, so an unselected group leaves its request
                // field unset.
                if (!string.IsNullOrWhiteSpace(strAbnormalWNL))
                {
                    data.Situation = strAbnormalWNL;
                }
                if (!string.IsNullOrWhiteSpace(strAbnormalType))
                {
                    data.AbnormalType = strAbnormalType;
                }
                if (!string.IsNullOrWhiteSpace(strClientSitting))
                {
                    data.Positions = strClientSitting;
                }
                if (!string.IsNullOrWhiteSpace(strRespMonitor))
                {
                    data.RespirationsMonitoringSchedule = strRespMonitor;
                }
                if (!string.IsNullOrWhiteSpace(strSplitShifts))
                {
                    data.SplitShiftMonitoring = strSplitShifts;
                }

                // Appointment id and both alert flags are always sent, with the flags taken from
                // the checkbox handlers.
                data.appointmentId = Date_Shifts.strAppointmentId[clientIndex];
                data.alertMe = boolAlertMe;
                data.alertFamily = boolAlertFamily;
                // Read straight from the entry, which is blank unless Refused is ticked or was
                // loaded as refused.
                if (!string.IsNullOrWhiteSpace(entry_Refused.Text))
                {
                    data.refusedReason = entry_Refused.Text;
                }

                dataJson.DataList.Add(data);


                // Nothing is posted without a monitoring schedule; the else branch asks for one
                // and restores the form.
                if (!(String.IsNullOrWhiteSpace(strRespMonitor)))
                {
                    using (var _httpClient = new HttpClient())
                    {
                        string content_type = "application/json";

                        string syncUrl = "";
                        syncUrl = "https://api.caregiver-service.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/VitalWS/addCareClientRespirationsInformation";
                        var response = await _httpClient.PostAsync(syncUrl, new StringContent(JsonConvert.SerializeObject(dataJson), Encoding.UTF8,
                                content_type));

                        JObject o = JObject.Parse(JsonConvert.SerializeObject(dataJson));

                        // Throws on any non-2xx status, which sends control to the catch and its
                        // "Data not saved" message.
                        response.EnsureSuccessStatusCode();
                        var result = await response.Content.ReadAsStringAsync();



                        Response_Status responses = JsonConvert.DeserializeObject<Response_Status>(result);
                        string responseChangeCode = responses.responseCode;


                        // The form is restored before the result is shown, so it stays usable if
                        // the save is rejected.
                        indicator.IsVisible = false;
                        indicator.IsRunning = false;
                        Content = new ScrollView
                        {
                            Content = root
                        };


                        Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS VitalWS/addCareClientRespirationsInformation", new Segment.Model.Properties()
                        {
                            {
                                "User Email",QualaVio.Utils.Settings.Email
                            },
                            {
                                "Response Code",responses.responseCode
                            },
                            {
                                "Response Message",responses.responseMessage
                            }
                        });
                        // Only "102" counts as saved; any other code shows "Data not found" and
                        // stays on the page.
                        if (responseChangeCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Data added successfully.", "Ok");

                            try
                            {
                                // Counters are bumped before the local record is written, and they
                                // stay bumped even if the database write fails.
                                Examination_Home.vitalsCount++;
                                AssessmentsView.SkilledVitalsCount++;

                                // The tab entry carries the new vitals count and is appended to
                                // the shared AssessmentsView.AllTabsList.
                                CheckTabsModel tabsData = new CheckTabsModel();
                                AddCheckTabs checkedTabs = new AddCheckTabs();
                                checkedTabs.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
                                checkedTabs.isTabChecked = true;
                                checkedTabs.tabName = "Vitals_Respiration";
                                checkedTabs.noOfexam_Vitals = Examination_Home.vitalsCount;
                                tabsData.DataList.Add(checkedTabs);
                                AssessmentsView.AllTabsList.Add(checkedTabs);


                                // The local row stores the full shared tab list along with this
                                // tab's name and appointment; a failure here is swallowed and the
                                // page still closes.
                                CheckedTabs_Table checkedTabs_Table = new CheckedTabs_Table
                                {
                                    TabName = "Vitals_Respiration",
                                    AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
                                    IsTabChecked = true,
                                    ListCheckedTabs = AssessmentsView.AllTabsList
                                };
                                await dBConnection.AddCheckedTabs(checkedTabs_Table);
                            }
                            catch (Exception)
                            {
                            }

                            // Returns to the previous page after the user dismisses the success
                            // message.
                            await Navigation.PopAsync();
                        }
                        else
                        {

                            await DisplayAlert("Message", "Data not found", "Ok");
                        }
                    }
                }
                else
                {

                    // The message is shown before the spinner is stopped and the form put back.
                    await DisplayAlert("Alert", "Please select a monitoring schedule", "Ok");
                    indicator.IsVisible = false;
                    indicator.IsRunning = false;
                    Content = new ScrollView
                    {
                        Content = root
                    };
                }
            }
            catch (Exception e)
            {
                // Logs the stack trace and message of the failure to analytics before informing
                // the user.
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception of WS VitalWS/addCareClientRespirationsInformation", new Segment.Model.Properties()
                {
                    {
                        "User Email",QualaVio.Utils.Settings.Email
                    }
                    ,{
                        "Exception Code",e.StackTrace
                    }
                    , {
                        "Exception Message",e.Message
                    }
                });
                indicator.IsVisible = false;
                indicator.IsRunning = false;
                Content = new ScrollView
                {
                    Content = root
                };
                await DisplayAlert("Message", "Data not saved", "Ok");
            }
        }
        /// <summary>
        /// Opens the past respirations alerts page for this client; exceptions thrown while
        /// creating or pushing the page are logged to analytics with this handler's name.
        /// </summary>
        void TapGestureAlertsChanges_Tapped(object sender, EventArgs e)
        {
            try
            {
                Navigation.PushAsync(new Past_RespAlerts(clientIndex));
            }
            catch (Exception exp)
            {
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                {
                    {
                        "User Email",QualaVio.Utils.Settings.Email
                    }
                    ,{
                        "Exception ",exp.StackTrace
                    }, {
                       "Exception Message ",exp.Message
                    }, {
                       "Exception Class","Respiration/TapGestureAlertsChanges_Tapped"
                    }
                });
            }

        }

    }
}
