/*
 * Holds one user's account record as a plain data object: each public property reads and writes
 * its own private field with no validation, conversion or side effects, so values are stored
 * exactly as assigned.
 */
namespace DatabaseLayer
{
    public class User
    {
        /// <summary>
        /// Both default to 0 until assigned, so an unset Id or Role reads as zero.
        /// </summary>
        private int _id, _role;
        /// <summary>
        /// These stay null until set, so reading UserName, Pwd, Department or Position on a fresh
        /// object gives null, not an empty string.
        /// </summary>
        private string _username, _pwd, _department, _position;
        /// <summary>
        /// All five start false, so a new User has every At_ flag off until each is set explicitly.
        /// </summary>
        private bool _DownLoad, _Upload, _Brouse, _Edit, _Delete;

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string UserName
        {
            get
            {
                return _username;
            }
            set
            {
                _username = value;
            }
        }
        /// <summary>
        /// Returns the text exactly as it was assigned; nothing here hashes or transforms it.
        /// </summary>
        public string Pwd
        {
            get
            {
                return _pwd;
            }
            set
            {
                _pwd = value;
            }
        }

        /// <summary>
        /// Any int is accepted; no range of roles is enforced here.
        /// </summary>
        public int Role
        {
            get
            {
                return _role;
            }
            set
            {
                _role = value;
            }
        }

        public bool At_DownLoad
        {
            get
            {
                return _DownLoad;
            }
            set
            {
                _DownLoad = value;
            }
        }
        public bool At_Upload
        {
            get
            {
                return _Upload;
            }
            set
            {
                _Upload = value;
            }
        }
        public bool At_Brouse
        {
            get
            {
                return _Brouse;
            }
            set
            {
                _Brouse = value;
            }
        }
        public bool At_Edit
        {
            get
            {
                return _Edit;
            }
            set
            {
                _Edit = value;
            }
        }
        public bool At_Delete
        {
            get
            {
                return _Delete;
            }
            set
            {
                _Delete = value;
            }
        }
        public string Department
        {
            get
            {
                return _department;
            }
            set
            {
                _department = value;
            }
        }
        public string Position
        {
            get
            {
                return _position;
            }
            set
            {
                _position = value;
            }
        }
    }
}
