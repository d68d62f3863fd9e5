/*
 * Builds a reports screen for one client index with three tabs (digital-signature,
 * physical-signature and tag reports) and keeps the page title in step with the selected tab.
 */
using QualaVio.Views.Assessments.Print.New_Home.Digital_Reports;
using QualaVio.Views.Assessments.Print.New_Home.Physical_Reports;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Print
{
    public partial class Reports_HomeTab : Xamarin.Forms.TabbedPage
    {
        int clientIndex;
        public Reports_HomeTab(int clientIndex)
        {
            this.clientIndex = clientIndex;
            InitializeComponent();
            // Android-specific setting that moves the tab bar to the bottom of the screen.
            On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
            Title = "Reports";
            CurrentPageChanged += Tab_CurrentPageChanged;

            // Each child gets the same client index, and its Title is the key the page-change
            // handler matches on.
            this.Children.Add(new AllDigitalReports(clientIndex) { IconImageSource = "digi_sign.png", Padding = 0, Title = "Digital Signature" });
            this.Children.Add(new AllPhysicalReports(clientIndex) { IconImageSource = "physical_sign.png", Padding = 0, Title = "Physical Signature" });
            this.Children.Add(new New_Home.Download_Reports(clientIndex) { IconImageSource = "tags.png", Padding = 0, Title = "Tags" });
        }

        private void Tab_CurrentPageChanged(object sender, EventArgs e)
        {
            var selected = (Xamarin.Forms.TabbedPage)sender;
            // Any title other than the first two falls through to "Tags".
            if (selected.CurrentPage.Title.Equals("Digital Signature"))
                this.Title = "Digital Signature";
            else if (selected.CurrentPage.Title.Equals("Physical Signature"))
                this.Title = "Physical Signature";
            else
                this.Title = "Tags";
        }
    }
}
