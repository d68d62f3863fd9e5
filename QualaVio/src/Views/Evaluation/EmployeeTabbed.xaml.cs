/*
 * Builds a skills-observation home screen: a three-row, two-column grid of six tappable tiles for
 * Vitals, Ambulation, Personal Care Tasks, Nutrition, Housekeeping and Cognitive, each showing an
 * image above a label. All six frames share one TapGestureRecognizer, so a single handler tells
 * them apart by each frame's ClassId and pushes the matching page. That page receives the client
 * index that was passed to this page's constructor. The constructor records a screen view with the
 * Segment analytics client, and each tap records a track event before it navigates.
 */
using Segment;
using Segment.Model;
using Syncfusion.DocIO.DLS;
using System;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Linq;
using QualaVio.Utils;

namespace QualaVio.Views.Evaluation
{
    public partial class EmployeeTabbed : ContentPage
    {
        public int FontSize { get; internal set; }
        StackLayout stack = new StackLayout();
        /// <summary>
        /// The one recognizer attached to all six tiles; its Tapped handler is wired in the
        /// constructor, and the sender it reports is the tapped Frame.
        /// </summary>
        TapGestureRecognizer tap = new TapGestureRecognizer();
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        /// <summary>
        /// Index of the client being observed, stored by the constructor and passed unchanged to
        /// whichever detail page a tap opens.
        /// </summary>
        private int clientIndex;

