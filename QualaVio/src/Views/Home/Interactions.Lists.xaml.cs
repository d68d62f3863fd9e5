/*
 * Loads prospect and caregiver lists for the current agency from a web service, cleans up each
 * entry's image and display name, and binds the results to two list views that text entries can
 * filter by name. Both loaders post the session token and fields of the agency chosen by
 * Settings.indexOfClient. They show the loading indicator during the call and keep a full copy in
 * list_PR or list_CG, so the filters can narrow or restore the list. Selecting a caregiver records
 * its id and mobile number and shows overlay1, which remindLater hides again. The loaders and the
 * selection handler catch exceptions and report them to Segment analytics instead of rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using QualaVio.Utils;
using QualaVio.Views.Notifications;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
	public partial class Interactions : ContentPage
	{
		void Handle_ItemSelected_2(object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
		{
			try
			{
				var selectedItem = (CaregiverList)e.SelectedItem;
				// The id and number are kept in page fields, so they outlive this handler and stay
				// available while overlay1 is shown.
				selectedCGId = selectedItem.uuid;
				cgMobileNo = selectedItem.mobilePhone;
				overlay1.IsVisible = true;
				// Clearing the selection lets the same caregiver be tapped again, since
				// ItemSelected fires only when the selection changes.
				caregiversList.SelectedItem = null;
			}
			catch (Exception tr1)
			{
				Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
				{
					{ "User Email", Settings.Email},
					{ "Exception Code ", tr1.StackTrace} ,
					{ "Exception Message ", tr1.Message}
				});
			}
		}

		async void GetAllProspectsList()
		{
			try
			{
				loading.IsVisible = true;
				using (HttpClient client = new HttpClient())
				{
					var AgencyData = new JObject();
					AgencyData.Add("jwtToken", Settings.SessionId);
					// The agency record is indexed by Settings.indexOfClient. An index outside
					// SwitchAgency.agencyData throws, and the catch block handles it.
					AgencyData.Add("clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
					AgencyData.Add("type", SwitchAgency.agencyData[Settings.indexOfClient].type);
					AgencyData.Add("uuid", SwitchAgency.agencyData[Settings.indexOfClient].agencyUUID);
					var content = new StringContent(AgencyData.ToString(), Encoding.UTF8, "application/json");
					var response = await client.PostAsync("https://api.homecare-service.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/ProspactNewContact/getProspactNewContactListForNotes", content);
					// A non-success HTTP status throws here, so nothing is bound and the catch
					// block hides the loader.
					response.EnsureSuccessStatusCode();
					string resKeyValuePair = await response.Content.ReadAsStringAsync();
					Interaction_GetResponse activeResponse = JsonConvert.DeserializeObject<Interaction_GetResponse>(resKeyValuePair);
					Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()
					{
						{ "User Email", Settings.Email},
						{ "Response Code ", activeResponse.responseCode} ,
						{ "Response Message ", activeResponse.responseMessage} ,
						{ "WS ", "ProspactNewContact/getProspactNewContactListForNotes"}
					});
					// "102" binds the list. "104" hides the list view and shows an alert. Any
					// other code leaves the view as it was and shows nothing.
					if (activeResponse.responseCode.Equals("102"))
					{
						foreach (var item in activeResponse.list)
						{
							if (!string.IsNullOrWhiteSpace(item.imgUrl))
							{
								// These three relative placeholder paths are swapped for the
								// bundled "user.png", as are empty or whitespace URLs.
								if (item.imgUrl.Equals("../../resources/img/icons/nouser.jpg") || item.imgUrl.Equals("../../resources/images/nouser.jpg") || item.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
								{
									item.imgUrl = "user.png";
								}
							}
							else
							{
								item.imgUrl = "user.png";
							}
							// For lastName "Smith" and firstName "Ann" this gives "Smith Ann". The
							// name filter matches against this field.
							item.Name = item.lastName + " " + item.firstName;
						}
						prospectsList1.ItemsSource = activeResponse.list;
						// The copy is kept separately from ItemsSource so every filter runs
						// against the full list rather than an earlier filtered result.
						list_PR = activeResponse.list.ToList();
					}
					else if (activeResponse.responseCode.Equals("104"))
					{
						prospectsList1.IsVisible = false;
						await DisplayAlert("Message", "Data not found", "Ok");
					}
				}
				// This is reached on the 102 and 104 paths and for unrecognised codes. Failures
				// reach the catch block instead.
				loading.IsVisible = false;
			}
			catch (Exception tr1)
			{
				loading.IsVisible = false;
				Console.WriteLine("Exception in getting Prospect List:- " + tr1);
				Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
				{
					{ "User Email", Settings.Email},
					{ "Exception Code ", tr1.StackTrace} ,
					{ "Exception Message ", tr1.Message}
				});
			}
		}

		void Handle_TextChanged1(object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			var filter = (Entry)sender;
			// An empty or whitespace entry restores the full list. Otherwise matching is a
			// case-insensitive substring test, so "an" matches "Smith Ann".
			if (string.IsNullOrWhiteSpace(filter.Text))
				prospectsList1.ItemsSource = list_PR;
			else
				prospectsList1.ItemsSource = list_PR.Where(o => o.Name.ToLower().Contains(filter.Text.ToLower()));

		}

		void Handle_TextChanged2(object sender, Xamarin.Forms.TextChangedEventArgs e)
		{
			var filter = (Entry)sender;
			// Same filtering as the prospect list, applied to list_CG. Here "ann" matches "Smith,
			// Ann" because caregiver names include a comma.
			if (string.IsNullOrWhiteSpace(filter.Text))
				caregiversList.ItemsSource = list_CG;
			else
				caregiversList.ItemsSource = list_CG.Where(o => o.Name.ToLower().Contains(filter.Text.ToLower()));

		}

		async void GetAllCGList()
		{
			try
			{
				loading.IsVisible = true;
				using (HttpClient client = new HttpClient())
				{
					var AgencyData = new JObject();
					AgencyData.Add("jwtToken", Settings.SessionId);
					AgencyData.Add("clientLocation", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
					AgencyData.Add("letter", "LastName");
					var content = new StringContent(AgencyData.ToString(), Encoding.UTF8, "application/json");
					var response = await client.PostAsync("https://api.homecare-service.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api/CaregiverContactInformation/getCaregiverContactInformationByName", content);
					response.EnsureSuccessStatusCode();
					string resKeyValuePair = await response.Content.ReadAsStringAsync();
					Res_CGModel activeResponse = JsonConvert.DeserializeObject<Res_CGModel>(resKeyValuePair);
					Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()
					{
						{ "User Email", Settings.Email},
						{ "Response Code ", activeResponse.responseCode} ,
						{ "Response Message ", activeResponse.responseMessage} ,
						{ "WS ", "CaregiverContactInformation/getCaregiverContactInformationByName"}
					});
					if (activeResponse.responseCode.Equals("102"))
					{
						foreach (var item in activeResponse.list)
						{
							if (!string.IsNullOrWhiteSpace(item.imageUrl))
							{
								if (item.imageUrl.Equals("../../resources/img/icons/nouser.jpg") || item.imageUrl.Equals("../../resources/images/nouser.jpg") || item.imageUrl.Equals("../../resources/images/icons/nouser.jpg"))
								{
									item.imageUrl = "user.png";
								}
							}
							else
							{
								item.imageUrl = "user.png";
							}
							// Caregiver names use a comma separator, unlike prospect names:
							// "Smith, Ann".
							item.Name = item.lastName + ", " + item.firstName;
							if (!string.IsNullOrWhiteSpace(item.mobilePhone))
							{
								// The call icon is set only when a mobile number exists. Otherwise
								// call_Icon keeps whatever value deserialization gave it.
								item.call_Icon = "phone_receiver";
							}
						}
						caregiversList.ItemsSource = activeResponse.list;
						list_CG = activeResponse.list.ToList();
					}
					else if (activeResponse.responseCode.Equals("104"))
					{
						caregiversList.IsVisible = false;
						await DisplayAlert("Message", "Data not found", "Ok");
					}
				}
				loading.IsVisible = false;
			}
			catch (Exception tr1)
			{
				loading.IsVisible = false;
				Console.WriteLine("Exception in getting Prospect List:- " + tr1);
				Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
				{
					{ "User Email", Settings.Email},
					{ "Exception Code ", tr1.StackTrace} ,
					{ "Exception Message ", tr1.Message}
				});
			}
		}

		void OnClick(object sender, EventArgs e)
		{
			// Replacing MainPage discards the current navigation stack instead of pushing a new
			// page onto it.
			Xamarin.Forms.Application.Current.MainPage = new profileHome();
		}

		void ClickNotifications(object sender, EventArgs e)
		{
			// The page is pushed without awaiting, so back navigation returns to this page.
			Navigation.PushAsync(new Notification_Form());
		}

		async void remindLater(object sender, EventArgs e)
		{
			// Hides both overlays. The method contains no await, so it runs entirely
			// synchronously.
			overlay.IsVisible = false;
			overlay1.IsVisible = false;
		}
	}
}
