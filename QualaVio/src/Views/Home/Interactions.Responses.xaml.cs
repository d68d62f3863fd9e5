/*
 * Holds the response models and shared lists for client and caregiver records on the Interactions
 * page, builds the list-row template that shows one client, and places phone calls. Each response
 * wrapper carries a total, a code, a message and an array of records. The static lists list_PR and
 * list_CG are shared by every instance of the page. The row template binds to
 * Interaction_AllClients fields by property name, and the call button logs a Segment event before
 * it opens the dialer.
 */
using QualaVio.Utils;
using Segment;
using Segment.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
	// Learn more about making custom code visible in the Xamarin.Forms previewer
	// by visiting https://aka.ms/xamarinforms-previewer
	public partial class Interactions : ContentPage
	{

		/// <summary>
		/// Static, so its contents are shared by every Interactions instance.
		/// </summary>
		public static List<Interaction_AllClients> list_PR = new List<Interaction_AllClients>();
		/// <summary>
		/// Wrapper for the client list response: list holds the records and totalRecord the count
		/// reported with them.
		/// </summary>
		public class Interaction_GetResponse
		{
			public int totalRecord { get; set; }

			public string responseCode { get; set; }

			public string responseMessage { get; set; }

			public Interaction_AllClients[] list { get; set; }


		}


		/// <summary>
		/// homePhone and HomePhone are separate properties, as are email and EmailId; the row
		/// template binds only the lower-case homePhone and email, so the other two are never
		/// shown.
		/// </summary>
		public class Interaction_AllClients
		{
			public string firstName { get; set; }
			public string lastName { get; set; }
			public string imgUrl { get; set; }
			public string uuid { get; set; }
			public string clientIdentifier { get; set; }
			public string Name { get; set; }
			public string email { get; set; }
			public string homePhone { get; set; }
			public string mobilePhone { get; set; }
			public string HomePhone { get; set; }
			public string EmailId { get; set; }
		}
		/// <summary>
		/// Same shape as Interaction_GetResponse, but its list carries CaregiverList records.
		/// </summary>
		public class Res_CGModel
		{
			public int totalRecord { get; set; }

			public string responseCode { get; set; }

			public string responseMessage { get; set; }

			public CaregiverList[] list { get; set; }


		}
		public class CaregiverList
		{
			public string firstName { get; set; }
			public string imageUrl { get; set; }
			public string lastName { get; set; }
			public string address { get; set; }
			public string addressLine1 { get; set; }
			public string country { get; set; }
			public string city { get; set; }
			public string state { get; set; }
			public string postalCode { get; set; }
			public string homePhone { get; set; }
			public string mobilePhone { get; set; }
			public string email { get; set; }
			public string clientIdentifier { get; set; }
			public string uuid { get; set; }
			public string miles { get; set; }
			public string agencyLocationId { get; set; }
			public string Name { get; set; }
			public string call_Icon { get; set; }
		}
		public static List<CaregiverList> list_CG = new List<CaregiverList>();

		/// <summary>
		/// Each row is a circular image beside a column of name, email and home phone. A
		/// CornerRadius of 40 on an 80x80 frame makes the clip a circle around the 70x70 image.
		/// Bindings are strings, so renaming imgUrl, Name, email, homePhone or uuid on
		/// Interaction_AllClients blanks that part of the row with no compile error.
		/// </summary>
		private DataTemplate ClientItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var image = new Image
				{
					HeightRequest = 70,
					WidthRequest = 70,
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				image.SetBinding(Image.SourceProperty, "imgUrl");

				var frame = new Frame
				{
					CornerRadius = 40,
					HeightRequest = 80,
					WidthRequest = 80,
					HorizontalOptions = LayoutOptions.Center,
					Padding = new Thickness(0),
					IsClippedToBounds = true,
					BackgroundColor = Color.Transparent,
					Content = image
				};

				var lblName = new Label
				{
					FontSize = 20,
					FontAttributes = FontAttributes.Italic,
					VerticalOptions = LayoutOptions.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				lblName.SetBinding(Label.TextProperty, "Name");

				var lblEmail = new Label
				{
					FontSize = 18,
					FontAttributes = FontAttributes.Italic,
					VerticalOptions = LayoutOptions.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				lblEmail.SetBinding(Label.TextProperty, "email");

				var lblPhone = new Label
				{
					FontSize = 18,
					FontAttributes = FontAttributes.Italic,
					VerticalOptions = LayoutOptions.Center,
					VerticalTextAlignment = TextAlignment.Center
				};
				lblPhone.SetBinding(Label.TextProperty, "homePhone");

				var stackDetails = new StackLayout
				{
					Orientation = StackOrientation.Vertical,
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center
				};
				stackDetails.Children.Add(lblName);
				stackDetails.Children.Add(lblEmail);
				stackDetails.Children.Add(lblPhone);

				var stackRow = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Padding = new Thickness(10),
					Spacing = 30
				};
				// The record's uuid is stored as the row's ClassId, so the tapped record can be
				// identified from the view alone.
				stackRow.SetBinding(Element.ClassIdProperty, "uuid");
				stackRow.Children.Add(frame);
				stackRow.Children.Add(stackDetails);

				return new ViewCell { View = stackRow };
			});
		}

		private async void Button_Clicked(object sender, EventArgs e)
		{
			try
			{
				// The click is tracked before dialing, so it is logged even if opening the dialer
				// then throws; that failure is logged separately below.
				Analytics.Client.Track(Settings.MobilePhone, "Click On Call Caregiver", new Properties { ["User Email"] = Settings.Email });
				PhoneDialer.Open(cgMobileNo);
			}
			catch
			(Exception ex)
			{
				// The exception is logged and not rethrown, because an exception escaping an async
				// void handler could crash the app.
				Analytics.Client.Track(Settings.MobilePhone, "Exception",
				new Properties
				{
					["User Email"] = Settings.Email,
					["Exception Code "] = ex.StackTrace,
					["Exception Message "] = ex.Message,
					["Exception Class "] = "Interactions",
				});
			}
		}

		[Obsolete]
		public async Task DirectCall(string number)
		{
			try
			{
				// Builds a tel: URI from the number, so 5551234 becomes tel:5551234. Any
				// exception, including an unsupported device, is swallowed without being reported.
				Device.OpenUri(new Uri(string.Format("tel:{0}", number)));
			}
			catch (FeatureNotSupportedException)
			{
				// Feature not supported on device
			}
			catch (Exception)
			{
				// Other error has occurred.
			}
		}
	}
}
