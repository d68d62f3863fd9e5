/*
 * Shows a client's past teaching records as a stack of cards. It posts a JSON request naming the
 * "teaching" module, the client uuid taken from Date_Shifts.careClientuuid at the index given to
 * the constructor, and the logged-in employee uuid. On a success status it rebuilds PastNotesList
 * with one framed grid per returned entry. On any other status it shows an alert and pops the
 * page. Exceptions are reported to Segment analytics, and the overlay is visible only while the
 * request runs.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.PastNotesHistory
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PastTeachingHistory : ContentPage
	{
		/// <summary>
		/// Index into Date_Shifts.careClientuuid; an out-of-range value makes the lookup throw, and
		/// the catch block then tracks the exception.
		/// </summary>
		int clientIndex;
		public PastTeachingHistory(int clientIndex)
		{
			this.clientIndex = clientIndex;
			InitializeComponent();
			// Not awaited, so construction finishes before the request returns. It must run after
			// InitializeComponent because it uses overlay and PastNotesList from the XAML.
			GetTeachingHistory();

		}

		private async Task GetTeachingHistory()
		{
			try
			{
				overlay.IsVisible = true;
				using (var handler = new HttpClient())
				{
					var mediaType = "application/json";
					JObject jsonObj = new JObject();
					jsonObj.Add("moduleName", "teaching");
					jsonObj.Add("careClientUuid", Date_Shifts.careClientuuid[clientIndex]);
					jsonObj.Add("loginUUID", Settings.EmployeUUID);
					// A parsed copy of the request body, used only as the "Req Json" property in
					// analytics events.
					var parsedObject = JObject.Parse(JsonConvert.SerializeObject(jsonObj));
					var response = await handler.PostAsync(Settings.APIUrl + "/PreviousNotesWS/getAssessorModuleRevisionHistory", new StringContent(jsonObj.ToString(), Encoding.UTF8, mediaType));
					// Only a 2xx status reaches rendering. A 404 is tracked and alerted, while
					// other failure codes only alert before leaving the page.
					if (response.IsSuccessStatusCode)
					{
						response.EnsureSuccessStatusCode();
						string res = await response.Content.ReadAsStringAsync();
						JsonResponse_PastTeaching jsonResponse = JsonConvert.DeserializeObject<JsonResponse_PastTeaching>(res);
						var responseCode = jsonResponse.responseCode;
						Segment.Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() {
							{"User Email", Settings.Email},
							{"Response WS","/PreviousNotesWS/getAssessorModuleRevisionHistory" },
							{"Request Status", response.StatusCode },
							{"Response", res },
							{"Req Json",parsedObject}
						});
						// Clearing first means a repeated call replaces the cards instead of
						// appending duplicates.
						PastNotesList.Children.Clear();
						// A null list in the response throws here and is handled by the catch
						// block. An empty list leaves the page blank.
						foreach (var x in jsonResponse.list)
						{
							Frame frame = new Frame
							{
								HasShadow = false,
								Padding = 10,
								BorderColor = Xamarin.Forms.Color.LightGray,
								BackgroundColor = Xamarin.Forms.Color.White,
								Margin = new Thickness(5),
							};

							var grid = new Grid
							{
								ColumnSpacing = 5,
								RowSpacing  = 5,
							};
							// The 200-unit first column holds the bold captions, and the star
							// column gives the values the remaining width.
							grid.ColumnDefinitions.Add(new ColumnDefinition { Width = 200 });
							grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
							// Each field has a fixed grid row: createdOn is row 0, createdBy row
							// 1, TeachingList row 2 and Notes row 3. A null, empty or whitespace
							// field adds no labels and no row definition. For example, an entry
							// with only Notes set produces one row definition, with its labels
							// placed at row index 3.
							if (!string.IsNullOrWhiteSpace(x.createdOn))
							{
								Label createdOnLbl = new Label
								{
									TextColor= Color.Black,
									FontAttributes = FontAttributes.Bold,
									FontSize = 18,
									Text = "Recorded On: ",

								};
								grid.Children.Add(createdOnLbl, 0, 0);
								Label createdOnVal = new Label
								{
									TextColor = Color.Black,
									FontSize = 16,
									Text = x.createdOn,
									Margin= new Thickness(5,0,0,0)
								};
								grid.Children.Add(createdOnVal, 1, 0);
								grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
							}
							if (!string.IsNullOrWhiteSpace(x.createdBy))
							{
								Label createdByLbl = new Label
								{
									TextColor = Color.Black,
									FontAttributes = FontAttributes.Bold,
									FontSize = 18,
									Text = "Recorded By: ",

								};
								grid.Children.Add(createdByLbl, 0, 1);
								Label createdByVal = new Label
								{
									TextColor = Color.Black,
									FontSize = 16,
									Text = x.createdBy,
									Margin = new Thickness(5, 0, 0, 0)
								};
								grid.Children.Add(createdByVal, 1, 1);
								grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

							}
							if (!string.IsNullOrWhiteSpace(x.TeachingList))
							{
								Label tlabel = new Label
								{
									Text = "Teaching List:",
									TextColor = Color.Black,
									FontAttributes = FontAttributes.Bold,
									FontSize = 18,
								};
								grid.Children.Add(tlabel, 0, 2);
								Label teachingList = new Label
								{
									Text = x.TeachingList,
									TextColor = Color.Black,
									FontSize = 16,
									Margin = new Thickness(5, 0, 0, 0)
								};
								grid.Children.Add(teachingList, 1, 2);
								grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
							}
							if (!string.IsNullOrWhiteSpace(x.Notes))
							{
								Label tlabel = new Label
								{
									Text = "Notes:",
									TextColor = Color.Black,
									FontAttributes = FontAttributes.Bold,
									FontSize = 18,
								};
								grid.Children.Add(tlabel, 0, 3);
								Label Notes = new Label
								{
									Text = x.Notes,
									TextColor = Color.Black,
									FontSize = 16,
									Margin = new Thickness(5, 0, 0, 0)
								};
								grid.Children.Add(Notes, 1, 3);
								grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
							}
							// The grid becomes the frame's content, so each history entry appears
							// as one bordered card.
							frame.Content = grid;
							PastNotesList.Children.Add(frame);
						}
					}
					else if (response.StatusCode == HttpStatusCode.NotFound)
					{
						// The alert is awaited before tracking and navigation, so the page stays
						// until the user dismisses it.
						await DisplayAlert("Message", "Data not found", "Ok");
						Segment.Analytics.Client.Track(Settings.MobilePhone, "Response", new Segment.Model.Properties() {
							{"User Email", Settings.Email},
							{"Response WS","/PreviousNotesWS/getAssessorModuleRevisionHistory" },
							{"Request Status", response.StatusCode },
							{"Req Json",parsedObject}
						});
						// Leaves the history page, since there is nothing to display.
						await Navigation.PopAsync();
					}
					else
					{
						await DisplayAlert("Message", "Data not found", "Ok");
						await Navigation.PopAsync();
					}

				}
			}
			catch(Exception ex)
			{
				// The overlay is hidden here and again in finally. The page stays open after an
				// exception, without any alert.
				overlay.IsVisible = false;
				Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties() {
					{"User Email", Settings.Email },
					{"Exception ", ex.StackTrace },
					{"Exception Message ", ex.Message },
					{"Exception Class", "PastTeachingHistory/GetTeachingHistory" },
					{"Exception WS", "https://api.garsania.example/WebServicesIxtazo-0.0.1-SNAPSHOT/api//PreviousNotesWS/getAssessorModuleRevisionHistory" },
				});
			}
			finally
			{
				// Runs on every path, including after PopAsync, so the loading overlay never stays
				// visible.
				overlay.IsVisible = false;
			}
		}
	}
}
