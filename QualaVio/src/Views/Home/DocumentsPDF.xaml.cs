/*
 * Builds a carousel page bound to a VMDocument view model, which receives the page's Navigation.
 */
using System;
using System.IO.Compression;
using System.Net.Http;
using System.Net.Http.Headers;
using QualaVio.Models;
using QualaVio.Services;
using Newtonsoft.Json;
using Syncfusion.DocIO.DLS;
using Syncfusion.DocIORenderer;
using Syncfusion.Pdf;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.Pdf.Parsing;
using Microsoft.WindowsAzure.MobileServices;

namespace QualaVio.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DocumentsPDF : CarouselPage
    {

        public DocumentsPDF()
        {

            try
            {
                InitializeComponent();

                VMDocument doc = new VMDocument(Navigation);
                this.BindingContext = doc;
            }
            catch (Exception ex)
            {
                // Any failure while loading the XAML or creating the view model is only written to
                // the console, so the page still opens, possibly without its binding context.
                Console.Write(ex.Message);
            }
        }


    }

}
