/*
 * A view built in code: a bold title label sits above a horizontal row holding a 60-wide
 * country-code entry and a number entry that fills the remaining width, both with the telephone
 * keyboard. Every property only forwards to one of these three controls, so reading a property
 * returns what the user typed.
 */
using Xamarin.Forms;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    /// <summary>
    /// A phone or fax number with its country code: a title, the code and the number.
    /// DisplayModel shows the title above the entries.
    /// </summary>
    public class PhoneEntryView : ContentView
    {
        Label lblTitle = new Label { FontSize = 13, FontAttributes = FontAttributes.Bold, TextColor = Color.Black };
        Entry entryCode = new Entry { FontSize = 13, WidthRequest = 60, Keyboard = Keyboard.Telephone };
        Entry entryNumber = new Entry { FontSize = 13, HorizontalOptions = LayoutOptions.FillAndExpand, Keyboard = Keyboard.Telephone };

        public PhoneEntryView()
        {
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 5 };
            row.Children.Add(entryCode);
            row.Children.Add(entryNumber);
            var layout = new StackLayout { Spacing = 0 };
            layout.Children.Add(lblTitle);
            layout.Children.Add(row);
            Content = layout;
        }

        public string Title
        {
            get => lblTitle.Text;
            // Setting Title also sets the number entry's placeholder, so the hint remains even
            // when DisplayModel hides the label.
            set { lblTitle.Text = value; entryNumber.Placeholder = value; }
        }

        public bool DisplayModel
        {
            get => lblTitle.IsVisible;
            set => lblTitle.IsVisible = value;
        }

        public string CountryCodeEntry
        {
            get => entryCode.Text;
            set => entryCode.Text = value;
        }

        public string PhoneNumberEntry
        {
            get => entryNumber.Text;
            set => entryNumber.Text = value;
        }

        /// <summary>
        /// This sets the placeholder of the country-code entry.
        /// </summary>
        public string PickerPlaceholder
        {
            get => entryCode.Placeholder;
            set => entryCode.Placeholder = value;
        }

        /// <summary>
        /// ClassID forwards to the element's own ClassId.
        /// </summary>
        public string ClassID
        {
            get => ClassId;
            set => ClassId = value;
        }
    }
}