        public EmployeeTabbed(int clientIndex)
        {
            // Loads the XAML part of the page; the Content assigned at the end of this constructor
            // then takes the place of whatever that layout supplied.
            InitializeComponent();
            // Records a screen view each time a page instance is created, identified by the stored
            // phone number and tagged with the app type.
            Analytics.Client.Screen(Settings.MobilePhone, "Skills Observation Home Screen", new Properties().Add("type", "QualaVio App"));
            this.clientIndex = clientIndex;
            // Subscribing once is enough, because every tile adds this same recognizer instead of
            // getting its own.
            tap.Tapped += Tap_Tapped1;

            // Three equal star rows and two equal star columns split the page into six equal
            // cells. The half-unit padding and spacing let the dark grid background show through
            // as thin lines between the light tiles.
            var grid = new Grid
            {
                Padding = 0.5,
                ColumnSpacing = 0.5,
                RowSpacing = 0.5,
                BackgroundColor = Color.FromHex("#393939"),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1.0, GridUnitType.Star) }

                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) }                    
                }
            };
            
                // Each tile is a flat, square-cornered frame whose ClassId is the key Tap_Tapped1
                // compares against. These strings must match the handler's branches exactly, or
                // tapping that tile does nothing.
                var vitalcv = new Frame { HasShadow = false, BorderColor = Color.Transparent, BackgroundColor = Color.FromHex("#f0efed"), CornerRadius = 0, Padding = 0, ClassId = "vital" };
                var vitallbl = new Label { Text = "Vitals", FontSize = 16, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center, TextColor = Color.FromHex("#393939") };
                vitalcv.GestureRecognizers.Add(tap);

                var ambulationcv = new Frame { HasShadow = false, BorderColor = Color.Transparent, BackgroundColor = Color.FromHex("#f0efed"), CornerRadius = 0, Padding = 0, ClassId = "ambulation" };
                var ambulationlbl = new Label { Text = "Ambulation", FontSize = 16, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center, TextColor = Color.FromHex("#393939") };
                ambulationcv.GestureRecognizers.Add(tap);

                var pctcv = new Frame { HasShadow = false, BorderColor = Color.Transparent, BackgroundColor = Color.FromHex("#f0efed"), CornerRadius = 0, Padding = 0, ClassId = "pct" };
                var pctlbl = new Label { Text = "Personal Care Tasks", FontSize = 16, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center, TextColor = Color.FromHex("#393939") };
                pctcv.GestureRecognizers.Add(tap);

                var nutritioncv = new Frame { HasShadow = false, BorderColor = Color.Transparent, BackgroundColor = Color.FromHex("#f0efed"), CornerRadius = 0, Padding = 0, ClassId = "nutrition" };
                var nutritionlbl = new Label { Text = "Nutrition", FontSize = 16, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center, TextColor = Color.FromHex("#393939") };
                nutritioncv.GestureRecognizers.Add(tap);

                // This tile's ClassId is "house", and the handler branches on that exact string.
                var cv = new Frame { HasShadow = false, BorderColor = Color.Transparent, BackgroundColor = Color.FromHex("#f0efed"), CornerRadius = 0, Padding = 0, ClassId = "house" };
                var housekeepingLbl = new Label { Text = "Housekeeping", FontSize = 16, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center, TextColor = Color.FromHex("#393939") };
                cv.GestureRecognizers.Add(tap);

                var cognitivecv = new Frame { HasShadow = false, BorderColor = Color.Transparent, BackgroundColor = Color.FromHex("#f0efed"), CornerRadius = 0, Padding = 0, ClassId = "cognitive" };
                var cognitiveLbl = new Label { Text = "Cognitive", FontSize = 16, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, HorizontalOptions = LayoutOptions.Center, TextColor = Color.FromHex("#393939") };
                cognitivecv.GestureRecognizers.Add(tap);

                // Each tile's content centres a 100 by 100 image directly above its label, with no
                // spacing between the two.
                var vitalMain = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                    Children =
                    {
                        new Image
                        {
                            Source = "NU_Vitals.png",
                            HeightRequest = 100,
                            WidthRequest = 100
                        },
                        vitallbl,
                    }
                };
                var ambulatioMain = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Spacing = 0,
                    Children =
                    {
                        new Image
                        {
                            Source = "NU_ambulation.png",
                            HeightRequest = 100,
                            WidthRequest = 100
                        },
                        ambulationlbl,
                    }
                };

               var pctMain = new StackLayout
               {
                   HorizontalOptions = LayoutOptions.Center,
                   VerticalOptions = LayoutOptions.Center,
                   Spacing = 0,
                   Children =
                    {
                        new Image
                        {
                            Source = "NU_Pcare_task.png",
                            HeightRequest = 100,
                            WidthRequest = 100
                        },
                        pctlbl,
                    }
               };

               var nutritionmain = new StackLayout
               {
                   HorizontalOptions = LayoutOptions.Center,
                   VerticalOptions = LayoutOptions.Center,
                   Spacing = 0,
                   Children =
                    {
                        new Image
                        {
                            Source = "NU_Nutrition.png",
                            HeightRequest = 100,
                            WidthRequest = 100
                        },
                        nutritionlbl,
                    }
               };

               var housekeepingMain = new StackLayout
               {
                   HorizontalOptions = LayoutOptions.Center,
                   VerticalOptions = LayoutOptions.Center,
                   Spacing = 0,
                   Children =
                    {
                        new Image
                        {
                            Source = "nu_keeping.png",
                            HeightRequest = 100,
                            WidthRequest = 100
                        },
                        housekeepingLbl,
                    }
               };

            var  cognitiveStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Spacing = 0,
                Children =
                    {
                        new Image
                        {
                            Source = "cognitive.png",
                            HeightRequest = 100,
                            WidthRequest = 100
                        },
                       cognitiveLbl,
                    }
            };

                // The frames were created earlier so their ClassId and recognizer are already set;
                // here each one only receives its image-and-label stack.
                vitalcv.Content = vitalMain;
                ambulationcv.Content = ambulatioMain;
                pctcv.Content = pctMain;
                nutritioncv.Content = nutritionmain;
                cv.Content = housekeepingMain;
                cognitivecv.Content = cognitiveStack;
                // Grid.Children.Add takes the column before the row. Tiles therefore fill left to
                // right in pairs: Vitals and Ambulation on the top row, Personal Care Tasks and
                // Nutrition in the middle, Housekeeping and Cognitive at the bottom.
                grid.Children.Add(vitalcv, 0, 0);
                grid.Children.Add(ambulationcv, 1, 0);
                grid.Children.Add(pctcv, 0, 1);
                grid.Children.Add(nutritioncv, 1, 1);
                grid.Children.Add(cv, 0, 2);

                grid.Children.Add(cognitivecv, 1, 2);

            // Setting Content to the grid makes the code-built layout the whole visible page.
            Content = grid;
        }

        /// <summary>
        /// Async void because it is an event handler. The tapped frame's ClassId picks the
        /// destination. Each branch sends a track event carrying the user's email, then pushes a
        /// new page built for the same client index. A ClassId matching no branch leaves the page
        /// unchanged.
        /// </summary>
        private async void Tap_Tapped1(object sender, EventArgs e)
        {
            // Only frames carry this recognizer, so the cast yields the tile that was tapped.
            var eventObject = sender as Frame;
            if (eventObject.ClassId.Equals("vital"))
            {
                try
                {
                    // Only this branch wraps tracking and navigation in a try block. If either
                    // throws, the exception is caught and ignored and the user stays on this page;
                    // the other branches have no such guard.
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Vitals from Skills Observation Home Page", new Properties().Add("User Email", Settings.Email));
                    // A new Vitals page is constructed on every tap, so each tap pushes its own
                    // instance onto the navigation stack.
                    await Navigation.PushAsync(new Vitals(clientIndex));
                }
                catch(Exception)
                {

                }
            }
            else if (eventObject.ClassId.Equals("ambulation"))
            {
                // As in the other branches, the phone number identifies the user to analytics,
                // while the email travels as an event property.
                Analytics.Client.Track(Settings.MobilePhone, "Click on Ambulation", new Properties().Add("User Email", Settings.Email));
                await Navigation.PushAsync(new Ambulation(clientIndex));
            }
            else if (eventObject.ClassId.Equals("pct"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Personal Care Tasks", new Properties().Add("User Email", Settings.Email));
                // Personal Care Tasks opens the Pct page, keyed by the "pct" ClassId set on its
                // tile.
                await Navigation.PushAsync(new Pct(clientIndex));
            }
            else if (eventObject.ClassId.Equals("nutrition"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Nutrition", new Properties().Add("User Email", Settings.Email));
                await Navigation.PushAsync(new Nutrition(clientIndex));
            }
            else if (eventObject.ClassId.Equals("house"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on House keeping", new Properties().Add("User Email", Settings.Email));
                // The housekeeping tile opens the House page; the tracked event name spells it as
                // two words.
                await Navigation.PushAsync(new House(clientIndex));
            }
            else if (eventObject.ClassId.Equals("cognitive"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Cognitive", new Properties().Add("User Email", Settings.Email));
                // Cognitive is the last branch and fills the bottom-right cell of the grid.
                await Navigation.PushAsync(new Cognitive(clientIndex));
            }
        }
    }
}
