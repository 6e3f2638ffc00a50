/*
 * Holds one media field's ID, name, a text flag and a SlaveId value, with ID fixed after
 * construction and the rest changeable through properties without checks.
 */
using System;
namespace priberel.DigitalSignage.Database
{
    public class DSMediafield
    {
        private uint id;
        private String fieldname;
        private Boolean isText;
        private uint slaveId;

        public DSMediafield(uint id, String name, Boolean isText, uint slaveId)
        {
            this.id = id;
            this.fieldname = name;
            this.isText = isText;
            this.slaveId = slaveId;
        }

        public uint ID
        {
            get { return id; }
        }

        public String Fieldname
        {
            get { return fieldname; }
            set { fieldname = value; }
        }

        public Boolean IsText
        {
            get { return isText; }
            set { isText = value; }
        }

        public uint SlaveId
        {
            get { return slaveId; }
            set { slaveId = value; }
        }

        /// <summary>
        /// A field named "Title" gives "DSMediafield: Title" wherever ToString is called.
        /// </summary>
        public override string ToString()
        {
            return "DSMediafield: " + Fieldname;
        }
    }
}
