/*
 * Handles the contact-first action by giving the page's MyView control a row template built in
 * code. Each row shows a round photo beside a column of name, email and mobile phone labels, all
 * bound to properties of the row's item.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace QualaVio.Views.Home
{
    public partial class Interactions : ContentPage
    {
        void OnContactFirst(object sender, EventArgs e)
        {



            // The factory runs once for each cell the control creates, so every row gets its own
            // image, frame and labels.
            var template = new DataTemplate(() =>
            {
                var image = new Image();
                image.HorizontalOptions = LayoutOptions.Center;
                image.VerticalOptions = LayoutOptions.Center;
                // Binding paths are case sensitive and must match the item's property names
                // exactly; a wrong name leaves the view blank rather than throwing.
                image.SetBinding(Image.SourceProperty, "imgUrl");

                // A corner radius of 50 on a 100 by 100 frame makes it a circle, and clipping with
                // zero padding trims the image to that circle.
                Frame imageContainer = new Frame
                {
                    CornerRadius = 50,
                    HeightRequest = 100,
                    WidthRequest = 100,
                    HorizontalOptions = LayoutOptions.Center,
                    Padding = new Thickness(0),
                    IsClippedToBounds = true,
                    Content = image,
                    BackgroundColor = Color.Transparent
                };

                var nameLabel = new Label { FontSize = 20, FontAttributes = FontAttributes.Italic, VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center };
                nameLabel.SetBinding(Label.TextProperty, "Name");
                var emailLabel = new Label { FontSize = 18, FontAttributes = FontAttributes.Italic, VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center };
                emailLabel.SetBinding(Label.TextProperty, "email");
                var phoneLabel = new Label { FontSize = 18, FontAttributes = FontAttributes.Italic, VerticalOptions = LayoutOptions.Center, VerticalTextAlignment = Xamarin.Forms.TextAlignment.Center };
                phoneLabel.SetBinding(Label.TextProperty, "mobilePhone");

                var stackImage = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Padding = new Thickness(10, 10, 10, 10),
                    Spacing = 30,
                    Children = { imageContainer, 
                            new StackLayout
                            {   Orientation= StackOrientation.Vertical,
                                VerticalOptions = LayoutOptions.Center,
                                HorizontalOptions = LayoutOptions.Center,
                                Children = { nameLabel,
                                             emailLabel,
                                             phoneLabel,
                                }
                          }
                        }
                };

                return new ViewCell
                {
                    View = stackImage

                };
            });

            // The template only describes how each row is drawn; which items appear depends on
            // MyView's items, which this handler leaves untouched.
            this.MyView.ItemTemplate = template;
        }
    }
}
