/*
 * A user control that lists file transfers currently in progress and refreshes that list every two
 * seconds. The constructor builds the list view and a timer, and Init stores the backend, the
 * operator and the group, starting the timer only when all three are non-null. Each tick copies
 * the backend's transfer list into a field, then UpdateContent rebuilds the rows from it. Before
 * the first tick the field is null, so UpdateContent just empties the view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using priberel.DigitalSignage.Database;
using System.Threading;

namespace priberel.DigitalSignage.Controls
{
    public class DSTabMonitoring : UserControl
    {
        /********************************************************
         * Members
         ********************************************************/
        private DSBackend db;
        private DSOperator currentUser;
        private DSOperatorGroup currentUsersGroup;
        private bool initialized;

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so the handler can update
        /// listViewTransfer directly.
        /// </summary>
        private System.Windows.Forms.Timer updateTimer;
        /// <summary>
        /// Holds the list from the latest tick and stays null until the first tick.
        /// </summary>
        private List<DSTransfer> currentTransfers;

        private IContainer components;
        private ListView listViewTransfer;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader9;
        private ColumnHeader columnHeader10;
        private ColumnHeader columnHeader11;
        private ColumnHeader columnHeader12;

        /********************************************************
         * Properties
         ********************************************************/
        public bool Initialized
        {
            get
            {
                return initialized;
            }
            set
            {
                initialized = value;
            }
        }
        public DSTabMonitoring()
        {
            InitializeComponent();
            updateTimer = new System.Windows.Forms.Timer();
            // The interval is in milliseconds, so 2000 means a refresh every two seconds.
            updateTimer.Interval = 2000;
            updateTimer.Tick += new EventHandler( updateTimer_Tick );
        }

        public void Init( DSOperator currentUser, DSOperatorGroup currentUsersGroup )
        {
            db = Program.DigitalSignageDBAdmin;
            this.currentUser = currentUser;
            this.currentUsersGroup = currentUsersGroup;

            // If any of the three is null, the timer is not started and initialized keeps its
            // previous value.
            if( db != null && currentUser != null && currentUsersGroup != null )
            {
                initialized = true;
                updateTimer.Start();
            }
        }
        private void updateTimer_Tick( object sender, EventArgs e )
        {
            currentTransfers = db.Transfers;

            UpdateContent();
        }
        public void UpdateContent()
        {
            UpdateFileTransfer();
        }

        private void UpdateFileTransfer()
        {
            List<ListViewItem> lviList = new List<ListViewItem>();

            if( currentTransfers != null )
            {
                foreach( DSTransfer transfer in currentTransfers )
                {
                    // A transfer gets a row only if its SlaveId resolves to a display and the
                    // transfer is flagged as transferring.
                    DSDisplay display = db.DisplayAt( transfer.SlaveId );
                    if( display != null && transfer.Transferring )
                    {
                        // The five cells fill the five columns in order: display name, file name,
                        // two blank cells and a fixed status text.
                        ListViewItem lvi = new ListViewItem( new String[]
                        {
                            display.DisplayName,
                            transfer.Filename,
                            "",
                            "",
                            "Transferring"
                        } );

                        lviList.Add( lvi );
                    }
                }
            }

            // Rows are built first, so the view is only cleared once the new set is ready.
            listViewTransfer.Items.Clear();

            foreach( ListViewItem lvi in lviList )
            {
                listViewTransfer.Items.Add( lvi );
            }
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing && components != null )
            {
                components.Dispose();
            }
            if( disposing )
            {
                // The timer is created in the constructor and never added to components, so it
                // must be disposed here separately.
                updateTimer.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager( typeof( DSTabMonitoring ) );
            this.listViewTransfer = new ListView();
            this.columnHeader3 = new ColumnHeader();
            this.columnHeader9 = new ColumnHeader();
            this.columnHeader10 = new ColumnHeader();
            this.columnHeader11 = new ColumnHeader();
            this.columnHeader12 = new ColumnHeader();
            this.SuspendLayout();
            // 
            // listViewTransfer
            // 
            this.listViewTransfer.AllowColumnReorder = true;
            this.listViewTransfer.Columns.AddRange( new ColumnHeader[]
            {
                this.columnHeader3,
                this.columnHeader9,
                this.columnHeader10,
                this.columnHeader11,
                this.columnHeader12
            } );
            resources.ApplyResources( this.listViewTransfer, "listViewTransfer" );
            this.listViewTransfer.Name = "listViewTransfer";
            this.listViewTransfer.UseCompatibleStateImageBehavior = false;
            this.listViewTransfer.View = View.Details;
            // 
            // columnHeader3
            // 
            resources.ApplyResources( this.columnHeader3, "columnHeader3" );
            // 
            // columnHeader9
            // 
            resources.ApplyResources( this.columnHeader9, "columnHeader9" );
            // 
            // columnHeader10
            // 
            resources.ApplyResources( this.columnHeader10, "columnHeader10" );
            // 
            // columnHeader11
            // 
            resources.ApplyResources( this.columnHeader11, "columnHeader11" );
            // 
            // columnHeader12
            // 
            resources.ApplyResources( this.columnHeader12, "columnHeader12" );
            // 
            // DSTabMonitoring
            // 
            resources.ApplyResources( this, "$this" );
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add( this.listViewTransfer );
            this.Name = "DSTabMonitoring";
            this.ResumeLayout( false );
        }
    }
}
