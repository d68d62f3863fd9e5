/*
 * Builds the emergency-contacts and physicians part of the recurring demographics page inside a
 * Grid supplied by the caller. GetEmergencyContacts wraps getClientEmergency, which appends a
 * header row, a hidden contacts row and the providers row. In between, it awaits
 * GetPhysiciansList, which fills the shared stackProviders layout with one physician lookup per
 * referral. Contacts then come from a single POST whose list is kept in listEmergency: the edit
 * icon carries a contact's position in that list as ClassId, and the delete icon carries its uuid.
 * When nothing throws, rowIndex ends at the grid row just after the three rows added here.
 */
using System;
using System.Collections.Generic;
using QualaVio.Models.Request;
using QualaVio.Models.Response;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.ViewModels.Assessments.Recurring_Assessments.Information;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    public partial class Demographics_Rec : ContentPage
    {
        // The next free row after the emergency contacts, and the providers section that
        // GetPhysiciansList fills before getClientEmergency places it.
        int rowIndex;
        StackLayout stackProviders = new StackLayout { Margin = 15, HorizontalOptions = LayoutOptions.Fill, IsVisible = false };

        /// <summary>
        /// Appends three auto-height rows starting at indices: the header with the "+" tap target,
        /// stackEmergency, and stackProviders. It then fetches the contacts into stackEmergency.
        /// For example, with indices = 5 the rows are 5, 6 and 7, and rowIndex ends at 8. Any
        /// failure, whether from the physicians lookup, the HTTP status or the reply, propagates to
        /// the caller, and rows already placed stay in root.
        /// </summary>
        public async System.Threading.Tasks.Task getClientEmergency(JsonClientInfo[] list, Grid root, int indices)
        {
			StackLayout panel = new StackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				VerticalOptions = LayoutOptions.Fill,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};
			Label emergencyContactsTiitle = addElements.addLabels("Emergency Contacts", "#000000", 10);
			// Makes the title three points larger than the size addLabels gave it.
			emergencyContactsTiitle.FontSize = emergencyContactsTiitle.FontSize + 3;
			emergencyContactsTiitle.Margin = new Thickness(10, 10, 0, 0);
			emergencyContactsTiitle.FontAttributes = FontAttributes.Bold;
			panel.Children.Add(emergencyContactsTiitle);

			//Add a button
			Label addButton = new Label { Text = "+" };
			addButton.TextColor = Color.FromHex("#FF5A09");
			addButton.FontSize = 50;
			addButton.HorizontalOptions = LayoutOptions.EndAndExpand;
			addButton.VerticalOptions = LayoutOptions.Center;
			addButton.Margin = new Thickness(10, 0, 20, 0);
			panel.Children.Add(addButton);
			// The "+" is a Label, so adding a contact is driven by the tappedEmergencyContacts
			// recognizer rather than a Clicked event.
			addButton.GestureRecognizers.Add(tappedEmergencyContacts);
			root.Children.Add(panel, 0, indices);
			root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            indices++;
            // Stays hidden until a contact with at least one qualifying responsibility is added
            // below.
            StackLayout stackEmergency = new StackLayout
            {
                Margin = 15,
                HorizontalOptions = LayoutOptions.Fill,
                IsVisible = false
            };
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(stackEmergency, 0, indices);
            indices++;

            // Awaited before stackProviders is placed, so the physician frames are built first. If
            // this throws, the header and contacts rows are already in root, but the providers row
            // and the contacts request never happen.
            System.Threading.Tasks.Task task = GetPhysiciansList(list, root, indices);
            await task;

			StackLayout stackProvidersRow = new StackLayout
			{
				Margin = 15,
				HorizontalOptions = LayoutOptions.Fill,
				IsVisible = false
			};
			root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
			// Places the field that GetPhysiciansList filled; it stays hidden if no referral
			// produced a physician card.
			root.Children.Add(stackProviders, 0, indices);
			indices++;


			HttpClient client = new HttpClient();
			try
			{
                HttpContent httpContent;

				string url = "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareOtherContact/getCareOtherContact";

				// The client UUID comes from the static Date_Shifts.careClientuuid array at
				// position z.
				httpContent = new StringContent(new JObject
				{
					{ "careClientUUID", Views.Home.Date_Shifts.careClientuuid[z] },
                }.ToString(), System.Text.Encoding.UTF8, "application/json");

				var response = await client.PostAsync(url, httpContent);
				// A non-success status throws here; the client is still disposed in finally, but
				// the rowIndex assignment below is skipped.
				response.EnsureSuccessStatusCode();
				var responseString = await response.Content.ReadAsStringAsync();

				JsonResponseEmergency obj = JsonConvert.DeserializeObject<JsonResponseEmergency>(responseString);
                // The response code is tracked against the user's phone number and email before it
                // is checked.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareOtherContact/getCareOtherContact", new Segment.Model.Properties()
				{
					{ "User Email", Settings.Email },
					{ "Response Code ", obj.ResponseCode }
				});

				// Only code "102" counts as success. Any other code, or a null list, leaves
				// stackEmergency hidden without raising an error.
				if (obj.ResponseCode.Equals("102"))
				{
					if (obj.list != null)
					{
						// listEmergency keeps the whole reply in its original order, which is the
						// order the edit icons' ClassId values index into.
						listEmergency = obj.list;
                        // Counts every contact, shown or not, so the index always equals the
                        // contact's position in listEmergency. For example, if the first contact
                        // is not displayed, the second still gets "1".
                        int idListEmergency = 0;

						foreach (JsonEmergencyContacts contacts in obj.list)
						{
                            // Copies the lower-case uuid into UUID so both properties hold the
                            // same value for later use.
                            contacts.UUID = contacts.uuid;
							Frame frameEmergency = new Frame()
							{
								HasShadow = false
							};
							frameEmergency.BorderColor = Color.FromHex("#393939");
							frameEmergency.Margin = new Thickness(0, 0, 0, 10);
							var stackEmergencyContacts = new StackLayout
							{
								HorizontalOptions = LayoutOptions.Fill,
							};

							//Create a grid for name and edit
							var gridName = new Grid
							{
								HorizontalOptions = LayoutOptions.Fill,
							};
							// Column 0 takes the remaining width for the contact details; column
							// 1, added further down at 40 units, holds the stacked edit and delete
							// icons.
							gridName.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
							gridName.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

							var name = addElements.addLabelsAlerts("Contact Name :   " + contacts.lastName + ", " + contacts.firstName, "#000000");
							name.FontAttributes = FontAttributes.Bold;

							//creat stackLayout
							StackLayout stackEditName = new StackLayout()
							{
								VerticalOptions = LayoutOptions.Center,
								HorizontalOptions = LayoutOptions.EndAndExpand,
							};

							//add image to stack layout
							Image editImage = new Image();
							editImage.Source = ImageSource.FromFile("edit.png");
                            editImage.HeightRequest = 30;
                            editImage.WidthRequest = 30;
							editImage.VerticalOptions = LayoutOptions.Start;
							// The edit icon carries the contact's list index, while the delete
							// icon carries its uuid, so the two handlers receive different kinds
							// of key.
							editImage.ClassId = idListEmergency + "";
							stackEditName.Children.Add(editImage);
							editImage.GestureRecognizers.Add(editContact_Tapped);

							//add image delete to stack layout
							Image deleteImage = new Image();
							deleteImage.Source = ImageSource.FromFile("delete.png");
							deleteImage.HeightRequest = 30;
							deleteImage.WidthRequest = 30;
							deleteImage.ClassId = contacts.uuid;
							deleteImage.GestureRecognizers.Add(deleteContact_Tapped);
							stackEditName.Children.Add(deleteImage);

							//add panel name and stack
							gridName.Children.Add(stackEmergencyContacts, 0, 0);
							gridName.ColumnDefinitions.Add(new ColumnDefinition { Width = 40 });
							gridName.Children.Add(stackEditName, 1, 0);


                            //Buttons edit and delete
                            Button buttonEdit = new Button
                            {
                                Text = "Edit this Emergency Contact",
                            };
                            buttonEdit.TextColor = Color.White;
                            buttonEdit.HeightRequest = 40;
                            buttonEdit.WidthRequest = 300;
                            buttonEdit.ClassId = idListEmergency + "";
                            buttonEdit.HorizontalOptions = LayoutOptions.Center;
							buttonEdit.Clicked += ButtonClicked_Tapped;
							idListEmergency++;
							//Datos Interistas
							stackEmergencyContacts.Children.Add(name);
                            buttonEdit.BackgroundColor = Color.FromHex("#FF5A09");

							Label relationShip = addElements.addLabelsPastVisit();
							FormattedString strRelationShip = new FormattedString();
							Span spanRelationShip = new Span { Text = "Relationship : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" };

							strRelationShip.Spans.Add(spanRelationShip);
							Span spanRelationShipValue = new Span { Text = contacts.relationship, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" };
							strRelationShip.Spans.Add(spanRelationShipValue);
							relationShip.FormattedText = strRelationShip;


							Label phoneLb = addElements.addLabelsPastVisit();
							FormattedString strPhone = new FormattedString();
							strPhone.Spans.Add(new Span { Text = "Mobile : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
							strPhone.Spans.Add(new Span { Text = contacts.mobilePhone, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
							phoneLb.FormattedText = strPhone;

							List<string> responsibilities = new List<string>();
							bool readyStackEmergency = false;
							//carePlan
							if (contacts.carePlan != null && contacts.carePlan.Equals("yes"))
							{
								responsibilities.Add("Available on Care Plan");
								readyStackEmergency = true;
							}
							//primary
							if (contacts.primary != null && contacts.primary.Equals("yes"))
							{
								readyStackEmergency = true;
								responsibilities.Add("Primary");
							}
							//emergency
							if (contacts.emergency != null && contacts.emergency.Equals("yes"))
							{
								readyStackEmergency = true;
								responsibilities.Add("Emergency");
							}
							//finantialPOA
							if (contacts.financialPOA != null && contacts.financialPOA.Equals("yes"))
							{
								readyStackEmergency = true;
								responsibilities.Add("Financial POA");
							}
							//healthPOA
							if (contacts.healthPOA != null && contacts.healthPOA.Equals("yes"))
							{
								readyStackEmergency = true;
								responsibilities.Add("Health POA");
							}
							//payer
							if (contacts.payer != null && contacts.payer.Equals("yes"))
							{
								readyStackEmergency = true;
								responsibilities.Add("Payer");
							}
							//emailInvoice
							if (contacts.emailInvoice != null && contacts.emailInvoice.Equals("yes"))
							{
								readyStackEmergency = true;
								responsibilities.Add("Email Invoice");
							}
							//physician
							if (contacts.physician != null && contacts.physician.Equals("yes"))
							{
								responsibilities.Add("Physician");
							}

							Label Responsibility = new Label();
							relationShip.FontAttributes = FontAttributes.Bold;
							phoneLb.FontAttributes = FontAttributes.Bold;

							stackEmergencyContacts.Children.Add(relationShip);
							stackEmergencyContacts.Children.Add(phoneLb);

							var strRes = new FormattedString();
							strRes.Spans.Add(new Span { Text = "Responsibility : ", ForegroundColor = Color.Black, FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)) });
							strRes.Spans.Add(new Span { Text = string.Join(", ", responsibilities), ForegroundColor = Color.Black });
							Responsibility.FormattedText = strRes;
							// With no flags the Responsibility label is left out; such a contact
							// is not shown anyway, since readyStackEmergency stays false.
							if (responsibilities.Count > 0)
							{
								stackEmergencyContacts.Children.Add(Responsibility);
							}

							frameEmergency.Content = gridName;

							// Only contacts with at least one flag other than physician are added,
							// and the first such contact makes stackEmergency visible.
							if (readyStackEmergency)
							{
								stackEmergency.Children.Add(frameEmergency);
								stackEmergency.IsVisible = true;
							}
						}
					}
				}

			}
			finally
			{
				client.Dispose();
			}

			client = null;

            // Reached only when nothing above threw, so after a failure callers reading rowIndex
            // see its previous value.
            rowIndex = indices;
            
        }

        /// <summary>
        /// The contacts part of webService, which runs it whatever the client-info reply held:
        /// getClientEmergency builds the emergency contacts and the client's physicians. A failure,
        /// such as a null list, is swallowed like those of the other sections, so the page stays up.
        /// </summary>
        public async Task GetEmergencyContacts(JsonClientInfo[] list, Grid root, int indices)
        {
            // Because the exception is caught here, rather than inside getClientEmergency, rows
            // already added to root remain and rowIndex is not advanced.
            try
            {
                await getClientEmergency(list, root, indices);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one framed card to stackProviders for each referral in
        /// responseList[0].aboutReferrals whose getCarePhysician reply is "102" with a non-empty
        /// list; only the first physician returned is used. responseList must have an element with
        /// a non-null aboutReferrals, or the loop throws before any request is made. Referrals are
        /// fetched one after another, and each card needs a second call for that physician's
        /// addresses. Date_Shifts.Physician_UUID is overwritten on every "102" reply, so it ends
        /// holding the value from the last referral that received one.
        /// </summary>
        public async Task GetPhysiciansList(JsonClientInfo[] responseList, Grid root, int indices)
        {
			foreach (ClientAboutReferrals str in responseList[0].aboutReferrals)
			{
				// Each referral gets its own HttpClient, which is reused for the address call and
				// disposed even when a request throws; the exception still ends the whole loop.
				HttpClient client = new HttpClient();
				try
				{
					HttpContent httpContent;

					string url = "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CarePhysician/getCarePhysician";

					httpContent = new StringContent(new JObject
				{
					{ "UUID", str.PhysicianUUID }
				}.ToString(), System.Text.Encoding.UTF8, "application/json");

					var response = await client.PostAsync(url, httpContent);
					response.EnsureSuccessStatusCode();
					var responseString = await response.Content.ReadAsStringAsync();

					JsonResponsePhysicianList obj = JsonConvert.DeserializeObject<JsonResponsePhysicianList>(responseString);
                    Segment.Analytics.Client.Track(Settings.MobilePhone, "get Care Physician CarePhysician/getCarePhysician", new Segment.Model.Properties()
					{
						{ "User Email", Settings.Email },
						{ "Response Code ", obj.ResponseCode }
					});
					Console.WriteLine(responseString);

					// Any other code adds no card and leaves Physician_UUID unchanged for this
					// referral.
					if (obj.ResponseCode.Equals("102"))
					{
						// A "102" reply with no list, or an empty one, records "0" as the current
						// physician and adds nothing for this referral.
						if (obj.list is null || obj.list.Length == 0)
						{
							QualaVio.Views.Home.Date_Shifts.Physician_UUID = "0";
						}
						else
						{
							QualaVio.Views.Home.Date_Shifts.Physician_UUID = obj.list[0].UUID;
							//Create a Frame for each physician
							Frame frame = new Frame()
							{
								HasShadow = false
							};
							frame.BorderColor = Color.FromHex("#393939");


							//Stacklayout for physician
							var StackLayoutPhysician = new StackLayout
							{
								HorizontalOptions = LayoutOptions.Fill,
							};

							//Create a grid for name and edit
							var gridName = new Grid
							{
								HorizontalOptions = LayoutOptions.Fill,
							};
							gridName.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
							gridName.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

							// Provisional name taken from the physician lookup; the referral's own
							// names may replace it below.
							var name = addElements.addLabelsPastVisit();
							name.Text = "Name : " + obj.list[0].firstName + " " + obj.list[0].lastName;
							name.FontAttributes = FontAttributes.Bold;

							//Add name and edit 
							StackLayoutPhysician.Children.Add(name);


							string urlPhysical = "https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CarePhysicianAddress/getCarePhysicianAddress";

							HttpContent content = new StringContent(new JObject
						{
							   {"carePhysicianUUID", obj.list[0].UUID}
						}.ToString(), System.Text.Encoding.UTF8, "application/json");

							// Uses the same client as the physician lookup. A failing status here
							// throws, which drops this card and every later referral.
							HttpResponseMessage HttpResponseMessage = await client.PostAsync(urlPhysical, content);

							HttpResponseMessage.EnsureSuccessStatusCode();

							string responseStringAddress = await HttpResponseMessage.Content.ReadAsStringAsync();
							JsonPhysicianAddressResponse objAddress = JsonConvert.DeserializeObject<JsonPhysicianAddressResponse>(responseStringAddress);


							// With no address list, the card shows only the name. Each address
							// adds six labels in the order phone, address 1, address 2, city,
							// state, fax, so two addresses give twelve labels.
							if (responseStringAddress != null && objAddress.list != null)
							{
								foreach (CarePhysicianAddress address in objAddress.list)
								{


									var phone = addElements.addLabelsPastVisit();
									var adress1 = addElements.addLabelsPastVisit();
									var adress2 = addElements.addLabelsPastVisit();
									var city = addElements.addLabelsPastVisit();
									var state = addElements.addLabelsPastVisit();
									var fax = addElements.addLabelsPastVisit();

									FormattedString phoneFM = new FormattedString();
									Span strPhone = new Span { Text = "Phone : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" };
									phoneFM.Spans.Add(strPhone);

									Span phones = new Span { Text = address.phone, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" };
									phoneFM.Spans.Add(phones);
									phone.FormattedText = phoneFM;
									phone.FontAttributes = FontAttributes.Bold;

									FormattedString adress1FM = new FormattedString();
									adress1FM.Spans.Add(new Span { Text = "Adress 1 :", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
									adress1FM.Spans.Add(new Span { Text = " " + address.adress1, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
									adress1.FormattedText = adress1FM;
									adress1.FontAttributes = FontAttributes.Bold;

									FormattedString adress2FM = new FormattedString();
									adress2FM.Spans.Add(new Span { Text = "Adress 2 : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
									adress2FM.Spans.Add(new Span { Text = address.adress2, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
									adress2.FormattedText = adress2FM;
									adress2.FontAttributes = FontAttributes.Bold;

									FormattedString cityFM = new FormattedString();
									cityFM.Spans.Add(new Span { Text = "City : ", FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
									cityFM.Spans.Add(new Span { Text = address.city, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
									city.FormattedText = cityFM;
									city.FontAttributes = FontAttributes.Bold;

									FormattedString stateFM = new FormattedString();
									stateFM.Spans.Add(new Span { Text = "State : ", FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
									stateFM.Spans.Add(new Span { Text = address.state, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
									state.FormattedText = stateFM;
									state.FontAttributes = FontAttributes.Bold;

									FormattedString faxFM = new FormattedString();
									faxFM.Spans.Add(new Span { Text = "Fax : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
									faxFM.Spans.Add(new Span { Text = address.fax, FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)), FontFamily = "Segoe UI" });
									fax.FormattedText = faxFM;
									fax.FontAttributes = FontAttributes.Bold;

									StackLayoutPhysician.Children.Add(phone);
									StackLayoutPhysician.Children.Add(adress1);
									StackLayoutPhysician.Children.Add(adress2);
									StackLayoutPhysician.Children.Add(city);
									StackLayoutPhysician.Children.Add(state);
									StackLayoutPhysician.Children.Add(fax);
								}
							}

                            // Find returns the first physicianInfo entry whose UUID equals the
                            // referral's PhysicianUUID; when one exists, its names replace those
                            // from getCarePhysician.
                            ClientAboutReferrals obj1 = Views.Home.Date_Shifts.physicianInfo.Find(fs => fs.UUID.Equals(str.PhysicianUUID));
							if (obj1 != null)
							{
								name.Text = "Name :" + obj1.physicianFirstName + " " + obj1.physicianLastName;
							}

							frame.Content = StackLayoutPhysician;
							// The first card makes stackProviders visible; it stays hidden when no
							// referral produced a card.
							stackProviders.Children.Add(frame);
							stackProviders.IsVisible = true;
						}
					}
				}
				finally
				{
					client.Dispose();
				}
				client = null;
			}
        }
    }
}
