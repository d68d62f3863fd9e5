/*
 * Turns the multi-step prospect form into a saved record and also sets the page up when it opens.
 * SubmitPost locks every input, calls StoreData to copy the entries and the Y/N choice flags into
 * the shared PModel, and posts it through Routes.SubmitProspect. A true result clears the prospect
 * cache and returns to MainPage; anything else unlocks the inputs. NullCheck turns dark-filled
 * choice buttons into those flags and Storezero fills blank fields and default flags, so StoreData
 * sends whatever those two left. OnAppearing runs once per page instance and either preloads a
 * cached prospect named by the "Patch_id" preference or clears the form, while Handle_Show_SCR
 * sets TakeActionFromPatch for RequestForBenefitsOverview to read.
 */
using QualaVio.Models;
using QualaVio.Services;
using QualaVio.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Home
{
    public partial class Add_New_Prospects : ContentPage
    {
        /// <summary>
        /// PModel is reused for every submit from this page instance.
        /// </summary>
        Prospects PModel = new Prospects();
        /// <summary>
        /// YesActive starts as "Y", so the Medicaid-phone flag counts as answered until NullCheck
        /// or a button press changes it.
        /// </summary>
        string YesActive = "Y";
        /// <summary>
        /// Each flag holds "Y" or "N", and StoreData compares only against "Y", so any other value
        /// is sent as "No". NoActive feeds medicaid_bene_overview, and NullCheck always sets it
        /// opposite to YesActive when a Yes/No button is found dark.
        /// </summary>
        string NoActive = "N";
        /// <summary>
        /// The six housing flags form one choice group. NullCheck leaves exactly one of them "Y"
        /// when it finds a dark housing button. Storezero may set AloneActive to "Y" without
        /// checking RelativesActive, so living_alone and with_others can both be sent as "Yes".
        /// </summary>
        string HospitalActive = "N";
        string Personal_CareActive = "N";
        string AloneActive = "N";
        string NursingHomeActive = "N";
        string RelativesActive = "N";
        string OtherActive = "N";
        /// <summary>
        /// Referrer-type flags. StoreData maps source to "RI", caregiver to "CG" and client to
        /// "CL", and it sends "" when all three are "N".
        /// </summary>
        string RFR_ClientActive = "N";
        string RFR_CaregiverActive = "N";
        string RFR_SourceActive = "N";

        /// <summary>
        /// Submits the prospect. Every input is locked first so nothing changes while StoreData
        /// copies the fields into PModel and the request is sent. On success the prospect cache is
        /// cleared and the app returns to the main page; a false result or an exception restores
        /// the inputs.
        /// </summary>
        async void SubmitPost()
        {
            // This try covers StoreData and the awaited SubmitProspect call. An exception from
            // either, such as a ParseExact or lookup failure inside StoreData, lands in the catch
            // below, which unlocks the form.
            try
            {
                // With no referral selection the method returns silently after dropping the
                // overlay. Storezero normally selects index 0 earlier, so this path is reached
                // only when that step was skipped.
                if (referred_by_picker.SelectedIndex == -1)
                {
                    overlay.IsVisible = false;
                    indicator2.IsRunning = false;
                }
                else
                {
                    // The overlay goes up before any control is locked, so the whole page is
                    // covered for the length of the request.
                    overlay.IsVisible = true;
                    entry_last_name.IsEnabled = false;
                    entry_first_name.IsEnabled = false;
                    // entry_county_name is hidden as well as disabled. Both restore paths below
                    // make it visible again, so any new lock step needs a matching restore in both
                    // places.
                    entry_county_name.IsVisible = false;
                    entry_dob.IsEnabled = false;
                    entry_home_phone.IsEnabled = false;
                    entry_email.IsEnabled = false;
                    entry_address_line1.IsEnabled = false;
                    entry_address_line2.IsEnabled = false;
                    entry_city.IsEnabled = false;
                    entry_state.IsEnabled = false;
                    entry_zip_code.IsEnabled = false;
                    entry_county_name.IsEnabled = false;
                    entry_ssn.IsEnabled = false;
                    entry_medicaid_hash.IsEnabled = false;
                    entry_diagnosis.IsEnabled = false;
                    entry_monthly_income.IsEnabled = false;
                    entry_physician_name.IsEnabled = false;
                    entry_physician_hash.IsEnabled = false;
                    entry_last_visit.IsEnabled = false;
                    entry_referrar.IsEnabled = false;
                    entry_hours_week.IsEnabled = false;
                    entry_dollar_value.IsEnabled = false;
                    btn_alone.IsEnabled = false;
                    btn_personal_care.IsEnabled = false;
                    btn_hospital.IsEnabled = false;
                    btn_yes.IsEnabled = false;
                    btn_no.IsEnabled = false;
                    btn_other.IsEnabled = false;
                    btn_relatives.IsEnabled = false;
                    btn_nursing_home.IsEnabled = false;
                    btn_rfr_source.IsEnabled = false;
                    btn_rfr_caregiver.IsEnabled = false;
                    btn_rfr_client.IsEnabled = false;
                    // BACK and NEXT are disabled too, so neither navigation button can be tapped
                    // while the request is pending.
                    btn_back.IsEnabled = false;
                    btn_next.IsEnabled = false;

                    // StoreData must run after the inputs are locked and before the request,
                    // because it reads the entry texts directly.
                    StoreData();

                    // postdata is the model that StoreData has just filled from the locked inputs.
                    var postdata = PModel;

                    // A new Routes object is created for each submit. Only the boolean returned by
                    // SubmitProspect chooses between the success and failure branches.
                    var prospectRoute = new EffectAlerts.Routing.Routes();
                    var posts = await prospectRoute.SubmitProspect(postdata);
                    // Only true counts as stored. A false result and a thrown exception both end
                    // with the inputs unlocked and an error toast.
                    if (posts == true)
                    {
                        // The cached prospect list is dropped so that later screens fetch a list
                        // that includes the new record.
                        HttpApiService.ClearDataCacheProspects();
                        // The overlay is hidden before the toast and the page swap, so it does not
                        // stay on top if this page remains on screen briefly.
                        overlay.IsVisible = false;
                        Services.Notify.ToastNotify(QualaVio.Resources.Languages.Resource.prospect_added, Notify.ToastNotifyColor.Success);

                        // MainPage is replaced by a fresh NavigationPage, so this form is no
                        // longer in any navigation stack and the user cannot go back to the
                        // submitted entries.
                        Application.Current.MainPage = new NavigationPage(new MainPage());
                    }
                    else
                    {
                        // A false result re-enables the inputs, as the catch block below does, so
                        // the user can correct them and submit again.
                        overlay.IsVisible = false;

                        // The message is read into a local before queuing, and the queued block
                        // shows it as a danger toast.
                        string Message = QualaVio.Resources.Languages.Resource.post_error_occurred;
                        // The restore is queued with BeginInvokeOnMainThread, so the control
                        // updates run on the UI thread whichever thread the await resumed on.
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                        {
                            Services.Notify.ToastNotify(Message, Notify.ToastNotifyColor.Danger);
                            entry_last_name.IsEnabled = true;
                            entry_first_name.IsEnabled = true;
                            // This undoes the hide applied to entry_county_name when the inputs
                            // were locked.
                            entry_county_name.IsVisible = true;
                            entry_dob.IsEnabled = true;
                            entry_home_phone.IsEnabled = true;
                            entry_email.IsEnabled = true;
                            entry_address_line1.IsEnabled = true;
                            entry_address_line2.IsEnabled = true;
                            entry_city.IsEnabled = true;
                            entry_state.IsEnabled = true;
                            entry_zip_code.IsEnabled = true;
                            entry_county_name.IsEnabled = true;
                            entry_ssn.IsEnabled = true;
                            entry_medicaid_hash.IsEnabled = true;
                            entry_diagnosis.IsEnabled = true;
                            entry_monthly_income.IsEnabled = true;
                            entry_physician_name.IsEnabled = true;
                            entry_physician_hash.IsEnabled = true;
                            entry_last_visit.IsEnabled = true;
                            entry_referrar.IsEnabled = true;
                            entry_hours_week.IsEnabled = true;
                            entry_dollar_value.IsEnabled = true;
                            btn_alone.IsEnabled = true;
                            btn_personal_care.IsEnabled = true;
                            btn_hospital.IsEnabled = true;
                            btn_yes.IsEnabled = true;
                            btn_no.IsEnabled = true;
                            btn_other.IsEnabled = true;
                            btn_relatives.IsEnabled = true;
                            btn_nursing_home.IsEnabled = true;
                            btn_rfr_source.IsEnabled = true;
                            btn_rfr_caregiver.IsEnabled = true;
                            btn_rfr_client.IsEnabled = true;
                            btn_back.IsEnabled = true;
                            // btn_next is enabled again last, so the user can correct the entries
                            // and submit once more.
                            btn_next.IsEnabled = true;
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception message is sent to analytics under a fixed location label before
                // anything is shown to the user.
                MarkedPosts.PostAnalytics("Add_New_Prospects.xaml.cs - SubmitPost", ex.Message);
                string message = QualaVio.Resources.Languages.Resource.post_error_occurred;
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    Services.Notify.ToastNotify(message, Notify.ToastNotifyColor.Danger);
                    // Unlike the false-result branch, here the overlay is hidden inside the queued
                    // block together with the re-enabling.
                    overlay.IsVisible = false;

                    entry_last_name.IsEnabled = true;
                    entry_first_name.IsEnabled = true;
                    entry_county_name.IsVisible = true;
                    entry_dob.IsEnabled = true;
                    entry_home_phone.IsEnabled = true;
                    entry_email.IsEnabled = true;
                    entry_address_line1.IsEnabled = true;
                    entry_address_line2.IsEnabled = true;
                    entry_city.IsEnabled = true;
                    entry_state.IsEnabled = true;
                    entry_zip_code.IsEnabled = true;
                    entry_county_name.IsEnabled = true;
                    entry_ssn.IsEnabled = true;
                    entry_medicaid_hash.IsEnabled = true;
                    entry_diagnosis.IsEnabled = true;
                    entry_monthly_income.IsEnabled = true;
                    entry_physician_name.IsEnabled = true;
                    entry_physician_hash.IsEnabled = true;
                    entry_last_visit.IsEnabled = true;
                    entry_referrar.IsEnabled = true;
                    entry_hours_week.IsEnabled = true;
                    entry_dollar_value.IsEnabled = true;
                    btn_alone.IsEnabled = true;
                    btn_personal_care.IsEnabled = true;
                    btn_hospital.IsEnabled = true;
                    btn_yes.IsEnabled = true;
                    btn_no.IsEnabled = true;
                    btn_other.IsEnabled = true;
                    btn_relatives.IsEnabled = true;
                    btn_nursing_home.IsEnabled = true;
                    btn_rfr_source.IsEnabled = true;
                    btn_rfr_caregiver.IsEnabled = true;
                    btn_rfr_client.IsEnabled = true;
                    btn_back.IsEnabled = true;
                    btn_next.IsEnabled = true;
                    // This return only leaves the lambda; SubmitPost ends after the catch in
                    // either case.
                    return;
                });
            }
        }

        /// <summary>
        /// Maps the form onto PModel. Several fields are fixed defaults such as "0", "-1", "0.00"
        /// and null, and Y/N flags become "Yes"/"No". PModel is a single field, so a second submit
        /// overwrites the earlier values.
        /// </summary>
        void StoreData()
        {
            // agency_worker_id is read from the result of GetUserSilent without a null check. A
            // null user therefore throws inside SubmitPost's try and lands in its catch.
            PModel.agency_cd = QualaVio.Resources.Static_Data.GetPartnerId();
            // The status, type and balances that follow are fixed values and do not depend on the
            // form.
            PModel.agency_client_status = "Active";
            PModel.agency_type = "PA";
            PModel.agency_worker_id = QualaVio.Resources.Static_Data.GetUserSilent().worker_id;
            PModel.agency_balance = "0.00";
            PModel.balance = "0.00";
            PModel.am_location_cd = "-1";
            PModel.approps_amt_used = "0";
            PModel.attached_communities = false;
            PModel.balance_limit = "0";
            PModel.broker_commission = "0.00";
            PModel.cancellation_date = null;
            PModel.cancellation_reason = "";
            // Address fields are copied exactly as typed. Unlike email, they are not trimmed, so
            // leading or trailing spaces are sent.
            PModel.address1 = entry_address_line1.Text;
            PModel.address2 = entry_address_line2.Text;
            PModel.city = entry_city.Text;
            PModel.state = entry_state.Text;
            PModel.zip = entry_zip_code.Text;
            // dob is sent in the MM-DD-YYYY form that goto_next checks. Unlike created_date, it is
            // not reformatted to yyyy-MM-dd.
            PModel.dob = entry_dob.Text;
            // Trim throws if email is null. That cannot happen here after the personal step,
            // because that step requires a value.
            PModel.email = entry_email.Text.Trim();
            PModel.first_name = entry_first_name.Text;
            PModel.last_name = entry_last_name.Text;
            PModel.phone1 = entry_home_phone.Text;
            // phone2 is always null; the home phone is also reused below as medicaid_phone_num.
            PModel.phone2 = null;
            // GetValueOrDefault turns an unset picker into DateTime.MinValue, which formats as
            // "0001-01-01". The address step normally sets the date to today first.
            PModel.contacted_date = date_first_contact.NullableDate.GetValueOrDefault().ToString("yyyy-MM-dd");
            // system_id and the other ids below are sent as the string "0" rather than left empty.
            PModel.system_id = "0";
            // The last visit must parse exactly as MM-dd-yyyy, otherwise ParseExact throws. For
            // example "12-12-2012" becomes "2012-12-12"; the calendar date is sent as typed.
            PModel.created_date = entry_last_visit.Text == null || entry_last_visit.Text == "" ? "" : DateTime.ParseExact(entry_last_visit.Text, "MM-dd-yyyy", null).ToString("yyyy-MM-dd");
            // diagnosis may be "", since Storezero puts "" into a blank diagnosis entry rather
            // than a placeholder value.
            PModel.diagnosis = entry_diagnosis.Text;
            PModel.gender = "";
            PModel.health_insurance_num = "";
            // The Yes/No Medicaid-phone choice is stored in housing_arrangement,
            // medicaid_bene_overview and medicaid_phone_available. medicaid_phone_available is "Yes"
            // when the client has the phone; medicaid_bene_overview takes the NoActive flag.
            PModel.housing_arrangement = YesActive == "Y" ? "Yes" : "No";
            PModel.medicaid_bene_overview = NoActive == "Y" ? "Yes" : "No";
            // medicaid_case_cd and medicaid_id both receive the same Medicaid number, which
            // Storezero sets to "000000" when it is blank.
            PModel.medicaid_case_cd = entry_medicaid_hash.Text;
            PModel.medicaid_id = entry_medicaid_hash.Text;
            PModel.medicaid_phone_available = YesActive == "Y" ? "Yes" : "No";
            // monthly_income is sent as text. Storezero makes a blank entry "0", and
            // button_activation uses the same entry to enable BACK and NEXT.
            PModel.monthly_income = entry_monthly_income.Text;
            PModel.physcian_id_cd = entry_physician_hash.Text;
            PModel.physician_name = entry_physician_name.Text;
            PModel.ssn = entry_ssn.Text;
            PModel.bill_override = false;
            PModel.biller_id = "0";
            // created_time gets the same first-contact date string as contacted_date, in
            // yyyy-MM-dd form.
            PModel.created_time = date_first_contact.NullableDate.GetValueOrDefault().ToString("yyyy-MM-dd");
            PModel.effect_id = "0";
            // The date and time fields from here to paper_bill_override are sent as null or false,
            // whatever the form holds.
            PModel.effect_update_date = null;
            PModel.enddate = null;
            PModel.external_id = "0";
            PModel.funder_id = "0";
            PModel.modified = "0";
            PModel.modified_date = null;
            PModel.modified_time = null;
            PModel.paper_bill_override = false;
            // The county is looked up by its description under "MA_COUNTY"; an empty category code
            // becomes "-1". The result is dereferenced directly, so a null lookup result would
            // throw.
            var replyCntry = CategoryHandler.filterByDescReturnOne(entry_county_name.Text, "MA_COUNTY");
            // The county code is one of three values: the lookup's category_cd when it has one,
            // "-1" when it is null, and "-1" when it is empty.
            PModel.medicaid_county_cd = replyCntry.category_cd == null || replyCntry.category_cd == "" ? "-1" : replyCntry.category_cd;
            PModel.walkin_date = null;
            // Each housing flag becomes its own Yes/No field. If Storezero set AloneActive while
            // RelativesActive was already "Y", both living_alone and with_others go out as "Yes".
            PModel.living_alone = AloneActive == "Y" ? "Yes" : "No";
            PModel.with_others = RelativesActive == "Y" ? "Yes" : "No";
            PModel.hospital = HospitalActive == "Y" ? "Yes" : "No";
            PModel.personal_care_home = Personal_CareActive == "Y" ? "Yes" : "No";
            PModel.nursing_home = NursingHomeActive == "Y" ? "Yes" : "No";
            PModel.other = OtherActive == "Y" ? "Yes" : "No";
            // SelectedItem is used directly, so the picker must have a selection, which SubmitPost
            // checks first.
            var repliCateg = CategoryHandler.filterByDescReturnOne(referred_by_picker.SelectedItem.ToString(), "REFERRING_SOURCE");
            // An empty referring-source code is sent as "" here, while the county above falls back
            // to "-1".
            PModel.referred_by = repliCateg.category_cd == null || repliCateg.category_cd == "" ? "" : repliCateg.category_cd;

            // If more than one referrer flag were "Y", the order source, caregiver, client
            // decides. The click handlers keep only one set at a time.
            if (RFR_SourceActive == "Y")
            {
                // Source wins over caregiver and client because it is tested first.
                PModel.referred_by_type = "RI";
            }
            else if (RFR_CaregiverActive == "Y")
            {
                PModel.referred_by_type = "CG";
            }
            else if (RFR_ClientActive == "Y")
            {
                PModel.referred_by_type = "CL";
            }
            else
            {
                // "" is sent only when all three referrer flags are "N". After Storezero that
                // cannot happen, because it makes caregiver "Y" whenever source and client are
                // both "N".
                PModel.referred_by_type = "";
            }

            // The referrer's Text is sent as referred_contact_id. Storezero sets it to "-1" when
            // blank.
            PModel.referred_contact_id = entry_referrar.Text;
            PModel.hours_per_week = entry_hours_week.Text;
            PModel.exp_monthly_value = entry_dollar_value.Text;
            // medicaid_phone_num repeats the home phone; there is no separate entry for it.
            PModel.medicaid_phone_num = entry_home_phone.Text;
            // Only the member-connection backend sends a real member_id, taken from the cached
            // client whose agency_client_id matches RId. A new prospect has no cached client and
            // sends "". Other backends send "0".
            if (Preferences.Get(QualaVio.Resources.Static_Data.CurrentBackendTypeValue, "") == QualaVio.Resources.Static_Data.CurrentBackendTypeValues.MemberConnection)
            {
                // RId holds the "Patch_id" preference that OnAppearing reads, so on this backend
                // the member lookup depends on OnAppearing having run first.
                var results = StaticCache.CachedClientData.Where(m => m.agency_client_id == RId).FirstOrDefault();
                // For example, a cached client whose member_id is "M1" sends "M1". A cached client
                // with a null or empty member_id sends "", and so does an RId with no cached
                // client.
                PModel.member_id = results?.member_id != null && results.member_id != "" ? results.member_id : "";
            }
            else
            {
                PModel.member_id = "0";
            }
            // finder_code and seed_str are always sent as empty strings.
            PModel.finder_code = "";
            PModel.seed_str = "";
        }

        /// <summary>
        /// Reads which choice buttons are currently filled dark blue, sets the matching flags, then
        /// repaints every button white. After this call the colours no longer reflect the choice;
        /// only the flags do.
        /// </summary>
        void NullCheck()
        {
            // The indicator is started and stopped within this synchronous method, with no await
            // between the two calls.
            indicator2.IsRunning = true;

            // If neither button is dark, the Yes/No flags keep their previous values.
            if (btn_yes.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                // The test is exact colour equality with RGB(33, 25, 76). A button drawn in any
                // other shade counts as not chosen.
                YesActive = "Y";
                NoActive = "N";
                // Both Yes and No are repainted white with dark text. A second NullCheck call then
                // finds neither dark and keeps the flags set here.
                btn_yes.BackgroundColor = Color.White;
                btn_yes.TextColor = Color.FromRgb(33, 25, 76);
                btn_no.BackgroundColor = Color.White;
                btn_no.TextColor = Color.FromRgb(33, 25, 76);
            }
            else if (btn_no.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                // No is checked only when Yes is not dark, so if both were dark, Yes would win.
                NoActive = "Y";
                YesActive = "N";
                btn_no.BackgroundColor = Color.White;
                btn_no.TextColor = Color.FromRgb(33, 25, 76);
                btn_yes.BackgroundColor = Color.White;
                btn_yes.TextColor = Color.FromRgb(33, 25, 76);
            }

            // The housing choices are mutually exclusive: the first dark button in the order
            // alone, relatives, hospital, personal care, nursing home, other is taken. If none is
            // dark, the flags are left unchanged.
            if (btn_alone.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                // Choosing alone clears the other five housing flags. This keeps exactly one
                // housing flag "Y" after this branch.
                AloneActive = "Y";
                RelativesActive = "N";
                HospitalActive = "N";
                Personal_CareActive = "N";
                NursingHomeActive = "N";
                OtherActive = "N";
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromRgb(33, 25, 76);
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromRgb(33, 25, 76);
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromRgb(33, 25, 76);
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromRgb(33, 25, 76);
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromRgb(33, 25, 76);
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromRgb(33, 25, 76);
            }
            else if (btn_relatives.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                // Each later branch repeats the same pattern: its own flag becomes "Y", the other
                // five become "N", and all six housing buttons are painted white.
                RelativesActive = "Y";
                AloneActive = "N";
                HospitalActive = "N";
                Personal_CareActive = "N";
                NursingHomeActive = "N";
                OtherActive = "N";
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromRgb(33, 25, 76);
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromRgb(33, 25, 76);
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromRgb(33, 25, 76);
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromRgb(33, 25, 76);
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromRgb(33, 25, 76);
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromRgb(33, 25, 76);
            }
            else if (btn_hospital.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                // A branch is reached only when none of the buttons tested before it is dark.
                HospitalActive = "Y";
                OtherActive = "N";
                Personal_CareActive = "N";
                NursingHomeActive = "N";
                AloneActive = "N";
                RelativesActive = "N";
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromRgb(33, 25, 76);
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromRgb(33, 25, 76);
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromRgb(33, 25, 76);
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromRgb(33, 25, 76);
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromRgb(33, 25, 76);
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromRgb(33, 25, 76);
            }
            else if (btn_personal_care.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                Personal_CareActive = "Y";
                HospitalActive = "N";
                OtherActive = "N";
                NursingHomeActive = "N";
                AloneActive = "N";
                RelativesActive = "N";
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromRgb(33, 25, 76);
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromRgb(33, 25, 76);
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromRgb(33, 25, 76);
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromRgb(33, 25, 76);
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromRgb(33, 25, 76);
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromRgb(33, 25, 76);
            }
            else if (btn_nursing_home.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                NursingHomeActive = "Y";
                Personal_CareActive = "N";
                HospitalActive = "N";
                OtherActive = "N";
                AloneActive = "N";
                RelativesActive = "N";
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromRgb(33, 25, 76);
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromRgb(33, 25, 76);
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromRgb(33, 25, 76);
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromRgb(33, 25, 76);
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromRgb(33, 25, 76);
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromRgb(33, 25, 76);
            }
            else if (btn_other.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                OtherActive = "Y";
                NursingHomeActive = "N";
                Personal_CareActive = "N";
                HospitalActive = "N";
                AloneActive = "N";
                RelativesActive = "N";
                btn_alone.BackgroundColor = Color.White;
                btn_alone.TextColor = Color.FromRgb(33, 25, 76);
                btn_relatives.BackgroundColor = Color.White;
                btn_relatives.TextColor = Color.FromRgb(33, 25, 76);
                btn_hospital.BackgroundColor = Color.White;
                btn_hospital.TextColor = Color.FromRgb(33, 25, 76);
                btn_personal_care.BackgroundColor = Color.White;
                btn_personal_care.TextColor = Color.FromRgb(33, 25, 76);
                btn_nursing_home.BackgroundColor = Color.White;
                btn_nursing_home.TextColor = Color.FromRgb(33, 25, 76);
                btn_other.BackgroundColor = Color.White;
                btn_other.TextColor = Color.FromRgb(33, 25, 76);
            }

            // The referrer group follows the same first-dark-wins rule in the order source,
            // caregiver, client. When none is dark, the flags keep their values, and Storezero can
            // then fill in caregiver.
            if (btn_rfr_source.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                RFR_SourceActive = "Y";
                RFR_CaregiverActive = "N";
                RFR_ClientActive = "N";
                btn_rfr_source.BackgroundColor = Color.White;
                btn_rfr_source.TextColor = Color.FromRgb(33, 25, 76);
                btn_rfr_caregiver.BackgroundColor = Color.White;
                btn_rfr_caregiver.TextColor = Color.FromRgb(33, 25, 76);
                btn_rfr_client.BackgroundColor = Color.White;
                btn_rfr_client.TextColor = Color.FromRgb(33, 25, 76);
            }
            else if (btn_rfr_caregiver.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                RFR_CaregiverActive = "Y";
                RFR_SourceActive = "N";
                RFR_ClientActive = "N";
                btn_rfr_caregiver.BackgroundColor = Color.White;
                btn_rfr_caregiver.TextColor = Color.FromRgb(33, 25, 76);
                btn_rfr_source.BackgroundColor = Color.White;
                btn_rfr_source.TextColor = Color.FromRgb(33, 25, 76);
                btn_rfr_client.BackgroundColor = Color.White;
                btn_rfr_client.TextColor = Color.FromRgb(33, 25, 76);
            }
            else if (btn_rfr_client.BackgroundColor == Color.FromRgb(33, 25, 76))
            {
                RFR_ClientActive = "Y";
                RFR_CaregiverActive = "N";
                RFR_SourceActive = "N";
                btn_rfr_client.BackgroundColor = Color.White;
                btn_rfr_client.TextColor = Color.FromRgb(33, 25, 76);
                btn_rfr_caregiver.BackgroundColor = Color.White;
                btn_rfr_caregiver.TextColor = Color.FromRgb(33, 25, 76);
                btn_rfr_source.BackgroundColor = Color.White;
                btn_rfr_source.TextColor = Color.FromRgb(33, 25, 76);
            }
            // Every dark choice button found above is now white, so calling NullCheck again
            // changes no flag unless a button is filled dark once more.
            indicator2.IsRunning = false;
        }

        /// <summary>
        /// Supplies defaults for every optional field that is still blank, so later required checks
        /// and StoreData see values. A field that was typed in is never overwritten.
        /// </summary>
        void Storezero()
        {
            // Like NullCheck, Storezero starts and stops the indicator without an await, and it
            // only writes to fields that are null or "".
            indicator2.IsRunning = true;

            // Index 0 is forced so that SubmitPost and StoreData always have a referral item.
            if (referred_by_picker.SelectedIndex == -1)
                referred_by_picker.SelectedIndex = 0;

            // This default only matters before the personal step is validated; after that step the
            // phone is already required.
            if (entry_home_phone.Text == "" || entry_home_phone.Text == null)
                entry_home_phone.Text = "111-111-1111";

            if (entry_address_line2.Text == "" || entry_address_line2.Text == null)
                entry_address_line2.Text = "";

            // Numeric fields get "0" so that StoreData and the server receive a number-like string
            // instead of null.
            if (entry_hours_week.Text == "" || entry_hours_week.Text == null)
                entry_hours_week.Text = "0";

            // The SSN, Medicaid and physician defaults are fixed placeholder strings. They are
            // sent as if they had been entered.
            if (entry_ssn.Text == "" || entry_ssn.Text == null)
                entry_ssn.Text = "000-00-0000";

            if (entry_medicaid_hash.Text == "" || entry_medicaid_hash.Text == null)
                entry_medicaid_hash.Text = "000000";

            // A blank diagnosis becomes "", so StoreData copies "" instead of null.
            if (entry_diagnosis.Text == "" || entry_diagnosis.Text == null)
                entry_diagnosis.Text = "";

            if (entry_monthly_income.Text == "" || entry_monthly_income.Text == null)
                entry_monthly_income.Text = "0";

            if (entry_physician_hash.Text == "" || entry_physician_hash.Text == null)
                entry_physician_hash.Text = "000000000";

            // A blank physician name becomes a fixed text, which StoreData sends unchanged.
            if (entry_physician_name.Text == "" || entry_physician_name.Text == null)
                entry_physician_name.Text = "Pospect physician";

            // The default passes goto_next's date check: the month 12 is not above 12, the day 12
            // is not above 31, and the year has four characters. It also parses exactly in
            // StoreData.
            if (entry_last_visit.Text == "" || entry_last_visit.Text == null)
                entry_last_visit.Text = "12-12-2012";

            if (entry_dollar_value.Text == "" || entry_dollar_value.Text == null)
                entry_dollar_value.Text = "0";

            // The default address contains both "@" and ".", so goto_next's email test accepts it,
            // and StoreData's Trim receives a non-null value.
            if (entry_email.Text == "" || entry_email.Text == null)
                entry_email.Text = "noemail@none.example";

            // "-1" fills a blank referrer text, and StoreData sends it as referred_contact_id.
            if (entry_referrar.Text == "" || entry_referrar.Text == null)
                entry_referrar.Text = "-1";

            // A blank notes editor gets a fixed note. Typed notes are kept.
            if (editor_notes.Text == "" || editor_notes.Text == null)
                editor_notes.Text = "New Prospect client.";

            // Living alone is the fallback housing choice only when hospital, other, personal care
            // and nursing home are all unset; relatives is not part of this check.
            if (HospitalActive == "N" && OtherActive == "N" && Personal_CareActive == "N" && NursingHomeActive == "N")
                AloneActive = "Y";

            // Caregiver becomes the referrer type when neither source nor client was picked.
            if (RFR_SourceActive == "N" && RFR_ClientActive == "N")
                RFR_CaregiverActive = "Y";

            // The flag defaults above change only the Y/N fields. No button colour is updated to
            // match them.
            indicator2.IsRunning = false;
        }

        /// <summary>
        /// BACK and NEXT are both enabled once monthly income is filled; while it is empty both are
        /// disabled and drawn dark blue.
        /// </summary>
        void button_activation()
        {
            // Only null and "" count as empty. Whitespace-only income enables both buttons.
            if (entry_monthly_income.Text != "" && entry_monthly_income.Text != null)
            {
                btn_back.IsEnabled = true;
                btn_back.BackgroundColor = Color.White;
                // The label is reassigned on every call, so any other text on btn_back or btn_next
                // is replaced with BACK or NEXT.
                btn_back.Text = "BACK";
                // BACK gets a white fill with an RGBA(255, 90, 9, 255) outline and text, while
                // NEXT below takes that colour as its fill.
                btn_back.BorderColor = Color.FromRgba(255, 90, 9, 255);
                btn_back.BorderWidth = 1;
                btn_back.TextColor = Color.FromRgba(255, 90, 9, 255);

                btn_next.IsEnabled = true;
                btn_next.BackgroundColor = Color.FromRgba(255, 90, 9, 255);
                // Because the text is reset here, a "SAVE" label set on this button by another
                // handler returns to "NEXT" when this runs.
                btn_next.Text = "NEXT";
                btn_next.BorderColor = Color.FromRgb(57, 57, 57);
                btn_next.BorderWidth = 1;
                btn_next.TextColor = Color.White;
            }
            else
            {
                // In the disabled state both buttons share the RGB(33, 25, 76) fill with white
                // text and a dark grey border.
                btn_back.IsEnabled = false;
                btn_back.BackgroundColor = Color.FromRgb(33, 25, 76);
                btn_back.Text = "BACK";
                btn_back.BorderColor = Color.FromRgb(35, 35, 35);
                btn_back.BorderWidth = 1;
                btn_back.TextColor = Color.White;

                btn_next.IsEnabled = false;
                btn_next.BackgroundColor = Color.FromRgb(33, 25, 76);
                btn_next.Text = "NEXT";
                btn_next.BorderColor = Color.FromRgb(35, 35, 35);
                btn_next.BorderWidth = 1;
                btn_next.TextColor = Color.White;
            }
        }

        /// <summary>
        /// RId is set from the "Patch_id" preference in every OnAppearing branch except the one
        /// where "patch_values" is not "yes" and the id is empty. StoreData, the emergency-contact
        /// load and Handle_Show_SCR all read it.
        /// </summary>
        private string RId { get; set; }
        /// <summary>
        /// appeared stays true for the life of this page instance; the page never resets it.
        /// </summary>
        bool appeared;
        /// <summary>
        /// Chooses what the page shows on entry. It depends on the backend type, the "patch_values"
        /// and "Edit_RFR" flags, and the "Patch_id" preference. A non-empty id whose cached client
        /// has external_id "Mc_Prospect" or "CM_Prospect" preloads that prospect; any other case
        /// clears every field for a fresh entry. It runs on the first appearance only, so coming
        /// back from the notifications keeps what was typed.
        /// </summary>
        protected async override void OnAppearing()
        {
            // base.OnAppearing runs on every appearance, even when the guard below returns early.
            base.OnAppearing();
            if (appeared)
                return;
            appeared = true;

            // Member-connection backends also honour the "patch_values" and "Edit_RFR"
            // preferences. Other backends skip them and go straight to the "Patch_id" check.
            if (Xamarin.Essentials.Preferences.Get(QualaVio.Resources.Static_Data.CurrentBackendTypeValue, "") == QualaVio.Resources.Static_Data.CurrentBackendTypeValues.MemberConnection)
            {
                if (Xamarin.Essentials.Preferences.Get("patch_values", "") == "yes")
                {
                    // RId is read here even though this branch loads no cached client.
                    RId = Xamarin.Essentials.Preferences.Get("Patch_id", "");
                    // With "Edit_RFR" set to "F", only clientList is hidden and the form is left
                    // as it is.
                    if (Xamarin.Essentials.Preferences.Get("Edit_RFR", "") == "F")
                    {
                        clientList.IsVisible = false;
                    }
                    else
                    {
                        clientList.IsVisible = true;
                        // The list is awaited before the reset below is queued. Handle_Show_SCR
                        // only reacts to items of type PatchedProspects from this source.
                        clientList1.ItemsSource = await HttpApiService.GetNonCashedProspects();
                        // The queued reset clears every entry and placeholder and re-enables the
                        // choice buttons. Its lambda is marked async but awaits nothing.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            layout_content.IsEnabled = true;
                            layout_content.IsVisible = true;

                            entry_first_name.Text = null;
                            entry_first_name.Placeholder = "";
                            entry_last_name.Text = null;
                            entry_last_name.Placeholder = "";
                            entry_dob.Text = null;
                            entry_dob.Placeholder = "";
                            entry_home_phone.Text = null;
                            entry_home_phone.Placeholder = "";
                            entry_email.Text = null;
                            entry_email.Placeholder = "";

                            entry_address_line1.Text = null;
                            entry_address_line1.Placeholder = "";
                            entry_address_line2.Text = null;
                            entry_address_line2.Placeholder = "";
                            entry_city.Text = null;
                            entry_city.Placeholder = "";
                            // SelectedIndex -1 leaves the county picker with no selection.
                            entry_county_name.SelectedIndex = -1;
                            entry_state.Text = null;
                            entry_state.Placeholder = "";
                            entry_zip_code.Text = null;
                            entry_zip_code.Placeholder = "";

                            entry_ssn.Text = null;
                            entry_ssn.Placeholder = "";
                            entry_medicaid_hash.Text = null;
                            entry_medicaid_hash.Placeholder = "";
                            entry_diagnosis.Text = null;
                            entry_diagnosis.Placeholder = "";
                            entry_monthly_income.Text = null;
                            entry_monthly_income.Placeholder = "";
                            entry_physician_name.Text = null;
                            entry_physician_name.Placeholder = "";
                            entry_physician_hash.Text = null;
                            entry_physician_hash.Placeholder = "";
                            entry_last_visit.Text = null;
                            entry_last_visit.Placeholder = "";

                            entry_referrar.Text = null;
                            entry_referrar.Placeholder = "";
                            entry_hours_week.Text = null;
                            entry_hours_week.Placeholder = "";
                            entry_dollar_value.Text = null;
                            entry_dollar_value.Placeholder = "";
                            // Clearing the date and the notes puts these two controls into the
                            // same empty state as the text entries.
                            date_first_contact.NullableDate = null;
                            editor_notes.Text = null;

                            btn_personal_care.IsEnabled = true;
                            btn_relatives.IsEnabled = true;
                            btn_alone.IsEnabled = true;
                            btn_hospital.IsEnabled = true;
                            btn_nursing_home.IsEnabled = true;
                            btn_other.IsEnabled = true;

                            btn_yes.IsEnabled = true;
                            btn_no.IsEnabled = true;

                            btn_rfr_client.IsEnabled = true;
                            btn_rfr_caregiver.IsEnabled = true;
                            btn_rfr_source.IsEnabled = true;

                            // The step button label goes back to NEXT in every reset branch.
                            btn_next.Text = "NEXT";
                        });
                    }
                }
                else
                {
                    // Outside the patch flow, the "Patch_id" preference decides between preloading
                    // a cached prospect and starting a blank form.
                    RId = Xamarin.Essentials.Preferences.Get("Patch_id", "");
                    if (!string.IsNullOrEmpty(RId))
                    {
                        // clientList1 is hidden here, so a preloaded prospect does not show the
                        // prospect list.
                        clientList1.IsVisible = false;

                        // FirstOrDefault returns null when no cached client has this id; such an id
                        // clears the form for a fresh entry, as the else branch below does.
                        var results = StaticCache.CachedClientData.Where(m => m.agency_client_id == RId).FirstOrDefault();
                        if (results?.external_id == "Mc_Prospect" || results?.external_id == "CM_Prospect")
                        {
                            // A height of 1 in proportional bounds makes the client list cover the
                            // whole page. The reset branch below collapses it to a height of 0
                            // instead.
                            clientList.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
                            clientList.IsVisible = true;
                            // Only first and last name, date of birth, home phone and monthly
                            // income come from the cached client. Email, address and the other
                            // fields are not copied.
                            entry_first_name.Text = results.first_name;
                            entry_last_name.Text = results.last_name;
                            entry_dob.Text = results.dob;
                            entry_home_phone.Text = results.phone1;
                            // Filling monthly income means that a later button_activation call
                            // would enable BACK and NEXT straight away.
                            entry_monthly_income.Text = results.monthly_income;

                            btn_personal_care.IsEnabled = true;
                            btn_relatives.IsEnabled = true;
                            btn_alone.IsEnabled = true;
                            btn_hospital.IsEnabled = true;
                            btn_nursing_home.IsEnabled = true;
                            btn_other.IsEnabled = true;

                            btn_yes.IsEnabled = true;
                            btn_no.IsEnabled = true;

                            btn_rfr_client.IsEnabled = true;
                            btn_rfr_caregiver.IsEnabled = true;
                            btn_rfr_source.IsEnabled = true;

                            btn_next.Text = "NEXT";
                            // stackFrame is hidden here immediately, and it is hidden again after
                            // the delay at the end of the method.
                            stackFrame.IsVisible = false;
                            // The entry form is disabled and hidden so that the full-page
                            // clientList is the only thing the user works with.
                            layout_content.IsEnabled = false;
                            layout_content.IsVisible = false;

                            // The progress indicator is shown here and hidden only inside the
                            // queued block after the duplicate check finishes, so the two calls
                            // must stay paired.
                            DependencyService.Get<LoadDevice>().ProgressShow();
                            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                            {
                                // The duplicate check runs on the main thread queue while the
                                // emergency-contact load below carries on, so the two can finish
                                // in either order.
                                await HttpApiService.CheckIfProspectDuplicate(results.first_name, results.last_name, results.email);
                                DependencyService.Get<LoadDevice>().ProgressHide();
                                Services.Notify.ToastNotify(QualaVio.Resources.Languages.Resource.please_check_email_number_not_duplicated, Notify.ToastNotifyColor.Info);
                            });
                            /***************** Emergency Contact ****************/
                            var profilersEmergency = await Services.Prospects.ProspectsDataService.GetEmergencySpecificDatails(RId);
                            // An emergency contact whose contact_cd contains "EC" wins. A legal
                            // representative ("LR") is used only when no EC entry exists, and then
                            // its relation is shown as the fixed text "Legal_Repesentative".
                            if (profilersEmergency.Count() != 0)
                            {
                                // FirstOrDefault takes the first contact in the returned order
                                // whose code contains "EC"; any later EC entries are ignored.
                                var resultsEmergency = profilersEmergency.Where(m => m.contact_cd.Contains("EC")).FirstOrDefault();

                                if (resultsEmergency != null)
                                {
                                    taxi_first_visitHome.IsEnabled = true;
                                    taxi_first_visitHome.Text = resultsEmergency.first_visit_home;
                                    taxi_first_visitHome.IsEnabled = false;

                                    taxi_knows_client.IsEnabled = true;
                                    taxi_knows_client.Text = resultsEmergency.contact_knows_client;
                                    taxi_knows_client.IsEnabled = false;

                                    taxi_secondary_num.IsEnabled = true;
                                    // contact_num2 is shown twice, as the secondary number and as
                                    // alternate 1.
                                    taxi_secondary_num.Text = resultsEmergency.contact_num2;
                                    taxi_secondary_num.IsEnabled = false;

                                    taxi_band_com.IsEnabled = true;
                                    taxi_band_com.Text = resultsEmergency.contact_best_comm;
                                    taxi_band_com.IsEnabled = false;

                                    taxi_band_com_desc.IsEnabled = true;
                                    taxi_band_com_desc.Text = resultsEmergency.contact_best_comm_desc;
                                    taxi_band_com_desc.IsEnabled = false;

                                    taxi_emergency_name.IsEnabled = true;
                                    taxi_emergency_name.Text = resultsEmergency.contact_name;
                                    taxi_emergency_name.IsEnabled = false;

                                    taxi_emergency_relative.IsEnabled = true;
                                    taxi_emergency_relative.Text = resultsEmergency.contact_relation;
                                    taxi_emergency_relative.IsEnabled = false;

                                    taxi_emergency_phone.IsEnabled = true;
                                    taxi_emergency_phone.Text = resultsEmergency.contact_phone_num;
                                    taxi_emergency_phone.IsEnabled = false;

                                    taxi_emergency_alternate1.IsEnabled = true;
                                    taxi_emergency_alternate1.Text = resultsEmergency.contact_num2;
                                    taxi_emergency_alternate1.IsEnabled = false;

                                    taxi_emergency_alternate2.IsEnabled = true;
                                    taxi_emergency_alternate2.Text = resultsEmergency.contact_num4;
                                    taxi_emergency_alternate2.IsEnabled = false;

                                    taxi_emergency_email.IsEnabled = true;
                                    taxi_emergency_email.Text = resultsEmergency.contact_email;
                                    taxi_emergency_email.IsEnabled = false;
                                }
                                else
                                {
                                    /******************** Legal Rep ******************/
                                    var resultsLegrep = profilersEmergency.Where(m => m.contact_cd.Contains("LR")).FirstOrDefault();

                                    if (resultsLegrep != null)
                                    {
                                        // Only name, relation, phone, alternates and email come
                                        // from the legal representative. The first-visit,
                                        // knows-client and best-communication fields keep their
                                        // previous text.
                                        taxi_emergency_name.Text = resultsLegrep.contact_name;
                                        taxi_emergency_relative.Text = "Legal_Repesentative";
                                        taxi_emergency_phone.Text = resultsLegrep.contact_phone_num;
                                        taxi_emergency_alternate1.Text = resultsLegrep.contact_num2;
                                        taxi_emergency_alternate2.IsEnabled = true;
                                        taxi_emergency_alternate2.Text = resultsLegrep.contact_num4;
                                        taxi_emergency_alternate2.IsEnabled = false;
                                        taxi_emergency_email.Text = resultsLegrep.contact_email;
                                    }
                                }
                            }

                            // After the awaits the form is hidden again and layout_personal is
                            // shown, whatever the queued duplicate check has done in the meantime.
                            layout_content.IsEnabled = false;
                            layout_content.IsVisible = false;
                            layout_personal.IsVisible = true;

                            // RequestForBenefitsOverview is async void and is not awaited, so
                            // OnAppearing moves on to its final delay while the follow-up runs.
                            RequestForBenefitsOverview();
                        }
                        else
                        {
                            // A height of 0 collapses clientList so the blank form underneath can
                            // be used.
                            clientList.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 0));
                            clientList.IsVisible = false;
                            // This reset runs directly rather than being queued, unlike the resets
                            // in the branches with no id.
                            layout_content.IsEnabled = true;
                            layout_content.IsVisible = true;

                            entry_first_name.Text = null;
                            entry_first_name.Placeholder = "";
                            entry_last_name.Text = null;
                            entry_last_name.Placeholder = "";
                            entry_dob.Text = null;
                            entry_dob.Placeholder = "";
                            entry_home_phone.Text = null;
                            entry_home_phone.Placeholder = "";
                            entry_email.Text = null;
                            entry_email.Placeholder = "";

                            entry_address_line1.Text = null;
                            entry_address_line1.Placeholder = "";
                            entry_address_line2.Text = null;
                            entry_address_line2.Placeholder = "";
                            entry_city.Text = null;
                            entry_city.Placeholder = "";
                            entry_county_name.SelectedIndex = -1;
                            entry_state.Text = null;
                            entry_state.Placeholder = "";
                            entry_zip_code.Text = null;
                            entry_zip_code.Placeholder = "";

                            entry_ssn.Text = null;
                            entry_ssn.Placeholder = "";
                            entry_medicaid_hash.Text = null;
                            entry_medicaid_hash.Placeholder = "";
                            entry_diagnosis.Text = null;
                            entry_diagnosis.Placeholder = "";
                            entry_monthly_income.Text = null;
                            entry_monthly_income.Placeholder = "";
                            entry_physician_name.Text = null;
                            entry_physician_name.Placeholder = "";
                            entry_physician_hash.Text = null;
                            entry_physician_hash.Placeholder = "";
                            entry_last_visit.Text = null;
                            entry_last_visit.Placeholder = "";

                            entry_referrar.Text = null;
                            entry_referrar.Placeholder = "";
                            entry_hours_week.Text = null;
                            entry_hours_week.Placeholder = "";
                            entry_dollar_value.Text = null;
                            entry_dollar_value.Placeholder = "";
                            date_first_contact.NullableDate = null;
                            editor_notes.Text = null;

                            btn_personal_care.IsEnabled = true;
                            btn_relatives.IsEnabled = true;
                            btn_alone.IsEnabled = true;
                            btn_hospital.IsEnabled = true;
                            btn_nursing_home.IsEnabled = true;
                            btn_other.IsEnabled = true;

                            btn_yes.IsEnabled = true;
                            btn_no.IsEnabled = true;

                            btn_rfr_client.IsEnabled = true;
                            btn_rfr_caregiver.IsEnabled = true;
                            btn_rfr_source.IsEnabled = true;

                            btn_next.Text = "NEXT";
                        }
                    }
                    else
                    {
                        // An empty "Patch_id" means a blank form. The reset is queued on the main
                        // thread, not applied at once.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            layout_content.IsEnabled = true;
                            layout_content.IsVisible = true;

                            entry_first_name.Text = null;
                            entry_first_name.Placeholder = "";
                            entry_last_name.Text = null;
                            entry_last_name.Placeholder = "";
                            entry_dob.Text = null;
                            entry_dob.Placeholder = "";
                            entry_home_phone.Text = null;
                            entry_home_phone.Placeholder = "";
                            entry_email.Text = null;
                            entry_email.Placeholder = "";

                            entry_address_line1.Text = null;
                            entry_address_line1.Placeholder = "";
                            entry_address_line2.Text = null;
                            entry_address_line2.Placeholder = "";
                            entry_city.Text = null;
                            entry_city.Placeholder = "";
                            entry_county_name.SelectedIndex = -1;
                            entry_state.Text = null;
                            entry_state.Placeholder = "";
                            entry_zip_code.Text = null;
                            entry_zip_code.Placeholder = "";

                            entry_ssn.Text = null;
                            entry_ssn.Placeholder = "";
                            entry_medicaid_hash.Text = null;
                            entry_medicaid_hash.Placeholder = "";
                            entry_diagnosis.Text = null;
                            entry_diagnosis.Placeholder = "";
                            entry_monthly_income.Text = null;
                            entry_monthly_income.Placeholder = "";
                            entry_physician_name.Text = null;
                            entry_physician_name.Placeholder = "";
                            entry_physician_hash.Text = null;
                            entry_physician_hash.Placeholder = "";
                            entry_last_visit.Text = null;
                            entry_last_visit.Placeholder = "";

                            entry_referrar.Text = null;
                            entry_referrar.Placeholder = "";
                            entry_hours_week.Text = null;
                            entry_hours_week.Placeholder = "";
                            entry_dollar_value.Text = null;
                            entry_dollar_value.Placeholder = "";
                            date_first_contact.NullableDate = null;
                            editor_notes.Text = null;

                            btn_personal_care.IsEnabled = true;
                            btn_relatives.IsEnabled = true;
                            btn_alone.IsEnabled = true;
                            btn_hospital.IsEnabled = true;
                            btn_nursing_home.IsEnabled = true;
                            btn_other.IsEnabled = true;

                            btn_yes.IsEnabled = true;
                            btn_no.IsEnabled = true;

                            btn_rfr_client.IsEnabled = true;
                            btn_rfr_caregiver.IsEnabled = true;
                            btn_rfr_source.IsEnabled = true;

                            btn_next.Text = "NEXT";
                        });
                    }
                }
            }
            else
            {
                // This branch ignores "patch_values" and "Edit_RFR" and depends only on
                // "Patch_id".
                RId = Xamarin.Essentials.Preferences.Get("Patch_id", "");
                if (!string.IsNullOrEmpty(RId))
                {
                    clientList1.IsVisible = false;

                    // Same lookup as the member-connection branch: the cached client list must
                    // already hold this id before external_id is read.
                    var results = StaticCache.CachedClientData.Where(m => m.agency_client_id == RId).FirstOrDefault();
                    if (results.external_id == "Mc_Prospect" || results.external_id == "CM_Prospect")
                    {
                        // This matches the member-connection preload: clientList covers the whole
                        // page and five fields are copied from the cached client.
                        clientList.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 1));
                        clientList.IsVisible = true;
                        entry_first_name.Text = results.first_name;
                        entry_last_name.Text = results.last_name;
                        entry_dob.Text = results.dob;
                        entry_home_phone.Text = results.phone1;
                        entry_monthly_income.Text = results.monthly_income;

                        btn_personal_care.IsEnabled = true;
                        btn_relatives.IsEnabled = true;
                        btn_alone.IsEnabled = true;
                        btn_hospital.IsEnabled = true;
                        btn_nursing_home.IsEnabled = true;
                        btn_other.IsEnabled = true;

                        btn_yes.IsEnabled = true;
                        btn_no.IsEnabled = true;

                        btn_rfr_client.IsEnabled = true;
                        btn_rfr_caregiver.IsEnabled = true;
                        btn_rfr_source.IsEnabled = true;

                        btn_next.Text = "NEXT";
                        stackFrame.IsVisible = false;
                        layout_content.IsEnabled = false;
                        layout_content.IsVisible = false;

                        // This show/hide pair works as in the branch above: ProgressHide runs only
                        // after the queued duplicate check completes.
                        DependencyService.Get<LoadDevice>().ProgressShow();
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                        {
                            await HttpApiService.CheckIfProspectDuplicate(results.first_name, results.last_name, results.email);
                            DependencyService.Get<LoadDevice>().ProgressHide();
                            Services.Notify.ToastNotify(QualaVio.Resources.Languages.Resource.please_check_email_number_not_duplicated, Notify.ToastNotifyColor.Info);
                        });
                        /***************** Emergency Contact ****************/
                        var profilersEmergency = await Services.Prospects.ProspectsDataService.GetEmergencySpecificDatails(RId);
                        // Same EC-then-LR rule as above. Each taxi_ field is enabled only to set
                        // its text and then disabled again, so the preloaded values stay
                        // read-only.
                        if (profilersEmergency.Count() != 0)
                        {
                            // The emergency contact with an "EC" code is taken first; the
                            // legal-representative entry is looked at only when there is none.
                            var resultsEmergency = profilersEmergency.Where(m => m.contact_cd.Contains("EC")).FirstOrDefault();

                            if (resultsEmergency != null)
                            {
                                taxi_first_visitHome.IsEnabled = true;
                                taxi_first_visitHome.Text = resultsEmergency.first_visit_home;
                                taxi_first_visitHome.IsEnabled = false;

                                taxi_knows_client.IsEnabled = true;
                                taxi_knows_client.Text = resultsEmergency.contact_knows_client;
                                taxi_knows_client.IsEnabled = false;

                                taxi_secondary_num.IsEnabled = true;
                                taxi_secondary_num.Text = resultsEmergency.contact_num2;
                                taxi_secondary_num.IsEnabled = false;

                                taxi_band_com.IsEnabled = true;
                                taxi_band_com.Text = resultsEmergency.contact_best_comm;
                                taxi_band_com.IsEnabled = false;

                                taxi_band_com_desc.IsEnabled = true;
                                taxi_band_com_desc.Text = resultsEmergency.contact_best_comm_desc;
                                taxi_band_com_desc.IsEnabled = false;

                                taxi_emergency_name.IsEnabled = true;
                                taxi_emergency_name.Text = resultsEmergency.contact_name;
                                taxi_emergency_name.IsEnabled = false;

                                taxi_emergency_relative.IsEnabled = true;
                                taxi_emergency_relative.Text = resultsEmergency.contact_relation;
                                taxi_emergency_relative.IsEnabled = false;

                                taxi_emergency_phone.IsEnabled = true;
                                taxi_emergency_phone.Text = resultsEmergency.contact_phone_num;
                                taxi_emergency_phone.IsEnabled = false;

                                taxi_emergency_alternate1.IsEnabled = true;
                                taxi_emergency_alternate1.Text = resultsEmergency.contact_num2;
                                taxi_emergency_alternate1.IsEnabled = false;

                                taxi_emergency_alternate2.IsEnabled = true;
                                taxi_emergency_alternate2.Text = resultsEmergency.contact_num4;
                                taxi_emergency_alternate2.IsEnabled = false;

                                taxi_emergency_email.IsEnabled = true;
                                taxi_emergency_email.Text = resultsEmergency.contact_email;
                                taxi_emergency_email.IsEnabled = false;
                            }
                            else
                            {
                                /******************** Legal Rep ******************/
                                var resultsLegrep = profilersEmergency.Where(m => m.contact_cd.Contains("LR")).FirstOrDefault();

                                if (resultsLegrep != null)
                                {
                                    taxi_emergency_name.Text = resultsLegrep.contact_name;
                                    taxi_emergency_relative.Text = "Legal_Repesentative";
                                    taxi_emergency_phone.Text = resultsLegrep.contact_phone_num;
                                    taxi_emergency_alternate1.Text = resultsLegrep.contact_num2;
                                    taxi_emergency_alternate2.IsEnabled = true;
                                    taxi_emergency_alternate2.Text = resultsLegrep.contact_num4;
                                    taxi_emergency_alternate2.IsEnabled = false;
                                    taxi_emergency_email.Text = resultsLegrep.contact_email;
                                }
                            }
                        }

                        // As in the other preload branch, the form stays hidden and the personal
                        // layout is shown before the follow-up starts.
                        layout_content.IsEnabled = false;
                        layout_content.IsVisible = false;
                        layout_personal.IsVisible = true;

                        // This is the same un-awaited follow-up call as in the member-connection
                        // branch.
                        RequestForBenefitsOverview();
                    }
                    else
                    {
                        // A non-prospect or unknown id collapses clientList and clears the form
                        // for a fresh entry.
                        clientList.SetValue(AbsoluteLayout.LayoutBoundsProperty, new Rectangle(0, 0, 1, 0));
                        clientList.IsVisible = false;
                        layout_content.IsEnabled = true;
                        layout_content.IsVisible = true;

                        entry_first_name.Text = null;
                        entry_first_name.Placeholder = "";
                        entry_last_name.Text = null;
                        entry_last_name.Placeholder = "";
                        entry_dob.Text = null;
                        entry_dob.Placeholder = "";
                        entry_home_phone.Text = null;
                        entry_home_phone.Placeholder = "";
                        entry_email.Text = null;
                        entry_email.Placeholder = "";

                        entry_address_line1.Text = null;
                        entry_address_line1.Placeholder = "";
                        entry_address_line2.Text = null;
                        entry_address_line2.Placeholder = "";
                        entry_city.Text = null;
                        entry_city.Placeholder = "";
                        entry_county_name.SelectedIndex = -1;
                        entry_state.Text = null;
                        entry_state.Placeholder = "";
                        entry_zip_code.Text = null;
                        entry_zip_code.Placeholder = "";

                        entry_ssn.Text = null;
                        entry_ssn.Placeholder = "";
                        entry_medicaid_hash.Text = null;
                        entry_medicaid_hash.Placeholder = "";
                        entry_diagnosis.Text = null;
                        entry_diagnosis.Placeholder = "";
                        entry_monthly_income.Text = null;
                        entry_monthly_income.Placeholder = "";
                        entry_physician_name.Text = null;
                        entry_physician_name.Placeholder = "";
                        entry_physician_hash.Text = null;
                        entry_physician_hash.Placeholder = "";
                        entry_last_visit.Text = null;
                        entry_last_visit.Placeholder = "";

                        entry_referrar.Text = null;
                        entry_referrar.Placeholder = "";
                        entry_hours_week.Text = null;
                        entry_hours_week.Placeholder = "";
                        entry_dollar_value.Text = null;
                        entry_dollar_value.Placeholder = "";
                        date_first_contact.NullableDate = null;
                        editor_notes.Text = null;

                        btn_personal_care.IsEnabled = true;
                        btn_relatives.IsEnabled = true;
                        btn_alone.IsEnabled = true;
                        btn_hospital.IsEnabled = true;
                        btn_nursing_home.IsEnabled = true;
                        btn_other.IsEnabled = true;

                        btn_yes.IsEnabled = true;
                        btn_no.IsEnabled = true;

                        btn_rfr_client.IsEnabled = true;
                        btn_rfr_caregiver.IsEnabled = true;
                        btn_rfr_source.IsEnabled = true;

                        btn_next.Text = "NEXT";
                    }
                }
                else
                {
                    // With no id, a blank form is queued, as in the member-connection branch.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        layout_content.IsEnabled = true;
                        layout_content.IsVisible = true;

                        entry_first_name.Text = null;
                        entry_first_name.Placeholder = "";
                        entry_last_name.Text = null;
                        entry_last_name.Placeholder = "";
                        entry_dob.Text = null;
                        entry_dob.Placeholder = "";
                        entry_home_phone.Text = null;
                        entry_home_phone.Placeholder = "";
                        entry_email.Text = null;
                        entry_email.Placeholder = "";

                        entry_address_line1.Text = null;
                        entry_address_line1.Placeholder = "";
                        entry_address_line2.Text = null;
                        entry_address_line2.Placeholder = "";
                        entry_city.Text = null;
                        entry_city.Placeholder = "";
                        entry_county_name.SelectedIndex = -1;
                        entry_state.Text = null;
                        entry_state.Placeholder = "";
                        entry_zip_code.Text = null;
                        entry_zip_code.Placeholder = "";

                        entry_ssn.Text = null;
                        entry_ssn.Placeholder = "";
                        entry_medicaid_hash.Text = null;
                        entry_medicaid_hash.Placeholder = "";
                        entry_diagnosis.Text = null;
                        entry_diagnosis.Placeholder = "";
                        entry_monthly_income.Text = null;
                        entry_monthly_income.Placeholder = "";
                        entry_physician_name.Text = null;
                        entry_physician_name.Placeholder = "";
                        entry_physician_hash.Text = null;
                        entry_physician_hash.Placeholder = "";
                        entry_last_visit.Text = null;
                        entry_last_visit.Placeholder = "";

                        entry_referrar.Text = null;
                        entry_referrar.Placeholder = "";
                        entry_hours_week.Text = null;
                        entry_hours_week.Placeholder = "";
                        entry_dollar_value.Text = null;
                        entry_dollar_value.Placeholder = "";
                        date_first_contact.NullableDate = null;
                        editor_notes.Text = null;

                        btn_personal_care.IsEnabled = true;
                        btn_relatives.IsEnabled = true;
                        btn_alone.IsEnabled = true;
                        btn_hospital.IsEnabled = true;
                        btn_nursing_home.IsEnabled = true;
                        btn_other.IsEnabled = true;

                        btn_yes.IsEnabled = true;
                        btn_no.IsEnabled = true;

                        btn_rfr_client.IsEnabled = true;
                        btn_rfr_caregiver.IsEnabled = true;
                        btn_rfr_source.IsEnabled = true;

                        btn_next.Text = "NEXT";
                    });
                }
            }
            // The two-second wait runs after every branch above, so the loading frame stays up
            // briefly even when the form was only reset; any work queued with
            // BeginInvokeOnMainThread may still run after the frame is hidden.
            await Task.Delay(2000);
            // Hiding stackFrame is the last step on every path, after the two-second wait.
            stackFrame.IsVisible = false;
        }

        /// <summary>
        /// Returns "" for null or empty input; otherwise it returns the input with every occurrence
        /// of RemoveStrin removed.
        /// </summary>
        private string PostComma(string Toberemoved, string RemoveStrin)
        {
            // For example, "1,250" with RemoveStrin "," gives "1250", and null or "" gives "".
            // string.Replace throws when RemoveStrin is empty or null.
            return !string.IsNullOrEmpty(Toberemoved) ? Toberemoved.Replace(RemoveStrin, "") : "";
        }

        /// <summary>
        /// The follow-up depends on the role and member type. "MCS" returns to the main page and
        /// asks for confirmation before refreshing individual contact data. "PA" refreshes
        /// authorization info only when the SCR dialog set TakeActionFromPatch. Otherwise it
        /// confirms and switches the profile to the mentor view.
        /// </summary>
        async void RequestForBenefitsOverview()
        {
            // The role must equal "MCS" exactly; any other role goes to the member-type checks.
            if (QualaVio.Resources.Static_Data.GetRoleS().Equals("MCS"))
            {
                // The page swap is queued, and the alert below is then requested from this page,
                // which the swap takes out of MainPage.
                Device.BeginInvokeOnMainThread(() =>
                {
                    Application.Current.MainPage = new NavigationPage(new MainPage());
                });

                // Confirm returns true and starts the individual refresh. Revoke does nothing
                // further.
                var response = await DisplayAlert("Client Information", QualaVio.Resources.Languages.Resource.please_check_email_number_not_duplicated, "Confirm", "Revoke");

                if (response == true)
                {
                    // UpdateIndividual only queues the two refreshes; it does not wait for them.
                    UpdateIndividual();
                    response = false;
                }
            }
            else
            {
                // The test is a substring match, so any member type containing "PA" qualifies.
                // This first branch also needs the flag that Handle_Show_SCR sets.
                if (QualaVio.Resources.Static_Data.GetMemberType().Contains("PA") && TakeActionFromPatch == true)
                {
                    // The PA authorization refresh is queued and not awaited.
                    UpdatePA();
                    // The flag is reset so that the PA refresh runs once per SCR request.
                    TakeActionFromPatch = false;
                }
                else if (QualaVio.Resources.Static_Data.GetMemberType().Contains("PA"))
                {
                    // A PA member without a pending SCR request is sent to MainPage, shown the
                    // success alert, and has the prospect cache cleared.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        Application.Current.MainPage = new NavigationPage(new MainPage());
                            // The alert is not awaited, so the cache is cleared right after the
                            // alert is requested, not after it is dismissed.
                            DisplayAlert("Info", QualaVio.Resources.Languages.Resource.client_added_successfully, QualaVio.Resources.Languages.Resource.ok);
                            HttpApiService.ClearDataCacheProspects();
                        
                    });
                }
                else
                {
                    // Any other member type is asked to confirm before the profile switches view.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        bool Resp = await DisplayAlert("Client Information", QualaVio.Resources.Languages.Resource.please_check_email_number_not_duplicated, "Confirm", "Revoke");
                        if (Resp == true)
                        {
                            // Confirm hides the student view, shows the mentor view, and sets the
                            // profile picture and id badges to RGB(44, 175, 109).
                            student.IsVisible = false;
                            mentor.IsVisible = true;
                            profile_pic.ImageColor = Color.FromRgb(44, 175, 109);
                            subprofile_pic.BackgroundColor = Color.FromRgb(44, 175, 109);
                            sub_id.BackgroundColor = Color.FromRgb(44, 175, 109);
                            sub_id_avail.BackgroundColor = Color.FromRgb(44, 175, 109);
                            // This alert is not awaited; nothing runs after it in the block.
                            DisplayAlert("Added", QualaVio.Resources.Languages.Resource.client_created_message, QualaVio.Resources.Languages.Resource.ok);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// The call is queued on the main thread, so this try only covers the queuing. Exceptions
        /// thrown inside the queued call are not caught here.
        /// </summary>
        void UpdatePA()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The refresh is started from the queued block and is not awaited there.
                    Services.Prospects.ProspectsFromMC.GetClientAuthorizationInfoPA();
                });
            }
            catch { }
        }

        /// <summary>
        /// Queues the contact-information refresh and then the checklist refresh as one main-thread
        /// block. As in UpdatePA, the empty catch covers only the queuing.
        /// </summary>
        void UpdateIndividual()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Services.ApiService.WebApiAllClientContactInformationListFutureExtra.GetAllClientContactsForIndividuals();
                    Services.ApiService.RestApiAllApplChckListBackUp.GetAllApplCheckListData();
                });
            }
            catch { }
        }

        /// <summary>
        /// Handle_Show_SCR sets this flag to true, and RequestForBenefitsOverview clears it after
        /// the PA refresh.
        /// </summary>
        bool TakeActionFromPatch = false;

        /// <summary>
        /// Applies the same layout as Handle_Show_SCR, with the form hidden, personal layout
        /// visible but disabled, and clientList enabled. It sets no flag and loads no data.
        /// </summary>
        private void close_SCC_Clicked(object sender, EventArgs e)
        {
            layout_content.IsEnabled = false;
            layout_content.IsVisible = false;
            layout_personal.IsEnabled = false;
            layout_personal.IsVisible = true;
            clientList.IsEnabled = true;
            clientList.IsVisible = true;
        }

        /*************** SCC *********************/
        private void Handle_Show_SCR(object sender, EventArgs e)
        {
            // Only a PatchedProspects item opens the SCR view; any other selection does nothing.
            var data = clientList1.SelectedItem as PatchedProspects;

            // A null cast result covers both no selection and an item of another type.
            if (data != null)
            {
                // The flag is set before the data load, so a later RequestForBenefitsOverview call
                // takes the PA refresh branch for PA members.
                TakeActionFromPatch = true;

                // The layout changes match close_SCC_Clicked, leaving clientList as the active
                // view.
                layout_content.IsEnabled = false;
                layout_content.IsVisible = false;
                layout_personal.IsEnabled = false;
                layout_personal.IsVisible = true;
                clientList.IsEnabled = true;
                clientList.IsVisible = true;

                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    // The intervention list is requested for RId, the id read from "Patch_id" in
                    // OnAppearing.
                    var responsed = await Services.Prospects.ProspectsFromMC.GetRequestedIntervenionType(RId);
                    // The newest entries come first. Slots 1 to 3 read indexes 0, 1 and 2; a slot
                    // with no entry is left as it is.
                    var response = responsed?.OrderByDescending(m => m.created_time).ToList();
                    // A null result from the service leaves all three slots as they are.
                    if (response != null)
                    {
                        /** Standarized Requesting Intervenion Type **/
                        var benefit1 = response.Count > 0 ? ComboBoxHandler.FindByItemId(rqi_select_role1, response[0].member_role_cd) : null;

                        if (benefit1 != null)
                        {
                            // The picker item is matched by comparing its display text with the
                            // category's category_desc. With no match, the slot's SelectedItem
                            // becomes null while the text fields are still filled.
                            rqi_select_role1.SelectedItem = rqi_select_role1.Items.FirstOrDefault(s => s.ToString() == benefit1?.category_desc.ToString());
                            // Role description, phone, email and notes all come from the newest
                            // entry.
                            rqi_type_role1.Text = response[0].member_role_desc;
                            rqi_phone1.Text = response[0].member_phone_num;
                            rqi_email1.Text = response[0].member_email;
                            rqi_notes1.Text = response[0].member_comm_desc;
                        }

                        // The second slot is filled only when at least two entries exist and the
                        // role code resolves in rqi_select_role2.
                        var benefit2 = response.Count > 1 ? ComboBoxHandler.FindByItemId(rqi_select_role2, response[1].member_role_cd) : null;

                        if (benefit2 != null)
                        {
                            rqi_select_role2.SelectedItem = rqi_select_role2.Items.FirstOrDefault(s => s.ToString() == benefit2?.category_desc.ToString());
                            rqi_type_role2.Text = response[1].member_role_desc;
                            rqi_phone2.Text = response[1].member_phone_num;
                            rqi_email2.Text = response[1].member_email;
                            rqi_notes2.Text = response[1].member_comm_desc;
                        }

                        // The third slot needs at least three entries; anything beyond the third
                        // newest entry is not shown.
                        var benefit3 = response.Count > 2 ? ComboBoxHandler.FindByItemId(rqi_select_role3, response[2].member_role_cd) : null;

                        if (benefit3 != null)
                        {
                            rqi_select_role3.SelectedItem = rqi_select_role3.Items.FirstOrDefault(s => s.ToString() == benefit3?.category_desc.ToString());
                            rqi_type_role3.Text = response[2].member_role_desc;
                            rqi_phone3.Text = response[2].member_phone_num;
                            rqi_email3.Text = response[2].member_email;
                            rqi_notes3.Text = response[2].member_comm_desc;
                        }
                    }
                });
            }
        }
    }
}
