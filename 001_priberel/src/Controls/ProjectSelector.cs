using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace priberel.Controls
{
	/// <summary>
	/// Esta clase representa un área organizada en la cual podemos presentar preview serializadas
	/// </summary>
	public class ProjectSelector : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Null means no preview is selected.
        /// </summary>
        private ProjectPreview selectedProject;
        #region Delegados
		/// <summary>
		/// Definición del evento asociado a dar un click en la selección de un componente
		/// </summary>
		public delegate void Clicked(ProjectPreview selected);
		public delegate void DoubleClicked(ProjectPreview selected);		 
		#endregion		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
		#region Eventos

		/// <summary>
		/// Evento correspondiente al click en la seleccion de un componente
		/// </summary>
		public event Clicked ItemClicked;
		public event DoubleClicked ItemDoubleClicked;		
		#endregion
        public ProjectSelector()
		{
			InitializeComponent();
			//Algunos eventos necesarios para la seleccion relativa a este User Control
			flowLayoutPanel.Click += new EventHandler(this.ProjectSelector_Click);
		}

		#region Gestion de Eventos de Selección
		/// <summary>
		/// Procesa el Click hecho en el área del User Control <see cref="ProjectSelector"/>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ProjectSelector_Click(object sender, System.EventArgs e)
		{
			// A null selection removes the highlight from every preview; the setter also raises
			// ItemClicked with null.
			SelectedProject = null;
			if(ItemClicked != null)
				ItemClicked(SelectedProject);
		}
		public void Clear()
		{
			this.flowLayoutPanel.Controls.Clear();
		}
		/// <summary>
		/// Proyecto seleccionado actualmente.
		/// </summary>
        public ProjectPreview SelectedProject
		{
			get
			{
				return selectedProject;
			}
			set
			{
				// Every child of the panel must be a ProjectPreview, or this cast throws
				// InvalidCastException; the same holds for the casts in RemoveTemplatePreviewAt
				// and projectPreview_Click.
				foreach(Control c in this.flowLayoutPanel.Controls)
					((ProjectPreview)c).Selected = false;
				this.selectedProject = value;
				if (selectedProject != null)
					selectedProject.Selected = true;
				if(this.ItemClicked != null)
					this.ItemClicked(this.SelectedProject);
			}
		}
		/// <summary>
		/// Agrega un ProjectPreview
		/// </summary>
		/// <param name="projectPreview"><seealso cref="ProjectPreview"/> de Template que se agregará</param>
		public void AddProjectPreview(ProjectPreview  projectPreview)
		{
			this.flowLayoutPanel.Controls.Add(projectPreview);
			//Determina el algoritmo para resaltar la preview deseada			
			projectPreview.Click += new EventHandler(this.projectPreview_Click);
            // The handlers are attached again on every call for the same preview.
            projectPreview.DoubleClick +=new EventHandler(projectPreview_DoubleClick);
		}

		/// <summary>
		/// Elimina un ProjectPreview
		/// </summary>
		/// <param name="projectPreview"><seealso cref="ProjectPreview"/> de Template que se eliminará</param>
		public void RemoveProjectPreview(ProjectPreview projectPreview)
        {
            // A new delegate for the same method and instance compares equal, so this detaches the
            // handler attached in AddProjectPreview.
            projectPreview.Click -= new EventHandler(projectPreview_Click);
            projectPreview.DoubleClick -= new EventHandler(projectPreview_DoubleClick);
            flowLayoutPanel.Controls.Remove(projectPreview);
		}

		/// <summary>
		/// Elimina un ProjectPreview en la posición entregada
		/// </summary>
		/// <param name="index">Valor int que determina la posición</param>
		public void RemoveTemplatePreviewAt(int index)
		{
			// Determina el Preview
			ProjectPreview projectPreview = (ProjectPreview) this.flowLayoutPanel.Controls[index];
			// An index outside the panel's controls throws ArgumentOutOfRangeException.
			this.RemoveProjectPreview(projectPreview);
		}

		/// <summary>
		/// Genera la rutina en la ocurrencia de un DbleClick en lugar seleccionado
		/// </summary>
		/// <param name="sender">Componente a invocar</param>
		/// <param name="e">Arg de la invocación</param>
		private void projectPreview_DoubleClick(object sender, System.EventArgs e)
		{
			// This reports SelectedProject rather than the sender, relying on Windows Forms
			// raising Click before DoubleClick so the double-clicked preview is already selected.
			if(ItemDoubleClicked != null)
				ItemDoubleClicked(this.SelectedProject);
		}

		/// <summary>
		/// Genera la rutina en la ocurrencia de un Click en lugar seleccionado
		/// </summary>
		/// <param name="sender">Componente a invocar</param>
		/// <param name="e">Arg de la invocación</param>
		private void projectPreview_Click(object sender, System.EventArgs e)
		{
			ProjectPreview projectPreview = (ProjectPreview) sender;
			for(int i=0; i<this.flowLayoutPanel.Controls.Count; i++)
			{
				ProjectPreview child = (ProjectPreview) this.flowLayoutPanel.Controls[i];
				if(child == projectPreview)
				{
					child.Selected = true;
                    // Assigning SelectedProject already clears the other highlights, marks this
                    // preview and raises ItemClicked.
                    SelectedProject=child;
					if(ItemClicked != null)
						ItemClicked(this.SelectedProject);
				}
				else
					child.Selected = false;
			}
		}		      		
		#endregion

        #region Component Designer generated code
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectSelector));
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.AccessibleDescription = null;
            this.flowLayoutPanel.AccessibleName = null;
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.BackgroundImage = null;
            this.flowLayoutPanel.Font = null;
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // ProjectSelector
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = null;
            this.Controls.Add(this.flowLayoutPanel);
            this.Font = null;
            this.Name = "ProjectSelector";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
