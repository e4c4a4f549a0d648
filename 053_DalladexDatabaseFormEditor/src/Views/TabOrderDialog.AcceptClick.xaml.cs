/*
 * Shows a DataTable in a tab order dialog backed by TabOrderViewModel, which reads ColumnsData, so
 * ColumnsData is set first. Accept sets DialogResult true and closes.
 */
namespace Dalladex.Database.FormEditor.Views
{
	using Dalladex.Database.FormEditor.ViewModels;
	using System.Data;
    using System.Windows;

    /// <summary>
    /// Interaction logic for TabOrderDialog.xaml
    /// </summary>
    public partial class TabOrderDialog
	{
		#region Constructors

		public TabOrderDialog(DataTable data)
		{
			InitializeComponent();
			ColumnsData = data;
			DataContext = new TabOrderViewModel(this);
		}

	    #endregion

		#region Event Handlers

		private void Accept_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
			this.Close();
		}

		#endregion
	}
}
