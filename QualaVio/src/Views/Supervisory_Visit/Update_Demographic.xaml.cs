/*
 * Builds, in code, a form for editing a client's contact details: ten labelled text entries
 * followed by a SAVE button, all inside a scrolling stack. Each label and entry pair goes through
 * createLayout, which wraps the pair in a shaded frame holding a two-column grid. That frame is
 * placed as the next auto-height row of the root grid. The counter i is the state shared by these
 * calls, so the order of the createLayout calls sets the on-screen order.
 */
using System;
using QualaVio.Models.OtherModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Supervisory_Visit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Update_Demographic : ContentPage
    {
        /// <summary>
        /// Next free row of root: createLayout places a frame at row i and then increments it, so i
        /// always equals the number of rows added so far.
        /// </summary>
        int i;
        /// <summary>
        /// These are fields rather than locals, so the text typed into each entry can be read
        /// outside the constructor.
        /// </summary>
        Entry entryAddress,entryApt,entryCity,entryState,entryZip,entryCounty,entryHomePhone,entryMobile,entryEmail,entryMarital;
        /// <summary>
        /// Holds one frame per field, one per row; root is added to parent only after all ten rows
        /// exist.
        /// </summary>
        Grid root = new Grid() { HorizontalOptions = LayoutOptions.FillAndExpand };
        /// <summary>
        /// The scroll view's content: root first, then the save button beneath it.
        /// </summary>
        StackLayout parent = new StackLayout() {Margin=new Thickness(20,20,20,0), HorizontalOptions = LayoutOptions.Fill };
        int clientIndex;
        AddElements addElements = new AddElements();
        public Update_Demographic(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // Content is set before parent is filled; because the scroll view holds this same
            // parent object, children added afterwards still appear in it.
            Content = new ScrollView { Content = parent };

            // Every field repeats one pattern: a bold, vertically centred label from addElements,
            // a new entry stored in its field, then createLayout. For example, Address lands in
            // row 0 and Marital Status in row 9.
            Label label = addElements.addLabels("Address","#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryAddress = new Entry { Placeholder = "Enter here"};
            createLayout(label, entryAddress);
            label = addElements.addLabels("Apt","#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryApt = new Entry { Placeholder = "Enter here"};
            createLayout(label, entryApt);
            label = addElements.addLabels("City","#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryCity = new Entry { Placeholder = "Enter here" };
            createLayout(label, entryCity);
            label = addElements.addLabels("State","#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryState = new Entry { Placeholder = "Enter here" };
            createLayout(label, entryState);
            label = addElements.addLabels("Zip","#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryZip = new Entry { Placeholder = "Enter here" };
            createLayout(label, entryZip);
            label = addElements.addLabels("County","#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryCounty = new Entry { Placeholder = "Enter here" };
            createLayout(label, entryCounty);
            label = addElements.addLabels("Home Phone","#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryHomePhone = new Entry { Placeholder = "Enter here" };
            createLayout(label, entryHomePhone);
            label = addElements.addLabels("Cell Phone","#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryMobile = new Entry { Placeholder = "Enter here" };
            createLayout(label, entryMobile);
            label = addElements.addLabels("Email","#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryEmail = new Entry { Placeholder = "Enter here" };
            createLayout(label, entryEmail);
            label = addElements.addLabels("Marital Status","#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            entryMarital = new Entry { Placeholder = "Enter here" };
            createLayout(label, entryMarital);
            // Added after all ten rows so the form sits above the button that follows.
            parent.Children.Add(root);



            Button Addbtn = new Button { Text = "SAVE", FontAttributes = FontAttributes.Bold };
            Addbtn.TextColor = Color.White;
            // Medium named size by default; on iOS it is replaced by Large below.
            Addbtn.FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button));
            Addbtn.BackgroundColor = Color.FromHex("#FF5A09");
            Addbtn.Margin = new Thickness(10, 20, 10, 10);
            Addbtn.HorizontalOptions = LayoutOptions.Fill;
            Addbtn.HeightRequest = 50;
            // Compares against the literal platform name; any other platform keeps the Medium
            // size.
            if (Device.RuntimePlatform == "iOS")
            {
                Addbtn.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Button));
            }

            Addbtn.Clicked += Addbtn_Clicked;
            parent.Children.Add(Addbtn);
         
        
        }

        void Addbtn_Clicked(object sender, EventArgs e)
        {
        }



        /// <summary>
        /// Adds one row to root and returns its frame, which is already in root when returned; the
        /// callers here ignore the return value. Both arguments are cast to View, so passing a
        /// non-View throws InvalidCastException there, after the row definition has already been
        /// added.
        /// </summary>
        public Frame createLayout(object child1, object child2)
        {
            // The row definition is added before placement so that row i exists with auto height
            // when the frame goes into it.
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            Frame layout_frame = new Frame
            {
                BackgroundColor = Color.FromHex("#f0efed"),
                BorderColor = Color.FromHex("#f0efed"),
                CornerRadius = 0,
                HasShadow = false,
                Padding = new Thickness(0),

            };

            Grid detailsgrid = new Grid { HorizontalOptions = LayoutOptions.Fill, VerticalOptions = LayoutOptions.Center };
            // Two equal star columns split the width in half, with the label on the left and the
            // entry on the right.
            detailsgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            detailsgrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            detailsgrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });

            detailsgrid.Children.Add((View)child1, 0, 0);
            detailsgrid.Children.Add((View)child2, 1, 0);
            layout_frame.Content = detailsgrid;

            // Column 0, row i of root; incrementing i afterwards keeps the next frame from landing
            // on the same row.
            root.Children.Add(layout_frame, 0, i);
            i++;
            return layout_frame;
        }
    }
}
