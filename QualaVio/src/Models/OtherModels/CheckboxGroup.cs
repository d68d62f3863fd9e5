/*
 * Builds Xamarin.Forms checkbox groups from lists of strings, then reads the ticked items back out
 * of those same views. Each checkbox is a horizontal StackLayout: child 0 is an Image showing the
 * checked or unchecked picture, and child 1 is the Label text. Tapping goes through the
 * TapGestureRecognizer the caller passes in, so these methods only set the starting picture. The
 * readers find ticked rows by the Image source and walk fixed child positions, so each layout must
 * be read by the method that matches its builder. Grid builders put a Grid at child 0, and the
 * limitation ones add a hidden Entry at child 1. Sub-group builders alternate header rows with
 * sub-item Grids inside one StackLayout. Readers are marked async but contain no await, so they
 * run to completion synchronously on the calling thread.
 */
using QualaVio.Models.Request_Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace QualaVio.Models.OtherModels
{
    /// <summary>
    /// Keeps no state besides the label helper, so one instance can build and read any number of
    /// groups; builders and readers depend only on the view shapes they agree on.
    /// </summary>
    public class CheckboxGroup
    {
        /// <summary>
        /// Shared factory for every Label built here; each builder passes the text, black colour
        /// and a starting font size, then adjusts the returned label further.
        /// </summary>
        AddElements addElements = new AddElements();
        /// <summary>
        /// Lays the items out two per row in a Grid tagged with id, then appends a hidden Entry, so
        /// on success the result has two children: the Grid, then the Entry. A row starts ticked
        /// when its exact text appears in checkedList. Any exception, including a null list or
        /// checkedList, yields an empty StackLayout instead.
        /// </summary>
        public StackLayout createCheckboxGroupLimitationTwo(List<string> list, List<string> checkedList, Entry otherLimitation, TapGestureRecognizer radioBtn, string id)
        {
            try
            { 
                StackLayout layout = new StackLayout()
                { HorizontalOptions = LayoutOptions.Fill,
                    Spacing = 0};

                // ClassId carries the caller's id on the Grid; no method in this class reads it
                // back from a Grid.
                Grid grid = new Grid()
                {
                    ClassId = id,
                    ColumnSpacing = 1,
                    HorizontalOptions = LayoutOptions.Fill
                };

                // Counts completed rows; it advances only after an item lands in column 1, so
                // items pair up left to right.
                int row = 0;
                for (int j = 0; j < list.Count; j++)
                { 

                    StackLayout stack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Fill
                    };

                    Label label = addElements.addLabels(list[j], "#000000", 8);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    label.HorizontalOptions = LayoutOptions.Fill;

                    // Only the row with exactly this text is bold; the comparison is
                    // case-sensitive.
                    if (label.Text.Equals("No Medical Pulmonary Problems"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }

                    // IndexOf uses exact, case-sensitive equality; duplicates in checkedList
                    // change nothing, only whether the text is present matters.
                    int checkedIndex = checkedList.IndexOf(list[j]);
                    string source = "";
                    if (checkedIndex < 0)
                    {
                        // The file names chosen here are what the readers compare against later,
                        // so renaming the checked picture means changing every reader's comparison
                        // too.
                        source = "NU_check_box_Unchecked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Checked.png";
                    }

                    Image image1 = new Image()
                    {
                        Source = source,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };

                    stack.Children.Add(image1);
                    // One recognizer instance is attached to every row, so a single handler serves
                    // all rows in the group.
                    stack.GestureRecognizers.Add(radioBtn);

                    stack.Children.Add(label);
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });



                    // Definitions are added on every pass, two per item plus one more on iOS, so
                    // the grid holds more Auto-sized columns than the two the placement below
                    // fills.
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }); 
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });

                    // Both branches place items the same way, two per row; iOS differs only by the
                    // extra column definition. With five items: j=0 goes to (0,0), j=1 to (1,0)
                    // and row becomes 1, j=2 to (0,1), j=3 to (1,1), and j=4 sits alone at (0,2).
                    if (Device.RuntimePlatform.Equals("iOS"))
                    {
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                        if (j % 2 == 0)
                        {
                            grid.Children.Add(stack, 0, row);
                        }
                        else if (j % 2 == 1)
                        {
                            grid.Children.Add(stack, 1, row);
                            row++;
                        }
                    }
                    else
                    {
                        if (j % 2 == 0)
                        {
                            grid.Children.Add(stack, 0, row);
                        }
                        else if (j % 2 == 1)
                        {
                            grid.Children.Add(stack, 1, row);
                            row++;
                        }
                    }
                }
                // The Grid must stay child 0, because GetSelectedValue casts Children[0] to Grid.
                layout.Children.Add(grid);


                // Reassigning the parameter does not reach the caller's variable, since it is not
                // passed by ref. The Entry can be reached only as child 1 of the returned layout,
                // which is where GetOtherLimitations looks. It starts hidden, so other code has to
                // set IsVisible before text can be typed.
                otherLimitation = new Entry()
                {
                    Placeholder = "Enter Here",
                    IsVisible = false
                };

                layout.Children.Add(otherLimitation);
                return layout;
            }
            catch (Exception e)
            {
                // An empty layout on failure has no children, so GetSelectedValue and
                // GetOtherLimitations throw when handed it.
                return new StackLayout();
            }
        }
        /// <summary>
        /// Keeps the same contract as the two-column builder: Grid at child 0, hidden Entry at
        /// child 1, ticks by exact match. It places three items per row on iOS and one per row
        /// elsewhere, with font size 10 and column spacing 5.
        /// </summary>
        public StackLayout createCheckboxGroupLimitationThree(List<string> list, List<string> checkedList, Entry otherLimitation, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout layout = new StackLayout()
                { HorizontalOptions = LayoutOptions.Fill
                };

                Grid grid = new Grid()
                {
                    ClassId = id,
                    ColumnSpacing = 5,
                    HorizontalOptions = LayoutOptions.Fill
                };

                int row = 0;
                for (int j = 0; j < list.Count; j++)
                {
                    StackLayout stack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Fill
                    };
                    Label label = addElements.addLabels(list[j], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    label.HorizontalOptions = LayoutOptions.Fill;

                    // The else resets to None only when the text differs from this first phrase,
                    // and the checks after it can set Bold again. A label therefore ends bold when
                    // it matches any one of the listed phrases exactly.
                    if (label.Text.Equals("No Medical Hearing Problems"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }
                    else
                    {
                        label.FontAttributes = FontAttributes.None;
                    }
                    if (label.Text.Equals("No Medical Nose or Throat Problems"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }
                    if (label.Text.Equals("No Medical Vision Problems"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }
                    if (label.Text.Equals("No Medical Problems with Mouth"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }
                    if (label.Text.Equals("No Medical Gastrointestinal Problems"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }
                    if (label.Text.Equals("No Medical Genitourinary Problems"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }
                    if (label.Text.Equals("No Medical Cardiovascular Problems"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }
                    if (label.Text.Equals("No Reports of Pain"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }


                    int checkedIndex = checkedList.IndexOf(list[j]);
                    string source = "";
                    if (checkedIndex < 0)
                    {
                        source = "NU_check_box_Unchecked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Checked.png";
                    }

                    Image image1 = new Image()
                    {
                        Source = source,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };

                    stack.Children.Add(image1);
                    stack.GestureRecognizers.Add(radioBtn);

                    stack.Children.Add(label);
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    // iOS example with five items: j=0 goes to (0,0), j=1 to (1,0), j=2 to (2,0)
                    // and row becomes 1, then j=3 to (0,1) and j=4 to (1,1).
                    if (Device.RuntimePlatform.Equals("iOS"))
                    {
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                        if (j % 3 == 0)
                        {
                            grid.Children.Add(stack, 0, row);
                        }
                        else if (j % 3 == 1)
                        {
                            grid.Children.Add(stack, 1, row);
                        }
                        else
                        {
                            grid.Children.Add(stack, 2, row);
                            row++;
                        }
                    }
                    else
                    {
                        // Off iOS the row advances after every item, so item j ends up alone in
                        // column 0 of row j.
                        grid.Children.Add(stack, 0, row);
                        row++;
                    }
                }
                layout.Children.Add(grid);


                otherLimitation = new Entry()
                {
                    Placeholder = "Enter Here",
                    IsVisible = false
                };

                layout.Children.Add(otherLimitation);
                return layout;
            }
            catch (Exception e)
            {
                return new StackLayout();
            }
        }

        /// <summary>
        /// Puts one row per item directly inside the returned layout, with no Grid, Entry or
        /// ClassId; GetVerticalSelectedValue reads this shape. The layout and every row share the
        /// same background colour.
        /// </summary>
        public StackLayout createVerticalCheckboxGroup(List<string> list, List<string> checkedList, TapGestureRecognizer radioBtn)
        {
            try
            {
                StackLayout layout = new StackLayout()
                { HorizontalOptions = LayoutOptions.Fill,
                    BackgroundColor = Color.FromHex("#f0efed") };
                for (int j = 0; j < list.Count; j++)
                {

                    StackLayout stack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Fill,
                        BackgroundColor = Color.FromHex("#f0efed")
                    };

                    Label label = addElements.addLabels(list[j], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    label.HorizontalOptions = LayoutOptions.Fill;
                    // The size 10 passed to addLabels is overridden: 15 on every idiom except
                    // tablets, which get 16.
                    label.FontSize = 15;
                    if (Device.Idiom.Equals(TargetIdiom.Tablet))
                    {
                        label.FontSize = 16;
                    }

                    int checkedIndex = checkedList.IndexOf(list[j]);
                    string source = "";
                    if (checkedIndex < 0)
                    {
                        source = "NU_check_box_Unchecked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Checked.png";
                    }

                    Image image1 = new Image()
                    {
                        Source = source,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };

                    stack.Children.Add(image1);
                    stack.GestureRecognizers.Add(radioBtn);

                    stack.Children.Add(label);
                    // Rows are direct children in list order, which is the order
                    // GetVerticalSelectedValue returns ticked texts in.
                    layout.Children.Add(stack);
                }
                return layout;
            }
            catch (Exception e)
            {
                return new StackLayout();
            }
        }

        /// <summary>
        /// Keeps the same contract as the other limitation builders but adds no column definitions.
        /// It places three items per row on iOS and two elsewhere, and each label's font is two
        /// points below the size addLabels gave it.
        /// </summary>
        public StackLayout createCheckBoxSingleLimit(List<string> list, List<string> checkedList, Entry otherLimitation, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout layout = new StackLayout()
                {
                    HorizontalOptions = LayoutOptions.Fill
                };

                Grid grid = new Grid()
                {
                    ClassId = id,
                    ColumnSpacing = 5,
                    HorizontalOptions = LayoutOptions.Fill
                };

                int row = 0;
                for (int j = 0; j < list.Count; j++)
                {
                    StackLayout stack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Fill
                    };
                    Label label = addElements.addLabels(list[j], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    label.HorizontalOptions = LayoutOptions.Fill;
                    // Reduces whatever size the returned label already has by 2, rather than
                    // setting a fixed size.
                    label.FontSize = label.FontSize - 2;

                    int checkedIndex = checkedList.IndexOf(list[j]);
                    string source = "";
                    if (checkedIndex < 0)
                    {
                        source = "NU_check_box_Unchecked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Checked.png";
                    }

                    Image image1 = new Image()
                    {
                        Source = source,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };

                    stack.Children.Add(image1);
                    stack.GestureRecognizers.Add(radioBtn);

                    stack.Children.Add(label);
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    // With five items on iOS: (0,0), (1,0), (2,0), then (0,1), (1,1). On other
                    // platforms: (0,0), (1,0), (0,1), (1,1), (0,2).
                    if (Device.RuntimePlatform.Equals("iOS"))
                    {
                        if (j % 3 == 0)
                        {
                            grid.Children.Add(stack, 0, row);
                        }
                        else if (j % 3 == 1)
                        {
                            grid.Children.Add(stack, 1, row);
                        }
                        else
                        {
                            grid.Children.Add(stack, 2, row);
                            row++;
                        }
                    }
                    else
                    {
                        if (j % 2 == 0)
                        {
                            grid.Children.Add(stack, 0, row);
                        }
                        else if (j % 2 == 1)
                        {
                            grid.Children.Add(stack, 1, row);
                            row++;
                        }
                    }
                }
                layout.Children.Add(grid);


                // As in the other limitation builders, this Entry can be reached only through
                // child 1 of the returned layout.
                otherLimitation = new Entry()
                {
                    Placeholder = "Enter Here",
                    IsVisible = false
                };

                layout.Children.Add(otherLimitation);
                return layout;
            }
            catch (Exception e)
            {
                return new StackLayout();
            }
        }

        /// <summary>
        /// Returns the label text of each ticked row in child order; a layout with no children
        /// gives an empty list.
        /// </summary>
        public async Task<List<string>> GetTreatmentSelectedValue(StackLayout checkLayout)
        {
            List<string> limitations = new List<string>();
            for (int i = 0; i < checkLayout.Children.Count; i++)
            {
                // Expects the layout built by Treatments_Treat.createCheckboxGroup: each child is a
                // row whose first child is a StackLayout holding the checkbox image and label. Any
                // other shape throws an InvalidCastException or an index error here, and nothing
                // in the method catches it.
                StackLayout st = (StackLayout)((StackLayout)checkLayout.Children[i]).Children[0];
                Image image = (Image)st.Children[0];
                Label label = (Label)st.Children[1];
                // Assigning a file-name string to Image.Source creates a FileImageSource, whose
                // ToString is "File: " followed by the file name. Only rows built with the checked
                // picture match here; any other source reads as unticked.
                if (image.Source.ToString().Equals("File: NU_check_box_Checked.png")) 
                {
                    limitations.Add(label.Text); 
                }
            }

            return limitations;
        }



        /// <summary>
        /// Reads layouts whose child 0 is a Grid, as built by the two-column, three-column,
        /// single-limit and disabled builders. Grid.Children keeps insertion order, so ticked texts
        /// come back in list order whatever cell they sit in. Throws if child 0 is missing or is
        /// not a Grid, or if a cell is not an image-then-label StackLayout.
        /// </summary>
        public async Task<List<string>> GetSelectedValue(StackLayout checkLayout)
        {
            List<string> limitations = new List<string>();

            // The Entry at child 1 is not read here; GetOtherLimitations fetches it separately.
            Grid grid = (Grid)checkLayout.Children[0]; 
            for (int i = 0; i < grid.Children.Count; i++)
            {
                StackLayout st = (StackLayout)grid.Children[i];
                Image image = (Image)st.Children[0];
                Label label = (Label)st.Children[1];
                if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    limitations.Add(label.Text);
                }

            }
            return limitations;
        }



        /// <summary>
        /// Reads layouts whose direct children are the rows, as returned by
        /// createVerticalCheckboxGroup and createCheckboxGroupOne, and returns ticked texts in row
        /// order.
        /// </summary>
        public async Task<List<string>> GetVerticalSelectedValue(StackLayout checkLayout)
        {
            List<string> limitations = new List<string>();
            for (int i = 0; i < checkLayout.Children.Count; i++)
            {
                StackLayout st = (StackLayout)checkLayout.Children[i];
                Image image = (Image)st.Children[0];
                Label label = (Label)st.Children[1];
                if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    limitations.Add(label.Text); 
                }
            }

            return limitations;
        }



        /// <summary>
        /// Expects the hidden Entry at child 1, which the three limitation builders add. The
        /// disabled builder's layout has only one child, so calling this on it throws. Returns an
        /// empty string when the text is null, empty or whitespace, and otherwise the text
        /// untrimmed.
        /// </summary>
        public async Task<string> GetOtherLimitations(StackLayout checkLayout)
        {
            string Text = "";

            Entry otherLimitation = (Entry)checkLayout.Children[1];
            if (!string.IsNullOrWhiteSpace(otherLimitation.Text))
            {
                Text = otherLimitation.Text;
            }

            return Text;
        }

        /// <summary>
        /// Builds one header row per list item, each followed by a Grid holding the whole subList
        /// as indented sub-rows. All of them sit inside a StackLayout tagged with id, placed at
        /// child 0 of the result. GetSelectedValueMultiple, the SOB readers and the sub-group
        /// readers step through this header-then-Grid order two at a time. Returns null rather than
        /// an empty layout on any exception.
        /// </summary>
        public StackLayout createCheckboxSubGroup(List<string> list, List<string> checkedList,
            List<string> subList, List<string> subChecked, TapGestureRecognizer radioBtn, string id)
        {
            try
            {
                StackLayout layout = new StackLayout();
                // This id becomes the ClassId the SOB readers compare with "sobActivity"; a null
                // id makes those readers throw when they call Equals on it.
                StackLayout groupStack = new StackLayout()
                {
                    ClassId = id
                }; 

                for (int j = 0; j < list.Count; j++)
                {
                    StackLayout stack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal
                    };
                    Label label = addElements.addLabels(list[j], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    label.HorizontalOptions = LayoutOptions.Fill;

                    int checkedIndex = checkedList.IndexOf(list[j]);
                    string source = "";
                    if (checkedIndex < 0)
                    {
                        source = "NU_check_box_Unchecked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Checked.png";
                    }

                    Image image1 = new Image()
                    {
                        Source = source,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };

                    stack.Children.Add(image1);
                    stack.GestureRecognizers.Add(radioBtn);

                    stack.Children.Add(label);

                    // Starts hidden and is shown only when one of its sub-items is found in
                    // subChecked.
                    Grid subGrid = new Grid();
                    subGrid.IsVisible = false;
                    // Every header gets the same subList checked against the same subChecked, so
                    // ticks and visibility come out identical under every header. Example: subList
                    // ["Right Ear","Left Ear"] with subChecked ["Left Ear"] gives every header a
                    // visible Grid with Left Ear ticked.
                    for (int i = 0; i < subList.Count; i++)
                    {
                        StackLayout subStack = new StackLayout()
                        {
                            Orientation = StackOrientation.Horizontal
                        };
                        subStack.Margin = new Thickness(10, 0, 0, 0);

                        Label sublabel = addElements.addLabels(subList[i], "#000000", 10);
                        sublabel.VerticalTextAlignment = TextAlignment.Center;
                        sublabel.HorizontalOptions = LayoutOptions.Fill;

                        int subCheckedIndex = subChecked.IndexOf(subList[i]);

                        try
                        {
                            if (subCheckedIndex < 0)
                            {
                                source = "NU_check_box_Unchecked.png";
                            }
                            else if (subCheckedIndex >= 0)
                            {
                                source = "NU_check_box_Checked.png";
                                // Set on a ticked sub-item and not reset afterwards, so one ticked
                                // sub-item is enough to show the whole Grid.
                                subGrid.IsVisible = true;
                            }
                            else
                            {
                                source = "NU_check_box_Unchecked.png";
                            }
                        }
                        catch (Exception e)
                        {
                            source = "NU_check_box_Unchecked.png";
                        }

                        Image image2 = new Image()
                        {
                            Source = source,
                            WidthRequest = 20,
                            HeightRequest = 20
                        };

                        subStack.Children.Add(image2);
                        subStack.GestureRecognizers.Add(radioBtn);

                        subStack.Children.Add(sublabel);
                        // Each sub-item takes column i of row 0, so sub-items sit side by side on
                        // a single line however many there are.
                        subGrid.Children.Add(subStack, i, 0);
                    }
                    // The header must be added before its Grid; readers take each even index as a
                    // header and the next index as its Grid.
                    groupStack.Children.Add(stack);
                    groupStack.Children.Add(subGrid);
                }

                layout.Children.Add(groupStack);

                return layout;
            }
            catch (Exception e)
            {
                // Callers get null here, unlike the empty layout the grid builders return.
                return null;
            }
        }


        /// <summary>
        /// Walks the header/Grid pairs from createCheckboxSubGroup. i lands on a header, the inner
        /// increment moves it to that header's Grid, and the loop increment moves it to the next
        /// header. An odd child count throws on the missing Grid. Unticked headers are skipped
        /// together with any ticks under them.
        /// </summary>
        public async Task<List<EarLimitations>> GetSelectedValueMultiple(StackLayout checkLayout)
        {
            List<EarLimitations> limitations = new List<EarLimitations>();
            // Child 0 of the built layout is the id-tagged group StackLayout holding the
            // alternating children.
            StackLayout stackLayout = (StackLayout)checkLayout.Children[0];
            for (int i = 0; i < stackLayout.Children.Count; i ++)
            {
                StackLayout subLayout = (StackLayout)stackLayout.Children[i];
                i++;
                Grid grid = (Grid)stackLayout.Children[i];
                Image image = (Image)subLayout.Children[0];
                Label label = (Label)subLayout.Children[1];
                if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    EarLimitations limitation = new EarLimitations();
                    limitation.limitationName = label.Text;

                    // Contains is case-sensitive and matches anywhere, so "Other" inside a longer
                    // label also marks the entry as other, while "other" in lower case does not.
                    if (label.Text.Contains("Other"))
                    {
                        limitation.isother = "Yes"; 
                    } else
                    {
                        limitation.isother = "No";
                    }
                    // Each sub-row writes one side. A label containing "Right Ear" sets rightEar
                    // and every other label sets leftEar, to "Yes" when ticked and "No" when not.
                    // With Right Ear ticked and Left Ear unticked the result is rightEar "Yes",
                    // leftEar "No"; with more than two sub-rows, the last non-right one decides
                    // leftEar.
                    for (int j=0; j < grid.Children.Count; j++)
                    {
                        StackLayout subGrid = (StackLayout)grid.Children[j];
                        Image subGridImage = (Image)subGrid.Children[0];
                        Label subGridLabel = (Label)subGrid.Children[1];
                        if (subGridImage.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                        {
                            if (subGridLabel.Text.Contains("Right Ear"))
                            {
                                limitation.rightEar = "Yes";
                            } else
                            {
                                limitation.leftEar = "Yes";
                            }
                        } else
                        {
                            if (subGridLabel.Text.Contains("Right Ear"))
                            {
                                limitation.rightEar = "No";
                            }
                            else
                            {
                                limitation.leftEar = "No";
                            }
                        }
                    }
                    limitations.Add(limitation);
                }
            }

            return limitations;
        }

        /// <summary>
        /// Returns a cardio model in which one field, chosen by the group's ClassId, holds one
        /// CardioSOB per ticked header. It walks the header/Grid pairs the same way
        /// GetSelectedValueMultiple does.
        /// </summary>
        public async Task<Exam_Cardio_Model> GetCardioSelectedValueSob(StackLayout checkLayout)
        {
            Exam_Cardio_Model cardio = new Exam_Cardio_Model();
            List<CardioSOB> activities = new List<CardioSOB>();
            StackLayout stackLayout = (StackLayout)checkLayout.Children[0];
            for (int i = 0; i < stackLayout.Children.Count; i++)
            {
                StackLayout subLayout = (StackLayout)stackLayout.Children[i];
                i++;
                Grid grid = (Grid)stackLayout.Children[i];
                Image image = (Image)subLayout.Children[0];
                Label label = (Label)subLayout.Children[1];

                // The list collects every ticked pair, and the target field is assigned after each
                // pair. The field therefore ends up holding one entry per ticked main item.
                if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    // activity takes the last ticked sub-label in the Grid; if none is ticked it
                    // keeps whatever a new CardioSOB starts with.
                    CardioSOB cardioSOB = new CardioSOB();

                    for (int j = 0; j < grid.Children.Count; j ++)
                    {
                        StackLayout subGrid = (StackLayout)grid.Children[j];
                        Image subGridImage = (Image)subGrid.Children[0];
                        Label subGridLabel = (Label)subGrid.Children[1];
                        if (subGridImage.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                        {
                            cardioSOB.activity = subGridLabel.Text;
                        }

                    }

                    activities.Add(cardioSOB);

                }
                
                // The ClassId comes from the id passed to createCheckboxSubGroup. "sobActivity"
                // fills the with-activity list and any other value fills the without-activity
                // field. If the group has no children, the loop never runs and both fields stay as
                // the new model left them.
                if (stackLayout.ClassId.Equals("sobActivity"))
                {
                    cardio.shortnessOfBreathWithActivityList = activities.ToArray();
                } else
                {
                    cardio.shortnessOfBreathWithoutActivity = activities.ToArray();
                }


               
            }

            return cardio;
        }

        /// <summary>
        /// Pulmonary counterpart of the cardio reader; it fills shortnessOfBreathWithActivity or
        /// shortnessOfBreathWithoutActivity on an Exam_Pulmonary_Model using the same ClassId test.
        /// </summary>
        public async Task<Exam_Pulmonary_Model> GetPulmonarySelectedValueSob(StackLayout checkLayout)
        {
            Exam_Pulmonary_Model pulmonary = new Exam_Pulmonary_Model();
            List<PulmonarySOB> activities = new List<PulmonarySOB>();
            StackLayout stackLayout = (StackLayout)checkLayout.Children[0];
            for (int i = 0; i < stackLayout.Children.Count; i++)
            {
                StackLayout subLayout = (StackLayout)stackLayout.Children[i];
                i++;
                Grid grid = (Grid)stackLayout.Children[i];
                Image image = (Image)subLayout.Children[0];
                Label label = (Label)subLayout.Children[1];

                // Follows the same logic as the cardio reader: the assigned array holds every
                // ticked pair so far.
                if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    PulmonarySOB pulmonarySOB = new PulmonarySOB();

                    for (int j = 0; j < grid.Children.Count; j++)
                    {
                        StackLayout subGrid = (StackLayout)grid.Children[j];
                        Image subGridImage = (Image)subGrid.Children[0];
                        Label subGridLabel = (Label)subGrid.Children[1];
                        if (subGridImage.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                        {
                            // The last ticked sub-label wins, as in the cardio reader.
                            pulmonarySOB.activity = subGridLabel.Text;
                        }

                    }

                    activities.Add(pulmonarySOB);

                }

                if (stackLayout.ClassId.Equals("sobActivity"))
                {
                    pulmonary.shortnessOfBreathWithActivity = activities.ToArray();
                }
                else
                {
                    pulmonary.shortnessOfBreathWithoutActivity = activities.ToArray();
                }



            }

            return pulmonary;
        }

        /// <summary>
        /// Works like createCheckboxSubGroup, except that the ticked state is encoded in each
        /// string rather than in separate lists, and sub-Grids always start hidden. With
        /// addSubgroup false every sub-Grid stays empty; with isOther true the sub-Grids are left
        /// out entirely. Returns null on any exception.
        /// </summary>
        public StackLayout createCheckboxSubGroup2(List<string> list,
           List<string> subList, TapGestureRecognizer radioBtn, string id, bool addSubgroup, bool isOther)
        {
            try
            {
                StackLayout layout = new StackLayout();
                StackLayout groupStack = new StackLayout()
                {
                    ClassId = id
                };

                for (int j = 0; j < list.Count; j++)
                {
                    StackLayout stack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal
                    };

                    // Entries are "text,state": "Stairs,Checked" gives a ticked Stairs row, and
                    // "Stairs,No" an unticked one. Text containing a comma is cut at the first
                    // comma, and the next segment is taken as the state. An entry with no comma
                    // throws on parts[1], which makes the whole method return null.
                    string[] parts = list[j].Split(',');

                    Label label = addElements.addLabels(parts[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;


                    string source = "";
                    // Exact, case-sensitive match: only "Checked" ticks the row, so "checked" or "
                    // Checked" with a leading space leave it unticked.
                    if (parts[1].Equals("Checked"))
                    {
                        source = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Unchecked.png";
                    }

                    Image image1 = new Image()
                    {
                        Source = source,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };

                    stack.Children.Add(image1);

                    if (!isOther)
                    { 
                        stack.GestureRecognizers.Add(radioBtn);
                    } else
                    {
                        stack.GestureRecognizers.Add(radioBtn);
                    }

                    stack.Children.Add(label);

                    Grid subGrid = new Grid();
                    // Hidden at start whatever the sub-item states are.
                    subGrid.IsVisible = false;

                    if (addSubgroup)
                    {
                        for (int i = 0; i < subList.Count; i++)
                        {
                            StackLayout subStack = new StackLayout()
                            {
                                Orientation = StackOrientation.Horizontal
                            };
                            subStack.Margin = new Thickness(10, 0, 0, 0);
                            // Sub-entries use the same "text,state" format and fail the same way
                            // when the comma is missing.
                            string[] subParts = subList[i].Split(',');

                            Label sublabel = addElements.addLabels(subParts[0], "#000000", 10);
                            sublabel.VerticalTextAlignment = TextAlignment.Center;

                            var source2 = "";
                            if (subParts[1].Equals("Checked"))
                            {
                                source2 = "NU_check_box_Checked.png";
                            }
                            else
                            {
                                source2 = "NU_check_box_Unchecked.png";
                            }

                            Image image2 = new Image()
                            {
                                Source = source2,
                                WidthRequest = 20,
                                HeightRequest = 20
                            };

                            subStack.Children.Add(image2);
                            subStack.GestureRecognizers.Add(radioBtn);

                            subStack.Children.Add(sublabel);
                            // Unlike createCheckboxSubGroup, a ticked sub-item here does not make
                            // the Grid visible.
                            subGrid.Children.Add(subStack, i, 0);
                        }
                    }
                    groupStack.Children.Add(stack);
                    // With isOther the group holds only header rows, so it no longer alternates
                    // with Grids and the readers that step by two cannot read it.
                    if (!isOther)
                    {
                        groupStack.Children.Add(subGrid);
                    }

                }

                layout.Children.Add(groupStack);

                return layout;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a single column of rows directly inside a StackLayout tagged with id, each with
        /// an 8-unit bottom margin. It uses the same "text,state" strings as
        /// createCheckboxSubGroup2, and GetVerticalSelectedValue reads it. Returns null on any
        /// exception, such as an entry without a comma.
        /// </summary>
        public StackLayout createCheckboxGroupOne(List<string> list, TapGestureRecognizer radioBtn, string id)
        {
            try
            {

                StackLayout layout = new StackLayout()
                {
                    ClassId = id
                };

                for (int j = 0; j < list.Count; j++)
                {

                    StackLayout stack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal
                    };
                    stack.Margin = new Thickness(0, 0, 0, 8);
                    string[] parts = list[j].Split(',');

                    Label label = addElements.addLabels(parts[0], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    // Compared after splitting, so only the part before the comma has to equal
                    // this text for the label to be bold.
                    if (label.Text.Equals("No Medical Mobility Problems"))
                    {
                        label.FontAttributes = FontAttributes.Bold;
                    }

                    string source = "";
                    if (parts[1].Equals("Checked"))
                    {
                        source = "NU_check_box_Checked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Unchecked.png";
                    }

                    Image image1 = new Image()
                    {
                        Source = source,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };

                    stack.Children.Add(image1);
                    stack.GestureRecognizers.Add(radioBtn);
                    stack.Children.Add(label);
                    
                    layout.Children.Add(stack);
                }

                return layout;
            }
            catch (Exception e)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the ticked sub-labels under ticked headers only, header by header in order;
        /// ticks under unticked headers are ignored. createCheckboxSubGroup repeats one subList
        /// under every header, so the same text can appear once per ticked header. Two ticked
        /// headers, each with Left Ear ticked, give ["Left Ear","Left Ear"].
        /// </summary>
        public async Task<List<string>> GetSubGroupValueSelected(StackLayout checkLayout)
        {
            List<string> limitations = new List<string>();


            StackLayout stackLayout = (StackLayout)checkLayout.Children[0];
            for (int i = 0; i < stackLayout.Children.Count; i ++)
            {
                StackLayout subLayout = (StackLayout)stackLayout.Children[i];
                i++;
                Grid grid = (Grid)stackLayout.Children[i];

                Image image = (Image)subLayout.Children[0];
                Label label = (Label)subLayout.Children[1];
                   

                if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    for (int j = 0; j < grid.Children.Count; j++)
                    {
                        StackLayout subGrid = (StackLayout)grid.Children[j];
                        Image subGridImage = (Image)subGrid.Children[0];
                        Label subGridLabel = (Label)subGrid.Children[1];
                        if (subGridImage.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                        {
                            limitations.Add(subGridLabel.Text);
                        }

                    }
                }

            }
            return limitations;
        }

        /// <summary>
        /// Returns only the ticked header texts. The Grid is cast but not read, yet an odd child
        /// count or a non-Grid at an odd index still throws.
        /// </summary>
        public async Task<List<string>> GetSubGroupHeadingValue(StackLayout checkLayout)
        {
            List<string> limitations = new List<string>();
             
            StackLayout stackLayout = (StackLayout)checkLayout.Children[0];
            for (int i = 0; i < stackLayout.Children.Count; i++)
            {
                StackLayout subLayout = (StackLayout)stackLayout.Children[i];
                i++;
                Grid grid = (Grid)stackLayout.Children[i];

                Image image = (Image)subLayout.Children[0];
                Label label = (Label)subLayout.Children[1];

                if (image.Source.ToString().Equals("File: NU_check_box_Checked.png"))
                {
                    limitations.Add(label.Text);
                }
            }
            return limitations;
        }


        /// <summary>
        /// Uses the same grid placement as the limitation builders: three per row on iOS, two
        /// elsewhere. It adds no tap recognizer, ClassId or Entry, so rows show their starting
        /// state and cannot be toggled here. GetSelectedValue reads it, but GetOtherLimitations
        /// throws on it because child 1 does not exist.
        /// </summary>
        public StackLayout createCheckboxGroupDisabled(List<string> list, List<string> checkedList)
        {
            try
            {
                StackLayout layout = new StackLayout()
                { HorizontalOptions = LayoutOptions.Fill
                };

                Grid grid = new Grid()
                {
                    ColumnSpacing = 5,
                    HorizontalOptions = LayoutOptions.Fill
                };

                int row = 0;
                for (int j = 0; j < list.Count; j++)
                {
                    StackLayout stack = new StackLayout()
                    {
                        Orientation = StackOrientation.Horizontal,
                        HorizontalOptions = LayoutOptions.Fill
                    };
                    Label label = addElements.addLabels(list[j], "#000000", 10);
                    label.VerticalTextAlignment = TextAlignment.Center;
                    label.HorizontalOptions = LayoutOptions.Fill;


                    int checkedIndex = checkedList.IndexOf(list[j]);
                    string source = "";
                    if (checkedIndex < 0)
                    {
                        source = "NU_check_box_Unchecked.png";
                    }
                    else
                    {
                        source = "NU_check_box_Checked.png";
                    }

                    Image image1 = new Image()
                    {
                        Source = source,
                        WidthRequest = 20,
                        HeightRequest = 20
                    };

                    // No recognizer is attached between image and label, unlike every other
                    // builder.
                    stack.Children.Add(image1);

                    stack.Children.Add(label);
                    grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                    // iOS example with four items: (0,0), (1,0), (2,0), then (0,1). Elsewhere:
                    // (0,0), (1,0), (0,1), (1,1).
                    if (Device.RuntimePlatform.Equals("iOS"))
                    {
                        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) });
                        if (j % 3 == 0)
                        {
                            grid.Children.Add(stack, 0, row);
                        }
                        else if (j % 3 == 1)
                        {
                            grid.Children.Add(stack, 1, row);
                        }
                        else
                        {
                            grid.Children.Add(stack, 2, row);
                            row++;
                        }
                    }
                    else
                    {

                        if (j % 2 == 0)
                        {
                            grid.Children.Add(stack, 0, row);
                        }
                        else if (j % 2 == 1)
                        {
                            grid.Children.Add(stack, 1, row);
                            row++;
                        }
                    }
                }
                layout.Children.Add(grid);
                return layout;
            }
            catch (Exception e)
            {
                // Returns an empty layout on failure, as the other grid builders do, so
                // GetSelectedValue then throws on the missing child 0.
                return new StackLayout();
            }
        } 
    }
}
