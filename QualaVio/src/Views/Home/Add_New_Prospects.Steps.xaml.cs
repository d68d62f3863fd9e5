/*
 * Runs a four-step wizard for entering a new prospect: personal details, address, Medicaid details
 * and other information. The steps are layouts, and which one is visible decides what goto_next
 * does on each tap. Each step that passes its checks removes its layout from layout_content, adds
 * and shows the next one, and marks its progress indicator; most steps also send a Segment
 * analytics event. The last step reads every entry, the selected_* fields and the agency picked
 * from SwitchAgency.agencyData into one JSON object. It POSTs that object and reacts to the
 * response code the server returns.
 */
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
	public partial class Add_New_Prospects : ContentPage
	{
		/// <summary>
		/// The personal, address and Medicaid layouts are tested in that order, and any other state
		/// falls through to the save branch, so only one step layout may be visible at a time.
		/// </summary>
		private async void goto_next ( object sender, EventArgs e )
		{
			// The sender is cast to Button only so that the Medicaid step can relabel it.
			var button = (Button)sender;
			if ( layout_personal.IsVisible )
			{
				// Required fields are checked in order, and the first blank one only gets focus,
				// with no alert and no step change.
				if ( string.IsNullOrWhiteSpace ( entry_first_name.Text ) )
				{
					entry_first_name.Focus ();
				}
				else if ( string.IsNullOrWhiteSpace ( entry_last_name.Text ) )
				{
					entry_last_name.Focus ();
				}
				else if ( string.IsNullOrWhiteSpace ( entry_dob.Text ) )
				{
					entry_dob.Focus ();
				}
				else if ( string.IsNullOrWhiteSpace ( entry_home_phone.Text ) )
				{
					entry_home_phone.Focus ();
				}
				else
				{
					try
					{
						// The date is split on '-' and the month and day are parsed as ints. For
						// example, "07-15-1980" gives a=7 and b=15, and its year part has four
						// characters, so it passes. "13-01-1980" fails on a>12, and "07-15-80"
						// fails on the length of the year part.
						string[] list_dob = entry_dob.Text.Split ( new char[] { '-' } );

						int a = int.Parse ( list_dob[0] );
						int b = int.Parse ( list_dob[1] );

						if ( a > 12 || b > 31 || list_dob[2].Length <= 3 )
						{
							await DisplayAlert ( "Error", "Please enter a valid date of birth in format of MM-DD-YYYY", "Ok" );
							entry_dob.Focus ();
							return;
						}
					}
					catch ( Exception )
					{
						// Too few parts (IndexOutOfRangeException) or non-numeric parts
						// (FormatException) end here with the same alert as the range check.
						await DisplayAlert ( "Error", "Please enter a valid date of birth in format of MM-DD-YYYY", "Ok" );
						entry_dob.Focus ();
						return;
					}

					// The phone number must be exactly 10 characters long: "5551234567" passes,
					// but "555-123-4567", at 12 characters, fails.
					if ( entry_home_phone.Text.Length == 10 )
					{
						// Email is optional, and a blank email moves to the address step without
						// sending the analytics event that a filled one sends.
						if ( string.IsNullOrWhiteSpace ( entry_email.Text ) )
						{
							layout_personal.IsVisible = false;
							layout_content.Children.Remove ( layout_personal );
							layout_content.Children.Add ( layout_address );
							layout_address.IsVisible = true;
							// The first connector is recolored and the address icon is switched to
							// its completed image to show progress.
							boxview_1.Color = Xamarin.Forms.Color.FromHex ( "#21194c" );
							address_image.Source = "prospect_address_complete.png";
						}
						else if ( ( entry_email.Text.Contains ( "@" ) ) && ( entry_email.Text.Contains ( "." ) ) )
						{
							Segment.Analytics.Client.Track ( Settings.MobilePhone , "Prospect- Entered Personal Information" , new Segment.Model.Properties ()
							.Add ( "User Email" , Settings.Email ) );

							layout_personal.IsVisible = false;
							layout_content.Children.Remove ( layout_personal );
							layout_content.Children.Add ( layout_address );
							layout_address.IsVisible = true;
							boxview_1.Color = Xamarin.Forms.Color.FromHex ( "#21194c" );
							address_image.Source = "prospect_address_complete.png";
						}
						else
						{
							await DisplayAlert ( "Error" , "Please enter a valid email address." , "Ok" );
							entry_email.Focus ();
						}
					}
					else
					{
						await DisplayAlert ( "Error" , "Please enter a valid home phone number." , "Ok" );
						entry_home_phone.Focus ();
					}
				}
			}
			else if ( layout_address.IsVisible )
			{
				if ( string.IsNullOrWhiteSpace ( entry_address_line1.Text ) )
				{
					entry_address_line1.Focus ();
				}
				else if ( string.IsNullOrWhiteSpace ( entry_city.Text ) )
				{
					entry_city.Focus ();
				}
				else if ( string.IsNullOrWhiteSpace ( entry_state.Text ) )
				{
					entry_state.Focus ();
				}
				else if ( string.IsNullOrWhiteSpace ( entry_zip_code.Text ) )
				{
					entry_zip_code.Focus ();
				}
				else if ( entry_zip_code.Text.Length == 5 )
				{
					// A county choice is required only when Counties_Layout holds entries; with an
					// empty list the step advances with selected_county as it stands.
					if ( string.IsNullOrWhiteSpace ( selected_county ) && Counties_Layout.Children.Count > 0 )
					{
						await DisplayAlert ( "Error" , "Please select a county from the list." , "Ok" );
						entry_zip_code.Focus ();
					}
					else
					{
						Segment.Analytics.Client.Track ( Settings.MobilePhone , "Prospect- Entered Address Information" , new Segment.Model.Properties ()
						.Add ( "User Email" , Settings.Email ) );

						layout_address.IsVisible = false;
						layout_content.Children.Remove ( layout_address );
						layout_content.Children.Add ( layout_medicaid );
						layout_medicaid.IsVisible = true;
						boxview_2.Color = Xamarin.Forms.Color.FromHex ( "#21194c" );
						medicaid_image.Source = "prospect_medicaid_complete.png";
					}
				}
				else
				{
					await DisplayAlert ( "Error" , "Please enter an valid zip code" , "Ok" );
					entry_zip_code.Focus ();
				}
			}
			else if ( layout_medicaid.IsVisible )
			{
				// The last-visit date is optional, but when it is given it must pass the same
				// MM-DD-YYYY check as the date of birth.
				if ( !string.IsNullOrWhiteSpace ( entry_last_visit.Text ) )
				{
					try
					{
						string[] list_last_visit = entry_last_visit.Text.Split ( new char[] { '-' } );

						int a = int.Parse ( list_last_visit[0] );
						int b = int.Parse ( list_last_visit[1] );

						if ( a > 12 || b > 31 || list_last_visit[2].Length <= 3 )
						{
							await DisplayAlert ( "Error" , "Please enter a valid date for last visit in format of MM-DD-YYYY" , "Ok" );
							entry_last_visit.Focus ();
							return;
						}
					}
					catch ( Exception )
					{
						await DisplayAlert ( "Error" , "Please enter a valid date for last visit in format of MM-DD-YYYY" , "Ok" );
						entry_last_visit.Focus ();
						return;
					}
				}

				// The Medicaid step has no required fields, so reaching this line always advances
				// the wizard.
				Segment.Analytics.Client.Track ( Settings.MobilePhone , "Prospect- Entered Medicaid Information" , new Segment.Model.Properties ()
				.Add ( "User Email" , Settings.Email ) );

				layout_medicaid.IsVisible = false;
				layout_content.Children.Remove ( layout_medicaid );
				layout_content.Children.Add ( layout_other );
				layout_other.IsVisible = true;
				boxview_3.Color = Xamarin.Forms.Color.FromHex ( "#21194c" );
				others_image.Source = "prospect_other_info_complete.png";
				// The button is relabelled SAVE, and the next tap finds no step layout visible and
				// takes the save branch.
				button.Text = "SAVE";
			}
			else
			{
				// The save branch does no further validation and sends the values collected by the
				// earlier steps as they are.
				Segment.Analytics.Client.Track ( Settings.MobilePhone , "Prospect- Entered Other Information" , new Segment.Model.Properties ()
				.Add ( "User Email" , Settings.Email ) );

				// The overlay stays visible for the whole request and is hidden again after both
				// the success and the failure paths.
				overlay.IsVisible = true;

				try
				{
					// Entry texts are sent as strings; numeric-looking fields such as hours, value
					// and income are not parsed.
					JObject jsonRequestPerson = new JObject ();

					jsonRequestPerson.Add ( "firstName" , entry_first_name.Text );
					jsonRequestPerson.Add ( "lastName" , entry_last_name.Text );
					jsonRequestPerson.Add ( "dob" , entry_dob.Text );
					jsonRequestPerson.Add ( "homePhone" , entry_home_phone.Text );
					jsonRequestPerson.Add ( "email" , entry_email.Text );

					jsonRequestPerson.Add ( "address" , entry_address_line1.Text );
					jsonRequestPerson.Add ( "addressLine" , entry_address_line2.Text );
					jsonRequestPerson.Add ( "city" , entry_city.Text );
					jsonRequestPerson.Add ( "state" , entry_state.Text );
					jsonRequestPerson.Add ( "postalCode" , entry_zip_code.Text );
					jsonRequestPerson.Add ( "county" , selected_county );
					jsonRequestPerson.Add ( "country" , "USA" );

					jsonRequestPerson.Add ( "ssn" , entry_ssn.Text );
					jsonRequestPerson.Add ( "medicaidNo" , entry_medicaid_hash.Text );
					jsonRequestPerson.Add ( "diagnosis" , entry_diagnosis.Text );
					jsonRequestPerson.Add ( "isMedicaidPhone" , selected_hasPhone );
					jsonRequestPerson.Add ( "monthlyIncome" , entry_monthly_income.Text );
					jsonRequestPerson.Add ( "physicianName" , entry_physician_name.Text );
					jsonRequestPerson.Add ( "physicianNo" , entry_physician_hash.Text );
					jsonRequestPerson.Add ( "dateOfLastVisit" , entry_last_visit.Text );
					jsonRequestPerson.Add ( "housingArrangment" , selected_housing_arrangments );

					// The first-contact date is formatted as MM-dd-yyyy to match the format the
					// other date fields are entered in.
					jsonRequestPerson.Add ( "dateOfFirstContact" , date_first_contact.Date.ToString ( "MM-dd-yyyy" ) );

					// Both referral keys take entry_referrar.ClassId rather than the entry's Text.
					jsonRequestPerson.Add ( "referral" , entry_referrar.ClassId );
					jsonRequestPerson.Add ( "referralBy" , entry_referrar.ClassId );
					jsonRequestPerson.Add ( "referralType" , selected_rfr_type );

					jsonRequestPerson.Add ( "expectedHour" , entry_hours_week.Text );
					jsonRequestPerson.Add ( "expectedValue" , entry_dollar_value.Text );
					jsonRequestPerson.Add ( "notes" , editor_notes.Text );

					jsonRequestPerson.Add ( "createdBy" , Settings.EmployeUUID );

					// The agency is chosen by Settings.indexOfClient, which must be a valid index
					// into SwitchAgency.agencyData; an out-of-range index throws and lands in the
					// catch below.
					jsonRequestPerson.Add ( "clientLocationId" , SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId );
					jsonRequestPerson.Add ( "status" , "active" );

					jsonRequestPerson.Add ( "type" , SwitchAgency.agencyData[Settings.indexOfClient].type );
					jsonRequestPerson.Add ( "networkPartnerUUID" , SwitchAgency.agencyData[Settings.indexOfClient].agencyUUID );

					using ( System.Net.Http.HttpClient client = new System.Net.Http.HttpClient () )
					{
						System.Net.Http.HttpResponseMessage response = await client.PostAsync ( "https://api.prospects.example/WebServices-0.0.1-SNAPSHOT/api/ProspactNewContact/addProspactNewContactFromNotes" , new System.Net.Http.StringContent ( jsonRequestPerson.ToString () , Encoding.UTF8 , "application/json" ) );
						// A non-success HTTP status throws here, and the catch below handles it
						// with the generic alert.
						response.EnsureSuccessStatusCode ();
						string content = await response.Content.ReadAsStringAsync ();

						// The reply is read into JsonResponseGetCountyData, and only its
						// ResponseCode and ResponseMessage are used.
						JsonResponseGetCountyData cdata = JsonConvert.DeserializeObject<JsonResponseGetCountyData> ( content );

						Segment.Analytics.Client.Track ( Settings.MobilePhone , "Response" , new Segment.Model.Properties ()
						.Add ( "User Email" , Settings.Email )
						.Add ( "Response Code" , cdata.ResponseCode )
						.Add ( "Response" , cdata.ResponseMessage )
						.Add ( "Web-Service" , "ProspactNewContact/addProspactNewContactFromNotes" ) );

						// Code "102" means the prospect was saved: the app replaces MainPage with
						// a new profileHome, which leaves the wizard.
						if ( cdata.ResponseCode.Equals ( "102" ) )
						{
							await DisplayAlert ( "Message" , "Prospect is added successfully" , "Ok" );
							Application.Current.MainPage = new profileHome ();
						}
						else if ( cdata.ResponseCode.Equals ( "104" ) )
						{
							// Code "104" and any other code show the same text with different
							// titles and keep the page, so a retry is another tap on SAVE.
							await DisplayAlert ( "Message" , "Information cannot be saved. Please try again!" , "Ok" );
						}
						else
						{
							await DisplayAlert ( "Error" , "Information cannot be saved. Please try again!" , "Ok" );
						}
					}
				}
				catch ( Exception )
				{
					// Any exception, whether from the agency index, the network, the status check,
					// deserialization or a missing ResponseCode, ends in this same alert.
					await DisplayAlert ( "Error" , "Information cannot be saved. Please try again!" , "Ok" );
				}

				overlay.IsVisible = false;
			}
		}
	}
}
