/*
 * Builds and submits a per-appointment wound assessment form. On construction the page posts the
 * client, appointment and login identifiers to a web service. It then builds the form in code
 * inside stackQuestions: one disease picker per wound body part, a checklist of patient/nurse
 * instructions with two free-text entries, and a save button. Picker changes keep
 * skilledWoundCares at one chosen disease per assessment. Save walks the built layout to rebuild
 * AllWoundsInstructions from the checked boxes and posts both lists; a successful save also marks
 * the assessment tab as done for the appointment, in shared state and in the local database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;
using QualaVio.Models.Request_Model;
using Newtonsoft.Json.Linq;
using QualaVio.LocalDB;

namespace QualaVio.Views.Skilled.WoundCare
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Wound_Assessment : ContentPage
	{
		/// <summary>
		/// Local database handle, used only after a successful save to store the checked tab.
		/// </summary>
		DBConnection dBConnection;
		/// <summary>
		/// Index into the static Date_Shifts arrays; every request reads the client UUID and
		/// appointment id at this position.
		/// </summary>
		int clientIndex;
		/// <summary>
		/// Current picker choices, at most one entry per wound assessment id, each paired with the
		/// chosen disease id. It is seeded from stored values and sent as the request list.
		/// </summary>
		List<WoundModelList> skilledWoundCares = new List<WoundModelList>();
		/// <summary>
		/// One instance of each entry is shared by the whole page, so the checkbox handler and save
		/// read notes from these fields rather than from the row.
		/// </summary>
		Entry entryCETN, entryOther;
		/// <summary>
		/// Disease options in the order they are added to every picker, so a picker's SelectedIndex
		/// indexes straight into this list.
		/// </summary>
		List<WoundModelList> AllWoundsDiesesIds = new List<WoundModelList>();
		/// <summary>
		/// Checked instructions with their notes, rebuilt on each save press and sent as
		/// woundInstructionList.
		/// </summary>
		List<WoundInstructionsModel> AllWoundsInstructions = new List<WoundInstructionsModel>();
		public Wound_Assessment(int clientIndex)
		{
			this.clientIndex = clientIndex;
			InitializeComponent();
			dBConnection = DBConnection.DefaultManager;
			// GetWoundsInfo is started without await, so the page shows before the form is built,
			// and its exceptions are handled inside it.
			GetWoundsInfo();
		}

		async Task GetWoundsInfo()
        {
            try
            {
				indicatorLayout.IsVisible = true;
				using (var client = new HttpClient())
				{
					var request = new JObject();
					// Both ids come from the static shift arrays at clientIndex; an index out of
					// range throws and lands in the catch below.
					request.Add("careClientUUID", Views.Home.Date_Shifts.careClientuuid[clientIndex]);
					request.Add("appointmentId", Views.Home.Date_Shifts.strAppointmentId[clientIndex]);
					request.Add("loginUUID", Utils.Settings.EmployeUUID);
					var content = new StringContent(request.ToString(), Encoding.UTF8, "application/json");
					var response = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/CareClientWoundAssessmentWS/getCareClientWoundAssessment", content);
					// A non-success status throws here, so failures reach the catch, which hides
					// the indicator and tracks the exception.
					response.EnsureSuccessStatusCode();
					var responseString = await response.Content.ReadAsStringAsync();
					var responseModel = JsonConvert.DeserializeObject<Models.Response.Response_WoundCare>(responseString);
					var status = responseModel.responseCode;
					Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties
					{
						{ "User Email", Utils.Settings.Email },
						{ "Response Code ", responseModel.responseCode },
						{ "Response Message", responseModel.responseMessage },
						{ "Request Status", response.StatusCode },
						{ "WS", "CareClientWoundAssessmentWS/getCareClientWoundAssessment" },
					});
					if (response.IsSuccessStatusCode)
					{
						// Nothing is built when list is null, so the page stays empty once the
						// indicator is hidden.
						if (responseModel.list!=null)
						{
							// The disease options must be filled before the row loop, since each
							// picker copies them. Here woundAssessmentId is also set to the
							// disease's own Id.
							foreach (var item in responseModel.woundDiseaseList)
							{
								var model = new WoundModelList();
								model.woundAssessmentId = item.Id;
								model.woundDiseaseValue = item.WoundDisease;
								model.woundDiseaseId = item.Id;
								AllWoundsDiesesIds.Add(model);
							}
							foreach (var item in responseModel.list)
							{
								StackLayout stack = new StackLayout();
								if (!string.IsNullOrWhiteSpace(item.BodyPart))
								{
									Label label = new Label()
									{
										Text = item.BodyPart,
									};
									label.TextColor = Color.Black;
									label.FontAttributes = FontAttributes.Bold;
									stack.Children.Add(label);
								}
								// StyleId carries the wound assessment id that
								// Picker1_SelectedIndexChanged uses as its key into
								// skilledWoundCares.
								Picker picker = new Picker()
								{
									Title = "Select Variable",
									StyleId = item.Id,
								};
								if (AllWoundsDiesesIds != null)
								{
									foreach (var item2 in AllWoundsDiesesIds)
									{
										picker.Items.Add(item2.woundDiseaseValue);
									}
								}
								// A stored diagnosis preselects the picker and keeps its id in
								// ClassId as a fallback for the change handler. It is also
								// recorded in skilledWoundCares, so a save without changes still
								// sends it.
								if (!string.IsNullOrWhiteSpace(item.WoundDiseaseValue))
								{
									picker.ClassId = item.WoundDiseaseId;
									picker.SelectedItem = item.WoundDiseaseValue;
									var v = new WoundModelList();
									v.woundAssessmentId = item.Id;
									v.woundDiseaseId = item.WoundDiseaseId;
									skilledWoundCares.Add(v);
								}
								// The handler is attached after the preselection, so setting
								// SelectedItem above does not run it.
								picker.SelectedIndexChanged += Picker1_SelectedIndexChanged;
								stack.Children.Add(picker);
								stackQuestions.Children.Add(stack);
							}
							// Both note entries start hidden and are shown only when their
							// instruction is checked, either from the stored flags below or by the
							// checkbox handler.
							entryCETN = new Entry()
							{
								Placeholder = "CETN evaluation for",
								VerticalOptions = LayoutOptions.FillAndExpand,
								HorizontalOptions = LayoutOptions.FillAndExpand,
								IsVisible = false,
								Margin=new Thickness(10,0,10,0)
							};
							entryOther = new Entry()
							{
								Placeholder = "Other",
								VerticalOptions = LayoutOptions.FillAndExpand,
								HorizontalOptions = LayoutOptions.FillAndExpand,
								IsVisible = false,
								Margin = new Thickness(10, 0, 10, 0)
							};
							if (responseModel.woundInstructionList!=null)
							{
								Label lblInstruct = new Label()
								{
									Text = "Instruct Patient/Nurse On:",
									FontAttributes = FontAttributes.Bold,
								};
								lblInstruct.Margin = new Thickness(0, 5, 0, 5);
								stackQuestions.Children.Add(lblInstruct);
								foreach (var item in responseModel.woundInstructionList)
								{
									// Each instruction row is a topStack holding a horizontal
									// stackTarget, with the checkbox at index 0 and the label at
									// index 1. The save walk and the checkbox handler both depend
									// on these positions.
									StackLayout topStack = new StackLayout()
									{
										Orientation = StackOrientation.Vertical,
									};
									StackLayout stackTarget = new StackLayout()
									{
										Orientation = StackOrientation.Horizontal
									};
									topStack.Children.Add(stackTarget);
									if (!string.IsNullOrWhiteSpace(item.Instruct))
									{
										// ClassId holds the instruction id that save sends and
										// that the uncheck path matches on.
										CheckBox checkB = new CheckBox
										{
											Visual = VisualMarker.Material,
											HeightRequest = 30,
											WidthRequest = 30,
											ClassId = item.Id
										};
										checkB.CheckedChanged += CheckB_CheckedChanged;
										stackTarget.Children.Add(checkB);
										// A stored user flag restores the check and, for the two
										// free-text instructions, shows the shared entry with its
										// saved notes.
										if (item.WoundInstructUserFlag == true)
										{
											if (item.Instruct.Equals("CETN evaluation for"))
											{
												entryCETN.IsVisible = true;
											}
											if (item.Instruct.Equals("Other"))
											{
												entryOther.IsVisible = true;
											}
											checkB.IsChecked = true;
											if (item.Instruct.Equals("CETN evaluation for"))
											{
												entryCETN.IsVisible = true;
												if (!string.IsNullOrWhiteSpace(item.Notes))
												{
													entryCETN.Text = item.Notes;
												}
											}
											if (item.Instruct.Equals("Other"))
											{
												entryOther.IsVisible = true;
												if (!string.IsNullOrWhiteSpace(item.Notes))
												{
													entryOther.Text = item.Notes;
												}
											}
										}
										Label lblInstruct2 = new Label()
										{
											Text = item.Instruct,
										};
										lblInstruct2.TextColor = Color.Black;
										lblInstruct2.VerticalTextAlignment = TextAlignment.Center;
										stackTarget.Children.Add(lblInstruct2);
										// The shared entry goes after the label, at index 2 of the
										// row.
										if (item.Instruct.Equals("CETN evaluation for"))
										{
											stackTarget.Children.Add(entryCETN);
										}
										if (item.Instruct.Equals("Other"))
										{
											stackTarget.Children.Add(entryOther);
										}
									}
									stackQuestions.Children.Add(topStack);
								}
							}
							// The save button is added last, after the picker rows and the
							// instruction rows.
							Button button = new Button() { Text = "SAVE" };
							button.TextColor = Color.White;
							button.BackgroundColor = Color.FromHex("FF5A09");
							button.Margin = new Thickness(10);
							button.Clicked += BtnSave_Clicked;
							stackQuestions.Children.Add(button);
						}
					}
                    else
                    {
						await DisplayAlert("Message", "Data not found", "Ok");
					}
				}
				indicatorLayout.IsVisible = false;
			}
            catch (Exception ex)
            {
				indicatorLayout.IsVisible = false;
				Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
				{
					{ "Exception ", ex.StackTrace },
					{ "Exception Message ", ex.Message },
					{ "Exception Class ", "Wound_Assessment/GetWoundsInfo" },
				});
			}
        }

        /// <summary>
        /// Shows or hides the shared note entry for the row's instruction. The row is the
        /// checkbox's parent, and its label is read from index 1; if that child is not a Label, a
        /// blank label is used and checking shows nothing. Unchecking also drops the first
        /// instruction with this checkbox's ClassId from AllWoundsInstructions. Exceptions are
        /// swallowed.
        /// </summary>
        private void CheckB_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
				CheckBox checkB = (CheckBox)sender;
				Label label = new Label();
				StackLayout stack = (StackLayout)checkB.Parent;
				StackLayout topStack = (StackLayout)stack.Parent;
				if (stack.Children[1].GetType().Equals(typeof(Label)))
				{
					label = (Label)stack.Children[1];
				}
				if (checkB.IsChecked)
				{
					if (!string.IsNullOrWhiteSpace(label.Text))
					{
						// The label is matched with Contains here, so any instruction text
						// containing the phrase counts.
						if (label.Text.Contains("CETN evaluation for"))
						{
							entryCETN.IsVisible = true;
							// The entry is appended only if this row does not already hold it, so
							// repeated checks do not add it twice.
							if (!stack.Children.Contains(entryCETN))
								stack.Children.Add(entryCETN);
						}
						if (label.Text.Contains("Other"))
						{
							entryOther.IsVisible = true;
							if (!stack.Children.Contains(entryOther))
								stack.Children.Add(entryOther);
						}
					}
				}
				else
				{
					if (label.Text.Contains("Other"))
					{
						entryOther.IsVisible = false;
					}
					if (label.Text.Contains("CETN evaluation for"))
					{
						entryCETN.IsVisible = false;
					}
					var vm =AllWoundsInstructions.Where(arg => arg.woundInstructionId.Equals(checkB.ClassId)).ToList();
					if (vm.Count > 0)
					{
						AllWoundsInstructions.Remove(vm[0]);
					}

				}
			}
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Rebuilds AllWoundsInstructions from the layout, then starts SaveWounds without awaiting
        /// it, or alerts when no wound has a chosen disease.
        /// </summary>
        private void BtnSave_Clicked(object sender, EventArgs e)
        {
            try
            {
				// Errors during the walk are swallowed, so the save still goes ahead with whatever
				// was collected.
				try
				{
					AllWoundsInstructions.Clear();
					// Only rows whose first child is a StackLayout led by a CheckBox are
					// instruction rows. Picker rows start with a Label or a Picker, and the header
					// label and the save button are not StackLayouts, so all of these are skipped.
					for (int i = 0; i < stackQuestions.Children.Count; i++)
					{
						if (stackQuestions.Children[i].GetType().Equals(typeof(StackLayout)))
						{
							var stackChild1 = (StackLayout)stackQuestions.Children[i];
							if (stackChild1.Children[0].GetType().Equals(typeof(StackLayout)))
							{
								var topStackChild = (StackLayout)stackChild1.Children[0];
								if (topStackChild.Children.Count > 0 && topStackChild.Children[0].GetType().Equals(typeof(CheckBox)))
								{
									CheckBox checkBox = (CheckBox)topStackChild.Children[0];
									if (checkBox.IsChecked && topStackChild.Children[1].GetType().Equals(typeof(Label)))
									{
										Label label = (Label)topStackChild.Children[1];
										var model = new WoundInstructionsModel();
										model.woundInstructionId = checkBox.ClassId;
										// Notes come from the shared entries by exact label text
										// and only when the entry is not blank; other instructions
										// are sent with no notes.
										if (label.Text.Equals("Other"))
										{
											entryOther.IsVisible = true;
											if (!string.IsNullOrWhiteSpace(entryOther.Text))
											{
												model.notes = entryOther.Text;
											}
										}
										if (label.Text.Equals("CETN evaluation for"))
										{
											entryCETN.IsVisible = true;
											if (!string.IsNullOrWhiteSpace(entryCETN.Text))
											{
												model.notes = entryCETN.Text;
											}
										}
										// AllWoundsInstructions is cleared before this walk, so
										// each save press sends only the boxes checked now.
										AllWoundsInstructions.Add(model);
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{

				}

				Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Click on wound save", new Segment.Model.Properties
				{
					{ "User Email", Utils.Settings.Email }
				});
				// The wound list gates the save, so an assessment with only instructions checked
				// is not sent.
				if (skilledWoundCares.Count>0)
				{
					SaveWounds();
				}
				else
				{
					DisplayAlert("Alert", "Please choose a type", "Ok");
				}
			}
            catch (Exception ex)
            {

            }
			
		}
		/// <summary>
		/// Posts the client, appointment, chosen diseases and checked instructions, then reports
		/// the result to the user and to analytics.
		/// </summary>
		async Task SaveWounds()
        {
            try
            {
				indicatorLayout.IsVisible = true;
				using (var client = new HttpClient())
				{
					var Req = new Req_AddWoundAssessment();
					Req.loginUUID = Utils.Settings.EmployeUUID;
					Req.appointmentId = Views.Home.Date_Shifts.strAppointmentId[clientIndex];
					Req.careClientUUID = Views.Home.Date_Shifts.careClientuuid[clientIndex];
					Req.list = skilledWoundCares.ToArray();
					Req.woundInstructionList = AllWoundsInstructions.ToArray();
					string data = JsonConvert.SerializeObject(Req);
					var content = new StringContent(data, Encoding.UTF8, "application/json");
					var request = await client.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/CareClientWoundAssessmentWS/addCareClientWoundAssessment", content);
					request.EnsureSuccessStatusCode();
					var responseString = await request.Content.ReadAsStringAsync();
					var responseModel = JsonConvert.DeserializeObject<Models.Response.Response_WoundCare>(responseString);
					var status = responseModel.responseCode;
					// The tracked event includes the full request JSON alongside the response code
					// and message.
					Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", new Segment.Model.Properties
					{
						{ "User Email", Utils.Settings.Email },
						{ "Response Code ", responseModel.responseCode },
						{ "Response Message", responseModel.responseMessage },
						{ "Request Json", data },
						{ "Request Status", request.StatusCode },
						{ "WS", "CareClientWoundAssessmentWS/addCareClientWoundAssessment" },
					});
					if (request.IsSuccessStatusCode)
					{
						await DisplayAlert("Message", "Data saved successfully.", "Ok");
						// The instruction list is cleared so a later save on this page starts from
						// fresh instruction rows. AllWoundsDiesesIds and skilledWoundCares are kept.
						AllWoundsInstructions.Clear();
						// Tab bookkeeping has its own catch, so a local failure here does not turn
						// a save the server accepted into the error alert.
						try
						{
							var WoundChelist = new Models.OtherModels.CheckTabsModel();
							var model = new Models.OtherModels.AddCheckTabs();
							model.appointemtnId = Views.Home.Date_Shifts.strAppointmentId[clientIndex];
							model.isTabChecked = true;
							model.tabName = "Skilled_WoundAssessment";
							WoundChelist.DataList.Add(model);
							// The tab entry is appended to the static AllTabsList, and that whole
							// list is stored with the row, so each successful save adds another
							// entry.
							Assessments.AssessmentsView.AllTabsList.Add(model);
							var checkedTabsTable = new LocalDB.Tables.CheckedTabs_Table()
							{
								TabName = "Skilled_WoundAssessment",
								AppointmentId = Views.Home.Date_Shifts.strAppointmentId[clientIndex],
								IsTabChecked = true,
								ListCheckedTabs = Assessments.AssessmentsView.AllTabsList
							};
							await dBConnection.AddCheckedTabs(checkedTabsTable);
						}
						catch (Exception ex)
						{

						}
					}
					else
					{
						await DisplayAlert("Message", "Data not saved.", "Ok");
					}
				}
				indicatorLayout.IsVisible = false;
			}
            catch (Exception ex)
            {
				indicatorLayout.IsVisible = false;
				Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
				{
					{ "Exception ", ex.StackTrace },
					{ "Exception Message ", ex.Message },
					{ "Exception Class ", "Wound_Assessment/SaveWounds" },
				});
				// Non-success statuses also arrive here through EnsureSuccessStatusCode, so the
				// user sees the not-saved alert.
				await DisplayAlert("Message", "Data not saved.", "Ok");
			}
        }

        /// <summary>
        /// Records the picker's chosen disease against its assessment id, replacing any earlier
        /// choice for that assessment.
        /// </summary>
        private void Picker1_SelectedIndexChanged(object sender, EventArgs e)
		{
            try
            {
				var temp = (Picker)sender;
				string headingId = temp.StyleId;
				string headingValueId = "";
				// The stored ClassId is used only when the index falls outside the options list.
				// For example, with three options and SelectedIndex 1, the id comes from
				// AllWoundsDiesesIds[1]. With index -1 and no ClassId, the indexer throws and the
				// catch tracks it.
				if (!string.IsNullOrWhiteSpace(temp.ClassId) && (temp.SelectedIndex < 0 || temp.SelectedIndex >= AllWoundsDiesesIds.Count))
				{
					headingValueId = temp.ClassId;
				}
                else
                {
					headingValueId = AllWoundsDiesesIds[temp.SelectedIndex].woundDiseaseId;
				}
				// Both branches add the same record; the count check only guards removing an
				// earlier entry for this heading, which keeps one entry per assessment.
				if (skilledWoundCares.Count > 0)
				{
					var temp1 = skilledWoundCares.Where(arg => arg.woundAssessmentId.Equals(headingId)).ToList();
					if (temp1.Count > 0)
					{
						skilledWoundCares.Remove(temp1[0]);
					}
					var model = new WoundModelList();
					model.woundAssessmentId = headingId;
					model.woundDiseaseId = headingValueId;
					skilledWoundCares.Add(model);
				}
				else
				{
					var model = new WoundModelList();
					model.woundAssessmentId = headingId;
					model.woundDiseaseId = headingValueId;
					skilledWoundCares.Add(model);
				}
			}
            catch (Exception ex)
            {
				Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties
				{
					{ "Exception ", ex.StackTrace },
					{ "Exception Message ", ex.Message },
					{ "Exception Class ", "Wound_Assessment/Picker1_SelectedIndexChanged" },
				});
			}
			
		}
	}
}
