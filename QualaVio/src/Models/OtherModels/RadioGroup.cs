/*
 * Builds groups of radio options as Xamarin.Forms Grids and later reads or changes which option is
 * checked. Each option is a horizontal StackLayout whose child 0 is an Image and child 1 is a
 * Label, and every option shares the one tap recognizer the caller passes in. The checked state
 * exists only as the image's file name, either the checked or the unchecked picture.
 * GetSelectedValue, SelectValue_Radio and UnsetAllValues find that state by casting each grid
 * child back to this shape, so they work only on grids built by the create methods. The builders
 * differ in how they lay out options: two columns, four columns, three or two columns depending on
 * platform, or one column.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace QualaVio.Models.OtherModels
{
    public class RadioGroup
    {
        /// <summary>
        /// Shared label factory; every builder asks it for a black label of size 8 holding the
        /// option text.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// Lays options out two per row, left to right, and marks as checked each option whose text
        /// appears in checkedList. The id becomes the grid's ClassId, so callers can tell groups
        /// apart.
        /// </summary>
        public Grid createRadioGroup(List<string> list, List<string> checkedList, TapGestureRecognizer radioBtn, string id) {
            Grid parent = new Grid();
            parent.ClassId = id;
            parent.RowSpacing = 0;
            parent.ColumnSpacing = 5;

            // innerGrid and parent are the same object, so settings made on parent above apply to
            // the grid that is returned.
            Grid innerGrid = parent;
            int pos = 0;
            // With nothing to pre-check, every option gets the unchecked picture and the
            // membership test is not consulted.
            if (checkedList.Count == 0)
            {
                for (int m = 0; m < list.Count; m++)
                {
                    StackLayout parents = new StackLayout();
                    parents.Orientation = StackOrientation.Horizontal;
                    Label label = addElements.addLabels(list[m], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    int pos1 = checkedList.IndexOf(list[m]);
                    string fileName = "NU_radio_unchecked.png";
                    Image image = new Image
                    {
                        Source = fileName,
                        WidthRequest = 20,
                        HeightRequest = 20,
                    };
                    // The image must be added before the label, because the reader methods cast
                    // Children[0] to Image and Children[1] to Label.
                    parents.Children.Add(image);
                    // The same recognizer instance is attached to every option, so its handler has
                    // to tell options apart by the sender it receives.
                    parents.GestureRecognizers.Add(radioBtn);

                    parents.Children.Add(label);
                    // One auto-height row is added per option even though two options share a row.
                    // With five options the grid gets five rows but fills only three; the empty
                    // auto rows have no content, and RowSpacing is zero.
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    // Even indexes go to column 0 and odd ones to column 1, which then moves pos
                    // to the next row. Five options a,b,c,d,e end up as rows (a,b), (c,d), (e).
                    if (m % 2 == 0)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                    }
                    else
                    {
                        innerGrid.Children.Add(parents, 1, pos);
                        pos++;
                    }
                }
            }
            else {
                for (int m = 0; m < list.Count; m++)
                {
                    StackLayout parents = new StackLayout();
                    parents.Orientation = StackOrientation.Horizontal;
                    Label label = addElements.addLabels(list[m], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    // List.IndexOf uses exact, case-sensitive string equality, so "Yes" does not
                    // check an option labelled "yes". Several options can be checked if
                    // checkedList names several of them.
                    int pos1 = checkedList.IndexOf(list[m]);
                    string fileName = "";
                    if (pos1 < 0)
                    {
                        fileName = "NU_radio_unchecked.png";
                    }
                    else
                    {
                        fileName = "NU_checked_radio.png";
                    }
                    Image image = new Image
                    {
                        Source = fileName,
                        WidthRequest = 20,
                        HeightRequest = 20,
                    };
                    parents.Children.Add(image);
                    parents.GestureRecognizers.Add(radioBtn);

                    parents.Children.Add(label);
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    if (m % 2 == 0)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                    }
                    else
                    {
                        innerGrid.Children.Add(parents, 1, pos);
                        pos++;
                    }
                }
            }

            return innerGrid;

        }

        /// <summary>
        /// Same as createRadioGroup but with four options per row; the row counter advances only
        /// after column 3 is filled.
        /// </summary>
        public Grid createRadioGroupFour(List<string> list, List<string> checkedList, TapGestureRecognizer radioBtn, string id)
        {
            Grid parent = new Grid();
            parent.ClassId = id;
            parent.RowSpacing = 0;
            parent.ColumnSpacing = 5;

            Grid innerGrid = parent;
            int pos = 0;
            if (checkedList.Count == 0)
            {
                for (int m = 0; m < list.Count; m++)
                {
                    StackLayout parents = new StackLayout();
                    parents.Orientation = StackOrientation.Horizontal;
                    Label label = addElements.addLabels(list[m], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    int pos1 = checkedList.IndexOf(list[m]);
                    string fileName = "NU_radio_unchecked.png";
                    Image image = new Image
                    {
                        Source = fileName,
                        WidthRequest = 20,
                        HeightRequest = 20,
                    };
                    parents.Children.Add(image);
                    parents.GestureRecognizers.Add(radioBtn);

                    parents.Children.Add(label);
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    // The index modulo 4 picks the column. Six options give row 0 with indexes 0
                    // to 3 in columns 0 to 3, and row 1 with indexes 4 and 5 in columns 0 and 1.
                    if (m % 4 == 0)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                    }
                    else if (m % 4 == 1)
                    {
                        innerGrid.Children.Add(parents, 1, pos);
                    }
                    else if (m % 4 == 2)
                    {
                        innerGrid.Children.Add(parents, 2, pos);
                    }
                    else {
                        innerGrid.Children.Add(parents, 3, pos);
                        pos++;
                    }
                }
            }
            else
            {
                for (int m = 0; m < list.Count; m++)
                {
                    StackLayout parents = new StackLayout();
                    parents.Orientation = StackOrientation.Horizontal;
                    Label label = addElements.addLabels(list[m], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    int pos1 = checkedList.IndexOf(list[m]);
                    string fileName = "";
                    if (pos1 < 0)
                    {
                        fileName = "NU_radio_unchecked.png";
                    }
                    else
                    {
                        fileName = "NU_checked_radio.png";
                    }
                    Image image = new Image
                    {
                        Source = fileName,
                        WidthRequest = 20,
                        HeightRequest = 20,
                    };
                    parents.Children.Add(image);
                    parents.GestureRecognizers.Add(radioBtn);

                    parents.Children.Add(label);
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    if (m % 4 == 0)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                    }
                    else if (m % 4 == 1)
                    {
                        innerGrid.Children.Add(parents, 1, pos);
                    }
                    else if (m % 4 == 2)
                    {
                        innerGrid.Children.Add(parents, 2, pos);
                    }
                    else
                    {
                        innerGrid.Children.Add(parents, 3, pos);
                        pos++;
                    }
                }
            }

            return innerGrid;
        }

        /// <summary>
        /// Unlike the other builders, there is no separate path for an empty checkedList; an empty
        /// list simply leaves every option unchecked through the IndexOf test. Columns per row
        /// depend on the platform.
        /// </summary>
        public Grid createRadioGroupThree(List<string> list, List<string> checkedList, TapGestureRecognizer radioBtn, string id)
        {
            Grid parent = new Grid();
            parent.ClassId = id;
            parent.RowSpacing = 0;
            parent.ColumnSpacing = 5;

            Grid innerGrid = parent;
            int pos = 0;
            for (int m = 0; m < list.Count; m++)
            {
                StackLayout parents = new StackLayout();
                parents.Orientation = StackOrientation.Horizontal;
                Label label = addElements.addLabels(list[m], "#000000", 8);
                label.VerticalTextAlignment = TextAlignment.Center;

                int pos1 = checkedList.IndexOf(list[m]);
                string fileName = "";
                if (pos1 < 0)
                {
                    fileName = "NU_radio_unchecked.png";
                }
                else
                {
                    fileName = "NU_checked_radio.png";
                }
                Image image = new Image
                {
                    Source = fileName,
                    WidthRequest = 20,
                    HeightRequest = 20,
                };
                parents.Children.Add(image);
                parents.GestureRecognizers.Add(radioBtn);

                parents.Children.Add(label);
                innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                // On iOS options go three per row; on every other platform, two per row. For four
                // options a,b,c,d, iOS gives (a,b,c), (d) and other platforms give (a,b), (c,d).
                if (Device.RuntimePlatform.Equals(Device.iOS))
                {
                    if (m % 3 == 0)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                    }
                    else if (m % 3 == 1)
                    {
                        innerGrid.Children.Add(parents, 1, pos);
                    }
                    else if (m % 3 == 2)
                    {
                        innerGrid.Children.Add(parents, 2, pos);
                        pos++;
                    }

                }
                else
                {
                    // The m % 2 == 1 test is reached only when m is odd, so it always holds there
                    // and the row advances after each second option.
                    if (m % 2 == 0)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                    }
                    else if (m % 2 == 1)
                    {
                        innerGrid.Children.Add(parents, 1, pos);
                        pos++;
                    }
                }
                    
            }


            return innerGrid;

        }
        /// <summary>
        /// Despite the Four in the name, every option is placed in column 0 and pos advances after
        /// each one. The result is a single vertical column with one option per row.
        /// </summary>
        public Grid createRadioGroupFour1(List<string> list, List<string> checkedList, TapGestureRecognizer radioBtn, string id)
        {
            Grid parent = new Grid();
            parent.ClassId = id;
            parent.RowSpacing = 0;
            // Column spacing is zero here, unlike the other builders, which use 5.
            parent.ColumnSpacing = 0;

            Grid innerGrid = parent;
            int pos = 0;
            if (checkedList.Count == 0)
            {
                for (int m = 0; m < list.Count; m++)
                {
                    StackLayout parents = new StackLayout();
                    parents.Orientation = StackOrientation.Horizontal;
                    // Only the empty-checkedList path adds padding of 10 around each option and a
                    // left margin of 3 on the image, and it does not center the label vertically.
                    // The two paths therefore render with different spacing.
                    parents.Padding = 10;
                    Label label = addElements.addLabels(list[m], "#000000", 8);

                    int pos1 = checkedList.IndexOf(list[m]);
                    string fileName = "NU_radio_unchecked.png";
                 
                    Image image = new Image
                    {
                        Source = fileName,
                        Margin=new Thickness(3,0,0,0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                    };
                    parents.Children.Add(image);
                    parents.GestureRecognizers.Add(radioBtn);

                    parents.Children.Add(label);
                    // Three auto rows and one auto column are added per option. For n options the
                    // grid ends with 3n rows and n columns, of which only the first n rows and
                    // column 0 hold content.
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                    // All three remainder cases do the same thing: put the option in column 0 on
                    // the next row. So the index's remainder has no effect on placement.
                    if (m % 3 == 0)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                        pos++;
                    }
                    else if (m % 3 == 1)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                        pos++;
                    }
                    else if (m % 3 == 2)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                        pos++;
                    }
                }
            }
            else
            {
                for (int m = 0; m < list.Count; m++)
                {
                    StackLayout parents = new StackLayout();
                    parents.Orientation = StackOrientation.Horizontal;
                    Label label = addElements.addLabels(list[m], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    int pos1 = checkedList.IndexOf(list[m]);
                    string fileName = "";
                    if (pos1 < 0)
                    {
                        fileName = "NU_radio_unchecked.png";
                    }
                    else
                    {
                        fileName = "NU_checked_radio.png";
                    }
                    Image image = new Image
                    {
                        Source = fileName,
                        WidthRequest = 20,
                        HeightRequest = 20,
                    };
                    parents.Children.Add(image);
                    parents.GestureRecognizers.Add(radioBtn);

                    parents.Children.Add(label);
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    innerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                    if (m % 3 == 0)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                        pos++;
                    }
                    else if (m % 3 == 1)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                        pos++;
                    }
                    else if (m % 3 == 2)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                        pos++;
                    }
                }
            }

            return innerGrid;

        }

        /// <summary>
        /// One column with one option per row. The row index is the option's position m, so rows
        /// follow list order directly.
        /// </summary>
        public Grid createRadioGroupVertical(List<string> list, List<string> checkedList, TapGestureRecognizer radioBtn, string id)
        {
            Grid parent = new Grid();
            parent.ClassId = id;
            parent.RowSpacing = 0;
            parent.ColumnSpacing = 5;

            Grid innerGrid = parent;

            if (checkedList.Count == 0)
            {
                for (int m = 0; m < list.Count; m++)
                {
                    StackLayout parents = new StackLayout();
                    parents.Orientation = StackOrientation.Horizontal;
                    Label label = addElements.addLabels(list[m], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    int pos1 = checkedList.IndexOf(list[m]);
                    string fileName = "NU_radio_unchecked.png";
                    Image image = new Image
                    {
                        Source = fileName,
                        WidthRequest = 20,
                        HeightRequest = 20,
                    };
                    parents.Children.Add(image);
                    parents.GestureRecognizers.Add(radioBtn);

                    parents.Children.Add(label);
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                        // Row m exists because a row definition was added just before this in each
                        // iteration.
                        innerGrid.Children.Add(parents, 0, m);
                        
                }
            }
            else
            {
                for (int m = 0; m < list.Count; m++)
                {
                    StackLayout parents = new StackLayout();
                    parents.Orientation = StackOrientation.Horizontal;
                    Label label = addElements.addLabels(list[m], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    int pos1 = checkedList.IndexOf(list[m]);
                    string fileName = "";
                    if (pos1 < 0)
                    {
                        fileName = "NU_radio_unchecked.png";
                    }
                    else
                    {
                        fileName = "NU_checked_radio.png";
                    }
                    Image image = new Image
                    {
                        Source = fileName,
                        WidthRequest = 20,
                        HeightRequest = 20,
                    };
                    parents.Children.Add(image);
                    parents.GestureRecognizers.Add(radioBtn);

                    parents.Children.Add(label);
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                            innerGrid.Children.Add(parents, 0, m);
                }
            }

            return innerGrid;

        }
        /// <summary>
        /// Four options per row, like createRadioGroupFour, but with no checked list, so every
        /// option starts unchecked.
        /// </summary>
        public Grid createRadioGroup4(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            Grid parent = new Grid();
            parent.ClassId = id;
            parent.RowSpacing = 0;
            parent.ColumnSpacing = 5;

            Grid innerGrid = parent;
            int pos = 0;
           
                for (int m = 0; m < list.Count; m++)
                {
                    StackLayout parents = new StackLayout();
                    parents.Orientation = StackOrientation.Horizontal;
                    Label label = addElements.addLabels(list[m], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    Image image = new Image
                    {
                        Source ="NU_radio_unchecked.png",
                        WidthRequest = 20,
                        HeightRequest = 20,
                    };
                    parents.Children.Add(image);
                    parents.GestureRecognizers.Add(radioBtn);

                    parents.Children.Add(label);
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    if (m % 4 == 0)
                    {
                        innerGrid.Children.Add(parents, 0, pos);
                    }
                    else if (m % 4 == 1)
                    {
                        innerGrid.Children.Add(parents, 1, pos);
                    }
                    else if (m % 4 == 2)
                    {
                        innerGrid.Children.Add(parents, 2, pos);
                    }
                    else
                    {
                        innerGrid.Children.Add(parents, 3, pos);
                        pos++;
                    }
                }
            

            return innerGrid;
        }
        /// <summary>
        /// Returns the text of the first option, in child order, whose picture is the checked one.
        /// It returns an empty string when none is checked or the grid has no children.
        /// </summary>
        public async System.Threading.Tasks.Task<string> GetSelectedValue(Grid parent)
        {
            string reultValue = "";

            // Every child must be a StackLayout holding an Image then a Label, otherwise the casts
            // throw InvalidCastException.
            for (int i = 0; i < parent.Children.Count; i++)
            {
                StackLayout stackLayout = (StackLayout)parent.Children[i];

                Image image = (Image)stackLayout.Children[0];

                Label label = (Label)stackLayout.Children[1];

                // Assigning a string to Image.Source creates a file image source, whose ToString
                // text is "File: " followed by the file name. That is why the comparison below
                // includes that prefix.
                string type = image.Source.ToString();

                if (type.Equals("File: NU_checked_radio.png"))
                {
                    reultValue = label.Text;
                    break;
                }

            }
            return reultValue;
        }
        /// <summary>
        /// Checks every option whose label text equals value exactly and unchecks all others, then
        /// returns the same grid it was given. A value matching no label leaves the whole group
        /// unchecked.
        /// </summary>
        public async System.Threading.Tasks.Task<Grid> SelectValue_Radio(Grid parent, string value)
        {
            // The method contains no await, so the returned task has already completed when the
            // caller gets it.
            for (int i = 0; i < parent.Children.Count; i++)
            {
                StackLayout stackLayout = (StackLayout)parent.Children[i];
                Image image = (Image)stackLayout.Children[0];
                Label label = (Label)stackLayout.Children[1];
                {
                    // Equality is case-sensitive, and a null label text would throw here; labels
                    // created by the builders always get the option string.
                    if (label.Text.Equals(value))
                        image.Source = "NU_checked_radio.png";
                    else
                        image.Source = "NU_radio_unchecked.png";
                }
            }
            return parent;
        }
        /// <summary>
        /// Resets every option to the unchecked picture. Only child 0 is touched, so each grid
        /// child must be a StackLayout whose first child is an Image.
        /// </summary>
        public async System.Threading.Tasks.Task UnsetAllValues(Grid parent)
        {
            for (int i = 0; i < parent.Children.Count; i++)
            {
                StackLayout stackLayout = (StackLayout)parent.Children[i];

                Image image = (Image)stackLayout.Children[0];
                image.Source = "NU_radio_unchecked.png";
            }
        }
        /// <summary>
        /// Single-column layout, one option per row in list order, pre-checking options found in
        /// checkedList. It leaves the grid's row and column spacing at their defaults instead of
        /// setting them.
        /// </summary>
        public Grid createRadioGroupVertical1(List<string> list, List<string> checkedList, TapGestureRecognizer radioBtn, string id)
        {
            Grid parent = new Grid();
            parent.ClassId = id;

            Grid innerGrid = parent;
         
                for (int m = 0; m < list.Count; m++)
                {
                    StackLayout parents = new StackLayout();
                    parents.Orientation = StackOrientation.Horizontal;
                    Label label = addElements.addLabels(list[m], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;

                    int pos1 = checkedList.IndexOf(list[m]);
                    string fileName = "";
                    if (pos1 < 0)
                    {
                        fileName = "NU_radio_unchecked.png";
                    }
                    else
                    {
                        fileName = "NU_checked_radio.png";
                    }
                    Image image = new Image
                    {
                        Source = fileName,
                        WidthRequest = 20,
                        HeightRequest = 20,
                    };
                    parents.Children.Add(image);
                    parents.GestureRecognizers.Add(radioBtn);

                    parents.Children.Add(label);
                    innerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
                    // The row index equals m, matching the row definition added in the same
                    // iteration.
                    innerGrid.Children.Add(parents, 0, m);

                }
            

            return innerGrid;

        }
    }
}
