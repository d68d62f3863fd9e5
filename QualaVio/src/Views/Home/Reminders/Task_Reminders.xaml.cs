/*
 * Shows the current employee's past task reminders as cards and lets the user mark each one
 * complete. The constructor builds the XAML page and calls GetReminders, which posts the selected
 * agency's login UUID and today's date, deserializes the reply into JsonResponseGet, and appends
 * one card per reminder to stackP1. Each card's Switch carries the reminder id in StyleId and the
 * user type in ClassId. Toggling it on runs SwitchStatus_Toggled, which finds the card's status
 * label and calls Complete; a successful reply locks the switch. The overlay covers each request,
 * and lblNoReminder appears when nothing is listed or a request fails.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Text;
using QualaVio.Models;
using System.Collections.ObjectModel;
using QualaVio.Models.Response;
using QualaVio.Utils;

using QualaVio.Interfaces;

namespace QualaVio.Views.Home.Reminders {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class Task_Reminders : ContentPage {
		public static Image i1;
		public static Image i2;
		/// <summary>
		/// The constructor sets this to an empty collection, but GetReminders never fills it; it
		/// builds cards straight into stackP1.
		/// </summary>
		private ObservableCollection<JsonTaskReminder> _AllRemindersList;
		private bool _IsEnable;
		private bool _ButtonText;

		public ObservableCollection<JsonTaskReminder> AllRemindersList {
			set {
				this._AllRemindersList = value;
				OnPropertyChanged("AllRemindersList");
			}
			get {
				return _AllRemindersList;
			}
		}
		/// <summary>
		/// Like AllRemindersList and ButtonText, each setter raises OnPropertyChanged with the
		/// property name so bound XAML refreshes.
		/// </summary>
		public bool IsEnable {
			set {
				this._IsEnable = value;
				OnPropertyChanged("IsEnable");
			}
			get {
				return this._IsEnable;
			}
		}

		public bool ButtonText {
			set {
				this._ButtonText = value;
				OnPropertyChanged("ButtonText");
			}
			get {
				return this._ButtonText;
			}
		}

		/// <summary>
		/// On Android the badge on the first toolbar item is redrawn from Settings.badgeCount each
		/// time the page appears, so a count changed elsewhere shows on return. Badge service
		/// errors are swallowed.
		/// </summary>
		protected override void OnAppearing() {
			try {
				Device.OnPlatform(Android: () => {
					try {
						if (ToolbarItems.Count > 0) {
							DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
						}
					}
					catch (Exception e) {
					}
				},
					iOS: null,
				WinPhone: null);
			} catch (Exception e) {
				Console.WriteLine("Exception in OnAppear " + "profileHome" + e.StackTrace);
			}
		}

		public Task_Reminders() {
			// This must run first, because GetReminders uses overlay, lblNoReminder and stackP1
			// from the XAML.
			InitializeComponent();
            profileHome.TAG = "Reminders";

            AllRemindersList = new ObservableCollection<JsonTaskReminder> ();
            // GetReminders is async void, so the constructor carries on before the reply arrives
            // and the cards appear later.
            GetReminders();


			Segment.Analytics.Client.Screen(Settings.MobilePhone,"Reminders Screen",new Segment.Model.Properties{
				{ "type", "QualaVio App" },
			});
			// On iOS the badge is set once, at construction, instead of in OnAppearing.
			Device.OnPlatform(iOS: () => {
			try
			{
				if (ToolbarItems.Count > 0)
				{
					DependencyService.Get<IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
				}
			}
			catch (Exception e)
			{
			}
		},
		Android: null,
		WinPhone: null);
        }

		void ClickNotifications(object sender, System.EventArgs e) {
			Navigation.PushAsync(new Notifications.Notification_Form());
		}

		void OnClick(object sender, System.EventArgs e) {
			// This replaces the whole main page, so the current navigation stack is dropped, not
			// popped.
			Application.Current.MainPage = new profileHome ();
		}


		/// <summary>
		/// Exceptions are caught inside, since an async void method gives callers nothing to await
		/// or catch. Each call appends cards to stackP1 without clearing it.
		/// </summary>
		public async void GetReminders()
		{

			try {
				// The overlay is hidden again at the end of both the success path and the catch
				// block.
				overlay.IsVisible = true;
				using (HttpClient cl = new HttpClient ()) {

					JObject js = new JObject ();
                    // The login UUID comes from the agency chosen by Settings.indexOfClient.
                    js.Add("loginUUID", SwitchAgency.agencyData[Settings.indexOfClient].UUID);

                    // The current date is the device's local date, formatted as yyyy/MM/dd. The
                    // invariant culture keeps "/" as the date separator, whatever the device culture.
                    js.Add("currentDate", DateTime.Now.ToString ("yyyy/MM/dd", System.Globalization.CultureInfo.InvariantCulture));
					// This compact string is only logged to analytics. The body sent is
					// js.ToString(), which holds the same JSON, indented.
					var req_json = JsonConvert.SerializeObject(js);
					var content_http = "application/json";


					var request = await cl.PostAsync ("https://api.tasks.example/WebServices-0.0.1-SNAPSHOT/api/Task/getPastReminderByEmployeeUUID",
						new StringContent(js.ToString (), Encoding.UTF8, content_http));
					// A non-2xx status throws here and goes to the catch block, which shows
					// lblNoReminder.
					request.EnsureSuccessStatusCode ();
					var response = await request.Content.ReadAsStringAsync ();
					JsonResponseGet s = JsonConvert.DeserializeObject<JsonResponseGet> (response);
					var code = s.responseCode;
					Segment.Analytics.Client.Track(Settings.MobilePhone,"Response of WS Task/getPastReminderByEmployeeUUID",new Segment.Model.Properties{
						{ "User Email", Settings.Email },
						{ "Response Code ", s.responseCode},
						{ "Response Message ",s.responseMessage },
						{ "Response ",response },
						{ "Req Json ", req_json },
					});

					if (request.IsSuccessStatusCode) {
						// If the reply has no dataList, it stays null. Reading Length then throws
						// into the catch block.
						if (s.dataList.Length > 0) {
							lblNoReminder.IsVisible = false;
							foreach (JsonTaskReminder _s in s.dataList) {

								// Each card is a Frame around a one-row, three-column Grid: date,
								// then name and reminder text, then switch and status.
								Frame frame1 = new Frame { HasShadow = false };
								frame1.BorderColor = Color.LightGray;
								frame1.Padding = 10;
								frame1.BackgroundColor = Color.White;
								Grid frame = new Grid () {
									ColumnSpacing = 20,
									BackgroundColor = Color.White,
									VerticalOptions = LayoutOptions.FillAndExpand,
									HorizontalOptions = LayoutOptions.Fill
								};
								frame1.Content = frame;
								frame.RowDefinitions.Add (new RowDefinition {
									Height = new GridLength (1, GridUnitType.Auto)
								});
								// The first column is a fixed 50 on every device. On tablets the
								// third column is a fixed 100, so switches line up; on phones it
								// sizes to its content.
								if (Device.Idiom == TargetIdiom.Tablet) {
									frame.ColumnDefinitions.Add (new ColumnDefinition {
										Width = new GridLength (50)
									});
									frame.ColumnDefinitions.Add (new ColumnDefinition {
										Width = GridLength.Auto
									});
									frame.ColumnDefinitions.Add (new ColumnDefinition {
										Width = new GridLength (100)
									});
								} else {
									frame.ColumnDefinitions.Add (new ColumnDefinition {
										Width = new GridLength (50)
									});
									frame.ColumnDefinitions.Add (new ColumnDefinition {
										Width = GridLength.Auto
									});
									frame.ColumnDefinitions.Add (new ColumnDefinition {
										Width = GridLength.Auto
									});
								}

								Label time = new Label () {
									FontSize = 25,
									TextColor = Color.Black,
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Center,
									FontAttributes = FontAttributes.Bold

								};
								if (!string.IsNullOrWhiteSpace (_s.RemindDate)) {
									// The date is parsed with the device culture and rewritten as
									// a month abbreviation plus a two-digit day. A value that
									// won't parse throws, so no further cards are added.
									_s.RemindDate = DateTime.Parse (_s.RemindDate).ToString ("MMM dd");
									time.Text = _s.RemindDate;
								}
								frame.Children.Add (time, 0, 0);

								StackLayout sp1 = new StackLayout () {
									BackgroundColor = Color.White
								};
								StackLayout date = new StackLayout () {
									BackgroundColor = Color.White,
									Orientation = StackOrientation.Horizontal
								};
								sp1.Children.Add (date);
								Image i1 = new Image () {
									Source = "user_reminder.png",
									HeightRequest = 30,
									WidthRequest = 30
								};
								date.Children.Add (i1);
								Label date_t = new Label () {
									TextColor = Color.Black,
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Center,
									FontSize = 14,

								};
								date.Children.Add (date_t);

								// The name shows only when userType is present, written as
								// name(userType).
								if (!string.IsNullOrWhiteSpace (_s.userType)) {
									date_t.Text = _s.name + "(" + _s.userType + ")";
								}

								StackLayout time1 = new StackLayout () {
									BackgroundColor = Color.White,
									Orientation = StackOrientation.Horizontal
								};


								sp1.Children.Add (time1);
								Image i2 = new Image () {
									Source = "reminder.png",
									HeightRequest = 30,
									WidthRequest = 30
								};
								time1.Children.Add (i2);
								// Long reminder text wraps to at most four lines and is cut at the
								// end.
								Label time_t = new Label () {
									TextColor = Color.Black,
									FontAttributes = FontAttributes.Bold,
									MaxLines = 4,
									LineBreakMode = LineBreakMode.TailTruncation,
									VerticalOptions = LayoutOptions.Center,
									HorizontalOptions = LayoutOptions.Center,
									FontSize = 14,
								};
								if (!string.IsNullOrWhiteSpace (_s.Reminders)) {
									time_t.Text = _s.Reminders;
								}
								time1.Children.Add (time_t);

								frame.Children.Add (sp1, 1, 0);


								StackLayout rt = new StackLayout () {

									BackgroundColor = Color.White,
									Orientation = StackOrientation.Vertical,
									HorizontalOptions = LayoutOptions.EndAndExpand
								};

								// The toggle handler receives only the sender, so the id and user
								// type ride on the switch itself.
								var switchStatus = new Xamarin.Forms.Switch {
									OnColor = Color.Green,
									StyleId = _s.Id,
									ClassId = _s.userType

								};
								rt.Children.Add (switchStatus);
								// The handler is attached before IsToggled is set below. For a
								// completed reminder the status label already reads "Completed"
								// when the event fires, so the handler does not call Complete.
								switchStatus.Toggled += SwitchStatus_Toggled;
								var status = new Label () {
									TextColor = Color.Black,
									FontSize = 14,
									FontAttributes = FontAttributes.Bold
								};

								rt.Children.Add(status);
								frame.Children.Add(rt ,2,0);
								if (!string.IsNullOrWhiteSpace (_s.TaskStatus)) {
									status.Text = _s.TaskStatus;
									// Contains is case-sensitive. "complete" and "completed"
									// match, but "Complete" does not and is shown as it is, with
									// the switch left enabled.
									if (_s.TaskStatus.Contains ("complete")) {
										status.Text = "Completed";
										switchStatus.IsEnabled = false;
										switchStatus.IsToggled = true;
									} else {
										status.Text = _s.TaskStatus;
										switchStatus.IsEnabled = true;
										switchStatus.IsToggled = false;

									}

								}

								else {
									// A missing status is shown as Pending, with the switch off
									// and enabled.
									status.Text = "Pending";
									switchStatus.IsEnabled = true;
									switchStatus.IsToggled = false;
								}
								stackP1.Children.Add (frame1);
							}

						} else {
							lblNoReminder.IsVisible = true;

						}

					} else {
						lblNoReminder.IsVisible = true;

					}

					overlay.IsVisible = false;


				}
			} catch (Exception ex) {
				lblNoReminder.IsVisible = true;
				overlay.IsVisible = false;
				lblNoReminder.IsVisible = true;				
				Segment.Analytics.Client.Track(Settings.MobilePhone,"Exception",new Segment.Model.Properties{
					{ "User Email", Settings.Email },
					{ "Exception",ex.StackTrace },
					{ "Exception Message ",ex.Message },
					{ "WS","Task/getPastReminderByEmployeeUUID" },
				});
			}
		}

		/// <summary>
		/// This depends on the card layout from GetReminders: the switch's parent is the
		/// StackLayout whose child at index 1 is the status Label. Reordering those children breaks
		/// the casts, and the catch only logs.
		/// </summary>
		void SwitchStatus_Toggled (object sender, ToggledEventArgs e)
		{
			try {
				Xamarin.Forms.Switch swi = (Xamarin.Forms.Switch)sender;
				StackLayout s = (StackLayout)swi.Parent;
				Grid rowFrame = (Grid)s.Parent;
				var taskId = swi.StyleId;
				var type = swi.ClassId;
				Label statusText = (Label)s.Children [1] as Label; 
				// Only switching on does anything. Switching off sends nothing, and the status
				// label is unchanged.
				if (swi.IsToggled) {
					Segment.Analytics.Client.Track(Settings.MobilePhone,"Change reminder status",new Segment.Model.Properties{
						{ "User Email", Settings.Email },
						{ "Task Status ",statusText.Text },
						{ "Task Id", taskId },
					});
					// This stops a second request when a completed card's switch is set on.
					if (!statusText.Text.Equals ("Completed")) {
						Complete (taskId,type, swi, statusText);
					}
				} 
			} catch (Exception ex) {
				Segment.Analytics.Client.Track(Settings.MobilePhone,"Exception",new Segment.Model.Properties{
					{ "User Email", Settings.Email },
					{ "Exception",ex.StackTrace },
					{ "Exception Message ",ex.Message },
				});

			}
		}
		/// <summary>
		/// Complete the specified id, swtch and status.
		/// </summary>
		/// <param name="id">Identifier.</param>
		/// <param name="swtch">Swtch.</param>
		/// <param name="status">Status.</param>
		private async void Complete(string id,string type, Xamarin.Forms.Switch swtch, Label status)
		{
			try {
				using (HttpClient cl = new HttpClient ()) {
					
					// The overlay blocks further toggles while the request runs.
					overlay.IsVisible = true;
					JObject js = new JObject ();
                    js.Add ("loginUUID",SwitchAgency.agencyData[Settings.indexOfClient].UUID);
					js.Add ("userType", type);
					// The status sent is always "complete"; this call never reverts a reminder.
					js.Add ("taskStatus","complete");
					js.Add ("taskId",id);
					var content_http= "application/json";
					var req_json =JsonConvert.SerializeObject(js) ;

					var request = await cl.PostAsync ("https://api.tasks.example/WebServices-0.0.1-SNAPSHOT/api/Task/updateCareClientAndCaregiverReminderStatus",
						new StringContent(js.ToString (), Encoding.UTF8, content_http));
					// On a non-2xx status no alert is shown and the switch stays on and enabled.
					// The user can switch it off and on to retry.
					request.EnsureSuccessStatusCode ();
					var response = await request.Content.ReadAsStringAsync ();
					JsonResponseGet s = JsonConvert.DeserializeObject<JsonResponseGet> (response);
					var code = s.responseCode;
					Segment.Analytics.Client.Track(Settings.MobilePhone,"Response of WS Task/updateCareClientAndCaregiverReminderStatus",new Segment.Model.Properties{
						{ "User Email", Settings.Email },
						{ "Response Code ", s.responseCode},
						{ "Response Message ",s.responseMessage },
						{ "Req Json",req_json},
					});

					if (request.IsSuccessStatusCode) {

						// The card is updated only after the alert is dismissed. Disabling the
						// switch keeps it from being toggled again.
						await DisplayAlert ("Messages", "Reminder completed.", "Ok");
						status.Text = "Completed";
						swtch.IsEnabled = false;
						swtch.IsToggled = true;


					} else {

						await DisplayAlert ("Messages", "Not completed.", "Ok");

					}

					overlay.IsVisible = false;
				}
			}
			catch (Exception e) {
				overlay.IsVisible = false;
				Segment.Analytics.Client.Track(Settings.MobilePhone,"Exception",new Segment.Model.Properties{
					{ "User Email", Settings.Email },
					{ "Exception",e.StackTrace },
					{ "Exception Message ",e.Message },
					{ "WS","Task/updateCareClientAndCaregiverReminderStatus" },
				});
			}
		}

		/// <summary>
		/// This is the reply shape for both services. GetReminders reads dataList, while Complete
		/// only logs responseCode and responseMessage.
		/// </summary>
		public class JsonResponseGet {


			public string responseCode { get; set; }


			public string responseMessage { get; set; }


			public JsonTaskReminder[] dataList { get; set; }


		}

	}




}
