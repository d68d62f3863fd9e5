/*
 * Handles taps on numbered five-icon mood rows of the Skin page. Each handler stores the chosen
 * mood in one string field for its row and swaps the images so that the tapped icon shows its
 * plain picture and the other four show their "_first" variant. A handler writes exactly one field
 * and touches only the five icons with its own row suffix, so rows never affect one another, and
 * the last tap on a row decides its stored value. Failures are reported to Segment analytics under
 * Settings.MobilePhone; the smile handlers then carry on, while the good and meh handlers rethrow.
 */
using System;
using QualaVio.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Timers;
using System.Dynamic;



namespace QualaVio.Views.Assessments.Recurring_Assessments.Examination.HeadSkin
{
    public partial class Skin : ContentPage
    {
        #region Helper Method
        /// <summary>
        /// Smile choice for row 10, stored as "Rad" in strFootRight. The signature matches
        /// EventHandler, so it can be attached to any event of that shape. Any exception inside the
        /// try is reported and swallowed, so the caller never sees an error from this tap, even if
        /// an image assignment failed part way.
        /// </summary>
        private void MoodSmile10(object sender, EventArgs args)
        {
            try
            {
                // The field is written before any image, so if an icon update below throws,
                // strFootRight already holds "Rad" while the row's pictures may be only partly
                // switched.
                strFootRight = "Rad";
                // The plain "smile.png" marks the selected icon, and the next four lines reset the
                // rest of row 10. For example, after MoodGood10 the good icon shows good.png, and
                // this call turns it back to good_first.png, so only one icon looks selected.
                icon_smile_mood10.Source = "smile.png";
                icon_good_mood10.Source = "good_first.png";
                icon_meh_mood10.Source = "meh_first.png";
                icon_bad_mood10.Source = "Bad_first.png";
                icon_awful_mood10.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                // Sends an "Exception" event to Segment for the user id Settings.MobilePhone,
                // carrying the stack trace, the message and the fixed class label "Pain". The
                // property keys go out exactly as written, trailing spaces included, so any report
                // that filters on them has to match that spelling.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Smile choice for row 11, stored as "Rad" in strFootLeft. It keeps the same order as
        /// MoodSmile10, with the field first and then the five images, and the same catch that
        /// reports without rethrowing.
        /// </summary>
        private void MoodSmile11(object sender, EventArgs args)
        {
            try
            {
                // Written before the icons, so a failed image update still leaves "Rad" recorded
                // for this row.
                strFootLeft = "Rad";
                icon_smile_mood11.Source = "smile.png";
                icon_good_mood11.Source = "good_first.png";
                icon_meh_mood11.Source = "meh_first.png";
                icon_bad_mood11.Source = "Bad_first.png";
                icon_awful_mood11.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Smile choice for row 12, stored in strBack. Traced: if MoodGood12 ran earlier, strBack
        /// holds "Good" and the good icon shows good.png. This call changes strBack to "Rad", shows
        /// smile.png and puts good_first.png back, with meh, bad and awful staying on their
        /// "_first" images.
        /// </summary>
        private void MoodSmile12(object sender, EventArgs args)
        {
            try
            {
                // Here the stored value replaces whatever an earlier good tap on row 12 wrote,
                // since both handlers share this one field.
                strBack = "Rad";
                icon_smile_mood12.Source = "smile.png";
                icon_good_mood12.Source = "good_first.png";
                icon_meh_mood12.Source = "meh_first.png";
                icon_bad_mood12.Source = "Bad_first.png";
                icon_awful_mood12.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Smile choice for row 13, stored as "Rad" in strHipsRight. Like the other smile handlers,
        /// the exception is reported and then dropped, so the page keeps running after a failed
        /// update.
        /// </summary>
        private void MoodSmile13(object sender, EventArgs args)
        {
            try
            {
                // Assigned ahead of the icon swaps, matching the order used in every handler here.
                strHipsRight = "Rad";
                icon_smile_mood13.Source = "smile.png";
                icon_good_mood13.Source = "good_first.png";
                icon_meh_mood13.Source = "meh_first.png";
                icon_bad_mood13.Source = "Bad_first.png";
                icon_awful_mood13.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Smile choice for row 14, stored as "Rad" in strHipsLeft, the last of the smile handlers.
        /// It reports through the same Segment call and does not rethrow.
        /// </summary>
        private void MoodSmile14(object sender, EventArgs args)
        {
            try {
                strHipsLeft = "Rad";
                icon_smile_mood14.Source = "smile.png";
                icon_good_mood14.Source = "good_first.png";
                icon_meh_mood14.Source = "meh_first.png";
                icon_bad_mood14.Source = "Bad_first.png";
                icon_awful_mood14.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                ex.GetBaseException();
            }
        }

        /// <summary>
        /// Good choice for row 1: stores "Good" in strShoulderRight, gives the good icon good.png
        /// and resets the smile, meh, bad and awful icons to their "_first" images. Unlike the
        /// smile handlers, the catch reports to Segment and then rethrows, so the failure reaches
        /// whatever raised the event.
        /// </summary>
        private void MoodGood1(object sender, EventArgs args)
        {
            try
            {
                // Set before the images, so strShoulderRight reads "Good" even when a later image
                // assignment is the step that throws and the exception is rethrown.
                strShoulderRight = "Good";
                // The five assignments are independent, so their order has no effect. All five are
                // set so that, after a successful call, exactly one icon in row 1 shows a plain
                // image.
                icon_good_mood1.Source = "good.png";
                icon_smile_mood1.Source = "smile_first.png";
                icon_meh_mood1.Source = "meh_first.png";
                icon_bad_mood1.Source = "Bad_first.png";
                icon_awful_mood1.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                // Same report as in the smile handlers: phone number as the user id, and the stack
                // trace, message and "Pain" label as properties. It runs before the rethrow, so
                // the event is sent even though the tap then fails.
                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                // Rethrows the caught exception object after reporting, so this handler does not
                // recover, and the error propagates out of the event call.
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 2, stored in strShoulderLeft. The field and the five mood2 icons are
        /// touched by no other row's handler, so taps on row 1 leave this row unchanged.
        /// </summary>
        private void MoodGood2(object sender, EventArgs args)
        {
            try
            {
                strShoulderLeft = "Good";
                icon_good_mood2.Source = "good.png";
                icon_smile_mood2.Source = "smile_first.png";
                icon_meh_mood2.Source = "meh_first.png";
                icon_bad_mood2.Source = "Bad_first.png";
                icon_awful_mood2.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 3, stored in strElbowRight. Traced with MoodMeh3: a meh tap sets the
        /// field to "Meh" and shows meh.png. A good tap afterwards sets it to "Good", shows
        /// good.png and returns the meh icon to meh_first.png.
        /// </summary>
        private void MoodGood3(object sender, EventArgs args)
        {
            try
            {
                strElbowRight = "Good";
                icon_good_mood3.Source = "good.png";
                icon_smile_mood3.Source = "smile_first.png";
                icon_meh_mood3.Source = "meh_first.png";
                icon_bad_mood3.Source = "Bad_first.png";
                icon_awful_mood3.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 4, stored in strElbowLeft. It reports and then rethrows on error,
        /// like every good handler.
        /// </summary>
        private void MoodGood4(object sender, EventArgs args)
        {
            try
            {
                strElbowLeft = "Good";
                icon_good_mood4.Source = "good.png";
                icon_smile_mood4.Source = "smile_first.png";
                icon_meh_mood4.Source = "meh_first.png";
                icon_bad_mood4.Source = "Bad_first.png";
                icon_awful_mood4.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 5. This row writes the single field strChest rather than one of a
        /// right and left pair.
        /// </summary>
        private void MoodGood5(object sender, EventArgs args)
        {
            try
            {
                strChest = "Good";
                icon_good_mood5.Source = "good.png";
                icon_smile_mood5.Source = "smile_first.png";
                icon_meh_mood5.Source = "meh_first.png";
                icon_bad_mood5.Source = "Bad_first.png";
                icon_awful_mood5.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 6, stored in strHandRight. Of the shown handlers, only MoodMeh6 also
        /// writes this field.
        /// </summary>
        private void MoodGood6(object sender, EventArgs args)
        {
            try
            {
                strHandRight = "Good";
                icon_good_mood6.Source = "good.png";
                icon_smile_mood6.Source = "smile_first.png";
                icon_meh_mood6.Source = "meh_first.png";
                icon_bad_mood6.Source = "Bad_first.png";
                icon_awful_mood6.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 7, stored in strHandLeft. It keeps the same field-then-images order,
        /// so a mid-way failure leaves "Good" recorded before the rethrow.
        /// </summary>
        private void MoodGood7(object sender, EventArgs args)
        {
            try {
                strHandLeft = "Good";
                icon_good_mood7.Source = "good.png";
                icon_smile_mood7.Source = "smile_first.png";
                icon_meh_mood7.Source = "meh_first.png";
                icon_bad_mood7.Source = "Bad_first.png";
                icon_awful_mood7.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 8, stored in strKneeRight. Of the shown handlers, only this one
        /// writes that field, so strKneeRight holds "Good" or whatever value other code in the
        /// class gives it.
        /// </summary>
        private void MoodGood8(object sender, EventArgs args)
        {
            try {
                strKneeRight = "Good";
                icon_good_mood8.Source = "good.png";
                icon_smile_mood8.Source = "smile_first.png";
                icon_meh_mood8.Source = "meh_first.png";
                icon_bad_mood8.Source = "Bad_first.png";
                icon_awful_mood8.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 9, stored in strKneeLeft. As with row 8, this is the only shown
        /// handler that writes the field.
        /// </summary>
        private void MoodGood9(object sender, EventArgs args)
        {
            try
            {
                strKneeLeft = "Good";
                icon_good_mood9.Source = "good.png";
                icon_smile_mood9.Source = "smile_first.png";
                icon_meh_mood9.Source = "meh_first.png";
                icon_bad_mood9.Source = "Bad_first.png";
                icon_awful_mood9.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 10, sharing strFootRight with MoodSmile10. The two write different
        /// values, "Good" here and "Rad" there, and each resets the other's icon, so the last tap
        /// wins. A failure here is rethrown, while the same failure in MoodSmile10 would be
        /// swallowed.
        /// </summary>
        private void MoodGood10(object sender, EventArgs args)
        {
            try
            {
                strFootRight = "Good";
                icon_good_mood10.Source = "good.png";
                icon_smile_mood10.Source = "smile_first.png";
                icon_meh_mood10.Source = "meh_first.png";
                icon_bad_mood10.Source = "Bad_first.png";
                icon_awful_mood10.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 11, stored in strFootLeft. It pairs with MoodSmile11 on the same
        /// field and the same five mood11 icons.
        /// </summary>
        private void MoodGood11(object sender, EventArgs args)
        {
            try {
                strFootLeft = "Good";
                icon_good_mood11.Source = "good.png";
                icon_smile_mood11.Source = "smile_first.png";
                icon_meh_mood11.Source = "meh_first.png";
                icon_bad_mood11.Source = "Bad_first.png";
                icon_awful_mood11.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 12, stored in strBack. A later MoodSmile12 tap overwrites this with
        /// "Rad" and returns the good icon to good_first.png.
        /// </summary>
        private void MoodGood12(object sender, EventArgs args)
        {
            try {
                strBack = "Good";
                icon_good_mood12.Source = "good.png";
                icon_smile_mood12.Source = "smile_first.png";
                icon_meh_mood12.Source = "meh_first.png";
                icon_bad_mood12.Source = "Bad_first.png";
                icon_awful_mood12.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 13, stored in strHipsRight. It shares the field and icons with
        /// MoodSmile13.
        /// </summary>
        private void MoodGood13(object sender, EventArgs args)
        {
            try {
                strHipsRight = "Good";
                icon_good_mood13.Source = "good.png";
                icon_smile_mood13.Source = "smile_first.png";
                icon_meh_mood13.Source = "meh_first.png";
                icon_bad_mood13.Source = "Bad_first.png";
                icon_awful_mood13.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Good choice for row 14, stored in strHipsLeft. Together with MoodSmile14 it covers the
        /// two shown choices for this row.
        /// </summary>
        private void MoodGood14(object sender, EventArgs args)
        {
            try {
                strHipsLeft = "Good";
                icon_good_mood14.Source = "good.png";
                icon_smile_mood14.Source = "smile_first.png";
                icon_meh_mood14.Source = "meh_first.png";
                icon_bad_mood14.Source = "Bad_first.png";
                icon_awful_mood14.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Meh choice for row 1: stores "Meh" in strShoulderRight, shows meh.png and resets the
        /// smile, good, bad and awful icons to "_first". Errors are reported and rethrown, as in
        /// the good handlers.
        /// </summary>
        private void MoodMeh1(object sender, EventArgs args)
        {
            try
            {
                // This overwrites any "Good" left by MoodGood1, since both write strShoulderRight.
                strShoulderRight = "Meh";
                // The meh icon is set first here, while the good handlers set the good icon first.
                // Because the five assignments are independent, this order changes nothing in the
                // result.
                icon_meh_mood1.Source = "meh.png";
                icon_smile_mood1.Source = "smile_first.png";
                icon_good_mood1.Source = "good_first.png";
                icon_bad_mood1.Source = "Bad_first.png";
                icon_awful_mood1.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Meh choice for row 2, stored in strShoulderLeft. Traced after MoodGood2: the field
        /// changes from "Good" to "Meh", and good.png becomes good_first.png.
        /// </summary>
        private void MoodMeh2(object sender, EventArgs args)
        {
            try {
                strShoulderLeft = "Meh";
                icon_meh_mood2.Source = "meh.png";
                icon_smile_mood2.Source = "smile_first.png";
                icon_good_mood2.Source = "good_first.png";
                icon_bad_mood2.Source = "Bad_first.png";
                icon_awful_mood2.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Meh choice for row 3, stored in strElbowRight. It is the counterpart of MoodGood3 on the
        /// same field and icons.
        /// </summary>
        private void MoodMeh3(object sender, EventArgs args)
        {
            try
            {
                strElbowRight = "Meh";
                icon_meh_mood3.Source = "meh.png";
                icon_smile_mood3.Source = "smile_first.png";
                icon_good_mood3.Source = "good_first.png";
                icon_bad_mood3.Source = "Bad_first.png";
                icon_awful_mood3.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Meh choice for row 4, stored in strElbowLeft. It follows the same record-then-swap order
        /// and the same rethrowing catch.
        /// </summary>
        private void MoodMeh4(object sender, EventArgs args)
        {
            try
            {
                strElbowLeft = "Meh";
                icon_meh_mood4.Source = "meh.png";
                icon_smile_mood4.Source = "smile_first.png";
                icon_good_mood4.Source = "good_first.png";
                icon_bad_mood4.Source = "Bad_first.png";
                icon_awful_mood4.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Meh choice for row 5, stored in strChest. It shares that single field with MoodGood5.
        /// </summary>
        private void MoodMeh5(object sender, EventArgs args)
        {
            try {
                strChest = "Meh";
                icon_meh_mood5.Source = "meh.png";
                icon_smile_mood5.Source = "smile_first.png";
                icon_good_mood5.Source = "good_first.png";
                icon_bad_mood5.Source = "Bad_first.png";
                icon_awful_mood5.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Meh choice for row 6, stored in strHandRight. A failure is reported to Segment before
        /// being rethrown to the event's caller.
        /// </summary>
        private void MoodMeh6(object sender, EventArgs args)
        {
            try {
                strHandRight = "Meh";
                icon_meh_mood6.Source = "meh.png";
                icon_smile_mood6.Source = "smile_first.png";
                icon_good_mood6.Source = "good_first.png";
                icon_bad_mood6.Source = "Bad_first.png";
                icon_awful_mood6.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                throw ex;
            }
        }

        /// <summary>
        /// Meh choice for row 7, stored in strHandLeft, the last handler in this region. It pairs
        /// with MoodGood7 on the mood7 icons.
        /// </summary>
        private void MoodMeh7(object sender, EventArgs args)
        {
            try
            {
                strHandLeft = "Meh";
                icon_meh_mood7.Source = "meh.png";
                icon_smile_mood7.Source = "smile_first.png";
                icon_good_mood7.Source = "good_first.png";
                icon_bad_mood7.Source = "Bad_first.png";
                icon_awful_mood7.Source = "awful_first.png";
            }
            catch (Exception ex)
            {

                Segment.Analytics.Client.Track(Settings.MobilePhone, "Exception",
                    new Segment.Model.Properties()     {
                        {"Exception ", ex.StackTrace},
                        {"Exception Message ", ex.Message },
                        {"Exception Class ","Pain"}});
                // Rethrows after the Segment report, matching every good and meh handler, so this
                // tap ends with the exception instead of continuing.
                throw ex;
            }
        }
        #endregion
    }
}
