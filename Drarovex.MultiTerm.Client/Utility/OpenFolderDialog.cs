namespace Drarovex.MultiTerm.Client.Utility
{
	#region using

	using System;
    using System.Windows.Forms;
	using System.Windows.Forms.Design;

	#endregion

	/// <summary>
	/// Summary description for OpenFolderDialog.
	/// </summary>
	internal class OpenFolderDialog : FolderNameEditor
	{
		#region Fields (1)

        /// <summary>
        /// FolderNameEditor's FolderBrowser cannot be shown under Mono (ShowDialog is not
        /// implemented there), so the Windows Forms folder dialog is shown in its place.
        /// </summary>
        private FolderBrowserDialog folderDialog;

		#endregion Fields

		#region Constructors (1)

        public OpenFolderDialog()
        {
            folderDialog = new FolderBrowserDialog();
            Initialize();
        }

		#endregion Constructors

		#region Methods (2)

		// Public Methods (1)

		public DialogResult ShowDialog()
        {
            return folderDialog.ShowDialog();
        }

		// Protected Methods (1)

		protected void Initialize()
        {
        }

		#endregion Methods

		#region Properties (1)

		// Public Properties (1)

		public String FolderPath
        {
            get 
            {
                // Meaningful only after ShowDialog has returned OK.
                return folderDialog.SelectedPath;
            }
        }

		#endregion Properties
    }
}
