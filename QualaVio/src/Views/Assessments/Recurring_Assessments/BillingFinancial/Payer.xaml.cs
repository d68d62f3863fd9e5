/*
 * Posts the chosen client's care-client and appointment identifiers to a cost-share collection
 * policy web service, then shows the returned payer names as a column of labels. The index
 * constructor stores which entry of the Date_Shifts arrays to use, builds the XAML, and then
 * starts the load without waiting for it. The parameterless constructor loads nothing. An overlay
 * stays visible while the request runs, and analytics events record the click, the response and
 * any exception.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Plugin.Settings;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.BillingFinancial
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Payer : ContentPage
	{
		int clientIndex;
		public Payer()
		{
			InitializeComponent();
		}
		public Payer(int clientIndex)
		{
			// This must be a valid index into both Date_Shifts.careClientuuid and
			// Date_Shifts.strAppointmentId. Otherwise the lookups throw and control falls to the
			// catch.
			this.clientIndex = clientIndex;
			InitializeComponent();
			// This runs after InitializeComponent because it uses overlay and stackPayers.
			PrintCostSharePolicy();
		}

		/// <summary>
		/// Because this is async void, the caller never sees its exceptions, so the catch below
		/// handles every failure.
		/// </summary>
		async void PrintCostSharePolicy()
		{
			try
			{
				overlay.IsVisible = true;
				Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Cost Share Policy", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email));
				using (var httpClient = new HttpClient())
				{
					var json = new Newtonsoft.Json.Linq.JObject();
					json.Add("careclientUUID", Date_Shifts.careClientuuid[clientIndex]);
					json.Add("nurseUUID", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
					json.Add("jwtToken", Xamarin.Forms.Application.Current.Properties["nurseId"].ToString());
					json.Add("appointmentId", Date_Shifts.strAppointmentId[clientIndex]);
					var data = "application/json";
					var response = await httpClient.PostAsync("https://api.carenotes.example/WebServices-0.0.1-SNAPSHOT/api/NotesReportsWS/getCostShareCollectionPolicy", new StringContent(json.ToString(), Encoding.UTF8, data));
					// A non-success status throws here, so no labels are added and the catch hides
					// the overlay.
					response.EnsureSuccessStatusCode();
					var responseString = await response.Content.ReadAsStringAsync();
					CostShareReport costShareReport = JsonConvert.DeserializeObject<CostShareReport>(responseString);
					Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Response of WS NotesReportsWS/getCostShareCollectionPolicy", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Response Code ", costShareReport.responseCode).Add("Response Message ", costShareReport.responseMessage));
					// For any other response code no labels are added, but the overlay is still
					// hidden.
					if (costShareReport.responseCode.Equals("102"))
					{
						foreach (GetCostShareList costData in costShareReport.list)
						{
							// One label is made per list entry. For example, payers A and B give
							// "A, B", and a null payer list gives an empty label.
							List<string> listPayer = new List<string>();
							if (costData.payer != null)
							{
								foreach (GetPayerList payerData in costData.payer)
								{
									listPayer.Add(payerData.PayerName);
								}
							}

							Label label = new Label
							{
								Text = string.Join(", ", listPayer)
							};

							label.TextColor = Xamarin.Forms.Color.Black;
							label.FontSize = 15;
							stackPayers.Children.Add(label);
						}
					}

                    overlay.IsVisible = false;
                }
			}
			catch (Exception e)
			{
				overlay.IsVisible = false;
				Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Exception on Click Cost Share Policy ", new Segment.Model.Properties().Add("User Email", QualaVio.Utils.Settings.Email).Add("Exception ", e.StackTrace).Add("Exception Message ", e.Message));
			}
		}
	}
}
