/*
 * Presents a client's head and skin examination as three tabs, ENT, Eyes and Skin, each created
 * with the same client index and added in that order. The page records a Segment screen view when
 * it is constructed and uses Android's bottom tab bar.
 */
using Segment;
using System;

using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using TabbedPage = Xamarin.Forms.TabbedPage;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Utils;
using QualaVio.Views.Home;
using QualaVio.Views.Assessments.Recurring_Assessments.Examination.HeadSkin;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Head_Skin : TabbedPage
    {
        public Head_Skin(int clientIndex)
        {
            // This runs first so the XAML is loaded before Title is set and before the tabs are
            // appended after any children the XAML declares.
            InitializeComponent();
            Analytics.Client.Screen(Settings.MobilePhone, "Head and Skin Screen", new Segment.Model.Properties() { { "type", "QualaVio App" } });
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            Title = "Head Skin";
            Children.Add(new ENT(clientIndex) { IconImageSource = "n_ent.png", Padding = 0, Title = "ENT" });
            Children.Add(new Eyes(clientIndex) { IconImageSource = "n_eyes.png", Padding = 0, Title = "Eyes" });
            Children.Add(new Skin(clientIndex) { IconImageSource = "n_skin.png", Padding = 0, Title = "Skin" });

        }
        private void OnClick(object sender, EventArgs e)
        {
            Application.Current.MainPage = new profileHome();
        }
    }
}
