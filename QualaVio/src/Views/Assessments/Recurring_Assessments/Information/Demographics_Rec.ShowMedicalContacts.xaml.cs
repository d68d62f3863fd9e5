/*
 * Builds a Medical Contacts section inside a caller-supplied grid. The section has a bold heading,
 * one bordered card per contact fetched from a web service, and an Add New Medical Contact button.
 * The heading, each card and the button each add a new star-height row and take the next row
 * index, starting at the index passed in. The request sends the care client identifier from
 * Date_Shifts.careClientuuid at index z and the nurse id from application properties. Cards are
 * drawn only when the response code is "102", and the row after the button is written to the field
 * i.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Models.Responses;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    public partial class Demographics_Rec : ContentPage
    {
        
        public async Task showMedicalContactss(Grid root, int indices)
        {
            // Adds the heading's row; the heading is placed at row indices, and indices then moves
            // past it.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var labelMedicalContacts = addElements.addLabels("Medical Contacts","#000000",10);
            // The heading is three points larger than the size addLabels gives it, bold, with top
            // and left margins of 10.
            labelMedicalContacts.FontSize = labelMedicalContacts.FontSize + 3;
            labelMedicalContacts.Margin = new Thickness(10, 10, 0, 0);
            labelMedicalContacts.FontAttributes = FontAttributes.Bold;

            root.Children.Add(labelMedicalContacts,0,indices);
            indices++;

            string mediaType = "application/json";
            // The HttpClient is disposed when this block ends; the button below is added whatever
            // the response code is.
            using (var client = new HttpClient())
            {
                var json2 = new JObject();
                json2.Add("careClientUUID", Date_Shifts.careClientuuid[z]);
                // The dictionary indexer throws KeyNotFoundException if "nurseId" has not been
                // stored in application properties.
                json2.Add("nurseUUID", Application.Current.Properties["nurseId"].ToString());

                var response = await client.PostAsync("https://api.service.example/WebServices-0.0.1-SNAPSHOT/api/CareClientMedicalContactsWS/getCareClientMedicalContacts", new StringContent(json2.ToString(), Encoding.UTF8, mediaType));
                // A non-success HTTP status throws HttpRequestException here, so no cards and no
                // button are added, and i is not updated.
                response.EnsureSuccessStatusCode();

                var resultJson = await response.Content.ReadAsStringAsync();
                var medicalContact = JsonConvert.DeserializeObject<Response_Medical_Contacts>(resultJson);
                var code = medicalContact.responseCode;
                // The response code is tracked in Segment analytics, with the phone and email from
                // Settings, before it is checked, so non-"102" responses are recorded too.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Response of WS CareClientMedicalContactsWS/getCareClientMedicalContacts", new Segment.Model.Properties() { { "User Email", Settings.Email }, { "Response Code ", medicalContact.responseCode } });

                // Any code other than "102" leaves the section with only the heading, followed by
                // the button.
                if(code.Equals("102"))
                {
                    medicalContactList = medicalContact.list;
                    // Each contact becomes a stack with a margin of 15. It holds a white,
                    // dark-bordered frame whose inner stack has up to two labels and an empty
                    // one-cell grid.
                    foreach (MedicalContactsList medical in medicalContact.list) {
                        var stack = new StackLayout();
                        stack.Margin = new Thickness(15);
                        stack.HorizontalOptions = LayoutOptions.Fill;

                        var wrapFrame = new Frame
                        {
                            HasShadow=false
                        };                        
                        wrapFrame.BorderColor = Color.FromHex("#393939");
                        wrapFrame.Margin = new Thickness(0, 0, 0, 10);
                        wrapFrame.BackgroundColor = Color.White;
                        var wrapLayout = new StackLayout();
                        wrapLayout.HorizontalOptions = LayoutOptions.Fill;

                        var grid = new Grid();
                        grid.HorizontalOptions = LayoutOptions.Fill;
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                        var currentSymptomLabel = addElements.addLabelsPastVisit();
                        var formatted3 = new FormattedString();
                        // A blank or whitespace physician name skips the label rather than showing
                        // an empty value.
                        if (!string.IsNullOrWhiteSpace(medical.phySicianName))
                        {
                            formatted3.Spans.Add(new Span { Text = "Physician Name : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                            formatted3.Spans.Add(new Span { Text = medical.phySicianName, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)) , FontFamily = "Segoe UI"});

                            currentSymptomLabel.FormattedText = formatted3;
                           
                            wrapLayout.Children.Add(currentSymptomLabel);
                        }

                        // The officePhone value is shown under the caption "Mobile : ", and a
                        // blank value skips the label.
                        if (!string.IsNullOrWhiteSpace(medical.officePhone))
                        {
                            var currentSymptom = addElements.addLabelsPastVisit();
                            var formatted6 = new FormattedString();
                            formatted6.Spans.Add(new Span { Text = "Mobile : ", FontAttributes = FontAttributes.Bold, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });
                            formatted6.Spans.Add(new Span { Text = medical.officePhone, FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)), FontFamily = "Segoe UI" });

                            currentSymptom.FormattedText = formatted6;


                            wrapLayout.Children.Add(currentSymptom);
                        }

                        wrapLayout.Children.Add(grid);
                        wrapFrame.Content = wrapLayout;
                        stack.Children.Add(wrapFrame);



                        // Example: if indices starts at 4 and there are two contacts, the heading
                        // takes row 4, the cards take rows 5 and 6, the button takes row 7, and i
                        // becomes 8.
                        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                        root.Children.Add(stack, 0, indices);
                        indices++;
                    }
                    // Page content is replaced only on the "102" path. The button added afterwards
                    // still appears, because it goes into the same root grid that the ScrollView
                    // already wraps.
                    Content = new ScrollView
                    {
                        Content = root
                    };

                }
            };
            var addMedicalContactBtn = new Button
            {
                Text = "Add New Medical Contact"
            };
            addMedicalContactBtn.TextColor = Color.White;
            addMedicalContactBtn.HeightRequest = 40;
            addMedicalContactBtn.WidthRequest = 300;
            addMedicalContactBtn.Padding = 5;
            addMedicalContactBtn.Margin = 10;
            addMedicalContactBtn.HorizontalOptions = LayoutOptions.Center;
            addMedicalContactBtn.BackgroundColor = Color.FromHex("#FF5A09");
            Button btn = addMedicalContactBtn;
            // Clicks are handled by ButtonClicked_Tapped.
            btn.Clicked += ButtonClicked_Tapped;

            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            root.Children.Add(btn, 0, indices);
            indices++;
            // indices now points at the row just after the button.
            i = indices;
          

        }
    }
}
