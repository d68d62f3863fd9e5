/*
 * Loads the report categories for one client from a web service and builds the page in code. Each
 * category gets a bold heading, a hidden checkbox, a "Select All" label and one column per
 * sub-report; a viewable sub-report also gets a checkbox that carries its URL and tag id, and a
 * printer icon. Checkbox handlers keep AllReportsList in step with the checked report boxes, and
 * the large printer icon at the bottom opens each listed URL in the browser. GetAllReports runs on
 * every OnAppearing and clears and rebuilds the whole list, while tap handlers are attached only
 * by the constructor that takes an index. Handlers send their events and any exceptions to Segment
 * analytics.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.LatestVersion;
using Plugin.Multilingual;
using Segment;
using Segment.Model;
using SignaturePad.Forms;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Parsing;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Print.New_Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Download_Reports : ContentPage
    {
        /// <summary>
        /// Index into the parallel arrays of Home.Date_Shifts; every request and the date fallback
        /// read the same position.
        /// </summary>
        int clientIndex;
        /// <summary>
        /// Reassigned for each category in GetAllReports, so after a load it holds the sub-report
        /// list of the last category whose list was not null.
        /// </summary>
        List<AllTagsReports> allViewedTagsReports = new List<AllTagsReports>();
        /// <summary>
        /// One entry per viewable sub-report checkbox; the heading handler scans it to cascade a
        /// category check to its reports.
        /// </summary>
        List<CheckBox> AllCheckBoxes = new List<CheckBox>();
        List<CheckBox> SubList = new List<CheckBox>();
        /// <summary>
        /// URLs of checked report boxes in the order they were checked; PrintAll_Tapped opens them
        /// in that order.
        /// </summary>
        List<string> AllReportsList = new List<string>();

        /// <summary>
        /// These recognizers are shared: tapPrintSingleReport is added to every per-report printer
        /// image, and its handler tells images apart by the sender's StyleId.
        /// </summary>
        TapGestureRecognizer tapCB = new TapGestureRecognizer();
        TapGestureRecognizer tapPrintAll = new TapGestureRecognizer();
        TapGestureRecognizer tapPrintSingleReport = new TapGestureRecognizer();

        /// <summary>
        /// This constructor attaches no tap handlers and leaves clientIndex at 0.
        /// </summary>
        public Download_Reports()
        {
            InitializeComponent();
        }

        /// <summary>
        /// GetAllReports is async void, so base.OnAppearing runs before the load finishes, and each
        /// reappearance reloads the list.
        /// </summary>
        protected override void OnAppearing()
        {
            GetAllReports();
            base.OnAppearing();
        }

        /// <summary>
        /// Handlers are subscribed here once, not in GetAllReports, so repeated reloads do not
        /// subscribe them again.
        /// </summary>
        public Download_Reports(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            tapCB.Tapped += TapCB_Tapped;
            tapPrintAll.Tapped += PrintAll_Tapped;
            tapPrintSingleReport.Tapped += PrintSingleReport_Tapped;

            // Falls back to the client's start date only when no assessment date is stored yet.
            if (string.IsNullOrWhiteSpace(Utils.Settings.AssessmentDate))
                Utils.Settings.AssessmentDate = Home.Date_Shifts.strStartDate[clientIndex];
        }

        private void TapCB_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Posts the client's identifiers, and on response code "102" replaces the page content
        /// with the returned categories. Any other code leaves the previous content in place;
        /// network, status or parsing failures land in the catch, which hides the spinner and logs.
        /// </summary>
        async void GetAllReports()
        {
            try
            {
                indicatorLayout.IsVisible = true;
                using (HttpClient client = new HttpClient())
                {
                    var data = new JObject();
                    // All five values come from Home.Date_Shifts arrays at clientIndex; an index
                    // outside any of them throws and is caught below.
                    data.Add("careClientUUID", Home.Date_Shifts.careClientuuid[clientIndex]);
                    data.Add("loginUUID", Home.Date_Shifts.employeeUUID[clientIndex]);
                    data.Add("appointmentId", Home.Date_Shifts.strAppointmentId[clientIndex]);
                    data.Add("carePlan", Home.Date_Shifts.strCarePlanType[clientIndex]);
                    data.Add("clientLocationId", Home.Date_Shifts.strClientLocation[clientIndex]);


                    var content = "application/json";

                    HttpResponseMessage response = await client.PostAsync("https://api.carereports.example/WebServices-0.0.1-SNAPSHOT/api/NotesReportsCategoryWS/getReportsTagsUrls", new StringContent(data.ToString(), Encoding.UTF8, content));

                    // A non-2xx status throws here, so the body is never parsed for failed
                    // requests.
                    response.EnsureSuccessStatusCode();

                    var result = await response.Content.ReadAsStringAsync();
                    var json = JsonConvert.DeserializeObject<Res_GetAllReports>(result);

                    Analytics.Client.Track(Settings.MobilePhone, "Response of WS NotesReportsCategoryWS/getReportsTagsUrls", new Properties {
                       {"User Email",Settings.Email},
                       {"Response Code ",json.responseCode},
                       {"Response Message ",json.responseMessage},
                       {"Request Status " ,response.StatusCode},
                    });

                    if (json.responseCode.Equals("102"))
                    {
                        // Clearing the layout and all selection lists first keeps a reload from
                        // duplicating rows or keeping URLs of boxes that no longer exist.
                        stackList.Children.Clear();
                        allViewedTagsReports.Clear();
                        AllCheckBoxes.Clear();
                        AllReportsList.Clear();

                        if (json.dataList != null)
                        {
                            foreach (var item in json.dataList)
                            {

                                // The horizontal row holds the heading column first, then one
                                // column per sub-report. CheckBHeading_CheckedChanged relies on
                                // the checkbox's parent being this heading column, with the
                                // heading label at index 0 and its StyleId set to the category id.
                                var stack = new StackLayout { Orientation = StackOrientation.Horizontal };
                                var main = new StackLayout { Orientation = StackOrientation.Vertical };

                                var Tags = new Label { VerticalOptions = LayoutOptions.Center, Text = item.Tags, StyleId = item.Id, FontSize = 25, FontAttributes = FontAttributes.Bold };

                                main.Children.Add(Tags);

                                // Stays hidden unless at least one sub-report of this category is
                                // viewable.
                                var checkbox = new CheckBox { Visual = VisualMarker.Material, HeightRequest = 10, WidthRequest = 30, Color = Color.Black, HorizontalOptions = LayoutOptions.EndAndExpand, IsVisible = false };
                                main.Children.Add(checkbox);
                                var SelectAll = new Label { VerticalOptions = LayoutOptions.Center, Text = "Select All", TextDecorations = TextDecorations.Underline, IsVisible = false, FontSize = 25, FontAttributes = FontAttributes.Bold };
                                main.Children.Add(SelectAll);
                                stack.Children.Add(main);

                                checkbox.CheckedChanged += CheckBHeading_CheckedChanged;


                                try
                                {
                                    // ToList throws on a null sub-report list; the empty catch
                                    // then keeps the previous value, and the null check below
                                    // skips building columns.
                                    allViewedTagsReports = item.reportsSubCategory.ToList();
                                }
                                catch (Exception)
                                {

                                }

                                if (item.reportsSubCategory != null)
                                {
                                    foreach (var subItem in item.reportsSubCategory)
                                    {
                                        // For a viewable sub-report the column is checkbox, label,
                                        // printer image, so the label sits at index 1, which
                                        // cb_CheckedChanged reads; other columns hold only the
                                        // label.
                                        var Subcategory = new StackLayout { Orientation = StackOrientation.Vertical };
                                        if (subItem.isView)
                                        {
                                            // StyleId carries the report URL used for printing,
                                            // and ClassId carries the tag id that the heading
                                            // handler matches.
                                            var CheckBoxImages = new CheckBox { Visual = VisualMarker.Material, StyleId = subItem.Urls, HeightRequest = 10, WidthRequest = 30, Color = Color.Black, ClassId = subItem.reportsTagsId };
                                            Subcategory.Children.Add(CheckBoxImages);
                                            CheckBoxImages.CheckedChanged += cb_CheckedChanged;
                                            AllCheckBoxes.Add(CheckBoxImages);
                                        }

                                        var SubCategory = new Label { Text = subItem.NotesReportsSubCategory, VerticalOptions = LayoutOptions.Center, FontSize = 22 };
                                        Subcategory.Children.Add(SubCategory);

                                        if (subItem.isView)
                                        {

                                            var printerImage = new Image { Source = "printer.png", HeightRequest = 40, HorizontalOptions = LayoutOptions.EndAndExpand, StyleId = subItem.Urls };
                                            Subcategory.Children.Add(printerImage);

                                            printerImage.GestureRecognizers.Add(tapPrintSingleReport);
                                            // One viewable sub-report is enough to reveal the
                                            // category's checkbox and "Select All" label.
                                            checkbox.IsVisible = true;
                                            SelectAll.IsVisible = true;
                                        }
                                        else
                                            SubCategory.Margin = new Thickness(10, 0, 0, 0);

                                        stack.Children.Add(Subcategory);

                                    }
                                }
                                stackList.Children.Add(stack);

                            }
                        }

                        // The print-all icon is added even when dataList is null or empty.
                        var printerPageImage = new Image { Source = "printer.png", HeightRequest = 100, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0, 10, 0, 0) };
                        printerPageImage.GestureRecognizers.Add(tapPrintAll);
                        stackList.Children.Add(printerPageImage);
                    }

                    indicatorLayout.IsVisible = false;
                }

            }

            catch (Exception ex)
            {
                indicatorLayout.IsVisible = false;
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties {
                   {"User Email",Settings.Email},
                   {"Exception ",ex.StackTrace},
                   {"Exception Message ",ex.Message}
                 });

            }
        }

        /// <summary>
        /// Sets every report checkbox whose ClassId occurs inside the heading's StyleId to the
        /// heading's state. The test is a substring match: a heading id "12" also matches a box
        /// with ClassId "1" or "2". Each box whose state changes raises cb_CheckedChanged, which
        /// adds or removes its URL.
        /// </summary>
        private void CheckBHeading_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            try
            {
                // The sender is the category checkbox created in GetAllReports, so its parent is
                // the heading column.
                CheckBox checkBox = (CheckBox)sender;
                var checkL = checkBox.Parent as StackLayout;

                var heading = (Label)checkL.Children[0];

                Analytics.Client.Track(Settings.MobilePhone, "Click on select all", new Properties {
                   {"User Email",Settings.Email},
                   {"Select",heading.Text},
                 });

                if (AllCheckBoxes.Count > 0)
                {
                    foreach (var item in AllCheckBoxes)
                    {
                        if (heading.StyleId.Contains(item.ClassId))
                        {
                            if (checkBox.IsChecked)
                                item.IsChecked = true;
                            else
                                item.IsChecked = false;
                        }
                    }
                }

                // Unchecking a heading drops any URL that no checked report box still holds, so
                // reports chosen under other categories stay selected.
                if (!checkBox.IsChecked)
                    AllReportsList.RemoveAll(url => !AllCheckBoxes.Any(cb => cb.IsChecked && cb.StyleId == url));

            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties {
                   {"User Email",Settings.Email},
                   {"Exception  ",ex.StackTrace},
                   {"Exception Message ",ex.Message}
                 });

            }
        }

        /// <summary>
        /// Adds the box's URL to AllReportsList when checked and removes one copy when unchecked;
        /// the label at index 1 only names the report for analytics.
        /// </summary>
        private void cb_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                CheckBox checkBox = (CheckBox)sender;
                var checkL = checkBox.Parent as StackLayout;
                var heading = (Label)checkL.Children[1];

                Analytics.Client.Track(Settings.MobilePhone, "Select Report", new Properties {
                   {"User Email",Settings.Email},
                   {"Report Name",heading.Text},
                 });



                if (checkBox.IsChecked)
                {
                    AllReportsList.Add(checkBox.StyleId);
                }
                else
                {
                    // Only the first matching copy is removed, so if two checked boxes share a URL
                    // the other copy stays listed.
                    var list3 = AllReportsList.Where(arg => arg.Equals(checkBox.StyleId)).ToList();

                    if (list3.Count > 0)
                        AllReportsList.Remove(list3[0]);

                }
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties {
                   {"User Email",Settings.Email},
                   {"Exception  ",ex.StackTrace},
                   {"Exception Message ",ex.Message}
                 });

            }

        }


        /// <summary>
        /// Opens the URL stored in the tapped image's StyleId in the system-preferred browser; the
        /// analytics event is sent only after OpenAsync returns without throwing.
        /// </summary>
        async void PrintSingleReport_Tapped(object sender, EventArgs es)
        {
            try
            {
                var image = (Image)sender;
                var url = image.StyleId;

                var browserOptions = new BrowserLaunchOptions
                {
                    LaunchMode = BrowserLaunchMode.SystemPreferred,
                    TitleMode = BrowserTitleMode.Show,
                    PreferredToolbarColor = Color.FromHex("#393f4d"),
                    PreferredControlColor = Color.White
                };

                await Browser.OpenAsync(url, browserOptions);

                Analytics.Client.Track(Settings.MobilePhone, "Print single report", new Properties {
                       {"User Email",Settings.Email},
                       {"Report Url",image.StyleId},
                     });
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties {
                   {"User Email",Settings.Email},
                   {"Exception  ",ex.StackTrace},
                   {"Exception Message ",ex.Message}
                 });
            }

        }


        /// <summary>
        /// Opens every selected URL in turn, awaiting each OpenAsync before the next, and shows an
        /// alert when nothing is selected.
        /// </summary>
        async void PrintAll_Tapped(object sender, EventArgs e)
        {
            try
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Print all Reports", new Properties {
                       {"User Email",Settings.Email},
                       {"Total Reports  ",AllReportsList.Count},
                     });

                // An empty selection, including right after a reload cleared AllReportsList, shows
                // the alert instead of opening anything.
                if (AllReportsList.Count > 0)
                {
                    foreach (var url in AllReportsList)
                    {
                        var browserOptions = new BrowserLaunchOptions
                        {
                            LaunchMode = BrowserLaunchMode.SystemPreferred,
                            TitleMode = BrowserTitleMode.Show,
                            PreferredToolbarColor = Color.FromHex("#393f4d"),
                            PreferredControlColor = Color.White
                        };

                        await Browser.OpenAsync(url, browserOptions);

                    }

                }
                else
                    await DisplayAlert("Alert", "Please select a report for print", "Ok");
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties {
                   {"User Email",Settings.Email},
                   {"Exception  ",ex.StackTrace},
                   {"Exception Message ",ex.Message}
                 });
            }

        }

    }

}
