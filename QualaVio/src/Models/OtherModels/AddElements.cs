/*
 * Builds Xamarin.Forms controls in code with shared styling: labels, entries, buttons, pickers,
 * switches and images, plus groups of checkbox or radio rows laid out in stacks or grids. Most
 * group builders read entries of the form "text,Checked" or "text,Unchecked". Each row puts the
 * image first and the label second and gets the one caller-supplied tap recognizer, so a single
 * handler serves the whole group and tells rows apart by sender. Field builders wrap a control in
 * a white bordered frame tagged with an index in ClassId. Layout helpers append one row to a
 * caller's grid per call.
 */
using System;
using System.Collections.Generic;
using QualaVio.Views.Controls;
using QualaVio.Views.Assessments.Recurring_Assessments.Information;
using Xamarin.Forms;


namespace QualaVio.Models.OtherModels
{
    public  class AddElements
    {
        public AddElements()
        {
        }

        /// <summary>
        /// Returns an Entry with only the placeholder set; createEnterFrame builds on it and sets
        /// size, text and ClassId afterwards.
        /// </summary>
        public Entry addEntry(string placeHolder)
        {
            Entry entry = new Entry()
            {
                Placeholder = placeHolder
            };
            return entry;
        }

        /// <summary>
        /// Base label behind every group row and every field-frame title: black text in the Segoe
        /// UI family.
        /// </summary>
        public Label addLabels(string text, string color, int fontsize)
        {
            Label label = new Label
            {
                Text = text,
                TextColor = Color.Black,

                FontFamily = "Segoe UI",

            };
            return label;
        }

        /// <summary>
        /// addLabels with the bold and italic font attributes switched on by the two flags.
        /// </summary>
        public Label addLabels(string text, string color, int fontsize, bool bold, bool italic)
        {
            // Starts from the base label, then replaces its font attributes; the flags combine by
            // OR, so bold true and italic false give Bold | None, which is plain Bold, and both
            // false give None.
            Label label = addLabels(text, color, fontsize);
            label.FontAttributes = (bold ? FontAttributes.Bold : FontAttributes.None) | (italic ? FontAttributes.Italic : FontAttributes.None);
            return label;
        }

        /// <summary>
        /// Color comes from the hex string and size from fontsize, and AutomationId carries id so
        /// UI tests can locate the label.
        /// </summary>
        public Label addLabelsID(string text, string color, int fontsize, string id)
        {
            Label label = new Label
            {
                Text = text,
                TextColor = Color.FromHex(color),
                FontSize = fontsize,
                FontFamily = "Segoe UI",
                AutomationId = id
            };
            return label;
        }

        /// <summary>
        /// Label with no text, for the caller to fill; medium named size, raised to the large named
        /// size on tablets.
        /// </summary>
        public Label addLabelsPastVisit()
        {
            Label label = new Label
            {

                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = "Segoe UI",

                VerticalOptions = LayoutOptions.Center


            };

            if (Device.Idiom == TargetIdiom.Tablet)
            {
                label.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            }
            return label;
        }

        /// <summary>
        /// Label for shift text, centered both horizontally and vertically, at the medium named
        /// size on every device.
        /// </summary>
        public Label addLabelsShifts(string text)
        {
            Label label = new Label
            {
                Text = text,
                TextColor = Color.Black,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = "Segoe UI",
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center


            };

            return label;
        }

        /// <summary>
        /// Label with a hex-string color at the medium named size, centered vertically to line up
        /// beside a switch.
        /// </summary>
        public Label addLabelsSwitch(string text, string color, int fontsize)
        {
            Label label = new Label
            {
                Text = text,
                TextColor = Color.FromHex(color),
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontFamily = "Segoe UI",
                VerticalOptions = LayoutOptions.Center


            };
            return label;
        }

    

    /// <summary>
    /// White borderless button at fontsize; on tablets the size is replaced by the large named size
    /// for Label, so a button asked for at 13 ends up at that platform size instead.
    /// </summary>
    public Button addButtons(string text, string color, int fontsize)
    {
        Button button = new Button
        {
            Text = text,
            FontSize = fontsize,
            FontFamily = "Segoe UI",
            TextColor = Color.White,
            BorderWidth = 0

        };

        if (Device.Idiom == TargetIdiom.Tablet)
        {
            button.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
        }
        return button;
    }

    public Picker GetPicker()
    {
        Picker picker = new Picker
        {

        };
        return picker;
    }

    public Switch addSwitch()
    {
        Switch switchButton = new Switch
        {
            HorizontalOptions = LayoutOptions.Start
        };
        return switchButton;
    }

    /// <summary>
    /// Date picker formatted as two-digit month, two-digit day and four-digit year, separated by
    /// dashes.
    /// </summary>
    public CustomPicker addDatePicker()
    {
        return new CustomPicker()
        {
            Format = "MM-dd-yyyy"
        };
    }

