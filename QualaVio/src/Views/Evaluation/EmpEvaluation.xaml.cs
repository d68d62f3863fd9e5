/*
 * Shows a two-by-two grid of tappable cards for one client's employee evaluation and opens the
 * matching detail page when a card is tapped. The constructor builds the four cards in code, tags
 * each with a ClassId and attaches one shared tap recognizer to all of them. Tap_Tapped reads the
 * tapped card's ClassId, records an analytics event and pushes the detail page, passing along the
 * client index given to this page. The page also records a screen-view event each time it is
 * constructed.
 */
using QualaVio.Models.Response;
using QualaVio.Utils;
using QualaVio.Views.Home;
using Newtonsoft.Json;
using Segment;
using Segment.Model;
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Evaluation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EmpEvaluation: ContentPage
    {
        /// <summary>
        /// Client position received from the caller and forwarded unchanged to every detail page
        /// this screen opens.
        /// </summary>
        int clientIndex;
        CGEvaluationModel selectItem;
        StackLayout stack = new StackLayout();
        /// <summary>
        /// A single recognizer shared by all four cards, so one handler serves every tap and tells
        /// the cards apart by the sender's ClassId.
        /// </summary>
        TapGestureRecognizer tap = new TapGestureRecognizer();
        TapGestureRecognizer checkBoxBtn = new TapGestureRecognizer();
        public int FontSize { get; internal set; }
        public EmpEvaluation(int clientIndex, CGEvaluationModel selectItem)
        {
            // Any content set in XAML is overwritten when the constructor assigns the grid to
            // Content at its end.
            InitializeComponent();
            this.clientIndex = clientIndex;
            this.selectItem = selectItem;

            // Subscribed once before the recognizer is attached to the frames; attaching it to
            // four frames does not add four subscriptions.
            tap.Tapped += Tap_Tapped;

            // Two star rows and two star columns split the page into four equal cells; the grid's
            // own background shows through the 0.5 spacing and padding as thin lines around each
            // card.
            var grid1 = new Grid
            {
                ColumnSpacing = 0.5,
                RowSpacing = 0.5,
                BackgroundColor = Color.FromHex("#393939"),
                Padding = 0.5,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                } ,
            };
            // Logged on construction, not on appearing, so returning to this page from a pushed
            // detail page records no new screen view.
            Analytics.Client.Screen(Settings.MobilePhone, "Employee Evaluation Screen", new Properties
            {
                {"type","QualaVio App" },
            });
            //SKILLS
            var frame1 = new Frame { HasShadow = false,  BorderColor = Color.Transparent, BackgroundColor = Color.FromHex("#f0efed"), CornerRadius = 0 ,Padding=0  };
            // This ClassId is the key Tap_Tapped compares against; changing it here without
            // changing the handler leaves the card with no action.
            frame1.ClassId = "skills";
            var imagee1 = new Image
            {
                Source = "skills_observation.png",
                HeightRequest =100,
                WidthRequest=100
            };
            var text1 = new Label { Text = "Skills Observation", FontSize = 16, HorizontalOptions = LayoutOptions.Center, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment=TextAlignment.Center, TextColor = Color.FromHex("#393939")  };

            var st12 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Spacing=0,
                Children = { imagee1, text1 }
            };
            frame1.Content = st12;
            // Adds the shared recognizer; the same instance is reused for the other three cards.
            frame1.GestureRecognizers.Add(tap);

            //CONDITION OF HOME
            var frame2 = new Frame { HasShadow = false, BorderColor = Color.Transparent, BackgroundColor = Color.FromHex("#f0efed"), CornerRadius = 0, Padding = 0 };
            // Must match the "coh" branch in Tap_Tapped.
            frame2.ClassId = "coh";
            var imagee2 = new Image
            {
                Source = "nu_condition_of_home.png",
                HeightRequest = 100,
                WidthRequest = 100
            };
            var text2 = new Label
            {
                Text = "Conditions of Home",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                TextColor = Color.FromHex("#393939")
            };
            var st13 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Spacing=0,
                Children = { imagee2, text2 }
            };
            frame2.Content = st13;
            frame2.GestureRecognizers.Add(tap);

            //TRAINING
            var frame3 = new Frame { HasShadow = false, BorderColor = Color.Transparent, BackgroundColor = Color.FromHex("#f0efed"), CornerRadius = 0, Padding = 0 };
            // Must match the "training" branch in Tap_Tapped.
            frame3.ClassId = "training";
            var imagee3 = new Image
            {
                Source = "training.png",
                HeightRequest = 100,
                WidthRequest = 100
            };
            var text3 = new Label {
                Text = "Training",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                TextColor = Color.FromHex("#393939")
            };
            var st14 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Spacing=0,
                Children = { imagee3, text3 }
            };
            frame3.Content = st14;
            frame3.GestureRecognizers.Add(tap);
            //NURSE SIGN
            var frame4 = new Frame { HasShadow = false,  BorderColor = Color.Transparent, BackgroundColor = Color.FromHex("#f0efed"), CornerRadius = 0, Padding = 0 };
            // Must match the "nurse" branch in Tap_Tapped.
            frame4.ClassId = "nurse";
            var imagee4 = new Image
            {
                Source = "signature.png",
                HeightRequest = 100,
                WidthRequest = 100
            };
            var text4 = new Label
            {
                Text = "Nurse Signature",
                FontSize = 16,
                HorizontalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment=TextAlignment.Center,
                TextColor = Color.FromHex("#393939")
            };
            var st15 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Spacing=0,
                Children = { imagee4, text4 }
            };
            frame4.Content = st15;
            frame4.GestureRecognizers.Add(tap);



            // Grid.Children.Add takes column then row, so this places skills top-left, conditions
            // top-right, training bottom-left and nurse signature bottom-right.
            grid1.Children.Add(frame1, 0, 0);
            grid1.Children.Add(frame2, 1, 0);
            grid1.Children.Add(frame3, 0, 1);
            grid1.Children.Add(frame4, 1, 1);

            // Replaces the whole page content with the grid built above.
            Content = grid1;
        }

        /// <summary>
        /// Chooses the destination from the tapped card's ClassId; if the id matches none of the
        /// four strings nothing happens. Each branch tracks the click with the stored phone number
        /// and email before pushing the page.
        /// </summary>
        private async void Tap_Tapped(object sender, EventArgs e)
        {
            // The cast relies on the recognizer being attached only to Frame instances, as done in
            // the constructor.
            var card = (Frame)sender;

            // string.Equals here is ordinal and case-sensitive, so the ids must match the
            // constructor's values exactly.
            if (card.ClassId.Equals("skills"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Skills Observation", new Properties
                {
                    { "User Email", Settings.Email },
                });
                // Pushed onto the current navigation stack, so the back button returns to this
                // grid.
                await Navigation.PushAsync(new EmployeeTabbed(clientIndex));
            }
            else if (card.ClassId.Equals("coh"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Conditions of Home", new Properties
                {
                    { "User Email", Settings.Email },
                });
                await Navigation.PushAsync(new Condition_Home(clientIndex));
            }
            else if (card.ClassId.Equals("training"))
            {
                Analytics.Client.Track(Settings.MobilePhone, "Click on Training", new Properties
                {
                    { "User Email", Settings.Email },
                });
                await Navigation.PushAsync(new Training(clientIndex));
            }
            else if (card.ClassId.Equals("nurse"))
            {
                // Only this branch wraps tracking and navigation in a try block; any exception
                // thrown here is caught and not rethrown, so it does not escape the async void
                // handler.
                try
                {
                    Analytics.Client.Track(Settings.MobilePhone, "Click on Nurse Signature", new Properties
                    {
                        { "User Email", Settings.Email },
                    });
                    await Navigation.PushAsync(new NurseSign(clientIndex));
                }
                catch (Exception ex)
                {
                    ex.GetBaseException();
                }
            }
        }
        /// <summary>
        /// Sets the application's root page instead of pushing, so the current navigation stack is
        /// left behind and back navigation does not return to this grid.
        /// </summary>
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
    }
}
