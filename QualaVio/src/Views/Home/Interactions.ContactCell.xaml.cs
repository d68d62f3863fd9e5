/*
 * Builds, in code, one list row with a round photo to the left of three italic text lines, all
 * filled by data binding. CreateContactCell assembles the row and calls CreateDetailLabel once per
 * text line, so every value comes from the binding context the list gives each cell, and the paths
 * must match that item's property names.
 */
using QualaVio.Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
	public partial class Interactions : ContentPage
    {
        private static ViewCell CreateContactCell()
        {
            var photo = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            photo.SetBinding(Image.SourceProperty, "imgUrl");

            // Corner radius 50 is half of the 100 by 100 size, so with clipping on and zero
            // padding the photo is cut to a full circle.
            var photoFrame = new Frame
            {
                CornerRadius = 50,
                HeightRequest = 100,
                WidthRequest = 100,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                BackgroundColor = Color.Transparent,
                Content = photo
            };

            // Name gets size 20 against 18 for the other lines, so it reads as the heading.
            var nameLabel = CreateDetailLabel("Name", 20);
            var emailLabel = CreateDetailLabel("email", 18);
            var phoneLabel = CreateDetailLabel("mobilePhone", 18);

            var details = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            details.Children.Add(nameLabel);
            details.Children.Add(emailLabel);
            details.Children.Add(phoneLabel);

            var row = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(10),
                Spacing = 30
            };
            row.Children.Add(photoFrame);
            row.Children.Add(details);

            return new ViewCell { View = row };
        }

        /// <summary>
        /// SetBinding gets the path as is, so the label shows that property of the row's item.
        /// </summary>
        private static Label CreateDetailLabel(string path, double fontSize)
        {
            var label = new Label
            {
                FontSize = fontSize,
                FontAttributes = FontAttributes.Italic,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
