/*
 * Shows a paged, searchable list of prospects fetched from a web service and opens a prospect's
 * interactions when a row is tapped. OnAppearing, a search or clearing the search box resets the
 * paging fields and calls GetAllProspectsList. That method posts the session token, the selected
 * agency's fields, the next page number and the search text, then appends the returned rows to
 * list_PR, which backs the ListView. The item-appearing handler requests further pages using the
 * shared fields itemCount, TotalRecords, isScroll, isSearch and isLoading. loadVersion lets a
 * newer load make an older in-flight reply be ignored.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text;
using QualaVio.Utils;
using static QualaVio.Views.Home.Interactions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Prospects_Home : ContentPage
	{
		string prospectSelectedId = "";
		string cgMobileNo = "";
		public ObservableCollection<Interaction_AllClients> list_PR = new ObservableCollection<Interaction_AllClients>();
		bool isScroll = false;//Below Flag is used for persistent list scrolling

		/// <summary>
		/// Number of pages loaded so far. The request asks for itemCount + 1, so after the first
		/// page itemCount is 1 and the next request sends pageNumber 2.
		/// </summary>
		int itemCount = 0;
		string strSearchTxt = "";
		/// <summary>
		/// Server-reported total. Paging stops once list_PR.Count reaches it.
		/// </summary>
		int TotalRecords = 0;
		bool isSearch = false;
		/// <summary>
		/// Incremented by every load. Only the load holding the latest value may change the list or
		/// the loading flags.
		/// </summary>
		int loadVersion = 0;
		bool isLoading = false;

		protected override void OnAppearing()
		{
			// Clearing on each appearance makes a return from a pushed page reload from page one
			// instead of appending the same rows again.
			list_PR.Clear();
			itemCount = 0;
			GetAllProspectsList();
			base.OnAppearing();
		}

		public Prospects_Home()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Gets all prospect list.
		/// </summary>
		/// <returns>The all prospects list.</returns>
		private async void GetAllProspectsList()
		{
			// If a search starts load 3 while load 2 is still awaiting, load 2 sees the mismatch
			// after its response and returns without touching the list.
			int version = ++loadVersion;
			isLoading = true;
			try
			{
				loading.IsVisible = true;
				using (var cl = new HttpClient())
				{
					var obj = new JObject();
					obj.Add("jwtToken", Settings.SessionId);
					obj.Add("clientLocationId", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
					obj.Add("type", SwitchAgency.agencyData[Settings.indexOfClient].type);
					obj.Add("uuid", SwitchAgency.agencyData[Settings.indexOfClient].agencyUUID);
					obj.Add("pageNumber", itemCount + 1);
					obj.Add("search", strSearchTxt);

					var response = await cl.PostAsync("https://api.prospects.example/WebServices-0.0.1-SNAPSHOT/api/ProspactNewContact/getProspactNewContactListForNotes", new StringContent(obj.ToString(), Encoding.UTF8, "application/json"));

					// The token is removed from a copy so the logged request JSON does not contain
					// it.
					var logObj = (JObject)obj.DeepClone();
					logObj.Remove("jwtToken");
					var reqJson = JsonConvert.SerializeObject(logObj);

					response.EnsureSuccessStatusCode();
					var responseContent = await response.Content.ReadAsStringAsync();
					var resul = JsonConvert.DeserializeObject<Interaction_GetResponse>(responseContent);


					Analytics.Client.Track(Settings.MobilePhone, "Response of WS", new Segment.Model.Properties()

										   {

										   			{"User Email", Settings.Email},
										   			{ "Response Code ", resul.responseCode},
										   		{ "Response Message ", resul.responseMessage},

										   			{ "WS ", "ProspactNewContact/getProspactNewContactListForNotes"},
										   			{ "Req Json ", reqJson}

										   });

					// The stale call returns before resetting loading and isLoading, because the
					// newer call now owns them.
					if (version != loadVersion)
					{
						return;
					}

					if (resul != null)
					{
						TotalRecords = resul.totalRecord;
					}

					// Rows are appended only for response code "102". Code "104" shows an alert
					// only when nothing is displayed yet, so an empty later page stays silent.
					if (resul.responseCode.Equals("102"))
					{
						foreach (var item in resul.list)
						{
							if (!string.IsNullOrWhiteSpace(item.imgUrl))
							{
								// These server placeholder paths, like a blank URL, are swapped
								// for the bundled user.png.
								if (item.imgUrl.Equals("../../resources/img/icons/nouser.jpg") ||
								   item.imgUrl.Equals("../../resources/images/nouser.jpg") ||
								   item.imgUrl.Equals("../../resources/images/icons/nouser.jpg"))
								{
									item.imgUrl = "user.png";
								}
							}
							else
							{
								item.imgUrl = "user.png";
							}

							// Display name is built as "Last, First".
							item.Name = item.lastName + ", " + item.firstName;
							list_PR.Add(item);
						}

						// Advanced only after a page is appended, so a failed page is requested
						// again next time.
						itemCount++;
						prospectsList1.ItemsSource = list_PR;
					}
					else if (resul.responseCode.Equals("104"))
					{
						if (list_PR.Count <= 0)
						{
							await DisplayAlert("Message", "Data not found", "Ok");
						}
					}
				}
				loading.IsVisible = false;
				isLoading = false;

			}
			catch (Exception e)
			{
				// Indicators are reset only if no newer load has started.
				if (version == loadVersion)
				{
					loading.IsVisible = false;
					isLoading = false;
				}
				Console.WriteLine("Exception in getting Prospect List:- " + e);
				Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()

									   {

									   		{"User Email", Settings.Email },
									   	{"Exception Code ", e.StackTrace },
									   		{ "Exception Message ", e.Message}
									   });
			}


		}

		void Handle_ItemSelected_1(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				var selectedItem = (Interaction_AllClients)e.SelectedItem;
				prospectSelectedId = selectedItem.uuid;
				cgMobileNo = selectedItem.mobilePhone;
				// Clearing the selection lets a tap on the same row fire ItemSelected again.
				prospectsList1.SelectedItem = null;
			
                Navigation.PushAsync(new Prospect_Interactions(prospectSelectedId));
			}
			catch (Exception e1)
			{
				Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()

									   {

									   		{"User Email", Settings.Email },
									   	{"Exception Code ", e1.StackTrace },
									   		{ "Exception Message ", e1.Message}
									   });
			}
		}

		void Handle_TextChanged1(object sender, Xamarin.Forms.TextChangedEventArgs e)
		{

			// Only an emptied box triggers anything: it drops the filter and reloads page one
			// unfiltered. Typing alone does not search.
			if (string.IsNullOrWhiteSpace(((Entry)sender).Text))
			{
				strSearchTxt = string.Empty;
				itemCount = 0;
				list_PR.Clear();
				isScroll = false;
				isSearch = false;
				GetAllProspectsList();
			}

		}

        void Handle_Tapped_1(object sender, EventArgs e)
        {
      
			Analytics.Client.Track(Settings.MobilePhone, "Click on Add New Prospect", new Segment.Model.Properties()

								   {

									   {"User Email", Settings.Email },
									   { "Type", SwitchAgency.agencyData[Settings.indexOfClient].type}

								   });
            Navigation.PushAsync(new Add_New_Prospects());
        }

		//Below method is used for infinite loader which is used to retrieve paginated records
		void ListViewItemAppear(Object sender, ItemVisibilityEventArgs e)
		{
			try
			{
				// Paging is disabled in search mode, so search results stay at the first page
				// returned.
				if (!isSearch)
				{
					var user = (Interaction_AllClients)e.Item;
					if (TotalRecords > list_PR.Count)
					{
						// The next page is requested when the last row appears, but only after the
						// user has scrolled and while no load is in flight. This stops a short
						// first page from chaining loads by itself.
						if (e.ItemIndex == list_PR.Count - 1)
						{
							if (isScroll && !isLoading)
							{
								GetAllProspectsList();

							}
						}
					}
				}
			}
			catch (Exception e1)
			{
				Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()

									   {

									   		{"User Email", Settings.Email },
									   	{"Exception Code ", e1.StackTrace },
									   		{ "Exception Message ", e1.Message}


									   });
			}
		}

		//Below method is used to search prospect form the list via Search bar.
		void SearchBar_SearchButtonPressed(object sender, System.EventArgs e)
		{
			try
			{
				var myText = searchBox.Text;
				if (!string.IsNullOrWhiteSpace(myText))
				{
					strSearchTxt = searchBox.Text;
					itemCount = 0;
					list_PR.Clear();
					// Setting isSearch turns off infinite loading until the box is cleared.
					isSearch = true;
					isScroll = false;
					GetAllProspectsList();

				}

			}
			catch (Exception e1)
			{
				Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()

									   {

									   		{"User Email", Settings.Email },
									   	{"Exception Code ", e1.StackTrace },
									   		{ "Exception Message ", e1.Message}


									   });
			}
		}

		//Below method is used for maintaining state of listview
		void clientList1_Scrolled(object sender, ScrolledEventArgs e)
		{
			var myYPos = e.ScrollY;
			// Any scroll arms paging. Only search and clearing the box reset the flag.
			isScroll = true;
		}
	}
}
