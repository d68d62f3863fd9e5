/*
 * Collects written feedback (an issue, an idea, or both) with optional uploaded images, and posts
 * it as JSON to a feedback web service. Attaching starts in Handle_Attach_Clicked, which
 * subscribes OnImageSelected to the "ImageSelected" message and opens ShowImageSourcePicker. The
 * platform picker later sends the image bytes. These are uploaded, and the resulting URL is
 * appended to url_array while a tile is added to image_grid. url_array and image_grid's children
 * are kept in the same order, and Button_Remove_Clicked relies on this to delete the matching URL.
 * Sending checks the text fields, then CallSendFeedback posts the text, url_array and a client
 * identifier, and returns to profileHome on success.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Segment;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.LeftMenus
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Feedback : ContentPage
    {
        /// <summary>
        /// Attachment objects, each with url and tag, kept in the same order as their tiles in
        /// image_grid and sent as the attachment field.
        /// </summary>
        JArray url_array = new JArray();

        /// <summary>
        /// Hardware back swaps the main page for profileHome, and returning true consumes the
        /// press. A failure is sent to Segment under the phone setting as user id rather than
        /// rethrown.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try {
                    Application.Current.MainPage = new profileHome();
            } catch (Exception exc) {
                
                Analytics.Client.Track(Utils.Settings.MobilePhone, "Exception", new Segment.Model.Properties(){
                {"Exception ", exc.StackTrace},
                {"Exception Message ", exc.Message},
                {"Exception Class ", "Feedback/OnBackButtonPressed"}
                });
            }
           
            //dont allow any back navigation
            return true;
        }
        public Feedback()
        {
            InitializeComponent();
            profileHome.TAG = "Feedback";
            Analytics.Client.Screen(Utils.Settings.MobilePhone, "Feedback Screen", new Segment.Model.Properties(){{"type", "QualaVio App"}});
            try
            {
                // On iOS the badge count is drawn onto the second toolbar item, and any failure is
                // swallowed so page construction still completes.
                Device.OnPlatform(iOS: () =>
                {
                    try
                    {
                        if (ToolbarItems.Count > 0)
                        {

                            DependencyService.Get<QualaVio.Interfaces.IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[1], Utils.Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                        }

                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception)
            {
            }	
        }

        protected override void OnAppearing ()
		{
			try {
				// Android sets the badge here instead, on the first toolbar item, so it is
				// refreshed each time the page appears, while iOS sets it once in the constructor.
				Device.OnPlatform(Android:()=>
					{    try{
                            if (ToolbarItems.Count > 0) {
                                DependencyService.Get<QualaVio.Interfaces.IToolbarItemBadgeService>().SetBadge(this, ToolbarItems[0], Utils.Settings.badgeCount.ToString() ?? "", Color.Red, Color.White);
                            }

                        }catch(Exception){}

					}
					);
            } catch (Exception f) {
				System.Console.WriteLine("Exception in OnAppear profileHome" + f.StackTrace);
			}
        }

        void clickPastFeedback(object sender, EventArgs es)
        {
            Navigation.PushAsync(new PastFeedbacks());
        }

        void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
        void ClickNotifications(object sender, EventArgs e)
        {

            Navigation.PushAsync(new Notifications.Notification_Form());
        }
        async void Handle_Attach_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                // Removing first keeps a single handler. Without it, each tap would add another
                // subscription, and one picked image would be uploaded and shown once per tap.
                MessagingCenter.Unsubscribe<byte[]>(this, "ImageSelected");


                indicatorLayout.IsVisible = true;
                // The picker is posted to the main thread and not awaited, so this method returns
                // before the user chooses anything.
                Device.BeginInvokeOnMainThread(() => ShowImageSourcePicker());
                MessagingCenter.Subscribe<byte[]>(this, "ImageSelected", OnImageSelected);
                indicatorLayout.IsVisible = false;
            }
            catch (Exception f)
            {

            }



        }

        /// <summary>
        /// The caption label above the issue entry is shown only while the entry holds text; the
        /// feature handler below does the same for its own field.
        /// </summary>
        void Handle_Issue_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (issues.Text.Length > 0)
            {
                lbl_issues.IsVisible = true;
            }
            else
            {
                lbl_issues.IsVisible = false;
            }
        }

        void Handle_Feature_TextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
        {
            if (features.Text.Length > 0)
            {
                lbl_feature.IsVisible = true;
            }
            else
            {
                lbl_feature.IsVisible = false;
            }
        }

        /// <summary>
        /// Finds the tile, which is the button's parent StackLayout, and removes it together with
        /// the url_array entry at the same index. It then clears the rows and places the remaining
        /// tiles in the same column order as OnImageSelected: positions 0, 1 and 2 of each row go
        /// to columns 0, 2 and 1, and each multiple of three starts a new Auto-height row.
        /// </summary>
        void Button_Remove_Clicked(object sender, System.EventArgs e)
        {
            var remove_button = (StackLayout)((Button)sender).Parent;
            var index = image_grid.Children.IndexOf(remove_button);
            image_grid.Children.Remove(remove_button);
            // The index matches because OnImageSelected appends to url_array and image_grid
            // together.
            url_array.RemoveAt(index);
            var image_grid1 = image_grid.Children;
            image_grid.RowDefinitions.Clear();
            for (var i = 0; i < image_grid1.Count; i++)
            {
                if (i % 3 == 0)
                {
                    image_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    image_grid.Children.Add(image_grid1[i], 0, i / 3);
                }
                else if (i % 3 == 1)
                {
                    image_grid.Children.Add(image_grid1[i], 2, i / 3);
                }
                else if (i % 3 == 2)
                {
                    image_grid.Children.Add(image_grid1[i], 1, i / 3);
                }
            }
        }

        void Handle_Clicked(object sender, System.EventArgs e)
        {
            Navigation.PushAsync(new PastFeedbacks());
        }
        /// <summary>
        /// Sending is refused only when both fields are empty or whitespace, so one filled field is
        /// enough. Exceptions thrown here are swallowed.
        /// </summary>
        async void btnSendFeedback(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(issues.Text) && string.IsNullOrWhiteSpace(features.Text))
                {
                    
                    await DisplayAlert("Message", "Please enter atleast one, issue or idea, for feedback" , "Ok");
                }
                else
                {
                    await CallSendFeedback();
                }
            }
            catch (Exception ff) 
            {

            }
        }
        /// <summary>
        /// Shows the busy overlay, posts the feedback JSON and reports the outcome in an alert. The
        /// overlay is hidden on both the success and the catch path of the inner try.
        /// </summary>
        public async Task CallSendFeedback()
        {
            indicatorLayout.IsVisible = true;
            actIndicator2.IsVisible = true;
           


                using (var client = new HttpClient())
                {
                    var url = "https://api.feedback-service.example/WebServices-0.0.1-SNAPSHOT/api/FeedbackWS/addFeedbackAppForNotes";
                    var jsonMediaType = "application/json";
                    try
                    {
                        JObject obj_p = new JObject();
                        obj_p.Add("jwtToken", Utils.Settings.SessionId);
                        obj_p.Add("likes", "");
                        obj_p.Add("feedbackBy", "Notes");
                        obj_p.Add("clientName", Utils.Settings.Email);
                        obj_p.Add("issue", issues.Text);
                        obj_p.Add("suggest", features.Text);
                        obj_p.Add("attachment", url_array);
                        // When agency data is loaded, the client at indexOfClient supplies
                        // clientUUID; otherwise the employee UUID is used.
                        if (SwitchAgency.agencyData.Count > 0)
                        {
                            obj_p.Add("clientUUID", SwitchAgency.agencyData[Utils.Settings.indexOfClient].UUID);
                        }
                        else
                        {
                            obj_p.Add("clientUUID", Utils.Settings.EmployeUUID);
                        }
                        var response = await client.PostAsync (url, new StringContent(obj_p.ToString(),Encoding.UTF8,jsonMediaType));

                    
                       // A non-success HTTP status throws here and lands in the catch's error
                       // alert, as network and parse failures do.
                       response.EnsureSuccessStatusCode();

			            string jsonResult = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<JsonResponseFeedbackData>(jsonResult);
                        var resCode=result.ResponseCode;
                        actIndicator2.IsRunning = false;
                        actIndicator2.IsVisible = false;
                        indicatorLayout.IsVisible = false;
                        
                        // Only ResponseCode "102" counts as accepted. Any other code keeps the
                        // page and its entries so the user can send again, and a missing code
                        // throws on Equals and shows the error alert.
                        if (resCode.Equals("102"))
                        {
                            await DisplayAlert("Message", "Thank you for your feedback.", "Ok");
                            // Replacing the main page discards this page along with its
                            // attachments.
                            Application.Current.MainPage = new profileHome();
                           
                        }
                        else
                        {
                            await DisplayAlert("Message", "Your feedback is not submitted please try again.", "Ok");
                        }
                                            
                        indicatorLayout.IsVisible = false;
                        actIndicator2.IsVisible = false;
                    }
                    catch (Exception exc)
                    {
                        actIndicator2.IsRunning = false;
                        actIndicator2.IsVisible = false;
                        indicatorLayout.IsVisible = false;
                        await DisplayAlert("Error", "Feedback Not working,please try again.", "Ok");
                        
                     }
                }
        }
        /// <summary>
        /// Shape of the service reply; only ResponseCode is read in this code.
        /// </summary>
        private class JsonResponseFeedbackData
        {
            public string ResponseCode { get; set; }
            public string ResponseMessage { get; set; }
            public AttechmentList[] attechment { get; set; }
        }
        public class AttechmentList
        {
            public string url { get; set; }
            public string tag { get; set; }
        }

	    /// <summary>
	    /// Shows an action sheet and starts the platform picker; the image arrives later through
	    /// the ImageSelected message, not from this method. The chosen text is compared with
	    /// resource strings, so Cancel or any unmatched text does nothing. Android is given a
	    /// generated file name and JPEG format, while the iOS calls take no arguments.
	    /// </summary>
	    async void ShowImageSourcePicker()
					{
						string selection = await DisplayActionSheet("Add Photo", "Cancel", null, "Choose Existing", "Take Photo");
						if (selection == AppResources.imageupload_gallery)
						{

							if (Device.RuntimePlatform == "Android")
							{
								string imageFileName =SaveImageName.SetImageFileName(null);
								DependencyService.Get<QualaVio.Interfaces.ImagePicker>().LaunchGallery(FileFormat_Enum.JPEG, imageFileName);
							}
							else if (Device.RuntimePlatform == "iOS")
							{
								DependencyService.Get<QualaVio.Interfaces.ImagePicker>().BringUpPhotoGallery();
							}
						}
						else if (selection == AppResources.imageupload_camera)
						{
							Device.BeginInvokeOnMainThread(() =>
							{
								if (Device.RuntimePlatform == "Android")
								{
									 string imageFileName = SaveImageName.SetImageFileName(null);
									DependencyService.Get<QualaVio.Interfaces.ImagePicker>().LaunchCamera(FileFormat_Enum.JPEG, imageFileName);
								}
								else if (Device.RuntimePlatform == "iOS")
								{
									DependencyService.Get<QualaVio.Interfaces.ImagePicker>().BringUpCamera();
								}
							});
						}
					}
		/// <summary>
		/// Work is posted to the main thread because it builds views. If the upload throws, the
		/// method returns with nothing added. On success, the blob path is appended to the media
		/// base URL, stored in url_array and shown as a framed image of height 50 with a Remove
		/// button.
		/// </summary>
		void OnImageSelected(byte[] args)
					{

						Device.BeginInvokeOnMainThread(async () =>
						{


							MemoryStream msImages = new MemoryStream(args);

							string imagePath;
							try
							{
								imagePath = await BlobTesting.Instance.UploadFileAsync(msImages);
							}
							catch (Exception)
							{
								return;
							}

							string uploadedimageURL = "https://media-storage.example/media/" + imagePath;
							lbl_loading.Text = AppResources.imageupload_uploading;
							JObject attchObj = new JObject();
							attchObj.Add("url", "https://media-storage.example/media/" + imagePath);
							attchObj.Add("tag", "");
							url_array.Add(attchObj);
							Image image = new Image
							{
								HeightRequest = 50,
								Source = uploadedimageURL

							};
							Button remove_button = new Button
							{
								Text = AppResources.btn_Remove,
								TextColor = Color.Red,
								HorizontalOptions = LayoutOptions.Center,
								BackgroundColor = Color.White
							};
							// The handler finds the tile through the button's parent, so the
							// button must stay a direct child of stack.
							remove_button.Clicked += Button_Remove_Clicked;
							StackLayout stack = new StackLayout
							{
								Spacing = 0
							};
							Frame frame = new Frame
							{
								Padding = 5,
								BorderColor = Color.FromHex("#21194c")
							};
							stack.Children.Add(frame);
							stack.Children.Add(remove_button);
							frame.Content = image;
							// Placement uses the child count before adding. A count of 0 opens row
							// 0 at column 0, 1 goes to column 2, 2 goes to column 1, and 3 opens
							// row 1 at column 0, so each row fills left, right, then middle.
							if (image_grid.Children.Count % 3 == 0)
							{
								image_grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
								image_grid.Children.Add(stack, 0, image_grid.Children.Count / 3);
							}
							else if (image_grid.Children.Count % 3 == 1)
							{
								image_grid.Children.Add(stack, 2, image_grid.Children.Count / 3);
							}
							else if (image_grid.Children.Count % 3 == 2)
							{
								image_grid.Children.Add(stack, 1, image_grid.Children.Count / 3);
							}
							lbl_loading.Text = "Loading...";
						});

					}
        
    }
}
