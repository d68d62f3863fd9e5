/*
 * Handles the Meh, Bad and Awful taps on the Skin page's rows of five mood icons: Meh for rows 8
 * to 14, Bad for rows 1 to 14 and Awful for rows 1 to 5. Each row stands for one body region. Each
 * handler stores the chosen word in that region's string field, then repaints the row so only the
 * chosen icon shows its active image and the other four show their "_first" image, which makes the
 * row act like a radio group. The fields and icon controls are shared members of the partial Skin
 * class. A later tap on a row overwrites the earlier value, and any exception is sent to Segment
 * and then rethrown.
 */
using System;
using QualaVio.Utils;
using Plugin.Multilingual;
using Segment;
using Segment.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.HeadSkin
{
    public partial class Skin : ContentPage
    {
        /// <summary>
        /// Meh handler for row 8, the right knee. Its signature matches EventHandler so it can be
        /// attached to a UI event; neither sender nor args is read, so the row is fixed by which
        /// handler is wired, not by the event data.
        /// </summary>
        private void MoodMeh8(object sender, EventArgs args)
        {
            // The try block only wraps the field write and five icon assignments, so a failure
            // here comes from a missing control or image source rather than from input data.
            try
            {
                // The field gets the literal "Meh". Any code that compares these fields must use
                // the same spelling and capitalisation: "Meh", "Bad" or "Awful".
                strKneeRight = "Meh";
                // Assigning a string to Source relies on Xamarin.Forms' implicit conversion to a
                // file ImageSource, so the name must match a bundled image exactly. Only the
                // tapped icon gets its plain image; the other four in row 8 are reset to "_first"
                // images so that one choice shows at a time.
                icon_meh_mood8.Source = "meh.png";
                icon_smile_mood8.Source = "smile_first.png";
                icon_good_mood8.Source = "good_first.png";
                icon_bad_mood8.Source = "Bad_first.png";
                icon_awful_mood8.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                //SendLogToSegment
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                // Analytics.Client.Track records an "Exception" event against the user id from
                // Settings.MobilePhone. Its property keys carry a trailing space ("Exception ",
                // "Exception Message ") and must be matched exactly when querying. The "Exception
                // Class" value is the fixed label "Pain", not the name of this class. The
                // exception then propagates to the caller.
                throw ex;
            }
        }
        /// <summary>
        /// Meh handler for row 9, the left knee; same steps as row 8 but it writes strKneeLeft and
        /// repaints the mood9 icons.
        /// </summary>
        private void MoodMeh9(object sender, EventArgs args)
        {
            try
            {
                // Each region has its own field, so a Meh on row 9 never changes the right knee's
                // stored value.
                strKneeLeft = "Meh";
                icon_meh_mood9.Source = "meh.png";
                icon_smile_mood9.Source = "smile_first.png";
                icon_good_mood9.Source = "good_first.png";
                icon_bad_mood9.Source = "Bad_first.png";
                icon_awful_mood9.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                // Same Segment tracking as every handler here; the label stays "Pain" whatever row
                // failed, so the stack trace is the only way to tell the handlers apart in the
                // logs.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Meh handler for row 10, the right foot, storing into strFootRight and repainting the
        /// mood10 icons.
        /// </summary>
        private void MoodMeh10(object sender, EventArgs args)
        {
            try
            {
                // The field is set before the icons, so if an icon assignment throws, the stored
                // value already reads "Meh" while the row may still show the old selection.
                strFootRight = "Meh";
                icon_meh_mood10.Source = "meh.png";
                icon_smile_mood10.Source = "smile_first.png";
                icon_good_mood10.Source = "good_first.png";
                icon_bad_mood10.Source = "Bad_first.png";
                icon_awful_mood10.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Meh handler for row 11, the left foot, using strFootLeft and the mood11 icons.
        /// </summary>
        private void MoodMeh11(object sender, EventArgs args)
        {
            try
            {
                strFootLeft = "Meh";
                icon_meh_mood11.Source = "meh.png";
                icon_smile_mood11.Source = "smile_first.png";
                icon_good_mood11.Source = "good_first.png";
                icon_bad_mood11.Source = "Bad_first.png";
                icon_awful_mood11.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Meh handler for row 12, the back. This region has one field, strBack, with no left or
        /// right pair.
        /// </summary>
        private void MoodMeh12(object sender, EventArgs args)
        {
            try
            {
                // Repeated taps on the same icon rewrite the same value and images, so a duplicate
                // tap changes nothing visible.
                strBack = "Meh";
                icon_meh_mood12.Source = "meh.png";
                icon_smile_mood12.Source = "smile_first.png";
                icon_good_mood12.Source = "good_first.png";
                icon_bad_mood12.Source = "Bad_first.png";
                icon_awful_mood12.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Meh handler for row 13, the right hip, using strHipsRight and the mood13 icons.
        /// </summary>
        private void MoodMeh13(object sender, EventArgs args)
        {
            try
            {
                strHipsRight = "Meh";
                icon_meh_mood13.Source = "meh.png";
                icon_smile_mood13.Source = "smile_first.png";
                icon_good_mood13.Source = "good_first.png";
                icon_bad_mood13.Source = "Bad_first.png";
                icon_awful_mood13.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Meh handler for row 14, the left hip, the last row the Meh handlers cover; it uses
        /// strHipsLeft and the mood14 icons.
        /// </summary>
        private void MoodMeh14(object sender, EventArgs args)
        {
            try
            {
                strHipsLeft = "Meh";
                icon_meh_mood14.Source = "meh.png";
                icon_smile_mood14.Source = "smile_first.png";
                icon_good_mood14.Source = "good_first.png";
                icon_bad_mood14.Source = "Bad_first.png";
                icon_awful_mood14.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 1, the right shoulder. From here the Bad handlers cover all fourteen
        /// rows in the same row-to-region order as the Meh handlers.
        /// </summary>
        private void MoodBad1(object sender, EventArgs args)
        {
            try
            {
                // Stores "Bad" in the right shoulder's field, replacing whatever choice was made
                // on this row before.
                strShoulderRight = "Bad";
                // The chosen image name starts with a capital B ("Bad.png"), as does the reset
                // name "Bad_first.png". These names must match the image resources as written. The
                // meh icon now resets to "meh_first.png", because Meh is no longer the selection.
                icon_bad_mood1.Source = "Bad.png";
                icon_smile_mood1.Source = "smile_first.png";
                icon_good_mood1.Source = "good_first.png";
                icon_meh_mood1.Source = "meh_first.png";
                icon_awful_mood1.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                // On failure the same Segment event is sent and the exception is rethrown, so the
                // tap's caller still sees the error.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 2, the left shoulder, writing strShoulderLeft and repainting the
        /// mood2 icons.
        /// </summary>
        private void MoodBad2(object sender, EventArgs args)
        {
            try
            {
                strShoulderLeft = "Bad";
                icon_bad_mood2.Source = "Bad.png";
                icon_smile_mood2.Source = "smile_first.png";
                icon_good_mood2.Source = "good_first.png";
                icon_meh_mood2.Source = "meh_first.png";
                icon_awful_mood2.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 3, the right elbow, using strElbowRight and the mood3 icons.
        /// </summary>
        private void MoodBad3(object sender, EventArgs args)
        {
            try
            {
                strElbowRight = "Bad";
                icon_bad_mood3.Source = "Bad.png";
                icon_smile_mood3.Source = "smile_first.png";
                icon_good_mood3.Source = "good_first.png";
                icon_meh_mood3.Source = "meh_first.png";
                icon_awful_mood3.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 4, the left elbow, using strElbowLeft and the mood4 icons.
        /// </summary>
        private void MoodBad4(object sender, EventArgs args)
        {
            try
            {
                strElbowLeft = "Bad";
                icon_bad_mood4.Source = "Bad.png";
                icon_smile_mood4.Source = "smile_first.png";
                icon_good_mood4.Source = "good_first.png";
                icon_meh_mood4.Source = "meh_first.png";
                icon_awful_mood4.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 5, the chest, a single region like the back.
        /// </summary>
        private void MoodBad5(object sender, EventArgs args)
        {
            try
            {
                // The chest field is also written by MoodAwful5 below; whichever of the two
                // handlers runs last decides the stored value.
                strChest = "Bad";
                icon_bad_mood5.Source = "Bad.png";
                icon_smile_mood5.Source = "smile_first.png";
                icon_good_mood5.Source = "good_first.png";
                icon_meh_mood5.Source = "meh_first.png";
                icon_awful_mood5.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 6, the right hand, using strHandRight and the mood6 icons.
        /// </summary>
        private void MoodBad6(object sender, EventArgs args)
        {
            try
            {
                strHandRight = "Bad";
                icon_bad_mood6.Source = "Bad.png";
                icon_smile_mood6.Source = "smile_first.png";
                icon_good_mood6.Source = "good_first.png";
                icon_meh_mood6.Source = "meh_first.png";
                icon_awful_mood6.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 7, the left hand, using strHandLeft and the mood7 icons.
        /// </summary>
        private void MoodBad7(object sender, EventArgs args)
        {
            try
            {
                strHandLeft = "Bad";
                icon_bad_mood7.Source = "Bad.png";
                icon_smile_mood7.Source = "smile_first.png";
                icon_good_mood7.Source = "good_first.png";
                icon_meh_mood7.Source = "meh_first.png";
                icon_awful_mood7.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 8, the right knee. It shares strKneeRight with MoodMeh8 above, so
        /// those two taps overwrite each other.
        /// </summary>
        private void MoodBad8(object sender, EventArgs args)
        {
            try
            {
                // For example, tapping Meh and then Bad on row 8 leaves strKneeRight as "Bad" and
                // only icon_bad_mood8 showing its plain image.
                strKneeRight = "Bad";
                icon_bad_mood8.Source = "Bad.png";
                icon_smile_mood8.Source = "smile_first.png";
                icon_good_mood8.Source = "good_first.png";
                icon_meh_mood8.Source = "meh_first.png";
                icon_awful_mood8.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 9, the left knee, paired with MoodMeh9 on strKneeLeft.
        /// </summary>
        private void MoodBad9(object sender, EventArgs args)
        {
            try
            {
                strKneeLeft = "Bad";
                icon_bad_mood9.Source = "Bad.png";
                icon_smile_mood9.Source = "smile_first.png";
                icon_good_mood9.Source = "good_first.png";
                icon_meh_mood9.Source = "meh_first.png";
                icon_awful_mood9.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 10, the right foot. Unlike the other handlers, it repaints the icons
        /// first and writes the field last.
        /// </summary>
        private void MoodBad10(object sender, EventArgs args)
        {
            try
            {
                // Because the icons are set first here, a failing icon assignment leaves
                // strFootRight unchanged, which is the reverse of the other handlers' failure
                // behaviour.
                icon_bad_mood10.Source = "Bad.png";
                icon_smile_mood10.Source = "smile_first.png";
                icon_good_mood10.Source = "good_first.png";
                icon_meh_mood10.Source = "meh_first.png";
                icon_awful_mood10.Source = "awful_first.png";
                // The field is written only after all five icons were assigned without throwing.
                strFootRight = "Bad";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 11, the left foot, using strFootLeft and the mood11 icons.
        /// </summary>
        private void MoodBad11(object sender, EventArgs args)
        {
            try
            {
                strFootLeft = "Bad";
                icon_bad_mood11.Source = "Bad.png";
                icon_smile_mood11.Source = "smile_first.png";
                icon_good_mood11.Source = "good_first.png";
                icon_meh_mood11.Source = "meh_first.png";
                icon_awful_mood11.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 12, the back, sharing strBack with MoodMeh12.
        /// </summary>
        private void MoodBad12(object sender, EventArgs args)
        {
            try
            {
                strBack = "Bad";
                icon_bad_mood12.Source = "Bad.png";
                icon_smile_mood12.Source = "smile_first.png";
                icon_good_mood12.Source = "good_first.png";
                icon_meh_mood12.Source = "meh_first.png";
                icon_awful_mood12.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 13, the right hip, using strHipsRight and the mood13 icons.
        /// </summary>
        private void MoodBad13(object sender, EventArgs args)
        {
            try
            {
                strHipsRight = "Bad";
                icon_bad_mood13.Source = "Bad.png";
                icon_smile_mood13.Source = "smile_first.png";
                icon_good_mood13.Source = "good_first.png";
                icon_meh_mood13.Source = "meh_first.png";
                icon_awful_mood13.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Bad handler for row 14, the left hip, the last of the Bad handlers.
        /// </summary>
        private void MoodBad14(object sender, EventArgs args)
        {
            try
            {
                strHipsLeft = "Bad";
                icon_bad_mood14.Source = "Bad.png";
                icon_smile_mood14.Source = "smile_first.png";
                icon_good_mood14.Source = "good_first.png";
                icon_meh_mood14.Source = "meh_first.png";
                icon_awful_mood14.Source = "awful_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Awful handler for row 1, the right shoulder. The Awful handlers here cover rows 1 to 5
        /// only.
        /// </summary>
        private void MoodAwful1(object sender, EventArgs args)
        {
            try
            {
                // Stores "Awful", the third word that the region fields can take from these
                // handlers.
                strShoulderRight = "Awful";
                // The chosen icon uses the lowercase "awful.png", while the Bad icon in this row
                // is reset to the capitalised "Bad_first.png".
                icon_awful_mood1.Source = "awful.png";
                icon_smile_mood1.Source = "smile_first.png";
                icon_good_mood1.Source = "good_first.png";
                icon_meh_mood1.Source = "meh_first.png";
                icon_bad_mood1.Source = "Bad_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Awful handler for row 2, the left shoulder, using strShoulderLeft and the mood2 icons.
        /// </summary>
        private void MoodAwful2(object sender, EventArgs args)
        {
            try
            {
                strShoulderLeft = "Awful";
                icon_awful_mood2.Source = "awful.png";
                icon_smile_mood2.Source = "smile_first.png";
                icon_good_mood2.Source = "good_first.png";
                icon_meh_mood2.Source = "meh_first.png";
                icon_bad_mood2.Source = "Bad_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Awful handler for row 3, the right elbow, using strElbowRight and the mood3 icons.
        /// </summary>
        private void MoodAwful3(object sender, EventArgs args)
        {
            try
            {
                strElbowRight = "Awful";
                icon_awful_mood3.Source = "awful.png";
                icon_smile_mood3.Source = "smile_first.png";
                icon_good_mood3.Source = "good_first.png";
                icon_meh_mood3.Source = "meh_first.png";
                icon_bad_mood3.Source = "Bad_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Awful handler for row 4, the left elbow, using strElbowLeft and the mood4 icons.
        /// </summary>
        private void MoodAwful4(object sender, EventArgs args)
        {
            try
            {
                strElbowLeft = "Awful";
                icon_awful_mood4.Source = "awful.png";
                icon_smile_mood4.Source = "smile_first.png";
                icon_good_mood4.Source = "good_first.png";
                icon_meh_mood4.Source = "meh_first.png";
                icon_bad_mood4.Source = "Bad_first.png";
            }
            catch (Exception ex)
            {
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
        /// <summary>
        /// Awful handler for row 5, the chest. It overwrites any "Bad" stored by MoodBad5 and
        /// resets that icon to "Bad_first.png".
        /// </summary>
        private void MoodAwful5(object sender, EventArgs args)
        {
            try
            {
                strChest = "Awful";
                icon_awful_mood5.Source = "awful.png";
                icon_smile_mood5.Source = "smile_first.png";
                icon_good_mood5.Source = "good_first.png";
                icon_meh_mood5.Source = "meh_first.png";
                icon_bad_mood5.Source = "Bad_first.png";
            }
            catch (Exception ex)
            {
                // Same reporting as every handler: the event is tracked under the phone-number
                // user id and the exception propagates unchanged in type and message.
                Analytics.Client.Track(Settings.MobilePhone, "Exception", new Properties { { "Exception ", ex.StackTrace }, { "Exception Message ", ex.Message }, { "Exception Class ", "Pain" } });
                throw ex;
            }
        }
    }
}
