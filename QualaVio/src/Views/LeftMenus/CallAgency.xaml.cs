/*
 * Lists the agencies connected to the signed-in user and lets them dial one of the agency's
 * numbers. The constructor adds a heading, sets the iOS badge, logs the screen and starts
 * getAgencyList. getAgencyList posts the session token and email. On response code "102" it copies
 * every agency's contacts into listContacts and adds one tappable card per agency to parentStack.
 * Tapping a card runs frame_Tapped, which fills the stackContacts overlay with that agency's
 * numbers; tapping a number runs Contact_Cell_Tapped, which opens a tel: URI. The overlay can only
 * show numbers once loading has filled listContacts.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using QualaVio.Interfaces;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Chats;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.LatestVersion;
using Segment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.LeftMenus
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CallAgency : ContentPage
	{
		/// <summary>
		/// Shape of the server's JSON reply; Newtonsoft maps the properties by name, so list must
		/// match the JSON key as written.
		/// </summary>
		class JsonResponseAgencyData
		{
			public string ResponseCode { get; set; }
			public string ResponseMessage { get; set; }
			public Agencylist[] list { get; set; }
		}
		/// <summary>
		/// Flat list of every contact from every agency, each tagged with its agency's company name
		/// so frame_Tapped can filter by that name.
		/// </summary>
		List<AgencyContactList> listContacts = new List<AgencyContactList>();
		/// <summary>
		/// Spinner that replaces the page content while getAgencyList waits for the server.
		/// </summary>
		ActivityIndicator indicator = new ActivityIndicator
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				IsRunning = true
			};
		/// <summary>
		/// Holds the instruction label first, then one card per agency; it ends up inside
		/// scrollView whether loading succeeds or fails.
		/// </summary>
		StackLayout parentStack = new StackLayout();
		ScrollView scrollView = new ScrollView();
		/// <summary>
		/// A single recognizer shared by every number row; Contact_Cell_Tapped tells the rows apart
		/// by the sender it receives.
		/// </summary>
		TapGestureRecognizer tappedNumber = new TapGestureRecognizer();

		protected override void OnAppearing()
		{
			try
			{
				// On Android the badge goes on the first toolbar item, and any error while setting
				// it is ignored; iOS sets its badge once through MyBadge in the constructor.
				Device.OnPlatform(
					Android: () =>
					{
						try
						{
							if (ToolbarItems.Count > 0)
							{
								DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
							}
						}
						catch (Exception)
						{
						}
					},
					WinPhone: null,
					iOS: null
				);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception in OnAppear profileHome" + e.StackTrace);
			}

		}

		/// <summary>
		/// Replaces the whole main page with profileHome instead of popping navigation; returning
		/// true marks the press as handled, so the platform's default back action does not also
		/// run.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			try
			{
				Application.Current.MainPage = new profileHome();
			}
			catch (Exception ee)
			{
				Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "Exception ", ee.StackTrace }, { "Exception Message ", ee.Message },
					{"Exception Class ", "CallAgency/OnBackButtonPressed" }
				});
			}

			return true;
		}

		public CallAgency()
		{
			// Must run first, because the code below and getAgencyList use rootContent, overlay
			// and stackContacts, which the XAML defines.
			InitializeComponent();

			tappedNumber.Tapped += Contact_Cell_Tapped;

			Label instructionLabel = new Label
			{
				Text = "Tap on an agency to call",
				FontSize = 22.0,
				TextColor = Color.Black,
				Margin = 5.0,
				VerticalOptions = LayoutOptions.Center,
				FontAttributes = FontAttributes.Bold,
				HorizontalOptions = LayoutOptions.Center
			};

			parentStack.Children.Add(instructionLabel);
			Device.OnPlatform(
					iOS: () =>
					{
						MyBadge();
					},
					Android: null,
					WinPhone: null,
					Default: null
				);

			Analytics.Client.Screen(Settings.MobilePhone, "Call Agency Screen",
					new Segment.Model.Properties { {"type","Carehub App"}
			});

			// getAgencyList is async void, so the constructor returns while the request is still
			// running, and errors are handled inside that method.
			getAgencyList();
		}


		/// <summary>
		/// Shows the spinner, posts the token and email as JSON, then builds the agency cards. Any
		/// exception goes to the catch, including a non-success status, a failed parse or a null
		/// list. The catch still shows parentStack, so at least the heading appears, followed by an
		/// alert.
		/// </summary>
		async public void getAgencyList()
        {
            try
            {
				rootContent.Content = indicator;
				indicator.IsVisible = true;
				indicator.IsRunning = true;
				using (HttpClient client = new HttpClient())
				{
					string sContentType = "application/json";

					JObject jObject = new JObject();
					jObject.Add("jwtToken", Settings.SessionId);
					jObject.Add("email", Settings.Email);
					String URL = "https://api.carehub.example/WebServicesCarehub-0.0.1-SNAPSHOT/api/" + "CaregiverContactInformation/getConnectedAgencyContactNo";
					var response = await client.PostAsync(URL,
					  new StringContent(jObject.ToString(), Encoding.UTF8, sContentType));

					// Throws on a non-2xx status, which sends control to the catch block and its
					// alert.
					response.EnsureSuccessStatusCode();

					var content = await response.Content.ReadAsStringAsync();
					var data = JsonConvert.DeserializeObject<JsonResponseAgencyData>(content);
					string ResponseCode = data.ResponseCode;
					Analytics.Client.Track(Settings.MobilePhone, "Response of WS CaregiverContactInformation/getConnectedAgencyContactNo", new Segment.Model.Properties { { "User Email", Settings.Email },
					{"Response Code", data.ResponseCode},
					{"Response Message", data.ResponseMessage}
				});
					// Only "102" builds the list. For any other code, rootContent keeps the
					// spinner, which the lines after this block then hide.
					if (ResponseCode == "102")
					{
						// A "102" response with a null list throws here and lands in the catch
						// below.
						foreach (var company in data.list)
						{
							// An agency with a null contactList still gets a card, but no contact
							// in listContacts matches it, so its overlay has no number rows.
							if (company.contactList != null)
							{
								foreach (var c in company.contactList)
								{
									AgencyContactList agencyContactList = new AgencyContactList();
									agencyContactList.contactNo = c.contactNo;
									agencyContactList.extraString = c.extraString;
									agencyContactList.companyName = company.companyName;
									listContacts.Add(agencyContactList);
								}
							}


							// ClassId carries the company name, which frame_Tapped reads from the
							// tapped frame to pick that agency's contacts.
							Frame boundaryFrame = new Frame
							{
								BorderColor = Color.FromHex("#393939"),
								Padding = 5.0,
								HasShadow = false,
								Margin = 10.0,
								ClassId = company.companyName,
							};

							StackLayout mainStack = new StackLayout { Orientation = StackOrientation.Horizontal };

							StackLayout insideStack = new StackLayout();
							insideStack.Orientation = StackOrientation.Vertical;

							// A 60×60 frame with a corner radius of 30, half its size, that clips
							// its content, so the logo appears as a circle.
							Frame imageFrame = new Frame { CornerRadius = 30 };
							imageFrame.HeightRequest = 60;
							imageFrame.WidthRequest = 60;
							imageFrame.HorizontalOptions = LayoutOptions.End;
							imageFrame.Padding = 0;
							imageFrame.IsClippedToBounds = true;

							Image img = new Image { Source = company.imageUrl };
							img.HorizontalOptions = LayoutOptions.Center;
							img.VerticalOptions = LayoutOptions.Center;

							imageFrame.Content = img;
							mainStack.Children.Add(imageFrame);

							Label cName = new Label
							{
								Text = company.companyName,
								VerticalOptions = LayoutOptions.Center,
								VerticalTextAlignment = TextAlignment.Center,
								HorizontalOptions = LayoutOptions.Center,
								TextColor = Color.Black,
								FontAttributes = FontAttributes.Bold,
								FontSize = 20.0,
								Margin = new Thickness(3d, 0d, 0d, 0d)
							};
							mainStack.Children.Add(cName);
							boundaryFrame.Content = mainStack;
							parentStack.Children.Add(boundaryFrame);
							// Runs on every pass, but it always assigns the same parentStack, so
							// the scroll view ends with one copy of it.
							scrollView.Content = parentStack;
							// Each card gets its own recognizer, unlike the number rows, which all
							// share tappedNumber.
							TapGestureRecognizer tappedGesture = new TapGestureRecognizer();
							tappedGesture.Tapped += frame_Tapped;
							boundaryFrame.GestureRecognizers.Add(tappedGesture);

						}
						rootContent.Content = scrollView;
					}
					// These run for any response code. stackContacts stays hidden until a card is
					// tapped.
					overlay.IsVisible = false;
					indicator.IsVisible = false;
					stackContacts.IsVisible = false;
					indicator.IsRunning = false;
				}
			}
			catch (Exception e)
            {
				Analytics.Client.Track(Settings.MobilePhone, "Exception of WS FeedbackWS/addFeedbackAppForNotes", new Segment.Model.Properties { { "User Email", Settings.Email },
					{"Exception ", e.StackTrace},
					{"Exception Message", e.Message}
				});
				overlay.IsVisible = false;
				indicator.IsVisible = false;
				indicator.IsRunning = false;
				scrollView.Content = parentStack;
				rootContent.Content = scrollView;
				await DisplayAlert("Error", "Unable to load agencies. Please try again later.", "OK");
			}


	}

		/// <summary>
		/// Opens the overlay for the tapped card and rebuilds its rows from listContacts. The
		/// sender must be a Frame; any exception is only tracked.
		/// </summary>
		void frame_Tapped(object sender, EventArgs e)
		{
			try
			{
				overlay.IsVisible = true;
				stackContacts.IsVisible = true;
				// Clearing first keeps rows from earlier taps from piling up when several cards
				// are tapped in turn.
				stackContacts.Children.Clear();
				string classId = ((Frame)sender).ClassId;

				Label heading = new Label
				{
					FontSize = 18.0,
					FontAttributes = FontAttributes.Bold,
					Text = "Select a number to call an agency",
					Margin = 5.0,
					TextColor = Color.Black
				};

				foreach (var item in listContacts)
				{

					// Contacts are matched to the tapped card by company name through ClassId, so
					// two agencies with the same name show each other's numbers too.
					if (string.Equals(item.companyName, classId))
					{
						StackLayout contactStack = new StackLayout
						{
							Orientation = StackOrientation.Horizontal,
							Padding = 5.0
						};
						Image img = new Image
						{
							Source = "call.png",
							HeightRequest = 30.0,
							WidthRequest = 30.0
						};

						Label numberTapLabel = new Label
						{
							Margin = new Thickness(5.0),
						};

						FormattedString formattedString = new FormattedString();
						// The number must stay in the first span, because Contact_Cell_Tapped
						// dials Spans[0]; the second span holds only the descriptive text on a new
						// line.
						formattedString.Spans.Add(new Span { Text = item.contactNo, ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold,FontSize=17.0 });
						formattedString.Spans.Add(new Span { Text = "\n" + item.extraString, ForegroundColor = Color.Black });
						numberTapLabel.FormattedText = formattedString;

						// Order matters: the image is child 0 and the label child 1, which is the
						// index Contact_Cell_Tapped reads.
						contactStack.Children.Add(img);
						contactStack.Children.Add(numberTapLabel);

						contactStack.GestureRecognizers.Add(tappedNumber);

						stackContacts.Children.Add(contactStack);
					}
				}

			}
			catch (Exception ex)
			{
				// This is an event handler, so the exception is tracked rather than propagated to
				// the UI thread.
				Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message },
					{"Exception Class ", "CallAgency/frame_Tapped" }
				});
			}


		}

		void Contact_Cell_Tapped(object sender, EventArgs e)
		{

			try
			{
				StackLayout stack = sender as StackLayout;
				// Depends on the row layout built in frame_Tapped. For example, a contactNo of
				// "12345" in the label's first span becomes the URI "tel:12345".
				Label selectedLabel = (Label)stack.Children[1];

				var formattedText = selectedLabel.FormattedText;
				Span selectedSpan = formattedText.Spans[0];
				// Hands the URI to the platform dialer; a malformed number or any other failure is
				// swallowed silently by the empty catch.
				Device.OpenUri(new Uri(string.Format("tel:{0}", selectedSpan.Text)));
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// Same navigation as the back button: replaces the main page with profileHome.
		/// </summary>
		void OnClick(object sender, EventArgs e)
		{
			Application.Current.MainPage = new profileHome();
		}

		void ClickNotifications(object Sender, System.EventArgs e)
		{
			// Pushes onto the navigation stack rather than replacing MainPage, and does not await
			// the push.
			Navigation.PushAsync(new Notifications.Notification_Form());
		}

		async void remindLater(object sender, EventArgs e)
		{
				// Hides only the overlay and leaves stackContacts and its rows as they are.
				overlay.IsVisible = false;
			
		}

        /// <summary>
        /// Sets the iOS badge on the second toolbar item with the current badge count; any
        /// exception is ignored.
        /// </summary>
        private void MyBadge()
        {
            try
            {
                if (ToolbarItems.Count > 0)
                {
                    DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                }
            }
            catch (Exception)
            {
            }
        }
	}
}
