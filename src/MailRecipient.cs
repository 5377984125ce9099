/*
 * Immutable record of one mail recipient slot. Its zero-based Index is split into groups of five.
 */
namespace DM2S
{
    public class MailRecipient
    {
        public MailRecipient(int index)
            : this(index, "", DM2S.AddressType.To, "", new ChLinkList()) { }

        public MailRecipient(int index, string mailAddress, AddressType addressType, string note)
            : this(index, mailAddress, addressType, note, new ChLinkList()) { }

        public MailRecipient(int index, string mailAddress, AddressType addressType, string note, ChLinkList chLinkList)
        {
            Index = index;
            // Index 7 gives Number 3 and Group 2; indexes 0 to 4 form group 1.
            Number = index % 5 + 1;
            Group = index / 5 + 1;
            MailAddress = mailAddress;

            // A null address keeps MailAddress null but replaces the other fields with defaults.
            // IsEmpty is true only for the empty string, not for null.
            if (MailAddress != null)
            {
                AddressType = addressType;
                Note = note;
                ChLinkList = chLinkList;
            }
            else
            {
                AddressType = DM2S.AddressType.To;
                Note = "";
                ChLinkList = new ChLinkList();
            }
        }

        public int Index { get; }
        public int Number { get; }
        public int Group { get; }
        public string MailAddress { get; }
        public AddressType AddressType { get; }
        public string Note { get; }
        public ChLinkList ChLinkList { get; }

        public bool IsEmpty
        {
            get { return MailAddress == ""; }
        }

        /// <summary>
        /// Byte limits shared by the address and note fields.
        /// </summary>
        public static int MailAddressMaxByte
        {
            get { return 55; }
        }

        public static int NoteMaxByte
        {
            get { return 55; }
        }
    }
}
