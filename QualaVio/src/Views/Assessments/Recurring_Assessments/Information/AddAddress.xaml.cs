/*
 * Edits the address of one contact object in place. The constructor shows the title and the
 * contact's name and, only when isEdit is true, copies the five stored address fields into the
 * entries. Save_Clicked checks the required fields, writes the entries back onto that same object
 * and pops the page. Because the object itself is changed, anything holding the passed contact
 * sees the new address once Save succeeds.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace QualaVio.Views.Assessments.Recurring_Assessments.Information
{
    /// <summary>
    /// Takes the address of an other contact for the Demographics form. The saved contact is
    /// put in DBHelper's CareClientAddresses and left in guidResult for the form, which reads
    /// and clears it when it rebuilds the contact rows.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddAddress : ContentPage
    {
        int requestCode, position, q, type, index;
        string addressUUID, addressWord;
        bool isEdit, isCareAddress, isOtherContact;
        CareClientOtherContacts contact;

        public AddAddress(int requestCode, CareClientOtherContacts contact, int position, string addressUUID, int q, int type, int index, bool isEdit, bool isCareAddress, string addressWord, bool isOtherContact)
        {
            InitializeComponent();
            this.requestCode = requestCode;
            // A null contact is replaced by a new empty one, so the name label and Save never read
            // from null. That new object is the one Save adds to the list.
            this.contact = contact ?? new CareClientOtherContacts();
            this.position = position;
            this.addressUUID = addressUUID;
            this.q = q;
            this.type = type;
            this.index = index;
            this.isEdit = isEdit;
            this.isCareAddress = isCareAddress;
            this.addressWord = addressWord;
            this.isOtherContact = isOtherContact;

            if (!string.IsNullOrWhiteSpace(addressWord))
            {
                lblTitle.Text = addressWord;
            }
            // A missing first or last name becomes an empty string, and Trim removes the joining
            // space, so a contact with only a first name shows it without a trailing blank.
            lblContact.Text = ((this.contact.FirstName ?? "") + " " + (this.contact.LastName ?? "")).Trim();
            if (isEdit)
            {
                txtAddress1.Text = this.contact.AddressLine1;
                txtAddress2.Text = this.contact.AddressLine2;
                txtCity.Text = this.contact.City;
                txtState.Text = this.contact.State;
                txtZip.Text = this.contact.Zip;
            }
        }

        private async void Save_Clicked(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(txtAddress1.Text) || string.IsNullOrWhiteSpace(txtCity.Text) || string.IsNullOrWhiteSpace(txtState.Text) || string.IsNullOrWhiteSpace(txtZip.Text))
            {
                await DisplayAlert("Alert", "Please enter address line 1, city, state and zip", "Ok");
                return;
            }
            contact.AddressLine1 = txtAddress1.Text;
            contact.AddressLine2 = txtAddress2.Text;
            contact.City = txtCity.Text;
            contact.State = txtState.Text;
            contact.Zip = txtZip.Text;
            // An other-contact keeps the address type it already has. For any other contact, or
            // when the type is blank, the page's addressWord becomes the type.
            if (!isOtherContact || string.IsNullOrWhiteSpace(contact.AddressType))
            {
                contact.AddressType = addressWord;
            }
            // Add runs only when Contains does not already find this contact, so saving a contact
            // that is already in the list does not add it again.
            if (!DBHelper._sqlite.CareClientAddresses.Contains(contact))
            {
                DBHelper._sqlite.CareClientAddresses.Add(contact);
            }
            DBHelper._sqlite.CareClientAddresses.guidResult = contact;
            await Navigation.PopAsync();
        }
    }
}
