/*
 * Records an "Awful" answer for one of the rows numbered 6 to 14 in the head and skin examination
 * page, with one event handler per row. Each handler writes "Awful" into that row's string field
 * and resets the row's five face icons, so only the awful face shows its image without the
 * "_first" suffix. The string fields and icon controls are members of the partial Skin class, and
 * the handlers only overwrite them. Any exception during these updates is sent to Segment
 * analytics under the phone number in Settings, and then raised again.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using QualaVio.Models;
using System.Net.Http;
using Newtonsoft.Json;
using Syncfusion.SfSchedule.XForms;
using System.Linq;
using QualaVio.Utils;
using Segment;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.HeadSkin
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Skin : ContentPage
    {
        /// <summary>
        /// Handler for row 6: stores "Awful" in strHandRight and makes the awful face the only icon
        /// of row 6 without the "_first" image.
        /// </summary>
        void MoodAwful6(object sender, EventArgs args)
        {
            // The try covers only the field write and the five image assignments, so the catch can
            // only see failures from those steps.
            try
            {
                // The field is overwritten without being checked, so tapping again keeps "Awful",
                // and an earlier answer for this row is replaced.
                strHandRight = "Awful";
                // The tapped face gets its plain image, awful.png.
                icon_awful_mood6.Source = "awful.png";
                // The other four faces get their "_first" images. For example, if smile was chosen
                // on row 6, smile_first.png replaces its image here, so only one face per row
                // looks chosen.
                icon_smile_mood6.Source = "smile_first.png";
                icon_good_mood6.Source = "good_first.png";
                icon_meh_mood6.Source = "meh_first.png";
                icon_bad_mood6.Source = "Bad_first.png";
            }
            catch (Exception ex) // Most exceptions inherit from base Exception class
            {
                // The event is tracked under Settings.MobilePhone as the user id, with the stack
                // trace, the message and the label "Pain" as properties. The property keys end in
                // a space, and reports that query them must match that exactly.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("Exception ", ex.StackTrace)
                .Add("Exception Message ", ex.Message)
                .Add("Exception Class ", "Pain"));
                // Raising the exception again means the failure still reaches the caller after it
                // has been tracked, instead of being hidden by the logging.
                throw ex;

            }
        }
        /// <summary>
        /// Handler for row 7: same steps as row 6, but the answer goes to strHandLeft and the icons
        /// changed are the mood7 set.
        /// </summary>
        void MoodAwful7(object sender, EventArgs args)
        {
            try
            {
                // Only strHandLeft changes here. The row 6 answer and the other rows' fields are
                // not touched.
                strHandLeft = "Awful";
                icon_awful_mood7.Source = "awful.png";
                icon_smile_mood7.Source = "smile_first.png";
                icon_good_mood7.Source = "good_first.png";
                icon_meh_mood7.Source = "meh_first.png";
                icon_bad_mood7.Source = "Bad_first.png";
            }
            catch (Exception ex) // Most exceptions inherit from base Exception class
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("Exception ", ex.StackTrace)
                .Add("Exception Message ", ex.Message)
                .Add("Exception Class ", "Pain"));
                throw ex;

            }
        }
        /// <summary>
        /// Handler for row 8: writes strKneeRight and swaps the mood8 icons. Each handler is bound
        /// to its own numbered set of icons, so tapping one row never changes another row's images.
        /// </summary>
        void MoodAwful8(object sender, EventArgs args)
        {
            try
            {
                strKneeRight = "Awful";
                icon_awful_mood8.Source = "awful.png";
                icon_smile_mood8.Source = "smile_first.png";
                icon_good_mood8.Source = "good_first.png";
                icon_meh_mood8.Source = "meh_first.png";
                icon_bad_mood8.Source = "Bad_first.png";
            }
            catch (Exception ex) // Most exceptions inherit from base Exception class
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("Exception ", ex.StackTrace)
                .Add("Exception Message ", ex.Message)
                .Add("Exception Class ", "Pain"));
                throw ex;

            }
        }
        /// <summary>
        /// Handler for row 9: writes strKneeLeft and updates the mood9 icons, with the same catch,
        /// track and rethrow path as the other handlers.
        /// </summary>
        void MoodAwful9(object sender, EventArgs args)
        {
            try
            {
                strKneeLeft = "Awful";
                icon_awful_mood9.Source = "awful.png";
                icon_smile_mood9.Source = "smile_first.png";
                icon_good_mood9.Source = "good_first.png";
                icon_meh_mood9.Source = "meh_first.png";
                icon_bad_mood9.Source = "Bad_first.png";
            }
            catch (Exception ex) // Most exceptions inherit from base Exception class
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("Exception ", ex.StackTrace)
                .Add("Exception Message ", ex.Message)
                .Add("Exception Class ", "Pain"));
                throw ex;

            }
        }
        /// <summary>
        /// Handler for row 10: writes strFootRight and sets the mood10 icons, so the awful face
        /// shows awful.png and the other four show their "_first" images.
        /// </summary>
        void MoodAwful10(object sender, EventArgs args)
        {
            try
            {
                strFootRight = "Awful";
                icon_awful_mood10.Source = "awful.png";
                icon_smile_mood10.Source = "smile_first.png";
                icon_good_mood10.Source = "good_first.png";
                icon_meh_mood10.Source = "meh_first.png";
                icon_bad_mood10.Source = "Bad_first.png";
            }
            catch (Exception ex) // Most exceptions inherit from base Exception class
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("Exception ", ex.StackTrace)
                .Add("Exception Message ", ex.Message)
                .Add("Exception Class ", "Pain"));
                throw ex;

            }
        }
        /// <summary>
        /// Handler for row 11: writes strFootLeft and updates the mood11 icons.
        /// </summary>
        void MoodAwful11(object sender, EventArgs args)
        {
            try
            {
                strFootLeft = "Awful";
                icon_awful_mood11.Source = "awful.png";
                icon_smile_mood11.Source = "smile_first.png";
                icon_good_mood11.Source = "good_first.png";
                icon_meh_mood11.Source = "meh_first.png";
                icon_bad_mood11.Source = "Bad_first.png";
            }
            catch (Exception ex) // Most exceptions inherit from base Exception class
            {

                // The tracked properties are the same as in every other handler, including the
                // "Pain" label, so a report cannot tell from the label which row failed.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("Exception ", ex.StackTrace)
                .Add("Exception Message ", ex.Message)
                .Add("Exception Class ", "Pain"));
                throw ex;

            }
        }
        /// <summary>
        /// Handler for row 12: stores "Awful" in strBack and swaps the mood12 icons.
        /// </summary>
        void MoodAwful12(object sender, EventArgs args)
        {
            try
            {
                strBack = "Awful";
                icon_awful_mood12.Source = "awful.png";
                icon_smile_mood12.Source = "smile_first.png";
                icon_good_mood12.Source = "good_first.png";
                icon_meh_mood12.Source = "meh_first.png";
                icon_bad_mood12.Source = "Bad_first.png";
            }
            catch (Exception ex) // Most exceptions inherit from base Exception class
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("Exception ", ex.StackTrace)
                .Add("Exception Message ", ex.Message)
                .Add("Exception Class ", "Pain"));
                throw ex;
            }
        }
        /// <summary>
        /// Handler for row 13: writes strHipsRight and updates the mood13 icons.
        /// </summary>
        void MoodAwful13(object sender, EventArgs args)
        {
            try
            {
                strHipsRight = "Awful";
                icon_awful_mood13.Source = "awful.png";
                icon_smile_mood13.Source = "smile_first.png";
                icon_good_mood13.Source = "good_first.png";
                icon_meh_mood13.Source = "meh_first.png";
                icon_bad_mood13.Source = "Bad_first.png";
            }
            catch (Exception ex) // Most exceptions inherit from base Exception class
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("Exception ", ex.StackTrace)
                .Add("Exception Message ", ex.Message)
                .Add("Exception Class ", "Pain"));
                throw ex;

            }
        }
        /// <summary>
        /// Handler for row 14: writes strHipsLeft and swaps the mood14 icons. This is the highest
        /// row number handled here.
        /// </summary>
        void MoodAwful14(object sender, EventArgs args)
        {
            try
            {
                strHipsLeft = "Awful";
                icon_awful_mood14.Source = "awful.png";
                icon_smile_mood14.Source = "smile_first.png";
                icon_good_mood14.Source = "good_first.png";
                icon_meh_mood14.Source = "meh_first.png";
                icon_bad_mood14.Source = "Bad_first.png";
            }
            catch (Exception ex) // Most exceptions inherit from base Exception class
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Segment.Model.Properties()
                .Add("Exception ", ex.StackTrace)
                .Add("Exception Message ", ex.Message)
                .Add("Exception Class ", "Pain"));
                // As in the other handlers, the exception goes back to the caller after tracking,
                // so the tap's event dispatch still sees the failure.
                throw ex;

            }
        }
    }
}
