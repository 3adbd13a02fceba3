/*
 * Holds CSV header texts for the ID, IP address and port number columns, each in two letter cases,
 * plus the comma used as the field separator.
 */
namespace BradeVel.Drivers.KEY_KETH
{
    public class KEY_KETH_CSVDefine
    {
        public const string KEY_KETH_CSV_ID = "ID";
        public const string KEY_KETH_CSV_id_ = "id";
        public const string KEY_KETH_CSV_IPADDR = "IP Address";
        public const string KEY_KETH_CSV_IPADDR_ = "IP ADDRESS";
        public const string KEY_KETH_CSV_PORTNO = "Port No.";
        public const string KEY_KETH_CSV_PORTNO_ = "PORT NO.";
        public const string KEY_KETH_STRING_CONNMA = ",";
    }
}
