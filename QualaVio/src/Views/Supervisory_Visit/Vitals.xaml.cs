/*
 * Builds the vitals page in code as a single grid inside a scroll view, with an instruction label
 * in one row and a blood pressure row beneath it. The blood pressure row holds a heading over a
 * line with a systolic entry, a slash, a diastolic entry and a unit label. Each block adds an
 * auto-height row definition, places itself at row i and then increments i.
 */
using QualaVio.Models.OtherModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Supervisory_Visit
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Vitals : ContentPage
    {
        /// <summary>
        /// i starts at 0, so the instruction label takes row 0 and the blood pressure block takes
        /// row 1.
        /// </summary>
        int clientIndex,i;
        AddElements addElements = new AddElements();
        /// <summary>
        /// Systolic and diastolic entries are kept as fields, so their text can be read outside the
        /// constructor.
        /// </summary>
        Entry mmBP,hgBp;
        Grid root = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
        /// <summary>
        /// Read once, when the entries are created; assigning new strings to these fields later
        /// does not change the entries' Text.
        /// </summary>
        string strBpReadingSys = "";
        string strBpReadingDia = "";
        public Vitals(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            Label label = addElements.addLabels("If client refuses any vital signs, please put an 'R' in the space for that vital sign. If client is notdiabetic, write 'N/A' in the space for glucose.", "#000000", 10);
            label.VerticalTextAlignment = TextAlignment.Center;
            label.FontAttributes = FontAttributes.Bold;
            label.Margin = new Thickness(20, 10, 20, 0);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(label,0,i);
            i++;


            StackLayout bloodPressureLayout = new StackLayout();
            Label Bp = addElements.addLabels("Blood Pressure","#000000", 10);
            // Three points larger than whatever size addLabels gave the heading.
            Bp.FontSize = Bp.FontSize + 3;
            Bp.FontAttributes = FontAttributes.Bold;
            bloodPressureLayout.Children.Add(Bp);
            // Horizontal, so the SYS / DIA mm/hg parts read on one line, indented 10 from the
            // left.
            StackLayout bpLayout = new StackLayout { Margin=new Thickness(10,0,0,0),Orientation = StackOrientation.Horizontal };
            mmBP = new Entry { Placeholder = "SYS", WidthRequest = 100 ,Text=strBpReadingSys};
            hgBp = new Entry { Placeholder = "DIA",WidthRequest = 100 ,Text=strBpReadingDia};
            label = addElements.addLabels(" / ","#000000", 11);
            bpLayout.Children.Add(mmBP);
            bpLayout.Children.Add(label);
            bpLayout.Children.Add(hgBp);
            label = addElements.addLabels(" mm/hg ","#000000", 11);
            bpLayout.Children.Add(label);
            bloodPressureLayout.Children.Add(bpLayout);
            root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            root.Children.Add(bloodPressureLayout, 0, i);
            i++;
             
            // Set last, once root holds both rows.
            Content = new ScrollView { Content = root };
        }
    }
}
