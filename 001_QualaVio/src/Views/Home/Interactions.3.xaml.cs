using System;
using System.Linq;
using System.Text;
using QualaVio.Custom;
using QualaVio.Models;
using QualaVio.Models_restructure.CaregiversDir;
using Newtonsoft.Json;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Interactions : ContentPage
    {
        public Interactions()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the page in code. The order of mainArea's children sets the z-order: loading and
        /// both overlays are added after the three lists, so they draw above them. The three list
        /// panels start hidden and each fills the whole area.
        /// </summary>
        private void InitializeComponent()
        {
            var accentColor = Color.FromRgb(33, 25, 76);

            Title = "Interaction";
            BackgroundColor = Color.FromRgb(240, 239, 237);

            var notificationsItem = new ToolbarItem
            {
                Name = "MenuItem1",
                Order = ToolbarItemOrder.Primary,
                Icon = "ic_notifications.png",
                Priority = 1
            };
            notificationsItem.Clicked += ClickNotifications;
            ToolbarItems.Add(notificationsItem);

            var homeItem = new ToolbarItem
            {
                Name = "MenuItem2",
                Order = ToolbarItemOrder.Primary,
                Icon = "ic_home.png",
                Text = "Home",
                Priority = 2
            };
            homeItem.Activated += OnClick;
            ToolbarItems.Add(homeItem);

            // client search
            searchBox = new Entry
            {
                Placeholder = "Search for a client here",
                Margin = new Thickness(10, 10, 10, 0),
                HeightRequest = 50,
                BackgroundColor = Color.White,
                TextColor = Color.Black
            };
            clientList1 = new ListView
            {
                RowHeight = 120,
                BackgroundColor = Color.Transparent,
                ItemTemplate = new DataTemplate(new ClientListTemplate { root = this }.LoadDataTemplate)
            };
            clientList1.ItemSelected += Handle_ItemSelected;
            clientList = new StackLayout
            {
                IsVisible = false,
                Children = { searchBox, clientList1 }
            };
            AbsoluteLayout.SetLayoutFlags(clientList, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(clientList, new Rectangle(0, 0, 1, 1));

            // prospect search
            searchBox1 = new Entry
            {
                Placeholder = "Search for a prospect here",
                Margin = new Thickness(10, 10, 10, 0),
                HeightRequest = 50,
                BackgroundColor = Color.White,
                TextColor = Color.Black
            };
            searchBox1.TextChanged += Handle_TextChanged1;
            prospectsList1 = new ListView
            {
                RowHeight = 120,
                BackgroundColor = Color.Transparent,
                ItemTemplate = new DataTemplate(new ProspectListTemplate { root = this }.LoadDataTemplate)
            };
            prospectsList1.ItemSelected += Handle_ItemSelected_1;
            AbsoluteLayout.SetLayoutFlags(prospectsList1, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(prospectsList1, new Rectangle(0, 0, 1, 1));

            var addImage = new Image { Source = "floater_add_icon.png" };
            AbsoluteLayout.SetLayoutFlags(addImage, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(addImage, new Rectangle(0.95, 1, 0.1, 0.1));
            var addTap = new TapGestureRecognizer();
            addTap.Tapped += Handle_Tapped_1;
            addImage.GestureRecognizers.Add(addTap);

            var prospectsArea = new AbsoluteLayout
            {
                Children = { prospectsList1, addImage }
            };
            prospectsList = new StackLayout
            {
                IsVisible = false,
                Children = { searchBox1, prospectsArea }
            };
            AbsoluteLayout.SetLayoutFlags(prospectsList, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(prospectsList, new Rectangle(0, 0, 1, 1));

            // caregiver search
            searchBox2 = new Entry
            {
                Placeholder = "Search for a prospect here",
                Margin = new Thickness(10, 10, 10, 0),
                HeightRequest = 50,
                BackgroundColor = Color.White,
                TextColor = Color.Black
            };
            searchBox2.TextChanged += Handle_TextChanged2;
            caregiversList = new ListView
            {
                RowHeight = 120,
                BackgroundColor = Color.Transparent,
                ItemTemplate = new DataTemplate(new CaregiverListTemplate { root = this }.LoadDataTemplate)
            };
            caregiversList.ItemSelected += Handle_ItemSelected_2;
            stackCaregivers = new StackLayout
            {
                IsVisible = false,
                Children = { searchBox2, caregiversList }
            };
            AbsoluteLayout.SetLayoutFlags(stackCaregivers, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(stackCaregivers, new Rectangle(0, 0, 1, 1));

            // loading
            loading = new ContentView
            {
                BackgroundColor = Color.White,
                Content = new ActivityIndicator
                {
                    IsRunning = true,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Color = accentColor
                }
            };
            AbsoluteLayout.SetLayoutFlags(loading, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(loading, new Rectangle(0, 0, 1, 1));

            // client and prospect options
            var closeImage = new Image
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(5, -10, -10, 0),
                HeightRequest = 40,
                WidthRequest = 40,
                Source = "remove.png"
            };
            var closeTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            closeTap.Tapped += remindLater;
            closeImage.GestureRecognizers.Add(closeTap);

            btnIntractions1 = new Button
            {
                WidthRequest = 200,
                HeightRequest = 50,
                Text = "View Previous Interactions",
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = accentColor,
                TextColor = Color.White,
                Margin = new Thickness(10)
            };
            btnIntractions1.Clicked += ViewIntractions;
            btnCalendar = new Button
            {
                WidthRequest = 200,
                HeightRequest = 50,
                Text = "View Calendar",
                BackgroundColor = accentColor,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Margin = new Thickness(10)
            };
            btnCalendar.Clicked += ViewCalendar;
            btnCall1 = new Button
            {
                WidthRequest = 200,
                HeightRequest = 50,
                Text = "Call Client",
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = accentColor,
                TextColor = Color.White,
                Margin = new Thickness(10)
            };
            btnCall1.Clicked += CallCaregiver;
            stackBtns = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(20),
                Children = { btnIntractions1, btnCalendar, btnCall1 }
            };

            overlay = new ContentView
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 0),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        new Frame
                        {
                            BorderColor = accentColor,
                            HasShadow = false,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.Center,
                            OutlineColor = accentColor,
                            BackgroundColor = Color.Transparent,
                            Content = new StackLayout
                            {
                                Orientation = StackOrientation.Vertical,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Children =
                                {
                                    new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        VerticalOptions = LayoutOptions.End,
                                        HorizontalOptions = LayoutOptions.End,
                                        Children = { closeImage }
                                    },
                                    stackBtns
                                }
                            }
                        }
                    }
                }
            };
            AbsoluteLayout.SetLayoutBounds(overlay, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlay, AbsoluteLayoutFlags.All);

            // caregiver options
            var closeImage1 = new Image
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(5, -10, -10, 0),
                HeightRequest = 40,
                WidthRequest = 40,
                Source = "remove.png"
            };
            var closeTap1 = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            closeTap1.Tapped += remindLater;
            closeImage1.GestureRecognizers.Add(closeTap1);

            btnIntractions = new Button
            {
                WidthRequest = 200,
                HeightRequest = 50,
                Text = "View Previous Interactions",
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = accentColor,
                TextColor = Color.White,
                Margin = new Thickness(10)
            };
            btnIntractions.Clicked += ViewIntractions;
            btnCalendar1 = new Button
            {
                WidthRequest = 200,
                HeightRequest = 50,
                Text = "View Calendar",
                BackgroundColor = accentColor,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Margin = new Thickness(10)
            };
            btnCalendar1.Clicked += ViewCGCalendar;
            btnCall = new Button
            {
                WidthRequest = 200,
                HeightRequest = 50,
                Text = "Call Caregiver",
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = accentColor,
                TextColor = Color.White,
                Margin = new Thickness(10)
            };
            btnCall.Clicked += CallCaregiver;
            stackBtns1 = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(20),
                Children = { btnIntractions, btnCalendar1, btnCall }
            };

            overlay1 = new ContentView
            {
                IsVisible = false,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White,
                Padding = new Thickness(10, 0),
                Content = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Children =
                    {
                        new Frame
                        {
                            BorderColor = accentColor,
                            HasShadow = false,
                            VerticalOptions = LayoutOptions.CenterAndExpand,
                            HorizontalOptions = LayoutOptions.Center,
                            OutlineColor = accentColor,
                            BackgroundColor = Color.Transparent,
                            Content = new StackLayout
                            {
                                Orientation = StackOrientation.Vertical,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Children =
                                {
                                    new StackLayout
                                    {
                                        Orientation = StackOrientation.Horizontal,
                                        VerticalOptions = LayoutOptions.End,
                                        HorizontalOptions = LayoutOptions.End,
                                        Children = { closeImage1 }
                                    },
                                    stackBtns1
                                }
                            }
                        }
                    }
                }
            };
            AbsoluteLayout.SetLayoutBounds(overlay1, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(overlay1, AbsoluteLayoutFlags.All);

            var mainArea = new AbsoluteLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { clientList, prospectsList, stackCaregivers, loading, overlay, overlay1 }
            };

            // bottom tabs
            grid_Buttons = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                ColumnSpacing = 0,
                Padding = new Thickness(5),
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(70) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            clientTab = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                ClassId = "client",
                Children =
                {
                    new BoxView { WidthRequest = 1, HeightRequest = 2, Color = accentColor },
                    new Image { HorizontalOptions = LayoutOptions.Center, HeightRequest = 40, Source = "interaction_client.png" },
                    new Label
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, 0, 10),
                        Text = "CLIENTS",
                        FontSize = 14,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = accentColor
                    }
                }
            };
            var clientTabTap = new TapGestureRecognizer();
            clientTabTap.Tapped += Handle_Tapped;
            clientTab.GestureRecognizers.Add(clientTabTap);
            grid_Buttons.Children.Add(clientTab, 0, 0);

            bx_1 = new BoxView
            {
                Margin = new Thickness(0, 5),
                WidthRequest = 2,
                Color = Color.Gray
            };
            grid_Buttons.Children.Add(bx_1, 1, 0);

            boxview_prspct = new BoxView { HeightRequest = 1, WidthRequest = 1, Color = Color.Gray };
            img_prspct = new Image { HorizontalOptions = LayoutOptions.Center, HeightRequest = 40, Source = "prospect_gray.png" };
            lbl_prspct = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 10),
                Text = "PROSPECTS",
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Gray
            };
            prospectTab = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                ClassId = "prospect",
                Children = { boxview_prspct, img_prspct, lbl_prspct }
            };
            var prospectTabTap = new TapGestureRecognizer();
            prospectTabTap.Tapped += Handle_Tapped;
            prospectTab.GestureRecognizers.Add(prospectTabTap);
            grid_Buttons.Children.Add(prospectTab, 2, 0);

            bx_2 = new BoxView
            {
                Margin = new Thickness(0, 5),
                WidthRequest = 2,
                Color = Color.Gray
            };
            grid_Buttons.Children.Add(bx_2, 3, 0);

            caregiverTab = new StackLayout
            {
                VerticalOptions = LayoutOptions.Fill,
                ClassId = "caregiver",
                Children =
                {
                    new BoxView { HeightRequest = 1, WidthRequest = 1, Color = Color.Gray },
                    new Image { HorizontalOptions = LayoutOptions.Center, HeightRequest = 40, Source = "caregiver_gray.png" },
                    new Label
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, 0, 10),
                        Text = "CAREGIVERS",
                        FontSize = 14,
                        FontAttributes = FontAttributes.Bold,
                        TextColor = Color.Gray
                    }
                }
            };
            var caregiverTabTap = new TapGestureRecognizer();
            caregiverTabTap.Tapped += Handle_Tapped;
            caregiverTab.GestureRecognizers.Add(caregiverTabTap);
            grid_Buttons.Children.Add(caregiverTab, 4, 0);

            Content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = { mainArea, grid_Buttons }
            };
        }

        // double tap the a client item to see client view page
        private void Handle_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Only Client items react; the selection is kept in App.SelctedClient and the app's
            // root page is replaced, so this page cannot be returned to with Back.
            if (e.SelectedItem is Client selectedItem)
            {
               App.SelctedClient = selectedItem;
                Application.Current.MainPage = new HomeScreen();

            }
        }
        // double tap the a client item to see Caregiver view page
        private void Handle_ItemSelected_2(object sender, SelectedItemChangedEventArgs e)
        {
            // Only caregiver items of this type react; the chosen caregiver is stored on App
            // before the root page is replaced.
            if (e.SelectedItem is Models_restructure.CaregiversDir.Caregiver selectedItem)
            {
                App.SelctedCaregiver = selectedItem;
                Application.Current.MainPage = new HomeScreen();

            }
        }

        // search for clients
        private void Handle_TextChanged(object sender, TextChangedEventArgs e)
        {
            var keyword = searchBox.Text;
            clientList.IsVisible = true;
            // The search is a case-sensitive substring match on FirstName; an empty keyword
            // matches every entry, while a null Text or a null FirstName throws.
            clientList1.ItemsSource = App.clients.FindAll(x => x.FirstName.Contains(keyword));
        }
        private void Handle_ItemSelected_1(object sender, SelectedItemChangedEventArgs e)
        {

        }
        // add item fab
        private void Handle_Tapped_1(object sender, EventArgs e)
        {
            // The loading cover stays up because the whole main page is replaced next.
            loading.IsVisible = true;
            // Stores the current group so the picker page can read it; only "prospect" opens
            // PickClient, and any other value, including null, opens PickCaregiver.
            App.SelctedCaregiverorProspect = SelectedCaregiverorProspect.FirstOrDefault();
            if (SelectedCaregiverorProspect.FirstOrDefault()=="prospect")
            {
                Application.Current.MainPage = new NavigationPage(new PickClient());
            }
            else
            {
                Application.Current.MainPage = new NavigationPage(new PickCaregiver());
            }
           
        }

        // remind view to do later
        private void remindLater(object sender, EventArgs e)
        {
            // Both overlays are hidden, because either close icon may be tapped while one of them
            // is open.
            overlay.IsVisible = false;
            overlay1.IsVisible = false;
        }

        // view client and cg interdasction
        private void ViewIntractions(object sender, EventArgs e)
        {
            // "client" and "prospect" share the client interaction page; any other value,
            // including null, goes to the caregiver list. Nothing happens if the matching
            // selection is null.
            if (SelectedCaregiverorProspect.FirstOrDefault() == "prospect" || SelectedCaregiverorProspect.FirstOrDefault() == "client")
            {
                if (App.SelctedClient != null)
                {
                    App.SelctedClient.selectedTooltype = "Intraction";
                    Application.Current.MainPage = new NavigationPage(new ClientIntraction());
                }

            }
            else
            {
                if (App.SelctedCaregiver != null)
                {
                    App.SelctedCaregiver.selectedTooltype = "Intraction";
                    Application.Current.MainPage = new NavigationPage(new CGIntractionList());

                }
            }

        }
        // client view calendar
        private void ViewCalendar(object sender, EventArgs e)
        {
            // App.SelctedClient is not null-checked here, unlike the caregiver path, so this
            // button needs a selected client.
            App.SelctedClient.selectedTooltype = "Calendar";
            Application.Current.MainPage = new ClientCalendar();

        }
        // call a activity call
        private void CallCaregiver(object sender, EventArgs e)
        {
            // Same routing as ViewIntractions, but the selected record is tagged "Call" so the
            // opened page can tell which tool was chosen.
            if (SelectedCaregiverorProspect.FirstOrDefault() == "prospect" || SelectedCaregiverorProspect.FirstOrDefault() == "client")
            {
                if (App.SelctedClient != null)
                {
                    App.SelctedClient.selectedTooltype = "Call";
                    Application.Current.MainPage = new NavigationPage(new ClientIntraction());
                }

            }
            else
            {
                if (App.SelctedCaregiver != null)
                {
                    App.SelctedCaregiver.selectedTooltype = "Call";
                    Application.Current.MainPage = new NavigationPage(new CGIntractionList());

                }
            }

        }
        private void remindLater1(object sender, EventArgs e)
        {
            overlay.IsVisible = false;
            overlay1.IsVisible = false;
        }

        // view cg calendar
        private void ViewCGCalendar(object sender, EventArgs e)
        {
            if(App.SelctedCaregiver != null)
            {
                App.SelctedCaregiver.selectedTooltype = "Calendar";
                Application.Current.MainPage = new Calendar_Hca();

            }

        }

        // search for prospect
        private void Handle_TextChanged1(object sender, TextChangedEventArgs e)
        {
            var keyword = searchBox1.Text;
            prospectsList.IsVisible = true;
            // Same case-sensitive FirstName match as the client search; an empty box lists every
            // prospect.
            prospectsList1.ItemsSource = App.prospects.FindAll(x => x.FirstName.Contains(keyword));
        }

        // home toolbar item
        private void OnClick(object sender, EventArgs e)
        {
            // open form with selected caregiver or prospect or client 
            if (SelectedCaregiverorProspect.FirstOrDefault() == "client" || SelectedCaregiverorProspect.FirstOrDefault() == "prospect")
            {
                // Clients and prospects share one options overlay; every other group, including
                // null, gets the caregiver overlay.
                overlay.IsVisible = true;
            }
            else
            {
                overlay1.IsVisible = true;

            }
        }

        private void Handle_TextChanged2(object sender, TextChangedEventArgs e)
        {
            var keyword = searchBox2.Text;
            caregiversList.IsVisible = true;
            // Caregivers are matched on firstName, case-sensitive; an empty box lists every
            // caregiver.
            caregiversList.ItemsSource = App.caregivers.FindAll(x => x.firstName.Contains(keyword));
        }

        // activity calendar
        async void ClickCalendar(object sender, EventArgs e)
        {
            loading.IsVisible = true;
            var AppSettings = CrossMultilingual.Current;
            // The same prompt serves every group; YES and NO come from the multilingual resources,
            // and the key itself is the fallback text.
            Boolean? check = await DisplayAlert("Did This Interaction Already Take Place?", "If you mark this true it will be added to the completed interactions."
                , AppSettings.GetString("YES", "YES"), AppSettings.GetString("NO", "NO"));
            loading.IsVisible = true;
            // DisplayAlert with two buttons returns true for the first (YES) button; anything else
            // leaves the loading cover showing, because nothing hides it on that path.
            if (check == true)
            {
                // The first entry of SelectedCaregiverorProspect picks which id field is filled;
                // "client" and "prospect" are matched exactly, and every other value, including
                // null from an empty sequence, is treated as a caregiver.
                if (SelectedCaregiverorProspect.FirstOrDefault() == "client")
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        clientId = passingclientid,
                        type = "FormType",
                        subType = "Evnebex Time Activity"
                    };
                }
                else if (SelectedCaregiverorProspect.FirstOrDefault() == "prospect")
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        prospectId = passingprospectsid,
                        type = "FormType",
                        subType = "Evnebex Time Activity"
                    };
                }
                else
                {
                    // In this branch the caregiver id is taken from passingclientid, unlike
                    // ClickCall, which uses passingcaregiverid.
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        caregiverId = passingclientid,
                        type = "FormType",
                        subType = "Evnebex Time Activity"
                    };
                }

                // The interaction is serialized twice, so the body sent is a JSON string literal
                // that wraps the object's JSON, not a JSON object; the receiving endpoint must
                // expect that shape.
                var s = JsonConvert.SerializeObject(App.interaction);
                var datasave = JsonConvert.SerializeObject(s);
                var response = await DataService.Posts("intractionformtypes", datasave);

 
                // A fresh SelectedIntraction carries only the contact id and Type "Interactions"
                // for the page opened next; any earlier selection is dropped. The response is not
                // checked here, so navigation happens whatever the server returned.
                App.SelectedIntraction = new Models_restructure.IntractionModel.Intraction();
                if(SelectedCaregiverorProspect.FirstOrDefault() == "client")
                {
                    App.SelectedIntraction.clientId = passingclientid;
                    App.SelectedIntraction.Type = "Interactions";
                    Application.Current.MainPage = new ClientIntraction();
                }
                else if(SelectedCaregiverorProspect.FirstOrDefault() == "prospect")
                {
                    App.SelectedIntraction.prospectId = passingprospectsid;
                    App.SelectedIntraction.Type = "Interactions";
                    Application.Current.MainPage = new ClientIntraction();
                }
                else
                {
                    // Uses passingclientid as the caregiver id, matching the record built above in
                    // this method.
                    App.SelectedIntraction.caregiverId = passingclientid;
                    App.SelectedIntraction.Type = "Interactions";
                    Application.Current.MainPage = new CGIntractionList();
                }

            }
            else
            {

            }

        }
        // activity call
        async void ClickCall(object sender, EventArgs e)
        {
            // The client options overlay is closed before the prompt, so the loading cover is the
            // only thing showing over the lists.
            loading.IsVisible = true;
            overlay.IsVisible = false;
            var AppSettings = CrossMultilingual.Current;
            Boolean? check = await DisplayAlert("Did This Interaction Already Take Place?", "If you mark this true it will be added to the completed interactions."
                , AppSettings.GetString("YES", "YES"), AppSettings.GetString("NO", "NO"));
            loading.IsVisible = true;
            // Only a YES answer records the call; on NO the loading cover stays visible, because
            // it was shown before the prompt and is never hidden on that path.
            if (check == true)
            {
                if (SelectedCaregiverorProspect.FirstOrDefault() == "client")
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        clientId = passingclientid,
                        type = "FormType",
                        subType = "Call"
                    };
                }
                else if (SelectedCaregiverorProspect.FirstOrDefault() == "prospect")
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        prospectId = passingprospectsid,
                        type = "FormType",
                        subType = "Call"
                    };
                }
                else
                {
                    App.interaction = new Models_restructure.IntractionModel.Intraction()
                    {
                        Date = DateTime.Now,
                        TimeCreated = DateTime.Now.TimeOfDay.ToString(),
                        author = App.auth_model.result.id,
                        contactedGroup = SelectedCaregiverorProspect.FirstOrDefault(),
                        caregiverId = passingcaregiverid,
                        type = "FormType",
                        subType = "Call",
                    };
                }

 
                // The payload is serialized twice, so the body is a JSON string containing the
                // interaction's JSON; keep this in step with what the "intractionformtypes"
                // endpoint parses.
                var s = JsonConvert.SerializeObject(App.interaction);
                var datasave = JsonConvert.SerializeObject(s);
                var response = await DataService.Posts("intractionformtypes", datasave);

                // Only an OK status moves on to the interaction list; any other status shows the
                // error alert and hides the loading cover so the page can be used again.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    App.SelectedIntraction = new Models_restructure.IntractionModel.Intraction();
                    if (SelectedCaregiverorProspect.FirstOrDefault() == "client")
                    {
                        App.SelectedIntraction.clientId = passingclientid;
                        App.SelectedIntraction.Type = "Interactions";
                        Application.Current.MainPage = new ClientIntraction();
                    }
                    else if (SelectedCaregiverorProspect.FirstOrDefault() == "prospect")
                    {
                        App.SelectedIntraction.prospectId = passingprospectsid;
                        App.SelectedIntraction.Type = "Interactions";
                        Application.Current.MainPage = new ClientIntraction();
                    }
                    else
                    {
                        App.SelectedIntraction.caregiverId = passingcaregiverid;
                        App.SelectedIntraction.Type = "Interactions";
                        Application.Current.MainPage = new CGIntractionList();
                    }
                }
                else
                {
                    await DisplayAlert("Oops", "Something unexpected happened. Please try again later!", "OK");
                    loading.IsVisible = false;
                }
            }
            else
            {

            }

        }

        // continue save for new column

        async void saveNewColumn(object sender, EventArgs e)
        {

        }

    }
}
