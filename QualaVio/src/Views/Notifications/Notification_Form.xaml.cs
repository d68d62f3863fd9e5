/*
 * Shows the stored notifications as a column of cards, newest first, each with its own delete
 * icon, plus a delete-all button when any exist. The constructor wires both tap handlers and
 * starts loading without awaiting it. The load fetches rows from the local database, builds one
 * grid row per notification, resets the app badge and then swaps the page content for the built
 * layout. The delete handlers later rebuild or trim the same grid1 and stack1, using the list held
 * in lt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QualaVio.Interfaces;
using QualaVio.LocalDB;
using QualaVio.Views.Home;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Notifications
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Notification_Form : ContentPage
    {
        /// <summary>
        /// Notifications as loaded and sorted by the last fetch; only delete-all clears it, so
        /// single deletes leave it unchanged.
        /// </summary>
        List<LocalDB.Tables.NotificationTable> lt;
        /// <summary>
        /// Holds one auto-height row per notification card, indexed like lt.
        /// </summary>
        Grid grid1;
        /// <summary>
        /// Becomes the page Content once loading finishes; delete-all replaces all of its children.
        /// </summary>
        StackLayout stack1;
        DBConnection manager;
        String date;
        String latestDate;
        /// <summary>
        /// A single recognizer shared by every card's delete icon; the handler tells cards apart
        /// through the sender.
        /// </summary>
        TapGestureRecognizer deleteTap;
        TapGestureRecognizer deleteAll;
        public Notification_Form()
        {
            grid1 = new Grid() { VerticalOptions = LayoutOptions.StartAndExpand };
            stack1 = new StackLayout() { VerticalOptions = LayoutOptions.Fill, HorizontalOptions = LayoutOptions.Fill };
            date = "";
            latestDate = "";
            deleteTap = new TapGestureRecognizer();
            deleteAll = new TapGestureRecognizer() ;
            InitializeComponent();
            deleteTap.Tapped += DeleteTap_Tapped;
            deleteAll.Tapped += DeleteAll_Tapped;
            // Must be assigned before the load call below, which uses it at once.
            manager = DBConnection.DefaultManager;
            // Not awaited, so the constructor returns at once and the cards appear when the
            // database call completes.
            getNotificationListAsync();
            Segment.Analytics.Client.Screen(QualaVio.Utils.Settings.MobilePhone, "Notification Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
        }

        /// <summary>
        /// Builds the whole layout from the database; if anything throws, the catch ends the method
        /// and Content is never replaced.
        /// </summary>
        async Task getNotificationListAsync()
        {
            try
            {
                var notiTable = await manager.GetNotificationAsync();
                lt = notiTable.ToList();
                // NotifDate is a string, since it is later given to DateTime.Parse, so this sorts
                // the raw text, not parsed dates.
                lt = lt.OrderByDescending(o => o.NotifDate).ToList();
                  
                for (int i = 0; i < lt.Count; i++)
                {

                    Frame f = new Frame()
                    {
                        BackgroundColor = Color.White,
                        HasShadow = false,
                        CornerRadius = 0,
                        BorderColor = Color.FromHex("#FF5A09"),
                        Margin = new Thickness(5)
                    };

                    grid1.RowDefinitions.Add(new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    });

                    var mainStack = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Fill };

                    StackLayout ss = new StackLayout() { HorizontalOptions = LayoutOptions.Start };

                    Label l = new Label()
                    { FontSize = 20 };

                    l.TextColor = Color.FromHex("#393939");
                    l.LineBreakMode = LineBreakMode.WordWrap;
                    l.HorizontalOptions = LayoutOptions.Fill;

                    FormattedString fs3 = new FormattedString();
                    fs3.Spans.Add(new Span { Text = lt[i].Alert, ForegroundColor = Color.FromHex("#393939"), FontSize = 20 });
                    try
                    {
                        // The time goes on its own line in a smaller font; for example 14:05 shows
                        // as 02:05 PM. If parsing fails, the card shows only the alert text.
                        fs3.Spans.Add(new Span { Text = '\n' + DateTime.Parse(lt[i].NotifDate).ToString("MM-dd-yyyy hh:mm tt"), ForegroundColor = Color.FromHex("#393939"), FontSize = 13 });
                    }
                    catch (Exception)
                    {

                    }

                    l.FormattedText = fs3;
                    StackLayout ss2 = new StackLayout() { HorizontalOptions = LayoutOptions.EndAndExpand };
                    Image im = new Image()
                    { Source = "delete.png", HeightRequest = 20, WidthRequest = 20, ClassId = lt[i].Id };
                    im.GestureRecognizers.Add(deleteTap);

                    im.HorizontalOptions = LayoutOptions.End;
                    ss.Children.Add(l);
                    mainStack.Children.Add(ss);
                    ss2.Children.Add(im);
                    mainStack.Children.Add(ss2);
                    f.Content = mainStack;

                    // Card i goes into column 0, row i, matching the row definition added above
                    // for this pass.
                    grid1.Children.Add(f, 0, i);
                }

                // The badge is reset in settings, in App, and on the platform through the IBadge
                // service once the list has been shown.
                QualaVio.Utils.Settings.badgeCount = 0;
                App.bagdgeNo = 0;
                DependencyService.Get<IBadge>(DependencyFetchTarget.GlobalInstance).GetNotificationBadge(App.bagdgeNo);

                // With no notifications the loop added no rows, so a row is added here for the
                // message card at row 0. The grid goes into stack1 directly, with no scroll view
                // and no delete-all button.
                if (lt.Count == 0)
                {
                    Frame f = new Frame()
                    {
                        BackgroundColor = Color.FromHex("#FF5A09"),
                        HasShadow = false,
                        CornerRadius = 0,
                        BorderColor = Color.White,
                        Margin = new Thickness(5)
                    };

                    grid1.RowDefinitions.Add(new RowDefinition
                    {
                        Height = new GridLength(1, GridUnitType.Auto)
                    });

                    var mainStack = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Fill };

                    Label l = new Label()
                    { FontSize = 20 };

                    l.TextColor = Color.White;
                    l.LineBreakMode = LineBreakMode.WordWrap;
                    l.Text = "You don't have any notifications";


                    mainStack.Children.Add(l);

                    f.Content = mainStack;

                    grid1.Children.Add(f, 0, 0);

                    stack1.Children.Add(grid1);

                }
                else
                {
                    // Delete-all button: a rounded frame whose tap reaches the deleteAll
                    // recognizer, holding an icon column and a label column laid side by side.
                    Frame ff = new Frame()
                    {
                        HasShadow = false,
                        CornerRadius = 10,
                        Padding = 0,
                        BorderColor = Color.White,
                        Margin = new Thickness(5),
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.Center
                    };

                    ff.GestureRecognizers.Add(deleteAll);

                    StackLayout s2 = new StackLayout() { BackgroundColor = Color.FromHex("#FF5A09"), VerticalOptions = LayoutOptions.Fill, Margin = 0, };
                    StackLayout s3 = new StackLayout() { BackgroundColor = Color.FromHex("#FF5A09"), Margin = 0 };

                    StackLayout s4 = new StackLayout()
                    {
                        HorizontalOptions = LayoutOptions.Fill,
                        VerticalOptions = LayoutOptions.Fill,
                        Orientation = StackOrientation.Horizontal,
                        Spacing = 0,
                        BackgroundColor = Color.Transparent
                    };

                    ff.Content = s4;


                    s4.Children.Add(s2);
                    s4.Children.Add(s3);

                    Image im = new Image()
                    { Source = "delete_white.png", HeightRequest = 25, WidthRequest = 25, Margin = 10 };


                    s2.Children.Add(im);

                    Label l = new Label();
                    l.Text = "DELETE ALL";
                    l.TextColor = Color.White;
                    l.FontSize = 15;
                    l.Margin = 10;

                    s3.Children.Add(l);

                    // Only the card grid scrolls, so the delete-all button stays below the list.
                    stack1.Children.Add(new ScrollView { Content = grid1 });
                    stack1.Children.Add(ff);
                }
                // Replaces the content built from XAML with the layout made in code.
                Content = stack1;
            }
            catch (Exception e)
            {
                e.GetBaseException();
            }
        }

        async void DeleteAll_Tapped(object sender, EventArgs e)
        {
            // lt is only set after a load succeeds, and the button only exists after one.
            if (lt.Count > 0)
            {
                if (await DisplayAlert("Message", "Do you want to delete all notifications?", "Yes", "No") == true)
                {
                    // The in-memory list is cleared before the database delete, then stack1 is
                    // emptied, dropping both the grid and the button, and only the empty-state
                    // card is shown.
                    lt.Clear();
                    await manager.DeleteAllNotifications();
                    stack1.Children.Clear();
                    Frame f = new Frame()
                    {
                        BackgroundColor = Color.FromHex("#FF5A09"),
                        HasShadow = false,
                        CornerRadius = 0,
                        BorderColor = Color.White,
                        Margin = new Thickness(5)
                    };

                    var mainStack = new StackLayout() { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Fill };

                    Label l1 = new Label()
                    { FontSize = 20 };

                    l1.TextColor = Color.White;
                    l1.LineBreakMode = LineBreakMode.WordWrap;
                    l1.Text = "You don't have any notifications";

                    mainStack.Children.Add(l1);

                    f.Content = mainStack;
                    stack1.Children.Add(f);

                    // Logs the delete-all action to Segment, keyed by the stored phone number,
                    // with the stored email as a property.
                    Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "Click on Delete All Notifications", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });
                }

            }
            else
            {
                await DisplayAlert("Message", "You don't have any notifications", "Ok");
                Segment.Analytics.Client.Track(QualaVio.Utils.Settings.MobilePhone, "You don't have any notifications", new Segment.Model.Properties() { { "User Email", QualaVio.Utils.Settings.Email } });
            }
        }

        async void DeleteTap_Tapped(object sender, EventArgs e)
        {
            // Walks up the fixed nesting Image, icon stack, card row stack, Frame; changing the
            // card layout in the load method breaks these casts.
            var s = (Image)sender;
            var s1 = (StackLayout)s.Parent;
            var s2 = (StackLayout)s1.Parent;
            var fr = (Frame)s2.Parent;

            var classID = s.ClassId;
            // The database row goes first, then the card is taken out of the grid; its row
            // definition stays in the grid.
            await manager.DeleteSingleNotifications(classID);
            grid1.Children.Remove(fr);
        }

        void OnClick(object sender, EventArgs e)
        {
            // Sets a new profileHome as the app's root page, replacing the current page stack
            // instead of popping back.
            App.Current.MainPage = new profileHome();
        }
    }
}
