/*
 * Builds a scrollable satisfaction form with seven rated items, each shown as a bold label above a
 * five-option radio group. The constructor creates each label and a picker holding five
 * satisfaction options. It builds a radio group from those options using a single shared tap
 * recognizer, then hands the label and group to createLayout. createLayout wraps the pair in a
 * grey frame and stacks it as the next row of the root grid. Tapping an option swaps radio images
 * so that at most one option per group shows as checked.
 */
using System;
using System.Collections.Generic;
using QualaVio.Models.OtherModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{   
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Satisfaction_Rec : ContentPage
    {
        ActivityIndicator indicator;
        AddElements addElements;
        /// <summary>
        /// A single recognizer is shared by every radio group, so the handler has to find the group
        /// and option from the sender rather than from the recognizer.
        /// </summary>
        TapGestureRecognizer tappedRadio;
        /// <summary>
        /// Every createLayout call adds one row to this grid and places a frame in it, and zero
        /// spacing lets the frames sit flush against each other.
        /// </summary>
        Grid root;

        /// <summary>
        /// Each picker holds the same five option strings, and picker1's items also serve as the
        /// option list for all seven radio groups.
        /// </summary>
        Picker picker1, picker2, picker3, picker4, picker5, picker6, picker7;
        public Satisfaction_Rec()
        {
            indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };

            addElements = new AddElements();

            // Root has to exist before the createLayout calls below, because each of them adds a
            // row and a child to it.
            root = new Grid { };
            root.RowSpacing = 0;
            root.ColumnSpacing = 0;

            InitializeComponent();
            // The recognizer is created and wired up before any createRadioGroup call so that each
            // group receives a handler that is already attached.
            tappedRadio = new TapGestureRecognizer();
            tappedRadio.Tapped += TappedRadio_Tapped;

            Label aideLabel = addElements.addLabels("Aide Punctuality", "#000000", 10);
            aideLabel.VerticalTextAlignment = TextAlignment.Center;
            aideLabel.FontAttributes = FontAttributes.Bold;

            picker1 = new Picker
            {
                Title = "Select"
            };
            picker1.Items.Add("Extremly Satisfied");
            picker1.Items.Add("Satisfied");
            picker1.Items.Add("Neutral");
            picker1.Items.Add("Dissatisfied");
            picker1.Items.Add("Extremly Dissatisfied");

            // A new List copies picker1's five items, and the last argument is a tag string passed
            // through unchanged.
            Grid aideGrid = addElements.createRadioGroup(new List<string>(picker1.Items), tappedRadio, "AidePunctuality");
            // This is the first createLayout call, so it fills row 0, and the next six calls fill
            // rows 1 through 6.
            createLayout(aideLabel, aideGrid);

            Label aideLabel2 = addElements.addLabels("Aide Professionalism", "#000000", 10);
            aideLabel2.VerticalTextAlignment = TextAlignment.Center;
            aideLabel2.FontAttributes = FontAttributes.Bold;

            picker2 = new Picker
            {
                Title = "Select"
            };
            picker2.Items.Add("Extremly Satisfied");
            picker2.Items.Add("Satisfied");
            picker2.Items.Add("Neutral");
            picker2.Items.Add("Dissatisfied");
            picker2.Items.Add("Extremly Dissatisfied");

            // The option list is again copied from picker1, which holds the same five strings as
            // picker2, so this group shows the same choices.
            Grid aideGrid2 = addElements.createRadioGroup(new List<string>(picker1.Items), tappedRadio, "AideProf");
            createLayout(aideLabel2, aideGrid2);

            Label aideLabel3 = addElements.addLabels("Schedule Adherence", "#000000", 10);
            aideLabel3.VerticalTextAlignment = TextAlignment.Center;
            aideLabel3.FontAttributes = FontAttributes.Bold;

            picker3 = new Picker
            {
                Title = "Select"
            };
            picker3.Items.Add("Extremly Satisfied");
            picker3.Items.Add("Satisfied");
            picker3.Items.Add("Neutral");
            picker3.Items.Add("Dissatisfied");
            picker3.Items.Add("Extremly Dissatisfied");

            Grid aideGrid3 = addElements.createRadioGroup(new List<string>(picker1.Items), tappedRadio, "Schedule");
            createLayout(aideLabel3, aideGrid3);

            Label aideLabel4 = addElements.addLabels("Universal Precautions", "#000000", 10);
            aideLabel4.VerticalTextAlignment = TextAlignment.Center;
            aideLabel4.FontAttributes = FontAttributes.Bold;

            picker4 = new Picker
            {
                Title = "Select"
            };
            picker4.Items.Add("Extremly Satisfied");
            picker4.Items.Add("Satisfied");
            picker4.Items.Add("Neutral");
            picker4.Items.Add("Dissatisfied");
            picker4.Items.Add("Extremly Dissatisfied");

            Grid aideGrid4 = addElements.createRadioGroup(new List<string>(picker1.Items), tappedRadio, "Universal");
            createLayout(aideLabel4, aideGrid4);

            Label aideLabel5 = addElements.addLabels("Aide Confidentiality", "#000000", 10);
            aideLabel5.VerticalTextAlignment = TextAlignment.Center;
            aideLabel5.FontAttributes = FontAttributes.Bold;

            picker5 = new Picker
            {
                Title = "Select"
            };
            picker5.Items.Add("Extremly Satisfied");
            picker5.Items.Add("Satisfied");
            picker5.Items.Add("Neutral");
            picker5.Items.Add("Dissatisfied");
            picker5.Items.Add("Extremly Dissatisfied");


            Grid aideGrid5 = addElements.createRadioGroup(new List<string>(picker1.Items), tappedRadio, "AideConfidentiality");
            createLayout(aideLabel5, aideGrid5);

            Label aideLabel6 = addElements.addLabels("Aide Communication", "#000000", 10);
            aideLabel6.VerticalTextAlignment = TextAlignment.Center;
            aideLabel6.FontAttributes = FontAttributes.Bold;

            picker6 = new Picker
            {
                Title = "Select"
            };
            picker6.Items.Add("Extremly Satisfied");
            picker6.Items.Add("Satisfied");
            picker6.Items.Add("Neutral");
            picker6.Items.Add("Dissatisfied");
            picker6.Items.Add("Extremly Dissatisfied");

            Grid aideGrid6 = addElements.createRadioGroup(new List<string>(picker1.Items), tappedRadio, "AideCommmunication");
            createLayout(aideLabel6, aideGrid6);

            Label textLabel = addElements.addLabels("Care Plan Adherence", "#000000", 10);
            textLabel.VerticalTextAlignment = TextAlignment.Center;
            textLabel.FontAttributes = FontAttributes.Bold;

            picker7 = new Picker
            {
                Title = "Select"
            };
            picker7.Items.Add("Extremly Satisfied");
            picker7.Items.Add("Satisfied");
            picker7.Items.Add("Neutral");
            picker7.Items.Add("Dissatisfied");
            picker7.Items.Add("Extremly Dissatisfied");

            Grid aideGrid7 = addElements.createRadioGroup(new List<string>(picker1.Items), tappedRadio, "CarePlan");
            createLayout(textLabel, aideGrid7);

            // Wrapping root in a ScrollView lets all seven rows scroll when they are taller than
            // the screen.
            Content = new ScrollView
            {
                Content = root
            };
        }
        /// <summary>
        /// Acts as a radio toggle within one group. Tapping a checked option unchecks it and leaves
        /// the group empty, while tapping an unchecked option checks it and unchecks all of its
        /// siblings.
        /// </summary>
        void TappedRadio_Tapped(object sender, EventArgs e)
        {
            // The casts require the sender to be a StackLayout whose parent is a Grid and whose
            // first child is an Image, and any other layout throws InvalidCastException.
            StackLayout stack = (StackLayout)sender;
            Grid button1 = (Grid)stack.Parent;
            // This is the tapped option's position among the group's children, and it is used in
            // the loop to decide which image gets the checked picture.
            int indexOfTappedView = button1.Children.IndexOf(stack);
            Image image1 = (Image)stack.Children[0];
            // A file image source prints as "File: " followed by its file name, so this test
            // matches only an option that currently shows the checked image.
            if (image1.Source.ToString().Equals("File: NU_checked_radio.png"))
            {
                image1.Source = "NU_radio_unchecked.png";
            }
            else
            {
                // Every child of the group is assumed to be a StackLayout with an Image first. For
                // example, tapping index 2 in a group of five checks child 2 and sets children 0,
                // 1, 3 and 4 to the unchecked image.
                for (int i = 0; i < button1.Children.Count; i++)
                {
                    Image image2 = (Image)((StackLayout)button1.Children[i]).Children[0];
                    if (i == indexOfTappedView)
                    {
                        image2.Source = "NU_checked_radio.png";
                    }
                    else
                    {
                        image2.Source = "NU_radio_unchecked.png";
                    }
                }
            }
        }
        /// <summary>
        /// This row counter starts at 0 and goes up by one on each createLayout call, so it always
        /// points at the next empty row of root.
        /// </summary>
        int i = 0;
        /// <summary>
        /// Both arguments are cast to View, so anything else throws InvalidCastException. The
        /// method returns the frame it placed in root.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            // Each new row uses star sizing, so all rows share the grid's height as equal
            // proportions.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            Frame frame = new Frame
            {
                HasShadow = false,
                BorderColor = Color.FromHex("#f0efed"),
                BackgroundColor = Color.FromHex("#f0efed"),
                CornerRadius = 0f,
                Padding = 0,
            };

            StackLayout stackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(20, 0, 20, 0)
            };

            stackLayout.Children.Add((View)child1);
            stackLayout.Children.Add((View)child2);

            frame.Content = stackLayout;

            // The frame goes into column 0 of row i, and i is increased only after placement so
            // the following call lands in the row below.
            root.Children.Add(frame, 0, i);
            i = i + 1;
            return frame;
        }
    }
}
