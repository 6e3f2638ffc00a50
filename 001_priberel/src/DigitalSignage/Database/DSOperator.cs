/*
 * Holds an operator account: ID, user name, password, first and last name, e-mail address and
 * group ID from the constructor, plus creation and last-operation times. ID is read-only;
 * everything else can be changed through its property without checks.
 */
using System;
namespace priberel.DigitalSignage.Database
{
    public class DSOperator
    {
        private uint id;
        private String username, password;
        private String firstname, lastname;
        private String email;
        private DateTime creationDate, lastOperationDate;
        private uint groupID;

        public DSOperator(uint id, String username, String pwd, String fn, String ln, String email, uint groupID)
        {
            this.id = id;
            this.username = username;
            this.password = pwd;
            this.firstname = fn;
            this.lastname = ln;
            this.email = email;
            this.groupID = groupID;

            // Both times start as the same local DateTime.Now reading taken at construction, so
            // stored dates have to be assigned through the setters afterwards.
            creationDate = lastOperationDate = DateTime.Now;
        }

        public uint ID
        {
            get { return id; }
        }

        public String Username
        {
            get { return username; }
            set { username = value; }
        }

        /// <summary>
        /// Returns exactly the string given to the constructor or setter; this class does no
        /// hashing or comparison.
        /// </summary>
        public String Password
        {
            get { return password; }
            set { password = value; }
        }

        public String Firstname
        {
            get { return firstname; }
            set { firstname = value; }
        }

        public String Lastname
        {
            get { return lastname; }
            set { lastname = value; }
        }

        public DateTime CreationDate
        {
            get { return creationDate; }
            set { creationDate = value; }
        }

        public DateTime LastOperationDate
        {
            get { return lastOperationDate; }
            set { lastOperationDate = value; }
        }

        public String Email
        {
            get { return email; }
            set { email = value; }
        }

        public uint GroupID
        {
            get { return groupID; }
            set { groupID = value; }
        }
    }
}
