/*
 * Looks up counties near a ZIP code and offers them as buttons in a two-column grid. It also
 * fetches a list of clients, caregivers or referral sources and shows it in a list view, using the
 * row template built at the end. Both fetches POST JSON to the same web service base and show the
 * shared overlay with a task-specific message while they wait. Afterwards they hide the overlay
 * and reset the message to "Loading...". The referral handler keeps the chosen type in
 * selected_rfr_type and the fetched rows in list_CI for the rest of the page to use.
 */
using QualaVio.Models;
using QualaVio.Utils;
using Microsoft.WindowsAzure.Storage;
using Microsoft.WindowsAzure.Storage.Auth;
using Microsoft.WindowsAzure.Storage.Blob;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    public partial class Add_New_Prospects : ContentPage
    {
        async Task CheckCountyInMyZip()
        {
            // The overlay is hidden again only after the try/catch. Any failure, such as a
            // non-success status, a parse error or a null countyList, shows a message and the
            // method falls through to hide it.
            overlay.IsVisible = true;
            loadingLabel.Text = "Fetching nearby counties in your provided Zip Code";
            try
            {
                using (var httpClient = new HttpClient())
                {
                    const string MediaType = "application/json";

                    var jObject = new JObject();
                    jObject.Add("zipCode", entry_zip_code.Text);
                    jObject.Add("distance", "50");

                    var content = new StringContent(jObject.ToString(), Encoding.UTF8, MediaType);
                    HttpResponseMessage message = await httpClient.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/CaregiverContactInformation/getCountyFromZipCodeForNotes", content);
                    message.EnsureSuccessStatusCode();

                    var jsonString = await message.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<JsonResponseGetCountyData>(jsonString);
                    
                    // Only a response code equal to "102" rebuilds the grid; any other code shows
                    // the no-counties alert and leaves the earlier buttons and countyList
                    // untouched. A null ResponseCode throws here and lands in the catch.
                    if (result.ResponseCode.Equals("102"))
                    {
                        // i is the grid row; it advances only after a right-column button, so two
                        // counties share each row.
                        int i = 0;
                        Counties_Layout.Children.Clear();
                        lbl_county.IsVisible = true;

                        countyList.Clear();
                        for (int j = 0; j < result.countyList.Length; j++)
                        {
                            var button = new Button()
                            {
                                TextColor = Color.FromHex("#FF5A09"),
                                BorderColor = Color.FromHex("#FF5A09"),
                                BorderWidth = 1,
                                CornerRadius = 2,
                                BackgroundColor = Color.White,
                                Text = result.countyList[j],
                            };
                            // Every county button routes its taps to Btn_County_Clicked; the
                            // button itself arrives as sender with the county name as its Text.
                            button.Clicked += Btn_County_Clicked;

                            // Even indexes go to column 0 and odd ones to column 1. For five
                            // counties: j=0 → (0,0), j=1 → (1,0), j=2 → (0,1), j=3 → (1,1), j=4 →
                            // (0,2), so an odd count leaves the last row's right cell empty.
                            if (j % 2 == 0)
                            {
                                Counties_Layout.Children.Add(button, 0, i);
                            }
                            else if (j % 2 == 1)
                            {
                                Counties_Layout.Children.Add(button, 1, i);
                                i++;
                            }
                        }
                    }
                    else
                    {
                        await DisplayAlert("Message", "No Counties Found in your Zip Code", "Ok");
                    }
                }
            }
            catch (Exception ex)
            {
                await DisplayAlert("Message", "Unable to fetch counties. Please try again.", "Ok");
            }
            overlay.IsVisible = false;
            loadingLabel.Text = "Loading...";
        }

        /// <summary>
        /// A white background marks an unselected type button. Tapping it selects the type,
        /// highlights it, whitens the other two and loads that list. Tapping an already highlighted
        /// button only whitens it and hides entry_referrar.
        /// </summary>
        private async void BtnReferrance_Clicked(object sender, EventArgs e)
        {
            Button btn1 = (Button)sender;

            if (btn1.BackgroundColor == Color.White)
            {
                // The type is recorded before the request is sent; a failed fetch puts the
                // previous type back.
                string previous_rfr_type = selected_rfr_type;
                selected_rfr_type = btn1.ClassId;
                btn1.BackgroundColor = Color.FromHex("#21194c");
                btn1.TextColor = Color.White;

                // The button text is lowered for the message, e.g. "CAREGIVER" gives "…referrals
                // from caregiver".
                loadingLabel.Text = "Please wait while we fetch our referrals from " + btn1.Text.ToLower();
                overlay.IsVisible = true;
                try
                {
                    using (var httpClient = new HttpClient())
                    {
                        var jObject = new JObject();
                        jObject.Add("letter", "lastName");
                        // The agency entry is picked by Settings.indexOfClient. Because this runs
                        // inside the try, a bad index is handled by the catch, which undoes the
                        // selection.
                        jObject.Add("clientLocation", SwitchAgency.agencyData[Settings.indexOfClient].ClientLocationId);
                        jObject.Add("jwtToken", Settings.SessionId);

                        string str = "";
                        // The branch is chosen by the button's visible Text. "CLIENT" and
                        // "CAREGIVER" get their own endpoints, and any other text is treated as a
                        // referral source that also needs agencyUUID. Each branch whitens the
                        // other two buttons so only one appears selected.
                        if (btn1.Text == "CLIENT")
                        {
                            str = "CareContactInformation/getCareContactInformationByName";
                            btn_rfr_caregiver.BackgroundColor = Color.White;
                            btn_rfr_caregiver.TextColor = Color.FromHex("#21194c");
                            btn_rfr_source.BackgroundColor = Color.White;
                            btn_rfr_source.TextColor = Color.FromHex("#21194c");
                        }
                        else if (btn1.Text == "CAREGIVER")
                        {
                            str = "CaregiverContactInformation/getCaregiverContactInformationByName";
                            btn_rfr_client.BackgroundColor = Color.White;
                            btn_rfr_client.TextColor = Color.FromHex("#21194c");
                            btn_rfr_source.BackgroundColor = Color.White;
                            btn_rfr_source.TextColor = Color.FromHex("#21194c");
                        }
                        else
                        {
                            jObject.Add("agencyUUID", SwitchAgency.agencyData[Settings.indexOfClient].agencyUUID);
                            str = "Referrals/getReferralIndividual";
                            btn_rfr_caregiver.BackgroundColor = Color.White;
                            btn_rfr_caregiver.TextColor = Color.FromHex("#21194c");
                            btn_rfr_client.BackgroundColor = Color.White;
                            btn_rfr_client.TextColor = Color.FromHex("#21194c");
                        }

                        var content = new StringContent(jObject.ToString(), Encoding.UTF8, "application/json");
                        // The endpoint path chosen above is appended to the shared base address.
                        HttpResponseMessage message = await httpClient.PostAsync("https://api.homecare.example/WebServices-0.0.1-SNAPSHOT/api/" + str, content);

                        message.EnsureSuccessStatusCode();

                        var jsonString = await message.Content.ReadAsStringAsync();
                        // The referral reply is read with the county response type; its rows come
                        // from either dataList or list.
                        var result = JsonConvert.DeserializeObject<JsonResponseGetCountyData>(jsonString);

                        // With a code other than "102" nothing is shown and no alert appears. The
                        // button stays highlighted, selected_rfr_type keeps the new value, and
                        // list_CI keeps its old contents.
                        if (result.ResponseCode.Equals("102"))
                        {
                            overlay_referrals.IsVisible = true;
                            lbl_overlay_rfr_head.Text = "Select a " + btn1.Text.ToLower() + " from the list given below";

                            // A non-null dataList, even an empty one, replaces the list view and
                            // list_CI. When dataList is null, list is used instead.
                            if (result.dataList != null)
                            {
                                if (result.dataList.Length != 0)
                                {
                                    foreach (var x in result.dataList)
                                    {
                                        // Referral rows carry their id in referralUUID. Copying it
                                        // into uuid lets the row template's ClassId binding, which
                                        // reads "uuid", work for them too.
                                        x.uuid = x.referralUUID;
                                    }
                                }
                                clientList1.ItemsSource = result.dataList;
                                list_CI = result.dataList.ToList();
                            }
                            else
                            {
                                // If list is also null, ToList throws. The catch then restores the
                                // previous type and un-highlights the button.
                                clientList1.ItemsSource = result.list;
                                list_CI = result.list.ToList();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The button goes back to its unselected look so its colour matches the
                    // restored type and a retap starts a new fetch.
                    selected_rfr_type = previous_rfr_type;
                    btn1.BackgroundColor = Color.White;
                    btn1.TextColor = Color.FromHex("#21194c");
                    await DisplayAlert("Message", "Unable to fetch referrals. Please try again.", "Ok");
                }

                // This runs after both success and failure, so the overlay never stays up once the
                // fetch ends.
                overlay.IsVisible = false;
                loadingLabel.Text = "Loading...";
            }
            else
            {
                btn1.BackgroundColor = Color.White;
                btn1.TextColor = Color.FromHex("#21194c");

                entry_referrar.IsVisible = false;
            }
        }

        /// <summary>
        /// Builds the referral list rows: an italic first name followed by an italic last name on
        /// one horizontal line. The row's ClassId is bound to uuid, so a tapped row's view carries
        /// the record's id.
        /// </summary>
        private static DataTemplate CreateReferralItemTemplate()
        {
            return new DataTemplate(() =>
            {
                // The 20-unit left margin indents the name, and the 2-unit right margin is the
                // only gap before the last name, because the row's Spacing is 0.
                var firstNameLabel = new Label
                {
                    Margin = new Thickness(20, 0, 2, 0),
                    FontSize = 16,
                    FontAttributes = FontAttributes.Italic,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                firstNameLabel.SetBinding(Label.TextProperty, "firstName");

                var lastNameLabel = new Label
                {
                    FontSize = 16,
                    FontAttributes = FontAttributes.Italic,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                lastNameLabel.SetBinding(Label.TextProperty, "lastName");

                var itemLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    Padding = new Thickness(10, 5, 10, 5)
                };
                // Rows from dataList get uuid copied from referralUUID in BtnReferrance_Clicked
                // before binding. Rows from list rely on uuid as it comes in the response.
                itemLayout.SetBinding(Element.ClassIdProperty, "uuid");
                itemLayout.Children.Add(firstNameLabel);
                itemLayout.Children.Add(lastNameLabel);

                // Each created cell gets its own labels and layout; the factory runs once per
                // displayed row.
                return new ViewCell { View = itemLayout };
            });
        }
    }
}
