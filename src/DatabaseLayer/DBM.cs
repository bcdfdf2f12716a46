/*
 * Keeps a single AccessHelper in a static field that DB reads and replaces, shared by every
 * caller.
 */
namespace DatabaseLayer
{
    public class DBM
    {
        private static AccessHelper _actemplates;

        public static AccessHelper DB
        {
            get
            {
                return _actemplates;
            }

            set
            {
                _actemplates = value;
            }
        }
    }
}