    /// <summary>
    /// Centered image; the string converts implicitly to an image source.
    /// </summary>
    public Image imageforCapture(string source)
    {
        Image img = new Image
        {
            HorizontalOptions = LayoutOptions.Center,
            Source = source
        };
        return img;
    }

    /// <summary>
    /// Vertical stack of checkbox rows with no spacing, tagged with id in ClassId. Each entry is
    /// split on commas: the first part is the label, and the second part chooses the image, where
    /// exactly "Checked" gives the checked box and any other value the unchecked one.
    /// </summary>
    public StackLayout createCheckboxGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
    {
        // Any failure, such as a null list or an entry with no comma so that row[1] is out of
        // range, turns the whole group into null rather than a partial stack, so callers must
        // check for null.
        try
        {
            StackLayout holder = new StackLayout
            {
                ClassId = id,
                Spacing = 0
            };
            for (int i = 0; i < list.Count; i++)
            {

                StackLayout horiz = new StackLayout { Orientation = StackOrientation.Horizontal };
                string[] row = list[i].Split(',');
                Label label = addLabels(row[0], "#000000", 10);
                label.VerticalTextAlignment = TextAlignment.Center;
                string resName = "";
                if (row[1].Equals("Checked"))
                {
                    resName = "NU_check_box_Checked.png";
                }
                else
                {
                    resName = "NU_check_box_Unchecked.png";
                }
                Image radioImage = new Image
                {


                    Source = resName,
                    WidthRequest = 20,
                    HeightRequest = 20

                };
                // The image is added before the label; createCheckBox's tap handler reads
                // Children[0] as the image, so this order must hold.
                horiz.Children.Add(radioImage);
                // The same recognizer goes on every row, so its handler can tell rows apart only
                // by sender.
                horiz.GestureRecognizers.Add(radioBtn);
                horiz.Children.Add(label);
                holder.Children.Add(horiz);

            }
            return holder;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// One-column grid with one auto-height row per entry, entry i in row i. Entries are used whole
    /// as label text with no comma parsing, and every row starts unchecked. There is no try block,
    /// so a null list throws to the caller.
    /// </summary>
    public Grid createRadioGroupVertical(List<string> list, TapGestureRecognizer radioBtn, string id)
    {
        Grid holder = new Grid
        {
            ClassId = id
        };
        for (int i = 0; i < list.Count; i++)
        {
            StackLayout horiz = new StackLayout { Orientation = StackOrientation.Horizontal };
            Label label = addLabels(list[i], "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            Image radioImage = new Image
            {

                Source = "NU_radio_unchecked.png",
                WidthRequest = 20,
                HeightRequest = 20

            };
            horiz.Children.Add(radioImage);
            horiz.GestureRecognizers.Add(radioBtn);
            horiz.Children.Add(label);
            holder.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            holder.Children.Add(horiz, 0, i);
        }
        return holder;
    }

    /// <summary>
    /// Two-column grid of radio rows, entries used whole as text and all starting unchecked. Even
    /// indices go in column 0; odd indices go in column 1 and then advance the row, so five entries
    /// land at (column,row) (0,0), (1,0), (0,1), (1,1), (0,2).
    /// </summary>
    public Grid createRadioGroup(List<string> list, TapGestureRecognizer radioBtn, string id)
    {
        Grid holder = new Grid
        {
            ClassId = id,
            RowSpacing = 0,
            ColumnSpacing = 5
        };
        int newrow = 0;
        for (int i = 0; i < list.Count; i++)
        {
            StackLayout horiz = new StackLayout { Orientation = StackOrientation.Horizontal };
            Label label = addLabels(list[i], "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            Image radioImage = new Image
            {
                Source = "NU_radio_unchecked.png",
                WidthRequest = 20,
                HeightRequest = 20
            };
            horiz.Children.Add(radioImage);
            horiz.GestureRecognizers.Add(radioBtn);
            horiz.Children.Add(label);
            holder.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            if (i % 2 == 0)
            {
                holder.Children.Add(horiz, 0, newrow);
            }
            else
            {
                holder.Children.Add(horiz, 1, newrow);
                newrow++;
            }


        }
        return holder;
    }

    /// <summary>
    /// Three-column grid that parses "text,Checked" entries into the checked or unchecked radio
    /// image. The column is i % 3 and the row advances after column 2, so seven entries fill rows 0
    /// and 1 and put the seventh at (0,2). An entry with no comma throws IndexOutOfRangeException
    /// to the caller.
    /// </summary>
    public Grid createRadioGroupThree(List<string> list, TapGestureRecognizer radioBtn, string id)
    {
        Grid holder = new Grid
        {
            ClassId = id,
            RowSpacing = 0,
            ColumnSpacing = 3
        };
        int newrow = 0;
        for (int i = 0; i < list.Count; i++)
        {
            StackLayout horiz = new StackLayout { Orientation = StackOrientation.Horizontal };
            string[] row = list[i].Split(',');
            Label label = addLabels(row[0], "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            string resName = "";
            if (row[1].Equals("Checked"))
            {
                resName = "NU_checked_radio.png";
            }
            else
            {
                resName = "NU_radio_unchecked.png";
            }
            Image radioImage = new Image
            {
                Source = resName,
                WidthRequest = 20,
                HeightRequest = 20
            };
            horiz.Children.Add(radioImage);
            horiz.GestureRecognizers.Add(radioBtn);
            horiz.Children.Add(label);
            holder.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            if (i % 3 == 0)
            {
                holder.Children.Add(horiz, 0, newrow);
            }
            else if (i % 3 == 1)
            {
                holder.Children.Add(horiz, 1, newrow);
            }
            else
            {
                holder.Children.Add(horiz, 2, newrow);
                newrow++;
            }

        }
        return holder;
    }

    /// <summary>
    /// Same two-column placement as createRadioGroup, but entries are "text,Checked" or
    /// "text,Unchecked" pairs that choose the starting image, as in createRadioGroupThree; an entry
    /// without a comma throws.
    /// </summary>
    public Grid createRadioGroup1(List<string> list, TapGestureRecognizer radioBtn, string id)
    {
        Grid holder = new Grid
        {
            ClassId = id,
            RowSpacing = 0,
            ColumnSpacing = 5
        };
        int newrow = 0;
        for (int i = 0; i < list.Count; i++)
        {
            StackLayout horiz = new StackLayout { Orientation = StackOrientation.Horizontal };
            string[] row = list[i].Split(',');
            Label label = addLabels(row[0], "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;

            string resName = "";
            if (row[1].Equals("Checked"))
            {
                resName = "NU_checked_radio.png";
            }
            else
            {
                resName = "NU_radio_unchecked.png";
            }
            Image radioImage = new Image
            {
                Source = resName,
                WidthRequest = 20,
                HeightRequest = 20
            };
            horiz.Children.Add(radioImage);
            horiz.GestureRecognizers.Add(radioBtn);
            horiz.Children.Add(label);
            holder.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            if (i % 2 == 0)
            {
                holder.Children.Add(horiz, 0, newrow);
            }
            else
            {
                holder.Children.Add(horiz, 1, newrow);
                newrow++;
            }


        }
        return holder;
    }

    /// <summary>
    /// Label at the platform's default named size, with a hex-string color, centered vertically.
    /// </summary>
    public Label addLabelsAlerts(string text, string color)
    {
        Label label = new Label
        {
            Text = text,
            TextColor = Color.FromHex(color),
            FontSize = Device.GetNamedSize(NamedSize.Default, typeof(Label)),
            FontFamily = "Segoe UI",
            VerticalOptions = LayoutOptions.Center
        };
        return label;
    }

    /// <summary>
    /// Wraps two views, stacked vertically, in a white, shadowless, square frame and puts it at
    /// column 0, row i of root. Each call appends one auto row, so passing i equal to the number of
    /// earlier calls on the same root gives each frame its own new row. Both children must be
    /// Views, or the cast throws InvalidCastException.
    /// </summary>
    public Frame createLayoutStack(object child1, object child2, Grid root, int i)
    {
        root.RowDefinitions.Add(new RowDefinition
        {
            Height = new GridLength(1, GridUnitType.Auto)
        });


        Frame frame = new Frame
        {
            HasShadow = false,
            BorderColor = Color.White,
            CornerRadius = 0,
            Padding = 2,
            BackgroundColor = Color.White
        };
        StackLayout layout = new StackLayout
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(30, 2, 20, 0)
        };
        layout.Children.Add((View)child1);
        layout.Children.Add((View)child2);

        frame.Content = layout;
        root.Children.Add(frame, 0, i);
        return frame;
    }

    /// <summary>
    /// Same frame and row handling as createLayoutStack, but the two views sit side by side in two
    /// equal star columns, child1 left and child2 right, with a top margin of 20 instead of 2.
    /// </summary>
    public Frame createLayout(object child1, object child2, Grid root, int i)
    {
        root.RowDefinitions.Add(new RowDefinition
        {
            Height = new GridLength(1, GridUnitType.Auto)
        });


        Frame frame = new Frame
        {
            HasShadow = false,
            BorderColor = Color.White,
            CornerRadius = 0,
            Padding = 2,
            BackgroundColor = Color.White
        };
        Grid layout = new Grid
        {
            HorizontalOptions = LayoutOptions.Fill,
            VerticalOptions = LayoutOptions.Center,
            Margin = new Thickness(30, 20, 20, 0)

        };
        layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        layout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        layout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
        layout.Children.Add((View)child1, 0, 0);
        layout.Children.Add((View)child2, 1, 0);
        frame.Content = layout;
        root.Children.Add(frame, 0, i);
        return frame;
    }

    /// <summary>
    /// Labels and buttons in the default size, for callers that give no size.
    /// </summary>
    public Label addLabels(string text, string color)
    {
        return addLabels(text, color, 13);
    }

    public Button addButtons(string text, string color)
    {
        return addButtons(text, color, 13);
    }

    /// <summary>
    /// Set when a contact built by createCheckBox is a payor.
    /// </summary>
    public bool payorCheck;

    /// <summary>
    /// A bordered frame holding a titled picker; the item equal to selected is picked. The index
    /// goes into ClassId so the form can find the field again.
    /// </summary>
    public Frame createPickerFrameA(string title, string placeholder, int index, string selected, int indices)
    {
        // The picker holds at most the one selected value, chosen at index 0; a blank or
        // whitespace value leaves it empty with nothing chosen. The title shows both in the picker
        // and as the bold frame heading.
        Picker picker = new Picker { Title = title, FontSize = 13, ClassId = index.ToString() };
        if (!string.IsNullOrWhiteSpace(selected))
        {
            picker.Items.Add(selected);
            picker.SelectedIndex = 0;
        }
        return createFieldFrame(title, picker, index);
    }

    public Frame createEnterFrame(string placeHolder, int index, string text)
    {
        // The placeholder doubles as the bold title above the entry, and both the entry and its
        // frame carry index in ClassId.
        Entry entry = addEntry(placeHolder);
        entry.FontSize = 13;
        entry.Text = text;
        entry.ClassId = index.ToString();
        return createFieldFrame(placeHolder, entry, index);
    }

    public Frame createEnterPhoneFrame(PhoneEntryView phoneEntry, int index)
    {
        phoneEntry.ClassId = index.ToString();
        // A null title means the frame holds only the phone view, with no heading.
        return createFieldFrame(null, phoneEntry, index);
    }

    public Frame createEnterPhoneMultilineFrame(PhoneEntryView phoneEntry, int index)
    {
        phoneEntry.ClassId = index.ToString();
        Frame frame = createFieldFrame(null, phoneEntry, index);
        // Differs from createEnterPhoneFrame only by a bottom margin of 10, which spaces out
        // frames stacked below it.
        frame.Margin = new Thickness(0, 0, 0, 10);
        return frame;
    }

    /// <summary>
    /// A single checkbox row ("text,Checked" or "text,Unchecked" as createCheckboxGroup builds
    /// it) whose image flips when tapped.
    /// </summary>
    public StackLayout createCheckBox(bool isChecked, string text, int index)
    {
        // A fresh recognizer per checkbox, so the handler below serves only this one row.
        TapGestureRecognizer tap = new TapGestureRecognizer();
        // The text must contain no comma, because the group splits on commas: "a,b" with isChecked
        // true gives the label "a" and, since the second part is "b", an unchecked image.
        StackLayout holder = createCheckboxGroup(new List<string> { text + (isChecked ? ",Checked" : ",Unchecked") }, tap, index.ToString());
        tap.Tapped += (sender, e) =>
        {
            // sender is the row stack the recognizer is attached to, and its first child is the
            // image createCheckboxGroup added first.
            Image image = (Image)((StackLayout)sender).Children[0];
            // The current state is read back from the image source's string form, which for a file
            // source set from a string is "File: " followed by the name; any other form counts as
            // unchecked, so the tap then sets it checked.
            bool wasChecked = image.Source.ToString().Equals("File: NU_check_box_Checked.png");
            image.Source = wasChecked ? "NU_check_box_Unchecked.png" : "NU_check_box_Checked.png";
        };
        return holder;
    }

    /// <summary>
    /// Shared field frame: an optional bold title label above the field with no spacing, a light
    /// gray border, and index in ClassId so the frame can be found alongside the field's own
    /// ClassId.
    /// </summary>
    Frame createFieldFrame(string title, View field, int index)
    {
        StackLayout layout = new StackLayout { Spacing = 0 };
        if (!string.IsNullOrWhiteSpace(title))
        {
            Label label = addLabels(title, "#000000", 10);
            label.FontAttributes = FontAttributes.Bold;
            layout.Children.Add(label);
        }
        layout.Children.Add(field);
        return new Frame
        {
            ClassId = index.ToString(),
            Content = layout,
            Padding = new Thickness(5),
            HasShadow = false,
            BorderColor = Color.LightGray,
            BackgroundColor = Color.White
        };
    }
}
}
