/*
 * Shows a client's digestion examination as three bottom tabs, Mouth, Gastrointestinal and
 * Genitourinary, each built with the same client index. OnClick leaves this tabbed page and the
 * pages under it by making a new profileHome the application's root page.
 */
using QualaVio.Views.Assessments.Recurring_Assessments.Examination.Digestion;
using Segment;
using System;

using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using TabbedPage = Xamarin.Forms.TabbedPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Mouth_Condition = QualaVio.Views.Assessments.Recurring_Assessments.Examination.Digestion.Mouth_Condition;
using QualaVio.Utils;
using QualaVio.Views.Home;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Digestion_Home : TabbedPage
    {
        private int clientIndex;
        public Digestion_Home(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            Title = "Digestion";
            // Segment's Screen call takes the user id first, here Settings.MobilePhone, then the
            // screen name, then a property bag that tags the event with the app type.
            Analytics.Client.Screen(Settings.MobilePhone, "Digestions Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            // The Mouth_Condition alias at the top ties this tab to the page in the Digestion
            // namespace.
            Children.Add(new Mouth_Condition(clientIndex) { IconImageSource = "n_mouth.png", Padding = 0, Title = "Mouth" });
            Children.Add(new Gastrointestinal(clientIndex) { IconImageSource = "n_gastrointestinal.png", Padding = 0, Title = "Gastrointestinal" });
            Children.Add(new Genitourinary(clientIndex) { IconImageSource = "n_genitourinary.png", Padding = 0, Title = "Genitourinary" });

        }
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
    }
}
