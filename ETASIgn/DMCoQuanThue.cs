/*
 * Holds a name and a code as a plain pair of settable strings, with no checks on either value.
 */
namespace ETASIgn
{
    public class DMCoQuanThue
    {
        private string ten;
        private string ma;

        public string Ten
        {
            get { return ten; }
            set { ten = value; }
        }

        public string Ma
        {
            get { return ma; }
            set { ma = value; }
        }

    }
}
