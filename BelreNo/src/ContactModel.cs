using System.Collections.Generic;

namespace BelreNo
{
    public class ContactModel
    {
        public List<ContactNumberInformation> ContactNumberInformationRecord { get; set; }
    }

    public class ContactNumberInformation
    {
        public string NumberType { get; set; }
        public string ContactNumber { get; set; }
    }
}
