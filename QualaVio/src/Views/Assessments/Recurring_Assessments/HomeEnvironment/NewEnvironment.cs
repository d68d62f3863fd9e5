/*
 * Loads a client's home-environment assessment from a web service, builds an editable form from
 * it, and posts the answers back. The constructor builds the page shell, a scrolling grid plus a
 * Save button, and starts CallServiceAsync. On response code "102", CallServiceAsync fills a fixed
 * "Others" section and then adds one collapsible Yes/No question group per record list through
 * createLayout. The tap and checkbox handlers write choices into shared string fields, with Yes/No
 * answers kept as three tilde-joined strings that line up by position. ServiceSaveData trims and
 * posts those fields and, on success, marks the "Household" tab as checked in memory and in the
 * local database.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using QualaVio.LocalDB;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Request_Model;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Auth;
using Newtonsoft.Json;
using Segment;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.HomeEnvironment {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewEnvironment : ContentPage
	{
		/// <summary>
		/// Parallel tilde-joined strings: the n-th answer code ("2" or "1") belongs to the n-th
		/// question id and the n-th assessment id. createLayout and TappedRadio_Tapped append to
		/// them, and ServiceSaveData sends them.
		/// </summary>
		string strQId = "", strAnswer = "", strAssessId = "";
		TapGestureRecognizer QuestionsExpand_Tapped = new TapGestureRecognizer ();
		DBConnection dBConnection;
		/// <summary>
		/// Values for the fixed "Others" section. CallServiceAsync fills them from the server, the
		/// handlers overwrite them, and ServiceSaveData posts them.
		/// </summary>
		string strLivingSituation = "", strDwellingType = "", strTotalLiving = "", strHomeConditions = "";
        Editor entryNotes;
        List<string> jobList = new List<string>();
        public static string strjobId = "", strCreatdBy = "";
        AddElements addElements = new AddElements();
        List<string> strRadioList = new List<string>();
        /// <summary>
        /// Next free row of grid1. Every block placed in grid1 uses this row and then increments
        /// it, so blocks appear in the order they are built.
        /// </summary>
        int i = 0;
        string strDate = "";
        /// <summary>
        /// Shared builder for every radio group on the page: the fixed groups and each Yes/No
        /// question.
        /// </summary>
        RadioGroup radioGroup = new RadioGroup();
        StackLayout stack1 = new StackLayout
        {
            VerticalOptions = LayoutOptions.Fill,
            HorizontalOptions = LayoutOptions.Fill
        };
        /// <summary>
        /// One recognizer is shared by all radio options. TappedRadio_Tapped tells them apart
        /// through the sender and its parent grid.
        /// </summary>
        TapGestureRecognizer tappedRadio;
        string strClutter = "", strPest = "";
        Button buttonSave;
        /// <summary>
        /// Body of the form. It sits inside a ScrollView in stack1, and every section is added to
        /// it as one auto-height row.
        /// </summary>
        Grid grid1 = new Grid {
			VerticalOptions = LayoutOptions.StartAndExpand
        };
        Grid root = new Grid {
            RowSpacing = 0,
			ColumnSpacing = 0,
		};
        /// <summary>
        /// Option lists for the radio groups. listTotalLiving is not used in the code shown.
        /// </summary>
        List<string> listYesNo = new List<string>();
        List<string> listSituations = new List<string>();
        List<string> listDwellingType = new List<string>();
        List<string> listHomeCondition = new List<string>();
        List<string> listTotalLiving = new List<string>();
        Label label = new Label {
			Margin = 5,
			FontSize = 18,
			TextColor = Color.Black,
			BackgroundColor = Color.Red,
			FontAttributes = FontAttributes.Bold
		};
		Grid gridRadio = new Grid ();
		/// <summary>
		/// Shown as the whole page Content while a service call runs. Every exit path of both calls
		/// puts stack1 back.
		/// </summary>
		ActivityIndicator activityIndicator = new ActivityIndicator {
			HorizontalOptions = LayoutOptions.Center,
			VerticalOptions = LayoutOptions.Center
		};

        /// <summary>
        /// Index into the Date_Shifts arrays. It selects the client uuid sent to both services and
        /// the appointment id recorded after a save.
        /// </summary>
        int clientIndex;
        public NewEnvironment(int clientIndex) {
            this.clientIndex = clientIndex;
			InitializeComponent ();
			QuestionsExpand_Tapped.Tapped += QuestionsExpand_Tapped_Tapped;

			// Local date only, formatted year-month-day. It is posted as the answer date on save.
			strDate = DateTime.Now.Date.ToString("yyyy-MM-dd");

			tappedRadio = new TapGestureRecognizer ();
			tappedRadio.Tapped += TappedRadio_Tapped;
			listYesNo.Add("Yes");
			listYesNo.Add("No");
			dBConnection = DBConnection.DefaultManager;
			listSituations.Add("Alone");
			listSituations.Add("With Family");
			listSituations.Add("With Other");
			listSituations.Add("Staffed Facility");
			listDwellingType.Add("House");
			listDwellingType.Add("Apartment");
			listDwellingType.Add("Trailer");
			listDwellingType.Add("Facility");

			// Save sits below the ScrollView in stack1, so it stays in view while the questions
			// scroll.
			buttonSave = addElements.addButtons ("Save", "#000000", 20); 
			buttonSave.BackgroundColor = Color.FromHex ("#FF5A09");
			buttonSave.FontAttributes = FontAttributes.Bold;
			buttonSave.VerticalOptions = LayoutOptions.End;
			buttonSave.Clicked += ButtonSave_Clicked;
			buttonSave.Margin = new Thickness (10);
			// First auto row of grid1. CallServiceAsync adds one more before placing the first two
			// "Others" frames in rows 0 and 1.
			grid1.RowDefinitions.Add (new RowDefinition {
				Height = new GridLength (1, GridUnitType.Auto)
			});
            stack1.Children.Add(new ScrollView { Content = grid1 });
            stack1.Children.Add(buttonSave);
            Content = stack1;
            // CallServiceAsync is not awaited. This catch only sees exceptions thrown before its
            // first await, and later failures are handled inside the method.
            try {
                CallServiceAsync();
            }catch(Exception e) {
                
            }
		}

        /// <summary>
        /// Handles a tap on any radio option. The sender must be a StackLayout whose first child is
        /// the Image and second the Label, and whose parent Grid holds all options of the group.
        /// Its ClassId and StyleId identify the group.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e) {
            StackLayout st = (StackLayout)sender;
            Grid grd = (Grid)st.Parent;
            int y = grd.Children.IndexOf(st);
            Image im = (Image)st.Children[0];
            Label lb = (Label)st.Children[1];
            // These locals shadow the fields of the same names. The fields are reached through
            // this. further down.
            string strAssessId = grd.ClassId;
            string strQId = grd.StyleId;
            // A tap on an option whose image is already the checked file does nothing, so a
            // repeated tap never appends a second answer.
            if (!(im.Source.ToString()).Equals("File: NU_checked_radio.png")) {
                // Marks the tapped option checked and every sibling unchecked, which keeps one
                // choice per group.
                for (int j = 0; j < grd.Children.Count; j++) {
                    Image im1 = (Image)((StackLayout)grd.Children[j]).Children[0];
                    if (j == y) {
                        im1.Source = "NU_checked_radio.png";
                        // The three fixed groups are recognised by their ClassId and store the
                        // label text directly. Any other ClassId is taken to be a Yes/No question
                        // whose grid carries the assessment id and question id (see createLayout).
                        if (strAssessId == "livingSituations")
                            strLivingSituation = lb.Text;
                        else if (strAssessId == "dwellingType")
                            strDwellingType = lb.Text;
                        else if (strAssessId == "HomeConditions")
                            strHomeConditions = lb.Text;
                        else {
                            // Each new choice is appended, not replaced. Switching a question from
                            // Yes to No leaves the earlier entry and adds another at the end. For
                            // example, strQId "q7" becomes "q7~q7" while strAnswer goes "2" →
                            // "2~1".
                            if (string.IsNullOrWhiteSpace(this.strQId))
                                this.strQId += grd.StyleId;
                            else
                                this.strQId = this.strQId + "~" + grd.StyleId;

                            if (string.IsNullOrWhiteSpace(this.strAssessId))
                                this.strAssessId += grd.ClassId;
                            else
                                this.strAssessId = this.strAssessId + "~" + grd.ClassId;

                            // "Yes" is stored as code "2" and anything else as "1", the same codes
                            // createLayout reads from the server's answer field. No separator is
                            // added when the string is still blank.
                            if (string.IsNullOrWhiteSpace(strAnswer)) {
                                if (lb.Text.Equals("Yes"))
                                    strAnswer += "2";
                                else
                                    strAnswer += "1";
                            } else {
                                if (lb.Text.Equals("Yes"))
                                    strAnswer += "~2";
                                else
                                    strAnswer += "~1";
                            }
                        }
                    } else {
                        im1.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the saved assessment and builds the form. It posts the session token and client
        /// uuid, and on code "102" builds the "Others" section and then one frame per record list.
        /// Any other code, or any thrown exception, ends with a "Data not found." alert.
        /// </summary>
        public async Task CallServiceAsync() {
            // The spinner replaces the whole page until loading finishes. Lines after the response
            // and the outer catch both restore stack1.
            Content = activityIndicator;
            activityIndicator.IsRunning = true;
            activityIndicator.IsVisible = true;

            try {
                using (var httpClient = new HttpClient()) {
                    var content = new FormUrlEncodedContent(new[] {
                        new KeyValuePair<string, string>("jwtToken", Settings.SessionId),
                        new KeyValuePair<string, string>("careClientUUID", Views.Home.Date_Shifts.careClientuuid[clientIndex])
                    });

                    var response = await httpClient.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api//HSARecords/getHSADetails", content);
                    // A non-success HTTP status throws here and is handled by the outer catch:
                    // spinner removed, exception tracked, alert shown.
                    response.EnsureSuccessStatusCode();
                    var jsonResponse = JsonConvert.DeserializeObject<JsonResponseGetData>(await response.Content.ReadAsStringAsync());
                    string strResponseCode = jsonResponse.ResponseCode;
                    // Sends the service's response code and message to analytics, keyed by the
                    // stored phone number.
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS HSARecords/getHSADetails", new Segment.Model.Properties() 
                    {
                        {"User Email", Settings.Email },
                        {"Response Code ", jsonResponse.ResponseCode },
                        {"Response Message ", jsonResponse.ResponseMessage }
                    });
                    // Values the server already holds. They are passed to createRadioGroup so
                    // those options start checked.
                    List<String> listSituationsSel = new List<string> (),
                        listDeellingTypeSel = new List<string>(),
                        listHomeConditiomSel = new List<string>();
                    // "102" is the only code treated as success. Anything else shows the alert and
                    // leaves just the Save button under an empty grid.
                    if (strResponseCode.Equals("102")) {
                        try {
                            if (jsonResponse.otherHSAQuestionList != null) {
                                // If the list holds several entries, the last non-blank value of
                                // each field wins for the page state, while the selection lists
                                // collect every non-blank value.
                                foreach (AllOtherHSAQuestionListModel j in jsonResponse.otherHSAQuestionList) {
                                    if (!string.IsNullOrWhiteSpace(j.clientLivingSituation)) {
                                        listSituationsSel.Add(j.clientLivingSituation);
                                        strLivingSituation = j.clientLivingSituation;
                                    }
                                    if (!string.IsNullOrWhiteSpace(j.dwellingType)) {
                                        listDeellingTypeSel.Add(j.dwellingType);
                                        strDwellingType = j.dwellingType;
                                    }
                                    if (!string.IsNullOrWhiteSpace(j.totalInHousehold))
                                        strTotalLiving = j.totalInHousehold;
                                    if (!string.IsNullOrWhiteSpace(j.houseCleanCondition)) {
                                        listHomeConditiomSel.Add(j.houseCleanCondition);
                                        strHomeConditions = j.houseCleanCondition;
                                    }
                                    if (!string.IsNullOrWhiteSpace(j.houseClutterdCondition))
                                        strClutter = j.houseClutterdCondition;
                                    if (!string.IsNullOrWhiteSpace(j.housePestProblem))
                                        strPest = j.housePestProblem;
                                }
                            }
                            // Second auto row of grid1, so rows 0 and 1 exist for the
                            // living-situation and dwelling-type frames. The later blocks add
                            // their own row before being placed.
                            grid1.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            Frame fr = new Frame {
                                HasShadow = false,
                                BorderColor = Color.White,
                                BackgroundColor = Color.White,
                                CornerRadius = 0,
                                Padding = 0
                            };
                            StackLayout st = new StackLayout {
                                HorizontalOptions = LayoutOptions.Fill,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                Margin = new Thickness(20, 10, 20, 0)
                            };
                            // "Others" header goes inside the first frame, above the
                            // living-situation question.
                            Label label = addElements.addLabels("Others", "#000000", 10);
                            label.FontAttributes = FontAttributes.Bold;
                            st.Children.Add(label);
                            Grid gd = new Grid();
                            label = addElements.addLabels("Client living situation", "#000000", 10);
                            gd.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            gd.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            gd.Children.Add(label, 0, 0);
                            // Options come from listSituations, with those in listSituationsSel
                            // checked. The last argument is the group key that TappedRadio_Tapped
                            // compares against ClassId.
                            Grid gd1 = radioGroup.createRadioGroup(listSituations, listSituationsSel, tappedRadio,
                                "livingSituations");
                            gd.Children.Add(gd1, 0, 1);
                            st.Children.Add(gd);
                            fr.Content = st;
                            grid1.Children.Add(fr, 0, i);
                            i++;
                            fr = new Frame {
                                HasShadow = false,
                                BorderColor = Color.White,
                                CornerRadius = 0,
                                Padding = 0
                            };
                            st = new StackLayout {
                                HorizontalOptions = LayoutOptions.Fill,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                Margin = new Thickness(20, 10, 20, 0)
                            };
                            gd = new Grid();
                            label = addElements.addLabels("Dwelling Type", "#000000", 10);
                            gd.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            gd.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            gd.Children.Add(label, 0, 0);
                            gd1 = radioGroup.createRadioGroup(listDwellingType, listDeellingTypeSel, tappedRadio,
                                "dwellingType");
                            gd.Children.Add(gd1, 0, 1);
                            st.Children.Add(gd);
                            fr.Content = st;
                            grid1.Children.Add(fr, 0, i);
                            i++;
                            fr = new Frame {
                                HasShadow = false,
                                BorderColor = Color.White,
                                CornerRadius = 0,
                                Padding = 0
                            };
                            st = new StackLayout {
                                HorizontalOptions = LayoutOptions.Fill,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                Margin = new Thickness(20, 10, 20, 0)
                            };
                            gd = new Grid();
                            label = addElements.addLabels("General Home Condition", "#000000", 10);
                            gd.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            gd.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            gd.Children.Add(label, 0, 0);
                            // Filled here rather than in the constructor, so a second build would
                            // list Clean and Unclean twice. The page calls this method once.
                            listHomeCondition.Add("Clean");
                            listHomeCondition.Add("Unclean");
                            gd1 = radioGroup.createRadioGroup(listHomeCondition, listHomeConditiomSel, tappedRadio,
                                "HomeConditions");
                            gd.Children.Add(gd1, 0, 1);
                            st.Children.Add(gd);
                            fr.Content = st;
                            grid1.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            grid1.Children.Add(fr, 0, i);
                            i++;
                            st = new StackLayout {
                                Orientation = StackOrientation.Horizontal,
                                Margin = new Thickness(15, 0, 10, 0)
                            };
                            // Checked when the server sent any non-blank clutter value. IsChecked
                            // is set before the handler is attached, so this first state does not
                            // overwrite strClutter.
                            CheckBox cbCluter = new CheckBox {
                                Visual = VisualMarker.Material,
                                HeightRequest = 30,
                                WidthRequest = 30,
                                Color = Color.Black
                            };
                            if (!string.IsNullOrWhiteSpace(strClutter)) {
                                cbCluter.IsChecked = true;
                            } else {
                                cbCluter.IsChecked = false;
                            }
                            // Both checkboxes share this handler, which tells them apart by the
                            // text of the label placed next to each one.
                            cbCluter.CheckedChanged += (CbCluster_CheckedChanged);
                            st.Children.Add(cbCluter);
                            Label lbCluter = new Label { Text = "Cluttered" };
                            lbCluter.VerticalOptions = lbCluter.HorizontalOptions = LayoutOptions.Center;
                            lbCluter.TextColor = Color.Black;
                            st.Children.Add(lbCluter);
                            grid1.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            grid1.Children.Add(st, 0, i);
                            i++;
                            st = new StackLayout {
                                Orientation = StackOrientation.Horizontal,
                                Margin = new Thickness(15, 0, 10, 0)
                            };
                            // Same pattern as the clutter checkbox, driven by the loaded strPest
                            // value.
                            CheckBox cbPest = new CheckBox {
                                Visual = VisualMarker.Material,
                                HeightRequest = 30,
                                WidthRequest = 30,
                                Color = Color.Black
                            };
                            if (!string.IsNullOrWhiteSpace(strPest)) {
                                cbPest.IsChecked = true;
                            } else {
                                cbPest.IsChecked = false;
                            }
                            cbPest.CheckedChanged += (CbCluster_CheckedChanged);
                            st.Children.Add(cbPest);
                            Label lbPest = new Label { Text = "Pest" };
                            lbPest.VerticalOptions = lbPest.HorizontalOptions = LayoutOptions.Center;
                            lbPest.TextColor = Color.Black;
                            st.Children.Add(lbPest);
                            grid1.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            grid1.Children.Add(st, 0, i);
                            i++;
                            if (!string.IsNullOrWhiteSpace(strPest)) {
                                cbPest.IsChecked = true;
                            }
                            fr = new Frame {
                                HasShadow = false,
                                BorderColor = Color.White,
                                CornerRadius = 0,
                                Padding = 0
                            };
                            st = new StackLayout {
                                HorizontalOptions = LayoutOptions.Fill,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                Margin = new Thickness(20, 10, 20, 0)
                            };
                            gd = new Grid();
                            label = addElements.addLabels("Total living in home", "#000000", 10);
                            gd.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            gd.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            gd.Children.Add(label, 0, 0);
                            StackLayout stackLayout = new StackLayout {
                                Padding = new Thickness(1),
                                Margin = new Thickness(0, 0, 0, 10),
                                BackgroundColor = Color.Black
                            };
                            // Numeric editor prefilled with the loaded household count.
                            // ServiceSaveData reads it through the entryNotes field.
                            entryNotes = new Editor {
                                Text = strTotalLiving,
                                Keyboard = Keyboard.Numeric,
                                BackgroundColor = Color.White,
                                AutoSize = EditorAutoSizeOption.TextChanges
                            };
                            stackLayout.Children.Add(entryNotes);
                            gd.Children.Add(stackLayout, 0, 1);
                            st.Children.Add(gd);
                            fr.Content = st;
                            grid1.RowDefinitions.Add(new RowDefinition {
                                Height = new GridLength(1, GridUnitType.Auto)
                            });
                            grid1.Children.Add(fr, 0, i);
                            i++;
                        } catch (Exception e) {
                            // A failure while building the "Others" section is swallowed, and the
                            // question groups below are still attempted.
                            e.GetBaseException();
                        }
                        try {
                            // Each record list becomes one collapsible frame. Each call is awaited
                            // in turn, so the groups take consecutive rows in server order.
                            foreach (AllEnvironmentListModel jobList in jsonResponse.hsaRecordList) {
                                await createLayout(jobList.questionName, jobList.recordList, jobList.assessId);
                            }
                        } catch (Exception e) {
                        }
                    } else {
                        // Reached for any response code other than "102". Execution then falls
                        // through to hide the spinner.
                        await DisplayAlert("Message", "Data not found.", "Ok");
                    }
                    activityIndicator.IsRunning = false;
                    activityIndicator.IsVisible = false;
                    Content = stack1;
                }
            } catch (Exception exception) {
                // Any exception in the request, parsing or tracking ends here. The page is
                // restored, the exception is tracked, and the user sees the same alert as a
                // non-success code.
                activityIndicator.IsRunning = false;
                activityIndicator.IsVisible = false;
                Content = stack1;
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS HSARecords/getHSADetails", new Segment.Model.Properties() {
                    {"User Email", Settings.Email },
                    {"Exception ", exception.StackTrace },
                    {"Exception Message ", exception.Message }
                });
                await DisplayAlert("Message", "Data not found.", "Ok");
            }
        }

        /// <summary>
        /// Keeps strClutter and strPest in step with their checkboxes. The label at index 1 of the
        /// checkbox's parent decides which field changes. Checking stores the label text
        /// ("Cluttered" or "Pest") and unchecking clears it, and ServiceSaveData posts these
        /// strings as they are.
        /// </summary>
        void CbCluster_CheckedChanged(object sender, CheckedChangedEventArgs e) {
            try {
                CheckBox cbCluter = (CheckBox)sender;
                Label lb = (Label)((StackLayout)cbCluter.Parent).Children[1];
                if (cbCluter.IsChecked) {
                    if (lb.Text.Equals("Cluttered")) {
                        strClutter = lb.Text;
                    } else if (lb.Text.Equals("Pest")) {
                        strPest = lb.Text;
                    }
                } else {
                    if (lb.Text.Equals("Cluttered")) {
                        strClutter = "";
                    } else if (lb.Text.Equals("Pest")) {
                        strPest = "";
                    }
                }
            } catch (Exception exception) {
                
            }
        }

		/// <summary>
		/// Adds one question group to grid1 and returns its frame. The group has a tappable header
		/// (plus icon and bold name) and, below it, a hidden stack with one Yes/No radio group per
		/// question. Answers already saved on the server are appended to the three tilde-joined
		/// strings so they are sent again on save.
		/// </summary>
		public async Task<Frame> createLayout(string qName, HomeEnvironmentRecordListModel[] qAnswers, string assesId) {
            // Adds the row that this frame takes at index i further down.
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

			Frame fr1 = new Frame {
				HasShadow = false,
				BorderColor = Color.FromHex("#393939"),
				CornerRadius = 0,
				Padding = 5,
				Margin = 5,
				BackgroundColor = Color.White
			};

			StackLayout stackLayout = new StackLayout {
				HorizontalOptions = LayoutOptions.Fill,
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			StackLayout st1 = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Center,
				Padding = new Thickness (10)
			};
			Image imageExpan = new Image {
				Source = "careplan_plus.png",
				WidthRequest = 20,
				HeightRequest = 20
			};
			st1.Children.Add (imageExpan);
			Label label = addElements.addLabels (qName, "#000000", 10);
			label.FontAttributes = FontAttributes.Bold;
			label.VerticalTextAlignment = TextAlignment.Center;
			st1.Children.Add (label);
			// The shared recognizer finds this header through the sender, so one instance serves
			// every group.
			st1.GestureRecognizers.Add (QuestionsExpand_Tapped);
			stackLayout.Children.Add (st1);

			// Starts collapsed. QuestionsExpand_Tapped_Tapped relies on it being the second child
			// of stackLayout.
			StackLayout stackQuestions = new StackLayout {
				IsVisible = false
			};
			stackLayout.Children.Add (stackQuestions);

            try {
                    foreach (HomeEnvironmentRecordListModel jobList in qAnswers) {
                    Grid grid = new Grid ();
                        label = addElements.addLabels (jobList.questionName, "#000000", 10);
                        grid.RowDefinitions.Add (new RowDefinition {
						Height = new GridLength (1, GridUnitType.Auto)
					});
					grid.RowDefinitions.Add (new RowDefinition {
						Height = new GridLength (1, GridUnitType.Auto)
					});
					grid.Children.Add (label, 0, 0);

					List<String> radioList = new List<string> ();

					// A saved answer "2" preselects Yes and "1" preselects No. Each is appended
					// with a leading tilde, so answers 2 then 1 for questions a and b give
					// strAnswer "~2~1" and strQId "~a~b". ServiceSaveData strips the first tilde.
					// Questions with any other answer start unselected and add nothing.
					if ("2".Equals (jobList.answer)) {
						radioList.Add ("Yes");
						strAnswer += "~2";
						strQId += "~" + jobList.queId;	
                        strAssessId += "~" + assesId;
					}
					else if ("1".Equals (jobList.answer)) {
						radioList.Add ("No");
						strAnswer += "~1";
                        strQId += "~" + jobList.queId;
                        strAssessId += "~" + assesId;
					} else {
						radioList.Clear ();
					}
					// listYesNo lists Yes before No. ClassId and StyleId are overwritten with the
					// assessment and question ids, because TappedRadio_Tapped reads them back from
					// this grid.
					Grid gd = radioGroup.createRadioGroup (listYesNo, radioList, tappedRadio, "fmnk");
					gd.ClassId = assesId;
					gd.StyleId = jobList.queId;
					grid.Children.Add (gd, 0, 1);
					stackQuestions.Children.Add (grid);
				}
				fr1.Content = stackLayout;
				// Placed only after all its questions are built. An exception in the loop leaves
				// this frame out of grid1 while its row is already added.
				grid1.Children.Add (fr1, 0, i);
				i++;
			} catch (Exception e) {

			}
			return fr1;
		}

        /// <summary>
        /// Toggles a question group open or closed. The sender is the header row, and its parent
        /// holds the header at index 0 and the question stack at index 1. The header's first child,
        /// the icon, switches between plus and minus to match.
        /// </summary>
        void QuestionsExpand_Tapped_Tapped(object sender, EventArgs e) {
            try {
                StackLayout st = (StackLayout)sender;
                StackLayout parentSt = (StackLayout)st.Parent;
                StackLayout upStack = (StackLayout)parentSt.Children[0];
                StackLayout downStack = (StackLayout)parentSt.Children[1];
                Image im = (Image)upStack.Children[0];
                if (downStack.IsVisible) {
                    downStack.IsVisible = false;
                    im.Source = "careplan_plus.png";
                } else {
                    downStack.IsVisible = true;
                    im.Source = "careplan_minus.png";
                }
            } catch (Exception exception) {
                
            }
        }

		/// <summary>
		/// ServiceSaveData is not awaited. It handles its own exceptions and spinner.
		/// </summary>
		public void ButtonSave_Clicked(object sender, EventArgs e) {
			ServiceSaveData ();
		}

		/// <summary>
		/// Replaces the whole application main page with the profile home page.
		/// </summary>
		void OnClick(object sender, EventArgs e) {
			Application.Current.MainPage = new Views.Home.profileHome ();
		}

		/// <summary>
		/// Posts all answers for the client. On code "102" it shows a success alert and records the
		/// "Household" tab as checked, and any other code shows "Data not saved.". Exceptions are
		/// only tracked, with no alert.
		/// </summary>
		public async Task ServiceSaveData() {
			Content = activityIndicator;
			activityIndicator.IsRunning = true;
			activityIndicator.IsVisible = true;

			// A blank editor keeps the household count loaded from the server rather than sending
			// an empty value.
			if (entryNotes != null && !string.IsNullOrWhiteSpace (entryNotes.Text)) {
				strTotalLiving = entryNotes.Text;
			}

			try {
				// Removes one leading tilde left by createLayout's appends. For example, "~2~1"
				// becomes "2~1". Strings built only by TappedRadio_Tapped have no leading tilde
				// and pass unchanged.
				if (!string.IsNullOrWhiteSpace (strQId) && strQId.Substring (0, 1).Equals ("~")) {
					strQId = strQId.Substring (1);
				}
				if (!string.IsNullOrWhiteSpace (strAnswer) && strAnswer.Substring (0, 1).Equals ("~")) {
					strAnswer = strAnswer.Substring (1);
				}
				if (!string.IsNullOrWhiteSpace (strAssessId) && strAssessId.Substring (0, 1).Equals ("~")) {
					strAssessId = strAssessId.Substring (1);
				}

				using (var httpClient = new HttpClient ()) {
					// Reading agencyId from Application properties throws if that key is absent,
					// which lands in the outer catch. The joined question-id string is sent as
					// both assessorId and questionId.
					var content = new FormUrlEncodedContent (new [] {
						new KeyValuePair<string, string> ("clientId", Application.Current.Properties ["agencyId"].ToString ()),
						new KeyValuePair<string, string> ("sessionId", Settings.SessionId),
						new KeyValuePair<string, string> ("assessorId", strQId),
						new KeyValuePair<string, string> ("answer", strAnswer),
						new KeyValuePair<string, string> ("assessId", strAssessId),
						new KeyValuePair<string, string> ("patientId", Views.Home.Date_Shifts.careClientuuid[clientIndex]),
						new KeyValuePair<string, string> ("questionId", strQId),
						new KeyValuePair<string, string> ("date", strDate),
						new KeyValuePair<string, string> ("clientLivingSituation", strLivingSituation),
						new KeyValuePair<string, string> ("dwellingType", strDwellingType),
						new KeyValuePair<string, string> ("totalInHousehold", strTotalLiving),
						new KeyValuePair<string, string> ("notes", ""),
						new KeyValuePair<string, string> ("houseCleanCondition", strHomeConditions),
						new KeyValuePair<string, string> ("houseClutterdCondition", strClutter),
						new KeyValuePair<string, string> ("housePestProblem", strPest)
					});
					var response = await httpClient.PostAsync ("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/HSARecords/addHSAUserAnswer", content);
					response.EnsureSuccessStatusCode ();
					var jsonResponse = JsonConvert.DeserializeObject<Response_Status>(await response.Content.ReadAsStringAsync());
					string strResponseCode = jsonResponse.responseCode;
					// The spinner is removed before the alert so the form is visible behind it.
					activityIndicator.IsRunning = false;
					activityIndicator.IsVisible = false;
					Content = stack1;
                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS HSARecords/addHSAUserAnswer", new Segment.Model.Properties() {
                        {"User Email", Settings.Email },
                        {"Response Code ", jsonResponse.responseCode },
                        {"Response Message ", jsonResponse.responseMessage }
                    });
                    if ((strResponseCode).Equals ("102")) {
						await DisplayAlert ("Message", "Data added successfully.", "Ok");
							try {
							// Records that the "Household" tab is done for this client's
							// appointment. The entry is added to the shared
							// AssessmentsView.AllTabsList, and a table row holding that whole list
							// is written through dBConnection. Failures here are swallowed after
							// the success alert has already shown.
							CheckTabsModel checkTabsModel = new CheckTabsModel ();
							AddCheckTabs addCheckTabs = new AddCheckTabs ();
                            addCheckTabs.appointemtnId = Views.Home.Date_Shifts.strAppointmentId[clientIndex];
							addCheckTabs.isTabChecked = true;
							addCheckTabs.tabName = "Household";
                            checkTabsModel.DataList.Add (addCheckTabs);
							AssessmentsView.AllTabsList.Add (addCheckTabs);
							LocalDB.Tables.CheckedTabs_Table checkedTabs_Table = new LocalDB.Tables.CheckedTabs_Table () {
								TabName = "Household",
								AppointmentId = Views.Home.Date_Shifts.strAppointmentId[clientIndex],
								IsTabChecked = true,
                                ListCheckedTabs = AssessmentsView.AllTabsList
                            };
							await dBConnection.AddCheckedTabs (checkedTabs_Table);
                        } catch (Exception e) {

						}
					} else
						await DisplayAlert ("Message", "Data not saved.", "Ok");
				}
			} catch (Exception e) {
				// Any failure in trimming, building the request, posting or parsing ends here. The
				// page is restored and the exception tracked, but the user gets no alert.
				activityIndicator.IsRunning = false;
				activityIndicator.IsVisible = false;
				Content = stack1;
                Analytics.Client.Track(Settings.MobilePhone, "Exception of WS HSARecords/addHSAUserAnswer", new Segment.Model.Properties() {
                    {"User Email", Settings.Email },
                    {"Exception ", e.StackTrace },
                    {"Exception Message ", e.Message }
                });
            }
		}

        /// <summary>
        /// Shape of the getHSADetails reply read by CallServiceAsync. Newtonsoft matches JSON names
        /// to these properties without regard to case by default.
        /// </summary>
        private class JsonResponseGetData {
            public String ResponseCode { get; set; }
            public String ResponseMessage { get; set; }
            public AllEnvironmentListModel[] hsaRecordList { get; set; }
            public AllOtherHSAQuestionListModel[] otherHSAQuestionList { get; set; }
        }

        /// <summary>
        /// One entry of the "Others" answers. Each non-blank property overrides the matching page
        /// field in CallServiceAsync.
        /// </summary>
        public class AllOtherHSAQuestionListModel {
            public String clientLivingSituation { get; set; }

            public String dwellingType { get; set; }

            public String totalInHousehold { get; set; }

            public String houseCleanCondition { get; set; }

            public String houseClutterdCondition { get; set; }

            public String housePestProblem { get; set; }
        }
    }
}
