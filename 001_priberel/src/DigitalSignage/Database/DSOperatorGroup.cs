/*
 * Holds an operator group's name and twelve permission flags in four sets of three. The sets are
 * media add/delete/move, appointment add/delete/edit, display/operator/system administration, and
 * folder add/delete/move. Flags are stored and returned as given; this class neither combines them
 * nor lets one imply another.
 */
using System;
namespace priberel.DigitalSignage.Database
{
    public class DSOperatorGroup
    {
        private uint id;
        private String groupname;

        private Boolean mediaAdd, mediaDelete, mediaMove;
        private Boolean appointmentAdd, appointmentDelete, appointmentEdit;
        private Boolean displayAdmin, operatorAdmin, systemAdmin;
        private Boolean folderAdd, folderDelete, folderMove;

        /// <summary>
        /// Gives ID 0 and sets all twelve flags to true, so a group made this way has every
        /// permission until flags are cleared.
        /// </summary>
        public DSOperatorGroup(String name)
            : this(0, name, true, true, true, true, true, true, true, true, true, true, true, true)
        {
        }

        /// <summary>
        /// All twelve flags are Boolean, so two swapped arguments still compile. Callers must keep
        /// this order: mAdd, mDelete, mMove, aAdd, aDelete, aEdit, dispAdmin, opAdmin, sysAdmin,
        /// folderAdd, folderDelete, folderMove.
        /// </summary>
        public DSOperatorGroup(uint id, String name, 
            Boolean mAdd, Boolean mDelete, Boolean mMove,
            Boolean aAdd, Boolean aDelete, Boolean aEdit,
            Boolean dispAdmin, Boolean opAdmin, Boolean sysAdmin,
            Boolean folderAdd, Boolean folderDelete, Boolean folderMove)
        {
            this.id = id;
            this.groupname = name;
            this.mediaAdd = mAdd;
            this.mediaDelete = mDelete;
            this.mediaMove = mMove;

            this.appointmentAdd = aAdd;
            this.appointmentDelete = aDelete;
            this.appointmentEdit = aEdit;

            this.displayAdmin = dispAdmin;
            this.operatorAdmin = opAdmin;
            this.systemAdmin = sysAdmin;

            this.folderAdd = folderAdd;
            this.folderDelete = folderDelete;
            this.folderMove = folderMove;
        }

        public uint ID
        {
            get { return id; }
        }

        public String Groupname
        {
            get { return groupname; }
            set { groupname = value; }
        }

        public Boolean MediaAdd
        {
            get { return mediaAdd; }
            set { mediaAdd = value; }
        }

        public Boolean MediaDelete
        {
            get { return mediaDelete; }
            set { mediaDelete = value; }
        }

        public Boolean MediaMove
        {
            get { return mediaMove; }
            set { mediaMove = value; }
        }

        public Boolean AppointmentAdd
        {
            get { return appointmentAdd; }
            set { appointmentAdd = value; }
        }

        public Boolean AppointmentDelete
        {
            get { return appointmentDelete; }
            set { appointmentDelete = value; }
        }

        public Boolean AppointmentEdit
        {
            get { return appointmentEdit; }
            set { appointmentEdit = value; }
        }

        /// <summary>
        /// The administration properties are declared as SystemAdmin, OperatorAdmin, DisplayAdmin,
        /// the reverse of the constructor order, but each reads and writes its own matching field.
        /// </summary>
        public Boolean SystemAdmin
        {
            get { return systemAdmin; }
            set { systemAdmin = value; }
        }

        public Boolean OperatorAdmin
        {
            get { return operatorAdmin; }
            set { operatorAdmin = value; }
        }

        public Boolean DisplayAdmin
        {
            get { return displayAdmin; }
            set { displayAdmin = value; }
        }

        public Boolean FolderAdd
        {
            get { return folderAdd; }
            set { folderAdd = value; }
        }

        public Boolean FolderDelete
        {
            get { return folderDelete; }
            set { folderDelete = value; }
        }

        public Boolean FolderMove
        {
            get { return folderMove; }
            set { folderMove = value; }
        }
    }
}
