/*
 * Loads the care plan types for one care client from a web service and shows them twice: as a
 * picker to choose from, and as a disabled checkbox group marking the types already attached to
 * the user. The constructor stores the client index and then starts the load. That index picks the
 * client identifier and is later passed on to PlanOfCare. Choosing a picker entry opens that plan,
 * and OnClick replaces the whole main page with profileHome.
 */
using QualaVio.Models.OtherModels;
using QualaVio.Models.Responses;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.CarePlan
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CarePlanTypes : ContentPage
	{
		/// <summary>
		/// Position in Date_Shifts.careClientuuid; an out-of-range value throws inside the try and
		/// lands in the generic catch with the load-failed alert.
		/// </summary>
		int index;
		private CheckboxGroup checkBox = new CheckboxGroup();

		public CarePlanTypes (int index)
		{
			this.index = index;
			InitializeComponent();
			Segment.Analytics.Client.Screen(Utils.Settings.MobilePhone, "CarePlan Types Screen", new Segment.Model.Properties().Add("type", "QualaVio App"));
			GetCarePlanTypes();
		}

		private async Task GetCarePlanTypes()
		{
			// The overlay is hidden again after the try and its catches, so it clears on success
			// and on any handled failure.
			overlay.IsVisible=true;

			try
			{
				using (var cl = new HttpClient())
				{
					var levelPair = new FormUrlEncodedContent(new[] {
								new KeyValuePair<string, string>("jwtToken", Utils.Settings.SessionId),
						new KeyValuePair<string, string>("careClientUUID", Date_Shifts.careClientuuid[this.index])

							});

					HttpResponseMessage content = await cl.PostAsync("https://api.carehub.example/WebServices-0.0.1-SNAPSHOT/api/ServicesList/getServicePlanForCareClient", levelPair);
					// A non-success status throws HttpRequestException, which reaches the first
					// catch.
					content.EnsureSuccessStatusCode();

					Res_CarePlanType response = JsonConvert.DeserializeObject<Res_CarePlanType>(await content.Content.ReadAsStringAsync());
					Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Response of WS ServicesList/getServicePlanForCareClient", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Response Code", response.responseCode));

					// A blank or missing code shows nothing at all, neither list nor alert.
					if (!string.IsNullOrWhiteSpace(response.responseCode))
					{
						if (response.responseCode.Equals("102"))
						{
							List<string> values = new List<string>();
							List<string> checkedValues = new List<string>();
							foreach (var item in response.servicesListBOList)
							{
								// Upper-casing is written back to the item, so the picker,
								// checkbox labels and checked list share one string, e.g.
								// "Nursing" becomes "NURSING".
								item.carePlanType = item.carePlanType.ToUpper();
								values.Add(item.carePlanType);
								// Any non-blank isUserCarePlan value counts as checked, whatever
								// its content.
								if (!string.IsNullOrWhiteSpace(item.isUserCarePlan))
								{
									checkedValues.Add(item.carePlanType);
								}
							}

							carePlanPicker.ItemsSource = values;
							StackLayout stack = checkBox.createCheckboxGroupDisabled(values, checkedValues);
							careplanTypes.Children.Add(stack);
						}
						else if (response.responseCode.Equals("104"))
						{
							await DisplayAlert("Message", "Plan of Care Type are not created for this client.", "Ok");
						}
						else
						{
							await DisplayAlert("Error", "Plan of Care Type are not created for this client.", "Ok");
						}
					}
				}
			}
			catch (HttpRequestException ex)
			{
				Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS ServicesList/getServicePlanForCareClient", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Exception ", ex.StackTrace).Add("Exception Message", ex.Message).Add("Message", "Care Plan Type URL Not Found"));
				await DisplayAlert("Error", "Unable to load Plan of Care Types. Please try again.", "Ok");
			}
			catch (Exception ex)
			{
				Segment.Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception of WS ServicesList/getServicePlanForCareClient", new Segment.Model.Properties().Add("User Email", Utils.Settings.Email).Add("Exception ", ex.StackTrace).Add("Exception Message", ex.Message));
				await DisplayAlert("Error", "Unable to load Plan of Care Types. Please try again.", "Ok");
			}
			overlay.IsVisible=false;
		}

		private void carePlanPicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				// The upper-cased entry is lowered again before it is passed on, e.g. "NURSING"
				// becomes "nursing".
				Navigation.PushAsync((new PlanOfCare(index, carePlanPicker.SelectedItem.ToString().ToLower())));
			}
			catch (Exception)
			{

			}
		}

		void OnClick(object sender, EventArgs e)
		{
			Application.Current.MainPage = new profileHome();
		}
	}
}
