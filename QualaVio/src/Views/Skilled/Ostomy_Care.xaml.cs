/*
 * Shows and saves a checklist of ostomy-care steps and notes for one client appointment on a
 * Xamarin.Forms page. The index constructor stores a position into the Date_Shifts client and
 * appointment collections, then starts GetInfo, which posts those identifiers with the login UUID
 * and fills the checkboxes and notes from the reply. The save button starts SaveInfo, which posts
 * the same identifiers with every checkbox value and any notes. When the reply code is "102",
 * SaveInfo records the tab as checked in AssessmentsView.AllTabsList and the local database, then
 * closes the page. Each request's outcome and any exception are sent to Segment analytics.
 */
using QualaVio.LocalDB;
using QualaVio.LocalDB.Tables;
using QualaVio.Models.OtherModels;
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Assessments;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Segment.Model;
using static QualaVio.Views.Skilled.ServicesXL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Skilled
{
	public partial class Ostomy_Care : ContentPage
	{

		/// <summary>
		/// Position shared by the parallel Date_Shifts.careClientuuid and strAppointmentId
		/// collections, so the load and the save address the same client and appointment; an index
		/// past their end makes ElementAt throw, which the callers' catch blocks absorb.
		/// </summary>
		int clientIndex;
		/// <summary>
		/// Set only by the index constructor and used only after a successful save.
		/// </summary>
		DBConnection dBConnection;


		/// <summary>
		/// Builds the UI only, with no load; clientIndex stays 0 and dBConnection stays null.
		/// </summary>
		public Ostomy_Care()
		{
			InitializeComponent();
		}

		public Ostomy_Care(int clientIndex)
		{
			this.clientIndex = clientIndex;
			// Must run before GetInfo, which touches indicatorLayout and the checkboxes.
			InitializeComponent();

			dBConnection = DBConnection.DefaultManager;

			// Not awaited, so the constructor returns while the request runs; GetInfo handles its
			// own errors.
			GetInfo();
		}

		/// <summary>
		/// Lets a tap on a label toggle its checkbox, expecting the label's parent StackLayout to
		/// hold the CheckBox as child 0; any other layout makes a cast fail, and the empty catch
		/// leaves the state unchanged.
		/// </summary>
		private void CheckLabelTapped(object sender, EventArgs es)
		{
			try
			{
				var check_Label = sender as Label;
				var stackLayout = (StackLayout)check_Label.Parent;
				CheckBox chkBox = (CheckBox)stackLayout.Children[0];
				chkBox.Color = Color.Black;

				if (chkBox.IsChecked)
				{
					chkBox.IsChecked = false;

				}
				else
				{
					chkBox.IsChecked = true;

				}
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Loads saved values into the form, showing the spinner for the duration of the request.
		/// </summary>
		async Task GetInfo()
		{
			try
			{

				indicatorLayout.IsVisible = true;
				using (HttpClient client = new HttpClient())
				{
					JObject json1 = new JObject();
					json1.Add("careClientUUID", Views.Home.Date_Shifts.careClientuuid.ElementAt(clientIndex));
					json1.Add("appointmentId", Date_Shifts.strAppointmentId.ElementAt(clientIndex));
					json1.Add("loginUUID", QualaVio.Utils.Settings.EmployeUUID);

					var content = new StringContent(json1.ToString(), Encoding.UTF8, "application/json");


					var request = await client.PostAsync("https://api.carevisit.example/WebServices-0.0.1-SNAPSHOT/api/SkilledNursingVisitWS/getSkilledNursingOstomyCare", content);
					// Throws on any non-2xx status, so such a reply skips the form fill and goes
					// to the catch, which hides the spinner and logs.
					request.EnsureSuccessStatusCode();

					Response_SkillOstomyCare response = JsonConvert.DeserializeObject<Response_SkillOstomyCare>(await request.Content.ReadAsStringAsync());
					string code = response.responseCode;



					var dict = new Dictionary<string, object>();
					dict.Add("User Email", Utils.Settings.Email);
					dict.Add("Response Code ", response.responseCode);
					dict.Add("Response Message", response.responseMessage);
					dict.Add("Request Status", request.StatusCode);
					dict.Add("WS", "SkilledNursingVisitWS/getSkilledNursingOstomyCare");
					// Logs the service reply under the phone number, whether or not the list has
					// data.
					Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", dict);
					if (request.IsSuccessStatusCode)
					{
						// A null list leaves the form at its defaults; with several items each
						// overwrites the last, so the final item's flags show, and notes change
						// only when that item's notes are non-blank.
						if (response.list != null)
						{
							foreach (var item in response.list)
							{
								cbBag.IsChecked = item.ChangedBag;
								cbAdhensive.IsChecked = item.RemovedAdhesive;
								cbInspected.IsChecked = item.InspectedAndCleanedStomaSite;
								cbApplySkin.IsChecked = item.AppliedSkinBarrier;
								cbEducatedClient.IsChecked = item.EducatedClient;
								if (!string.IsNullOrWhiteSpace(item.Notes))
								{
									edtr_Notes.Text = item.Notes;
								}
							}
						}

					}
					indicatorLayout.IsVisible = false;
				}
			}
			catch (Exception ex)
			{
				indicatorLayout.IsVisible = false;
				Analytics.Client.Track(Settings.MobilePhone, "Exception", new Dictionary<string, object> {
					{ "Exception ", ex.StackTrace},
					{ "Exception Message ", ex.Message},
					{"Exception Class ", "Ostomy/GetInfo" }
				});

			}
		}


		/// <summary>
		/// Records the click, then starts the save without waiting for it.
		/// </summary>
		private void SaveButton_Clicked(object sender, EventArgs e)
		{
			try
			{
				Segment.Analytics.Client.Track(Settings.MobilePhone, "Ostomy Care Save Button Click", new Dictionary<string, object>
				{
					{ "Email", Settings.Email},
				});

				// Not awaited; SaveInfo catches its own exceptions, logs them and shows an alert.
				SaveInfo();

			}
			catch (Exception ex)
			{
				Analytics.Client.Track(Settings.MobilePhone, "Exception", new Dictionary<string, object> {
					{ "Exception ", ex.StackTrace},
					{ "Exception Message ", ex.Message},
					{"Exception Class ", "Ostomy_Care/SaveButton_Clicked" }
				});
			}
		}

		/// <summary>
		/// Posts the form and, on success, marks the tab done and leaves the page.
		/// </summary>
		async Task SaveInfo()
		{
			try
			{

				indicatorLayout.IsVisible = true;
				using (HttpClient client = new HttpClient())
				{
					JObject json1 = new JObject();
					json1.Add("careClientUUID", Views.Home.Date_Shifts.careClientuuid.ElementAt(clientIndex));
					json1.Add("appointmentId", Date_Shifts.strAppointmentId.ElementAt(clientIndex));
					json1.Add("loginUUID", QualaVio.Utils.Settings.EmployeUUID);
					// Each checkbox is sent as an explicit true or false, so unchecked steps are
					// stored as false rather than omitted.
					if (cbBag.IsChecked)
						json1.Add("changedBag", true);
					else
						json1.Add("changedBag", false);

					if (cbAdhensive.IsChecked)
						json1.Add("removedAdhesive", true);
					else
						json1.Add("removedAdhesive", false);

					if (cbApplySkin.IsChecked)
						json1.Add("appliedSkinBarrier", true);
					else
						json1.Add("appliedSkinBarrier", false);

					if (cbInspected.IsChecked)
						json1.Add("inspectedAndCleanedStomaSite", true);
					else
						json1.Add("inspectedAndCleanedStomaSite", false);



					// The notes key is left out entirely when the editor is empty or whitespace.
					if (!string.IsNullOrWhiteSpace(edtr_Notes.Text))
						json1.Add("notes", edtr_Notes.Text);

					if (cbEducatedClient.IsChecked)
						json1.Add("educatedClient", true);
					else
						json1.Add("educatedClient", false);

					var content = new StringContent(json1.ToString(), Encoding.UTF8, "application/json");


					var request = await client.PostAsync("https://api.carevisit.example/WebServices-0.0.1-SNAPSHOT/api/SkilledNursingVisitWS/addSkilledNursingOstomyCare", content);
					request.EnsureSuccessStatusCode();

					Response_ServicesJson response = JsonConvert.DeserializeObject<Response_ServicesJson>(await request.Content.ReadAsStringAsync());
					string code = response.responseCode;

					var dict = new Dictionary<string, object>();
					dict.Add("User Email", Utils.Settings.Email);
					dict.Add("Response Code ", response.responseCode);
					dict.Add("Response Message", response.responseMessage);
					dict.Add("Request Status", request.StatusCode);
					dict.Add("WS", "SkilledNursingVisitWS/addSkilledNursingOstomyCare");
					Analytics.Client.Track(Utils.Settings.MobilePhone, "Response", dict);

					if (request.IsSuccessStatusCode)
					{
						// Only the reply code "102" counts as saved; any other code shows the
						// retry alert and the page stays open.
						if (code.Equals("102"))
						{
							await DisplayAlert("Message", "Data saved successfully.", "Ok");


							try
							{
								// Builds the tab marker, adds it to the shared
								// AssessmentsView.AllTabsList and stores it in the local database
								// with that whole list; failures here are swallowed, so the page
								// still closes.
								CheckTabsModel checkTabsModel = new CheckTabsModel();
								AddCheckTabs addCheckTabs = new AddCheckTabs();
								addCheckTabs.appointemtnId = Date_Shifts.strAppointmentId.ElementAt(clientIndex);
								addCheckTabs.isTabChecked = true;
								addCheckTabs.tabName = "Skilled_OstomyCare";
								checkTabsModel.DataList.Add(addCheckTabs);
								AssessmentsView.AllTabsList.Add(addCheckTabs);
								CheckedTabs_Table checkedTabs = new CheckedTabs_Table
								{ TabName = "Skilled_OstomyCare", AppointmentId = Date_Shifts.strAppointmentId.ElementAt(clientIndex), IsTabChecked = true, ListCheckedTabs = AssessmentsView.AllTabsList };

								await (dBConnection.AddCheckedTabs(checkedTabs));
							}
							catch (Exception)
							{

							}

							// Runs only after the success alert is dismissed, returning to the
							// previous page.
							await Navigation.PopAsync();
						}
						else
						{

							await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
						}
						indicatorLayout.IsVisible = false;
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
				// Logs under the click handler's label, hides the spinner and tells the user to
				// retry.
				Analytics.Client.Track(Settings.MobilePhone, "Exception", new Dictionary<string, object> {
					{ "Exception ", ex.StackTrace},
					{ "Exception Message ", ex.Message},
					{"Exception Class ", "Ostomy_Care/SaveButton_Clicked" }
				});
				indicatorLayout.IsVisible = false;
				await DisplayAlert("Message", "Data not saved, Please try again later.", "Ok");
			}
		}
	}
}
