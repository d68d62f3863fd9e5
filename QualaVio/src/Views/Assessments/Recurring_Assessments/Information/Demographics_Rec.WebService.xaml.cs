/*
 * Loads one care client's contact details from a web service and rebuilds the page's `root` grid
 * from them, one grid row per heading or field, under a spinner that covers the page while the
 * request runs. The client is chosen by `Date_Shifts.careClientuuid[z]`, posted as JSON, and the
 * reply is read twice: typed into `JsonResponse` for the demographics, address and communication
 * sections, and as a `JObject` for the physicians and hospitals. Rows are placed with the shared
 * counter `i`, which each block bumps after placing its view, and that counter is then handed to
 * `GetEmergencyContacts` so it can keep appending. The address entries and the
 * `stackPrimaryAddress` and `stackCareDAddress` stacks are page members that this method fills and
 * places rather than creates.
 */
#pragma warning disable 1591

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
	using System;
	using System.Collections.Generic;
	using System.Net.Http;
	using System.Text;
	using System.Xml.Linq;
	using QualaVio.Models;
	using QualaVio.Models.Responses;
	using QualaVio.Utils;
	using QualaVio.Views.Home;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using Segment;
	using Xamarin.Essentials;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.Xaml;

	public partial class Demographics_Rec : ContentPage
	{
		/// <summary>
		/// Rebuilds the whole client view from the contact-info service. The spinner replaces the
		/// page content while the grid is rebuilt, and the content becomes a scroll view over the
		/// grid only when the response code is "102" and the list is non-null, or when the load
		/// fails. `check` is not read here.
		/// </summary>
		public async void webService(Boolean check)
		{
			this.indicator.IsRunning = true;
			this.indicator.IsVisible = true;
			this.Content = this.indicator;
			// Only the children are removed here; row definitions already on `root` and the
			// counter `i` keep their values, and each new view below goes at the current value of
			// `i`.
			this.root.Children.Clear();
			this.root.RowSpacing = 0;

			try
			{
			// The client is disposed when this block ends, so both awaited reads of the reply must
			// finish inside it.
			using (var httpClient = new HttpClient())
			{
				// The body is a JSON object with a single `uuid` property. An index `z` outside
				// `careClientuuid` throws, and the outer catch handles it.
				var json = new JObject();
				json.Add("uuid", Date_Shifts.careClientuuid[z]);

				var content = new StringContent(json.ToString(), Encoding.UTF8, "application/json");
				var response = await httpClient.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareContactInformation/getCareClientContactInfoByUUID", content);

				// A non-success status throws here. The catch at the end of the method puts the
				// grid back as the content, and the spinner is then stopped.
				response.EnsureSuccessStatusCode();
				var responseString = await response.Content.ReadAsStringAsync();

				// `ResponseCode` and `list` are read from this object. A null `ResponseCode` makes
				// the tracking call or the check below throw, which ends in the outer catch.
				JsonResponse myDeserializedClass = JsonConvert.DeserializeObject<JsonResponse>(responseString);

				// The event is keyed by the stored mobile phone and carries the user's email and
				// the response code, so it is sent for every reply that parses, whatever its code.
				Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareContactInformation/getCareClientContactInfoByUUID", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code ", myDeserializedClass.ResponseCode } });

				// Both lists are emptied for every parsed reply, before the code is checked, so
				// they are empty even when the code is not "102".
				this.reqHospitalsData.Clear();
				this.reqOtherPhysiciansData.Clear();

				if (myDeserializedClass.ResponseCode.Equals("102"))
				{
					if (myDeserializedClass.list != null)
					{
						// Each client appends its own full run of sections to column 0. With two
						// entries, the second client's header, fields and buttons follow the first
						// client's in the same grid.
						foreach (var clientInfo in myDeserializedClass.list)
						{
							this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
							Frame frameOnlyClient = new Frame()
							{
								HasShadow = false,
								BorderColor = Color.White,
								CornerRadius = 0,
								Padding = 0,
								BackgroundColor = Color.White,
							};

							StackLayout stackImage = new StackLayout
							{
								Margin = new Thickness(0, 10, 0, 0),
							};

							Xamarin.Forms.Image imgClient = new Xamarin.Forms.Image();

							// `new Uri` throws on a relative or malformed string, so a bad URL
							// also falls back to the bundled placeholder image.
							try
							{
								if (clientInfo.imgUrl != null)
								{
									imgClient.Source = ImageSource.FromUri(new Uri(clientInfo.imgUrl));
								}
								else
								{
									imgClient.Source = ImageSource.FromFile("user.png");
								}
							}
							catch (Exception ex)
							{
								imgClient.Source = ImageSource.FromFile("user.png");
							}

							imgClient.HeightRequest = 80;
							imgClient.WidthRequest = 80;

							// If anything in one client's block throws, the empty catch at the end
							// of the loop skips that client's remaining rows and moves on. Rows
							// already added stay, and `i` keeps its advanced value.
							try
							{
								stackImage.Children.Add(imgClient);

								var firLabel = this.addElements.addLabels(clientInfo.lastName + ", " + clientInfo.firstName, "#000000", 10);
								// `fs` is the size `addLabels` gave this label. It is the base for
								// the headings below, which use fs + 3 for sections and fs + 1 for
								// the address sub-headings.
								var fs = firLabel.FontSize;
								firLabel.FontSize = fs + 5;
								firLabel.FontAttributes = FontAttributes.Bold;
								firLabel.XAlign = TextAlignment.Center;

								frameOnlyClient.Content = stackImage;
								// Grid children are placed as (view, column, row), always in
								// column 0 at row `i`.
								this.root.Children.Add(frameOnlyClient, 0, this.i);
								this.i = this.i + 1;

								this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
								var thirLabel = this.addElements.addLabels("Personal Information", "#000000", 10);
								thirLabel.FontSize = fs + 3;
								thirLabel.Margin = new Thickness(10, 10, 0, 0);
								thirLabel.FontAttributes = FontAttributes.Bold;

								this.root.Children.Add(thirLabel, 0, this.i);
								this.i = this.i + 1;

								// A null field adds no row and does not advance `i`. An empty
								// string still gets a row with empty text.
								if (clientInfo.firstName != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									Frame frameFirstName = this.createLayoutEditText("First Name", clientInfo.firstName);
									this.root.Children.Add(frameFirstName, 0, this.i);
									this.i = this.i + 1;
								}

								if (clientInfo.lastName != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									Frame frameLastName = this.createLayoutEditText("Last Name", clientInfo.lastName);
									this.root.Children.Add(frameLastName, 0, this.i);
									this.i = this.i + 1;
								}

								if (clientInfo.dob != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									// The date is parsed with the current culture and shown month
									// first, so "1950-03-07" becomes "03-07-1950". An unparseable
									// value throws and ends this client's block.
									Frame frameDOB = this.createLayoutEditText("Date of Birth", DateTime.Parse(clientInfo.dob).ToString("MM-dd-yyyy"));
									this.root.Children.Add(frameDOB, 0, this.i);
									this.i = this.i + 1;
								}

								if (clientInfo.clientSSN != null)
								{
									String ssn = clientInfo.clientSSN;
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									// Only the last four characters stay visible, padded with '*'
									// to the original length, so "123456789" shows as "*****6789".
									// A value shorter than four characters makes `Substring` throw
									// and ends this client's block.
									Frame frameSSN = this.createLayoutEditText("SSN", ssn.Substring(ssn.Length - 4).PadLeft(ssn.Length, '*'));
									this.root.Children.Add(frameSSN, 0, this.i);
									this.i = this.i + 1;
								}

								if (clientInfo.gender != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									String s = string.Empty;

									// The comparison is exact and case-sensitive: only "m" gives
									// "Male". Any other non-empty value, such as "M" or "f", gives
									// "Female", and "" leaves the text empty.
									if (clientInfo.gender != "")
									{
										if (clientInfo.gender.Equals("m"))
										{
											
												s = "Male";
										}
										else
										{
											s = "Female";
										}
									}

									Frame frameGender = this.createLayoutEditText("Gender", s);
									this.root.Children.Add(frameGender, 0, this.i);
									this.i = this.i + 1;
								}

								this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
								var twoLabel = this.addElements.addLabels("Other Information", "#000000", 10);
								twoLabel.FontSize = fs + 3;
								twoLabel.Margin = new Thickness(10, 10, 0, 0);
								twoLabel.FontAttributes = FontAttributes.Bold;

								this.root.Children.Add(twoLabel, 0, this.i);
								this.i = this.i + 1;
								if (clientInfo.maritalStatus != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									// The empty case is handled apart because indexing `[0]` on ""
									// would throw. Otherwise the first letter is upper-cased, so
									// "married" shows as "Married".
									if (clientInfo.maritalStatus != "")
									{
										Frame frameMaritalStatus = this.createLayoutEditText("Marital Status", char.ToUpper(clientInfo.maritalStatus[0]) + clientInfo.maritalStatus.Remove(0, 1));
										this.root.Children.Add(frameMaritalStatus, 0, this.i);
									}
									else
									{
										Frame frameMaritalStatus = this.createLayoutEditText("Marital Status", clientInfo.maritalStatus);
										this.root.Children.Add(frameMaritalStatus, 0, this.i);
									}

									this.i = this.i + 1;
								}

								if (clientInfo.spouseName != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									Frame frameSpouseName = this.createLayoutEditText("Spouse Name", clientInfo.spouseName);
									this.root.Children.Add(frameSpouseName, 0, this.i);
									this.i = this.i + 1;
								}

								if (clientInfo.isVeteran != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									Frame frameVeteran = this.createLayoutEditText("Is Veteran?", clientInfo.isVeteran);
									this.root.Children.Add(frameVeteran, 0, this.i);
									this.i = this.i + 1;
								}

								this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
								// This row is added for every client with the fixed text
								// "Medicaid", whatever the reply holds.
								Frame frameType = this.createLayoutEditText("Plan of Care Type", "Medicaid");
								this.root.Children.Add(frameType, 0, this.i);
								this.i = this.i + 1;

								if (clientInfo.startOfCase != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									Frame frameStartOfCase = this.createLayoutEditText("Start of Case", clientInfo.startOfCase);
									this.root.Children.Add(frameStartOfCase, 0, this.i);
									this.i = this.i + 1;
								}

								if (clientInfo.status != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									Frame frameStatus = this.createLayoutEditText("Status", clientInfo.status);
									this.root.Children.Add(frameStatus, 0, this.i);
									this.i = this.i + 1;
								}

								if (clientInfo.language != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									Frame frameLanguage = this.createLayoutEditText("Language", clientInfo.language);
									this.root.Children.Add(frameLanguage, 0, this.i);
									this.i = this.i + 1;
								}

								if (clientInfo.officeNotes != null)
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									Frame frameOfficeNotes = this.createLayoutEditText("Office Notes", clientInfo.officeNotes);
									this.root.Children.Add(frameOfficeNotes, 0, this.i);
									this.i = this.i + 1;
								}

								this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
								var fiLabel = this.addElements.addLabels("Address", "#000000", 10);
								fiLabel.FontSize = fs + 3;
								fiLabel.Margin = new Thickness(10, 10, 0, 0);
								fiLabel.FontAttributes = FontAttributes.Bold;

								this.root.Children.Add(fiLabel, 0, this.i);
								this.i = this.i + 1;

								////P
								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									var billLabel = this.addElements.addLabels("Primary Address", "#000000", 10);
									billLabel.FontSize = fs + 1;
									billLabel.Margin = new Thickness(15, 10, 0, 0);
									billLabel.FontAttributes = FontAttributes.Bold;

									this.root.Children.Add(billLabel, 0, this.i);
									this.i = this.i + 1;

									// Each entry is set only when the reply has non-blank text.
									// Otherwise the entry keeps whatever text it already had.
									if (!string.IsNullOrWhiteSpace(clientInfo.address))
									{
										entryPAdd1.Text = clientInfo.address;
									}

									if (clientInfo.addressline1 != null && !string.IsNullOrWhiteSpace(clientInfo.addressline1))
									{
										entryPAdd2.Text = clientInfo.addressline1;
									}

									if (clientInfo.city != null && !string.IsNullOrWhiteSpace(clientInfo.city))
									{
										entryPAddCity.Text = clientInfo.city;
									}

									if (clientInfo.state != null && !string.IsNullOrWhiteSpace(clientInfo.state))
									{
										entryPAddState.Text = clientInfo.state;
									}

									if (clientInfo.country != null && !string.IsNullOrWhiteSpace(clientInfo.country))
									{
										entryPAddCountry.Text = clientInfo.country;
									}

									if (clientInfo.postalCode != null && !string.IsNullOrWhiteSpace(clientInfo.postalCode))
									{
										entryPAddPostal.Text = clientInfo.postalCode;
									}

									// This row is Auto-sized so it fits the stack of address
									// entries, while the other rows share space as star rows.
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

									this.root.Children.Add(this.stackPrimaryAddress, 0, this.i);
									this.i = this.i + 1;
								}

								////C
								{
									StackLayout stackCAdd = new StackLayout
									{
										Margin = new Thickness(10, 10, 0, 0),
									};

									var caLabel = this.addElements.addLabels("Care Delivery Address", "#000000", 10);
									caLabel.FontSize = fs + 1;
									caLabel.FontAttributes = FontAttributes.Bold;

									this.stackOtherBillAdd = new StackLayout
									{
										IsVisible = false,
									};

									// Each item is "caption,state", and the state is Checked or
									// UnChecked. `createRadioGroupThree` builds the three radio
									// options from this list.
									List<string> rbbList = new List<string>();

									// "no" checks the second option and shows the care-delivery
									// stack; "yes" checks the first and hides it. Any other
									// non-blank value, such as "Yes", stores the type but adds no
									// options, and leaves the stack's visibility and
									// `strIsCareAsSamePrimaryAdd` unchanged.
									if (!string.IsNullOrWhiteSpace(clientInfo.isPrimaryAddressAsCareDelivery))
									{
										this.strCareDeliveryAddessType = clientInfo.isPrimaryAddressAsCareDelivery;
										if (clientInfo.isPrimaryAddressAsCareDelivery.Equals("no"))
										{
											rbbList.Add("Same as Billing Address,UnChecked");
											rbbList.Add("Other than Billing Address,Checked");
											rbbList.Add("Other Contact Care Delivery Address,UnChecked");
											this.stackCareDAddress.IsVisible = true;
											this.strIsCareAsSamePrimaryAdd = clientInfo.isPrimaryAddressAsCareDelivery;
										}
										else if (clientInfo.isPrimaryAddressAsCareDelivery.Equals("yes"))
										{
											rbbList.Add("Same as Billing Address,Checked");
											rbbList.Add("Other than Billing Address,UnChecked");
											rbbList.Add("Other Contact Care Delivery Address,UnChecked");
											this.stackCareDAddress.IsVisible = false;
										}
									}
									else
									{
										this.strCareDeliveryAddessType = string.Empty;
										this.strIsCareAsSamePrimaryAdd = string.Empty;
										this.stackCareDAddress.IsVisible = false;
										rbbList.Add("Same as Billing Address,UnChecked");
										rbbList.Add("Other than Billing Address,UnChecked");
										rbbList.Add("Other Contact Care Delivery Address,UnChecked");
									}

									// The grid is kept in a field and wired to `tappedRadioBtn`
									// under the "CareAddress" name.
									this.gridCareAddress = this.createRadioGroupThree(rbbList, this.tappedRadioBtn, "CareAddress");

									stackCAdd.Children.Add(caLabel);
									stackCAdd.Children.Add(this.gridCareAddress);

									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

									this.root.Children.Add(stackCAdd, 0, this.i);
									this.i = this.i + 1;

									// `IsNullOrWhiteSpace` also covers null, so these checks need
									// no separate null test.
									if (!string.IsNullOrWhiteSpace(clientInfo.careDeliveryAddress))
									{
										entryCareAdd1.Text = clientInfo.careDeliveryAddress;
									}

									if (!string.IsNullOrWhiteSpace(clientInfo.careDeliveryAddressLine2))
									{
										entryCareAdd2.Text = clientInfo.careDeliveryAddressLine2;
									}

									if (!string.IsNullOrWhiteSpace(clientInfo.careDeliveryCity))
									{
										entryCareCity.Text = clientInfo.careDeliveryCity;
									}

									if (!string.IsNullOrWhiteSpace(clientInfo.careDeliveryState))
									{
										entryCareState.Text = clientInfo.careDeliveryState;
									}

									if (!string.IsNullOrWhiteSpace(clientInfo.careDeliveryCountry))
									{
										entryCareCountry.Text = clientInfo.careDeliveryCountry;
									}

									if (!string.IsNullOrWhiteSpace(clientInfo.careDeliveryZipCode))
									{
										entryCarePostal.Text = clientInfo.careDeliveryZipCode;
									}

									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

									// The care-delivery stack gets its own row even when it is
									// hidden.
									this.root.Children.Add(this.stackCareDAddress, 0, this.i);
									this.i = this.i + 1;

									// A new "Update Address" button is made for each client and
									// wired to `ButtonChangeAddress_Tapped`.
									this.btnUpdateAdddress = new Button { Text = "Update Address" };
									this.btnUpdateAdddress.TextColor = Color.White;
									this.btnUpdateAdddress.HeightRequest = 40;
									this.btnUpdateAdddress.WidthRequest = 300;

									this.btnUpdateAdddress.Margin = 10;
									this.btnUpdateAdddress.HorizontalOptions = LayoutOptions.Center;
									this.btnUpdateAdddress.BackgroundColor = Color.FromHex("#FF5A09");
									this.btnUpdateAdddress.Clicked += this.ButtonChangeAddress_Tapped;
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

									this.root.Children.Add(this.btnUpdateAdddress, 0, this.i);
									this.i = this.i + 1;
								}

								{
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
									var fourLabel = this.addElements.addLabels("Communication Information", "#000000", 10);
									fourLabel.FontSize = fs + 3;
									fourLabel.Margin = new Thickness(10, 10, 0, 0);
									fourLabel.FontAttributes = FontAttributes.Bold;

									this.root.Children.Add(fourLabel, 0, this.i);
									this.i = this.i + 1;

									if (clientInfo.email != null)
									{
										this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
										Frame frameEmail = this.createLayoutEditText("Email", clientInfo.email);
										this.root.Children.Add(frameEmail, 0, this.i);
										this.i = this.i + 1;
									}

									if (clientInfo.homePhone != null)
									{
										this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
										Frame frameHomePhone = this.createLayoutEditText("Home Phone", clientInfo.homePhone);
										this.root.Children.Add(frameHomePhone, 0, this.i);
										this.i = this.i + 1;
									}

									if (clientInfo.mobilePhone != null)
									{
										this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
										Frame frameCellPhone = this.createLayoutEditText("Cell Phone", clientInfo.mobilePhone);
										this.root.Children.Add(frameCellPhone, 0, this.i);
										this.i = this.i + 1;
									}

									// The same field is reassigned to the "Services Offered"
									// button, so afterwards `btnUpdateAdddress` refers to this
									// button. The earlier button stays in the grid with its
									// handler still attached.
									this.btnUpdateAdddress = new Button { Text = "Services Offered" };
									this.btnUpdateAdddress.TextColor = Color.White;
									this.btnUpdateAdddress.HeightRequest = 40;
									this.btnUpdateAdddress.WidthRequest = 300;

									this.btnUpdateAdddress.Margin = 10;
									this.btnUpdateAdddress.HorizontalOptions = LayoutOptions.Center;
									this.btnUpdateAdddress.BackgroundColor = Color.FromHex("#FF5A09");
									this.btnUpdateAdddress.Clicked += this.ServiceOffered_Clicked;
									this.root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

									this.root.Children.Add(this.btnUpdateAdddress, 0, this.i);
									this.i = this.i + 1;
								}
							}
							catch (Exception exc) { }
						}

						// The scroll view is set only on this path. With any other code or a null
						// list, the spinner stays as the content after the method ends, unless a
						// later step throws.
						var scrollView = new ScrollView() { Content = this.root };
						this.Content = scrollView;
					}
				}

				////Emergency Contacts
				{
					// This runs for every parsed reply, whatever its code, with the possibly null
					// list and the current `i`, so the contacts go below the client rows.
					await this.GetEmergencyContacts(myDeserializedClass.list, this.root, this.i);
				}

				////Physicians and Hospitals
				{
					// Below the contacts: the primary and other physicians, then the hospitals, read
					// from the same reply, each section with its "+".
					await this.referrals(JObject.Parse(responseString)["list"]?.ToObject<List<QualaVio.Services.ClientDemographics>>(), this.root, this.rowIndex);
				}

				// This is reached only after both helper sections are awaited without error. On
				// any failure above it is skipped.
				MessagingCenter.Unsubscribe<string>("UpdateUI", "ReloadPage");
			}
			}
			catch (Exception)
			{
				// On any failure the grid is shown with whatever rows it holds so far, which may
				// be none.
				this.Content = new ScrollView() { Content = this.root };
			}

			// The catch above lets no exception escape, so the spinner is always stopped here.
			this.indicator.IsRunning = false;
			this.indicator.IsVisible = false;
		}
	}
}
