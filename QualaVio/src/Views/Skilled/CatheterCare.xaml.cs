/*
 * A page for catheter care during a skilled nursing visit, for one client picked by position. The
 * index constructor stores that position and starts GetInfo. GetInfo posts the client, appointment
 * and login identifiers to a web service and copies the returned values into checkboxes, entries
 * and the notes editor. The save button runs SaveInfo, which posts the controls' current values.
 * When the service answers "102", SaveInfo records the "Skilled_Catheter" tab as checked in memory
 * and in the local database, then closes the page. Both requests read the same clientIndex and
 * show indicatorLayout while they run.
 */
using QualaVio.LocalDB;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static QualaVio.Views.Skilled.ServicesXL;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.LocalDB.Tables;
using QualaVio.Views.Assessments;
using QualaVio.Views.Home;

namespace QualaVio.Views.Skilled
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CatheterCare : ContentPage 
	{
		/// <summary>
		/// Set only by the index constructor, so it stays null on a page built with the
		/// parameterless constructor.
		/// </summary>
		DBConnection dBConnection;
		/// <summary>
		/// Loads no data and leaves clientIndex at 0 and dBConnection null.
		/// </summary>
		public CatheterCare()
		{
			InitializeComponent();
		}
		
		/// <summary>
		/// Position into the parallel Date_Shifts.careClientuuid and Date_Shifts.strAppointmentId
		/// arrays. Both requests read the same slot.
		/// </summary>
		int clientIndex;
		public CatheterCare(int clientIndex)
		{
			this.clientIndex = clientIndex;
			InitializeComponent();
			dBConnection = DBConnection.DefaultManager;
			// Not awaited, so the constructor returns before the request finishes. GetInfo catches
			// and logs its own exceptions.
			GetInfo();
		}

		void SaveButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				Segment.Analytics.Client.Track(Settings.MobilePhone, "Catheter Care Save Button Click", new Segment.Model.Properties() { { "Email",
					Settings.Email} });
				// Not awaited. SaveInfo handles its own failures, so this catch only sees
				// exceptions thrown synchronously, such as from the Track call.
				SaveInfo();
			}
			catch (Exception ex)
			{
				Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ",
				ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ","SkilledVisit/SaveButton_Clicked"}
				});
			}

		}

		/// <summary>
		/// The tapped label must sit in a StackLayout whose first child is a CheckBox. If it does
		/// not, the cast throws and the empty catch ignores it. Tapping toggles that checkbox. For
		/// the "Inserted Foley" label it also shows or hides the FR, CC and Return group, and
		/// clears those entries when the box becomes checked.
		/// </summary>
		void CheckLabelTapped(object sender, EventArgs es)
		{
			try
			{
				var label = (Label)sender;
				var chkbx = (CheckBox)((StackLayout)label.Parent).Children[0];
				chkbx.Color = Color.Black;

				if (chkbx.IsChecked)
				{
					chkbx.IsChecked = false;
					if (label.Text.Equals("Inserted Foley"))
					{
						stackInsFoley.IsVisible = false;
					}
				}
				else
				{
					chkbx.IsChecked = true;
					if (label.Text.Equals("Inserted Foley"))
					{
						stackInsFoley.IsVisible = true;
						entryFR.Text = "";
						entryCC.Text = "";
						entryReturn.Text = "";
					}
				}
			}
			catch (Exception)
			{
			}
			
		}

		/// <summary>
		/// Unchecking clears FR, CC and Return. SaveInfo only sends those fields when they are not
		/// blank, so the cleared values are left out of the next save.
		/// </summary>
		void cbInsertFoley_CheckedChanged(object sender, CheckedChangedEventArgs e)
		{
			try
			{
				if (cbInsertFoley.IsChecked)
				{
					stackInsFoley.IsVisible = true;
				}
				else
				{
					stackInsFoley.IsVisible = false;
					entryFR.Text = "";
					entryCC.Text = "";
					entryReturn.Text = "";
				}
			}
			catch (Exception)
			{
			}
			
		}

		private async Task GetInfo()
		{
			try
			{
				indicatorLayout.IsVisible = true;
			
				using (var client = new HttpClient())
				{
					var url = "https://api.homecare.example/WebServices/api/SkilledNursingVisitWS/getSkilledNursingCatheterCare";

					var jdata = new JObject();
					// A clientIndex outside the arrays throws here, and the catch below logs it
					// and hides the indicator.
					jdata["careClientUUID"] = Date_Shifts.careClientuuid[clientIndex];
					jdata["appointmentId"] = Date_Shifts.strAppointmentId[clientIndex];
					jdata["loginUUID"] = Settings.EmployeUUID;
					string jsonData = "application/json";

					var request = await client.PostAsync(url,
					  new StringContent(jdata.ToString(),
					  Encoding.UTF8,
					  jsonData));
					// Throws on any non-2xx status, so the IsSuccessStatusCode test further down
					// is always true when it is reached.
					request.EnsureSuccessStatusCode();
					var response = JsonConvert.DeserializeObject<Response_SkilledCatheter>(await request.Content.ReadAsStringAsync());
					var val = response.responseCode;

					Segment.Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() {
					{ "User Email", Settings.Email},
					{ "Response Code ", response.responseCode }, {"Response Message", response.responseMessage},
					{"Request Status", request.StatusCode },{ "WS","SkilledNursingVisitWS/getSkilledNursingCatheterCare" } });

					// Each item overwrites the controls in turn. Checkbox states come from the
					// last item. A blank text field in an item keeps whatever text is already
					// shown.
					if (request.IsSuccessStatusCode)
						if (response.list != null)
							foreach (var item in response.list)
							{

								if (!string.IsNullOrWhiteSpace(item.UrineAppearance))
								{
									entryUrine.Text = item.UrineAppearance;
								}
								if (!string.IsNullOrWhiteSpace(item.Notes))
								{
									edtr_Notes.Text = item.Notes;
								}

								cbInsertFoley.IsChecked = item.InsertedFoley;
								cbRemoveFoley.IsChecked = item.RemovedFoley;
								cbInstructionsFoley.IsChecked = item.IntructionsGivenRegarding;
								cbCleanedFoley.IsChecked = item.CleanedInsertionSite;
								cbInsertTubing.IsChecked = item.InspectedTubingForKinks;

								if (!string.IsNullOrWhiteSpace(item.FR))
								{
									entryFR.Text = item.FR;
								}
								if (!string.IsNullOrWhiteSpace(item.CC))
								{
									entryCC.Text = item.CC;
								}
								if (!string.IsNullOrWhiteSpace(item.Return))
								{
									entryReturn.Text = item.Return;
								}

								// This only makes the FR, CC and Return group visible; it never
								// hides it here. A false InsertedFoley leaves the group's
								// visibility unchanged.
								if (cbInsertFoley.IsChecked)
								{
									stackInsFoley.IsVisible = true;
								}

							}

					// Reached only on the success path; the catch hides the indicator on failure.
					indicatorLayout.IsVisible = false;
				}

			}
			catch (Exception ex)
			{
				indicatorLayout.IsVisible = false;
				Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ",
				ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ","SkilledVisit/GetInfo"}
				});
			}
		}

		private async Task SaveInfo()
		{
			try
			{
				indicatorLayout.IsVisible = true;
				using (HttpClient client = new HttpClient())
				{
					JObject jdata = new JObject();
					jdata["careClientUUID"] = Date_Shifts.careClientuuid[clientIndex];
					jdata["appointmentId"] = Date_Shifts.strAppointmentId[clientIndex];
					jdata["loginUUID"] = Settings.EmployeUUID;
					// Text fields are added only when not blank, but the five flags are always
					// sent. For example, FR "14" with CC empty gives a body with "fr":"14" and no
					// "cc" key.
					if (!string.IsNullOrWhiteSpace(entryFR.Text))
					{
						jdata["fr"] = entryFR.Text;
					}
					if (!string.IsNullOrWhiteSpace(entryCC.Text))
					{
						jdata["cc"] = entryCC.Text;
					}
					if (!string.IsNullOrWhiteSpace(entryReturn.Text))
					{
						jdata["returnValue"] = entryReturn.Text;
					}
					if (cbInsertFoley.IsChecked)
					{
						jdata["insertedFoley"] = true;
					}
					else
					{
						jdata["insertedFoley"] = false;
					}
					if (cbRemoveFoley.IsChecked)
					{
						jdata["removedFoley"] = true;
					}
					else
					{
						jdata["removedFoley"] = false;
					}
					if (cbInstructionsFoley.IsChecked)
					{
						jdata["intructionsGivenRegarding"] = true;
					}
					else
					{
						jdata["intructionsGivenRegarding"] = false;
					}
					if (cbCleanedFoley.IsChecked)
					{
						jdata["cleanedInsertionSite"] = true;
					}
					else
					{
						jdata["cleanedInsertionSite"] = false;
					}
					if (cbInsertTubing.IsChecked)
					{
						jdata["inspectedTubingForKinks"] = true;
					}
					else
					{
						jdata["inspectedTubingForKinks"] = false;
					}
					if (!string.IsNullOrWhiteSpace(edtr_Notes.Text))
					{
						jdata["notes"] = edtr_Notes.Text;
					}
					if (!string.IsNullOrWhiteSpace(entryUrine.Text))
					{
						jdata["urineAppearance"] = entryUrine.Text;
					}

					var url = "https://api.homecare.example/WebServices/api/SkilledNursingVisitWS/addSkilledNursingCatheterCare";

					string jsonData = "application/json";
					var request = await client.PostAsync(url,
					  new StringContent(jdata.ToString(),
					  Encoding.UTF8,
					  jsonData));
					request.EnsureSuccessStatusCode();
					var response = JsonConvert.DeserializeObject<Response_ServicesJson>(await request.Content.ReadAsStringAsync());
					var val = response.responseCode;
					Segment.Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() {
					{ "User Email", Settings.Email},
					{ "Response Code ", response.responseCode }, {"Response Message", response.responseMessage},
					{"Request Status", request.StatusCode },{ "WS","SkilledNursingVisitWS/addSkilledNursingCatheterCare" } });

					if (request.IsSuccessStatusCode)
					{
						// responseCode is compared as a string. If it is null, Equals throws and
						// the outer catch shows the failure alert.
						if (val.Equals("102"))
						{
							
							await DisplayAlert("Message", "Data saved successfully.", "Ok");
							try
							{
								// Adds a checked "Skilled_Catheter" entry for this appointment to
								// AssessmentsView.AllTabsList, then stores a row that carries the
								// whole list. Errors here are swallowed so the page still closes
								// after a successful save.
								var checkTabs = new CheckTabsModel();
								var obj = new AddCheckTabs();
								obj.appointemtnId = Date_Shifts.strAppointmentId[clientIndex];
								obj.isTabChecked = true;
								obj.tabName = "Skilled_Catheter";
								checkTabs.DataList.Add(obj);
								AssessmentsView.AllTabsList.Add(obj);

								CheckedTabs_Table t1 = new CheckedTabs_Table()
								{
									TabName = "Skilled_Catheter",
									AppointmentId = Date_Shifts.strAppointmentId[clientIndex],
									IsTabChecked = true,
									ListCheckedTabs = AssessmentsView.AllTabsList
								};
								await dBConnection.AddCheckedTabs(t1);
							}
							catch (Exception)
							{
							}

							
							// Runs only after the user dismisses the success alert. The indicator
							// is hidden after the pop.
							await Navigation.PopAsync();
						}
						else
						{
							await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
						}
					}
					else
					{
						await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
					}
					indicatorLayout.IsVisible = false;

				}

			}

			catch (Exception ex)
			{
				// Logs the error, hides the indicator and tells the user the save failed. This
				// covers network errors, non-2xx statuses and bad indexes.
				Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() { { "Exception ",
				ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ","SkilledVisit/SaveInfo"}
				});

				indicatorLayout.IsVisible = false;
				await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
			}
		}
	}
}
