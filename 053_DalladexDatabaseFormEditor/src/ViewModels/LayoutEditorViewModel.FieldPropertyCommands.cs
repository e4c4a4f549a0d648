/*
 * Command handlers for the record layout editor, acting on the fields selected on the current
 * panel. Most handlers copy one of the view model's selected values onto the ColumnData of every
 * selected item. Others open modal dialogs (file, tab order, color, drop-down lists, image and
 * binary setup) and apply the result when the dialog closes. The layout rewrites (import, revert,
 * default layout) first select every field and raise IsDefaultLayoutExecute and/or
 * IsRevertLayoutexecute. They write the new data, call ChangeSelectedState, then clear the
 * selection and lower the flags. The spacing commands wrap each LayoutManager move in a
 * ChangeStateCommand that is pushed onto the panel's undo history.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Dalladex.Database.FormEditor.Interfaces;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;
using Microsoft.Win32;
using Dalladex.Database.FormEditor.Helpers.UndoRedo;
using System.Windows.Controls;
using Dalladex.Database.FormEditor.Converters;
using System.Data.OleDb;
using System.Windows.Controls.Primitives;
using Dalladex.Database.FormEditor.Enums;
using System.Data;
using ColumnData = Dalladex.Database.FormEditor.Models.DataAcess.ColumnData;

namespace Dalladex.Database.FormEditor.ViewModels
{
	public partial class LayoutEditorViewModel : ViewModelBase
	{
		#region Import/Export
		/// <summary>
		/// Replaces field settings with those read from a chosen XML file, matching fields by
		/// ActualColumnName; fields with no match in the file keep their current data, and
		/// cancelling the dialog changes nothing.
		/// </summary>
		private void ImportCommandExecute(object obj)
		{
			var dialog = new OpenFileDialog()
			{
				FileName = "New Record Layout",
				DefaultExt = ".xml",
				Filter = "Xml documents (.xml)|*.xml"
			};
			var result = dialog.ShowDialog();
			if (result == true)
			{
				ObservableCollection<ColumnData> columnDatas = GetColumnDataListFromXml(dialog.FileName);
				// Selecting all makes CurrentSelection cover every field, so the match loops below
				// reach each one.
				PanelsManager.Instance.SelectedPanel.SelectionService.SelectAll();
				IsDefaultLayoutExecute = true;
				IsRevertLayoutexecute = true;

				// Each match gets its own clone rather than the parsed object; if the file holds
				// two entries with the same ActualColumnName, the later one wins because it is
				// assigned last.
				foreach (var item in PanelsManager.Instance.SelectedPanel.CurrentSelection)
				{
					foreach (var columnData in columnDatas)
					{
						if (columnData.ActualColumnName == item.ColumnData.ActualColumnName)
						{
							item.ColumnData = CloneColumndata(columnData);
						}
					}
				}

				// The same copy runs a second time after ChangeSelectedState, now with
				// IsDefaultLayoutExecute lowered but IsRevertLayoutexecute still raised; keep both
				// passes and this flag order together when changing it.
				PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
				IsDefaultLayoutExecute = false;


				foreach (var item in PanelsManager.Instance.SelectedPanel.CurrentSelection)
				{
					foreach (var columnData in columnDatas)
					{
						if (columnData.ActualColumnName == item.ColumnData.ActualColumnName)
						{
							item.ColumnData = CloneColumndata(columnData);
						}
					}
				}
				// ColumnDataList is replaced with a new collection of clones, in selection order,
				// rather than cleared in place.
				ColumnDataList = new ObservableCollection<ColumnData>();
				foreach (var item in PanelsManager.Instance.SelectedPanel.CurrentSelection)
				{
					ColumnDataList.Add(CloneColumndata(item.ColumnData));
				}
				// State is pushed once more before the selection is cleared and the revert flag is
				// lowered last.
				PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
				PanelsManager.Instance.SelectedPanel.SelectionService.ClearSelection();
				IsRevertLayoutexecute = false;
			}
		}

		private void ExportCommandExecute(object obj)
		{
			var dialog = new SaveFileDialog
			{
				FileName = "New Record Layout",
				DefaultExt = ".xml",
				Filter = "Xml documents (.xml)|*.xml"
			};

			// The layout is written in the form Import reads back, and the hosts hear of the saved
			// file through SaveRecord.
			if (dialog.ShowDialog() == true)
			{
				SaveRecordViewToXml(dialog.FileName);
				// The event is raised only when something has subscribed to it.
				if (SaveRecord != null)
				{
					SaveRecord(this, new SaveLayoutArgs(dialog.FileName));
				}
			}
		}
		#endregion

		#region METHODS

		/// <summary>
		/// Restores the field settings held in _revertColumnDataList, following the same two-pass,
		/// flag-guarded sequence as import.
		/// </summary>
		private void RevertLayoutExecute(object obj)
		{
			PanelsManager.Instance.SelectedPanel.SelectionService.SelectAll();
			IsDefaultLayoutExecute = true;
			IsRevertLayoutexecute = true;

				foreach (var item in PanelsManager.Instance.SelectedPanel.CurrentSelection)
				{
					foreach (var columnData in _revertColumnDataList)
					{
						if (columnData.ActualColumnName == item.ColumnData.ActualColumnName)
						{
							item.ColumnData = CloneColumndata(columnData);
						}
					}
				}

				PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
				IsDefaultLayoutExecute = false;

				foreach (var item in PanelsManager.Instance.SelectedPanel.CurrentSelection)
				{
					foreach (var columnData in _revertColumnDataList)
					{
						if (columnData.ActualColumnName == item.ColumnData.ActualColumnName)
						{
							item.ColumnData = CloneColumndata(columnData);
						}
					}
				}

				// Unlike import, ColumnDataList is rebuilt from the revert list itself, so its
				// order follows that list and not the selection.
				ColumnDataList = new ObservableCollection<ColumnData>();
				foreach (var columnData in _revertColumnDataList)
				{
					ColumnDataList.Add(CloneColumndata(columnData));
				}

				// RealBoundsColumnData receives separate clones of the restored data, so later
				// edits to ColumnDataList do not reach it.
				RealBoundsColumnData.Clear();
				foreach (var columnData in ColumnDataList)
				{
					RealBoundsColumnData.Add(CloneColumndata(columnData));
				}

				PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
				PanelsManager.Instance.SelectedPanel.SelectionService.ClearSelection();
				IsRevertLayoutexecute = false;


		}

		/// <summary>
		/// Builds a three-column table, one row per ColumnDataList entry in list order, and shows
		/// it in the modal tab order dialog; nothing is read back from the dialog here.
		/// </summary>
		private void SetTabOrderExecute(object obj)
		{
			DataTable fieldTable = new DataTable();
			fieldTable.Columns.Add("Field Name");
			fieldTable.Columns.Add("Display Name");
			fieldTable.Columns.Add("Visible");
			foreach (var columnData in ColumnDataList)
			{
				// Display Name is left blank when the caption equals the actual name; for example,
				// ActualColumnName "Qty" with ColumnName "Quantity" gives the row ("Qty",
				// "Quantity", "True") for a visible field.
				string displayName = columnData.ActualColumnName == columnData.ColumnName ? "" : columnData.ColumnName;
				fieldTable.Rows.Add(columnData.ActualColumnName, displayName, columnData.IsVisible.ToString());
			}

			TabOrderDialog = new TabOrderDialog(fieldTable)
			{
				ShowInTaskbar = false,
				Owner = LayoutEditorWindow
			};
			TabOrderDialog.ShowDialog();
		}

		private void ResetToDefaultLayoutExecute(object obj)
		{
			// Any answer other than Yes returns before anything is changed.
			MessageBoxResult result = MessageBox.Show(
				"All fields will be reset to their default position and the tab order will be reset to match. Are you sure you want to continue?",
				"Restore Default Layout ", MessageBoxButton.YesNo);

			if (result != MessageBoxResult.Yes)
			{
				return;
			}
			IsDefaultLayoutExecute = true;
			PanelsManager.SelectedPanel.SelectionService.SelectAll();

			// Fields are laid out in two stacks, each starting at Y = 10, in CurrentSelection
			// order.
			double currentTextBoxPosition = 10;
			double currentPictureBoxPosition = 10;

			foreach (var item in PanelsManager.SelectedPanel.SelectionService.CurrentSelection)
			{
				// Non-binary fields stack at X = 10 with a 2-unit gap, 150 high for "Image Path"
				// format and 25 otherwise; for example, text, image path, text land at Y = 10, 37
				// and 189.
				if (item.ColumnData.Type != "Binary")
				{
					item.ColumnData.X = 10;
					item.ColumnData.Y = currentTextBoxPosition;
					item.ColumnData.Height = item.ColumnData.CurrentFormat == "Image Path" ? 150 : 25;
					currentTextBoxPosition = currentTextBoxPosition + item.ColumnData.Height + 2;
				}
				else
				{
					// Binary fields stack at X = 400 with a fixed 405-unit step (Y = 10, 415, 820,
					// ...); their Height is left as it was.
					item.ColumnData.X = 400;
					item.ColumnData.Y = currentPictureBoxPosition;
					currentPictureBoxPosition = currentPictureBoxPosition + 405;
				}
			}

			// RealBoundsColumnData is rebuilt as clones of ColumnDataList after the positions are
			// written.
			RealBoundsColumnData.Clear();
			foreach (var columnData in ColumnDataList)
			{
				RealBoundsColumnData.Add(CloneColumndata(columnData));
			}

			PanelsManager.SelectedPanel.SelectionService.ChangeSelectedState();
			PanelsManager.SelectedPanel.SelectionService.ClearSelection();
			IsDefaultLayoutExecute = false;
		}

		#endregion

		#region COLOR PICKER
		/// <summary>
		/// The four color commands share one rule: a panel must be selected and at least one field
		/// selected on it.
		/// </summary>
		private bool ChooseDataRowBackgroundCanExecute(object obj)
		{
			return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.CurrentSelection.Count >= 1;
		}
		private bool ChooseColumnFontColorCanExecute(object obj)
		{
			return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.CurrentSelection.Count >= 1;
		}
		private bool ChooseColumnBackgroundCanExecute(object obj)
		{
			return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.CurrentSelection.Count >= 1;
		}
		private bool ChooseDataFontColorCanExecute(object obj)
		{
			return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.CurrentSelection.Count >= 1;
		}

		/// <summary>
		/// A null color falls back to white, and that fallback is stored back into the property
		/// before it seeds the picker; the chosen color is handled by the Closed handler attached
		/// below.
		/// </summary>
		private void ChooseDataRowBackgroundExecute(object obj)
		{
			if (DataRowBackground == null)
			{
				DataRowBackground = "#FFFFFF";
			}
			ColorPickerDialog = new ColorPickerDialog(ColorHexConverter.HexToColor(DataRowBackground))
			{
				Owner = LayoutEditorWindow,
				ShowInTaskbar = false
			};
			ColorPickerDialog.Closed += ColorPickerDialogDRb_Closed;
			ColorPickerDialog.ShowDialog();
		}
		/// <summary>
		/// Same as the data row background picker, for the column name row font color with its own
		/// Closed handler.
		/// </summary>
		private void ChooseColumnFontColorExecute(object obj)
		{
			if (ColumnNameRowFontColor == null)
			{
				ColumnNameRowFontColor = "#FFFFFF";
			}
			ColorPickerDialog = new ColorPickerDialog(ColorHexConverter.HexToColor(ColumnNameRowFontColor))
			{
				Owner = LayoutEditorWindow,
				ShowInTaskbar = false
			};
			ColorPickerDialog.Closed += ColorPickerDialogCRF_Closed;
			ColorPickerDialog.ShowDialog();
		}
		/// <summary>
		/// Same pattern, for the column name row background.
		/// </summary>
		private void ChooseColumnBackgroundExecute(object obj)
		{
			if (ColumnNameRowBackground == null)
			{
				ColumnNameRowBackground = "#FFFFFF";
			}
			ColorPickerDialog = new ColorPickerDialog(ColorHexConverter.HexToColor(ColumnNameRowBackground))
			{
				Owner = LayoutEditorWindow,
				ShowInTaskbar = false
			};
			ColorPickerDialog.Closed += ColorPickerDialogCRB_Closed;
			ColorPickerDialog.ShowDialog();
		}
		/// <summary>
		/// Same pattern, for the data row font color.
		/// </summary>
		private void ChooseDataFontColorExecute(object obj)
		{
			if (DataRowFontColor == null)
			{
				DataRowFontColor = "#FFFFFF";
			}
			ColorPickerDialog = new ColorPickerDialog(ColorHexConverter.HexToColor(DataRowFontColor))
			{
				Owner = LayoutEditorWindow,
				ShowInTaskbar = false
			};
			ColorPickerDialog.Closed += ColorPickerDialogDRF_Closed;
			ColorPickerDialog.ShowDialog();
		}

		/// <summary>
		/// Picks the follow-up by selection size: exactly one field goes to OneSelection, more than
		/// one to GroupSelection with the mouse position relative to DrawingCanvas, none to
		/// NoSelection.
		/// </summary>
		private void LeftButtonUpExecute(object obj)
		{
			Point currentPosition = Mouse.GetPosition(DrawingCanvas);

			if (PanelsManager.SelectedPanel.CurrentSelection.Count == 1)
			{
				OneSelection();
				return;
			}
			// Because a count of one has already returned, this branch only runs for two or more
			// fields.
			if (PanelsManager.SelectedPanel.CurrentSelection.Count >= 1)
			{
				GroupSelection(currentPosition);
				return;
			}
			NoSelection();
		}
		#endregion

		#region  Drop-Down List, Default Value
		/// <summary>
		/// Writes SelectedDefaultValue to every selected field, so a group edit overwrites all of
		/// their defaults.
		/// </summary>
		public void DefaultValueChangedExecute(object obj)
		{
			foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
			{
				item.ColumnData.DefaultValue = SelectedDefaultValue;
			}
		}

		public void DropDownListChangedExecute(object obj)
		{
			// Rebuilds the default value choices for the "Drop-Down List" format.
			RefreshDefaultValueList("Drop-Down List");
		}

		private void EditListsExecute(object obj)
		{
			// Opens the list editor on the current DropDownListDatas; the edited collection is
			// taken back in the Closed handler.
			DropDownListsSetup = new DropDownListsSetup(DropDownListDatas)
			{
				ShowInTaskbar = false,
				Owner = LayoutEditorWindow
			};
			DropDownListsSetup.Closed += DropDownListsSetup_Closed;
			DropDownListsSetup.ShowDialog();
		}

		private void DropDownListsSetup_Closed(object sender, EventArgs e)
		{
			// The current choices are captured before the lists are reloaded so they can be
			// restored if they still exist.
			string currentSelectedDropDownList = SelectedDropDownList;
			string currentSelectedUnBoundList = SelectedDefaultValue;
			DropDownListDatas = DropDownListsSetup.GetDropDownListDataCollection();
			RefreshDropDownList(DropDownListDatas);

			if (DropDownList.Contains(currentSelectedDropDownList))
			{
				SelectedDropDownList = currentSelectedDropDownList;
			}
			else
			{
				// Falls back to the first list; this indexing needs DropDownList to hold at least
				// one entry.
				SelectedDropDownList = DropDownList[0];
			}

			// With no default values the selected default is left unchanged; otherwise the old
			// value is kept if present, or else the first value is used.
			if (DefaultValueList.Count > 0)
			{
				SelectedDefaultValue = DefaultValueList.Contains(currentSelectedUnBoundList) ? currentSelectedUnBoundList : DefaultValueList[0];
			}
		}

		#endregion

		#region DataStyle
		/// <summary>
		/// Writes Caption as the ColumnName of every selected field, then pushes the change through
		/// ChangeSelectedState.
		/// </summary>
		private void CaptionChangedExecute(object obj)
		{
			foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
			{
				item.ColumnData.ColumnName = Caption;
			}
			PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
		}

		/// <summary>
		/// The style setters below each copy one selected value onto every selected field; their
		/// CanExecute methods always return true.
		/// </summary>
		public void TimeStyleListChangedExecute(object obj)
		{
			foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
			{
				item.ColumnData.TimeStyle = SelectedTimeStyle;
			}
		}

		private void TimeStyleEnabledCheckedExecute(object obj)
		{
			foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
			{
				item.ColumnData.IsTimeAvailable = IsTimeStyleEnabled;
			}
		}

		private void DateAvailableCheckedExecute(object obj)
		{
			foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
			{
				item.ColumnData.IsDateAvailable = IsDateStyleEnabled;
			}
		}

		public void DateStyleListChangedExecute(object obj)
		{
			foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
			{
				item.ColumnData.DateStyle = SelectedDateStyle;
			}
		}

		public void BooleanFormatStyleChangedExecute(object obj)
		{
			foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
			{
				item.ColumnData.BooleanFormatStyle = SelectedBooleanFormatStyle;
			}
		}

		private bool BooleanFormatStyleChangedCanExecute(object obj)
		{
			return true;
		}

		public void NumericFormatStyleChangedExecute(object obj)
		{
			foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
			{
				item.ColumnData.NumericFormatStyle = SelectedNumericFormatStyle;
			}
		}

		private bool NumericFormatStyleChangedCanExecute(object obj)
		{
			return true;
		}

		private void TextFormatStyleChangedExecute(object obj)
		{
			foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
			{
				item.ColumnData.TextFormatStyle = SelectedTextFormatStyle;
			}
		}

		private bool TextFormatStyleChangedCanExecute(object obj)
		{
			return true;
		}


		/// <summary>
		/// The dialog receives a clone of the first selected field, so its edits reach the canvas
		/// only through the Closed handler. At least one field must be selected, because the method
		/// reads CurrentSelection[0] while SettingsCommandCanExecute always returns true.
		/// </summary>
		private void SettingsCommandExecute(object obj)
		{
			ColumnData columnData = CloneColumndata(PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData);

			//Picture Field
			if (SelectedFormat == "Binary image")
			{
				// Only "Binary image" and "Image Path" formats open a dialog; any other format
				// does nothing.
				BinaryFieldSetup = new BinaryFieldSetup(columnData)
				{
					ShowInTaskbar = false,
					Owner = LayoutEditorWindow
				};
				BinaryFieldSetup.Closed += binaryFieldSetup_Closed;
				BinaryFieldSetup.ShowDialog();
			}

			//Image Path
			if (SelectedFormat == "Image Path")
			{
				ImagePathSetup = new ImagePathSetup(columnData)
				{
					ShowInTaskbar = false,
					Owner = LayoutEditorWindow
				};
				ImagePathSetup.Closed += imagePathSetup_Closed;
				ImagePathSetup.ShowDialog();
			}
		}

		/// <summary>
		/// If the dialog saved, the selected field gets a clone of the dialog's data.
		/// </summary>
		void imagePathSetup_Closed(object sender, EventArgs e)
		{
			if (ImagePathSetup.SaveData)
			{
				PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData = CloneColumndata(ImagePathSetup.CurrentColumnData);
			}

			// The list is rebuilt even when nothing was saved. Entries whose ColumnName matches
			// the selected field are replaced by that field's ColumnData object itself, so both
			// places share it; matching uses the name after the update.
			ObservableCollection<ColumnData> columnDatas = new ObservableCollection<ColumnData>();
			foreach (var item in ColumnDataList)
			{
				columnDatas.Add(item.ColumnName == PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.ColumnName ? PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData : item);
			}
			ColumnDataList = columnDatas;
		}

		/// <summary>
		/// Same as the image path handler, using BinaryFieldSetup.ColumnData.
		/// </summary>
		void binaryFieldSetup_Closed(object sender, EventArgs e)
		{
			if (BinaryFieldSetup.SaveData)
			{
				PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData = CloneColumndata(BinaryFieldSetup.ColumnData);
			}

			ObservableCollection<ColumnData> columnDatas = new ObservableCollection<ColumnData>();
			foreach (var item in ColumnDataList)
			{
				columnDatas.Add(item.ColumnName == PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData.ColumnName ? PanelsManager.SelectedPanel.CurrentSelection[0].ColumnData : item);
			}
			ColumnDataList = columnDatas;
		}

		private bool SettingsCommandCanExecute(object obj)
		{
			return true;
		}

		/// <summary>
		/// IsFormatChangedExecute stays raised for the whole update. The format is written to every
		/// selected field, then passed to ChangeFormat and pushed through ChangeSelectedState.
		/// </summary>
		public void DataFormatChangedExecute(object obj)
		{
			IsFormatChangedExecute = true;
			foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
			{
				item.ColumnData.CurrentFormat = SelectedFormat;
			}
			ChangeFormat(SelectedFormat);
			PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();

			if (SelectedColumnData != null)
			{
				RefreshDefaultValueList(SelectedColumnData.CurrentFormat);
				// "No Format" hides only the save-formatted option and leaves default value
				// visibility as it was. "Image Path" hides both, and every other format shows
				// both.
				switch (SelectedColumnData.CurrentFormat)
				{
					case "No Format":
						{
							IsSaveFormattedDataVisible = false;
							break;
						}
					case "Image Path":
						{
							IsSaveFormattedDataVisible = false;
							IsDefaultValueControlsVisible = false;
							break;
						}
					default:
						{
							IsSaveFormattedDataVisible = true;
							IsDefaultValueControlsVisible = true;
							break;
						}
				}
			}
			IsFormatChangedExecute = false;
		}

		private bool DataFormatChangedCanExecute(object obj)
		{
			return true;
		}

		private void DataFontStyleChangedExecute(object obj)
		{
			// Skipped while the selection is grouped, so grouped fields keep their data font
			// style.
			if (!_isGrouped)
			{
				foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
				{
					item.ColumnData.DataFontStyle = SelectedDataFontStyle;
				}
			}
		}

		private bool DataFontStyleChangedCanExecute(object obj)
		{
			return true;
		}
		/// <summary>
		/// While not grouped, ChangeSelectedState runs once per field inside the loop and once more
		/// after it. When grouped, only the final call runs.
		/// </summary>
		private void PositionStyleChangedexecute(object obj)
		{
			if (!_isGrouped)
			{
				foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
				{
					item.ColumnData.PositionStyle = SelectedPositionStyle;
					PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
				}
			}
			PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
		}

		private bool PositionStyleChangedCanExecute(object obj)
		{
			return true;
		}

		public void FontStyleChangedExecute(object obj)
		{
			// Not applied while grouped, but ChangeSelectedState runs either way.
			if (!_isGrouped)
			{
				foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
				{
					item.ColumnData.FontStyle = SelectedFontStyle;
				}
			}

			PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
		}

		private bool FontStyleChangedCanExecute(object obj)
		{
			return true;
		}

		/// <summary>
		/// Selects the field whose ColumnName matches the combo box choice, mirrors its name into
		/// Caption, then refreshes the single-field view through OneSelection.
		/// </summary>
		private void ColumnDataNameChangedExecute(object obj)
		{

			if (SelectedColumnData != null)
			{
				PanelsManager.Instance.SelectedPanel.SelectionService.SelectOnComboxChanged(SelectedColumnData.ColumnName);
				Caption = SelectedColumnData.ColumnName;
				OneSelection();
			}
		}

		private bool ColumnDataNameChangedCanExecute(object obj)
		{
			return true;
		}
		#endregion

		#region EqualSpacing
		/// <summary>
		/// The command is built from the boxes before LayoutManager moves them, and NewState is
		/// called only after the move. Changing this order changes what the undo history holds.
		/// </summary>
		private void IncreaseHorizontalSpacingExecute(object obj)
		{
			var selectedBoxList = PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList();
			var changeStateCommand = new ChangeStateCommand(new ObservableCollection<IBox>(selectedBoxList.ToList()));
			LayoutManager.IncreaseHorizontalSpacing(PanelsManager.SelectedPanel.ActiveItem, selectedBoxList);
			changeStateCommand.NewState();
			PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(changeStateCommand);
		}
		/// <summary>
		/// The spacing commands are enabled only when more than one field is selected.
		/// </summary>
		private bool IncreaseHorizontalSpacingCanExecute(object obj)
		{
			return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.CurrentSelection != null && PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
		}

		/// <summary>
		/// Same snapshot, move, record sequence, decreasing horizontal spacing.
		/// </summary>
		private void DecreaseHorizontalSpacingExecute(object obj)
		{
			var selectedBoxList = PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList();
			var changeStateCommand = new ChangeStateCommand(new ObservableCollection<IBox>(selectedBoxList.ToList()));
			LayoutManager.DecreaseHorizontalSpacing(PanelsManager.SelectedPanel.ActiveItem, selectedBoxList);
			changeStateCommand.NewState();
			PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(changeStateCommand);
		}

		private bool DecreaseHorizontalSpacingCanExecute(object obj)
		{
			return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.CurrentSelection != null && PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
		}

		/// <summary>
		/// Same sequence, removing horizontal spacing between the selected boxes.
		/// </summary>
		private void RemoveHorizontalSpacingExecute(object obj)
		{
			var selectedBoxList = PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList();
			var changeStateCommand = new ChangeStateCommand(new ObservableCollection<IBox>(selectedBoxList.ToList()));
			LayoutManager.RemoveHorizontalSpacing(PanelsManager.SelectedPanel.ActiveItem, selectedBoxList);
			changeStateCommand.NewState();
			PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(changeStateCommand);
		}

		private bool RemoveHorizontalSpacingCanExecute(object obj)
		{
			return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.CurrentSelection != null && PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
		}

		/// <summary>
		/// Same sequence, making horizontal spacing equal.
		/// </summary>
		private void MakeHorizontalSpacingEqualExecute(object obj)
		{
			var selectedBoxList = PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList();
			var changeStateCommand = new ChangeStateCommand(new ObservableCollection<IBox>(selectedBoxList.ToList()));
			LayoutManager.MakeHorizontalSpacingEqual(PanelsManager.SelectedPanel.ActiveItem, selectedBoxList);
			changeStateCommand.NewState();
			PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(changeStateCommand);
		}

		private bool MakeHorizontalSpacingEqualCanExecute(object obj)
		{
			return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.CurrentSelection != null && PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
		}

		/// <summary>
		/// Same sequence, increasing vertical spacing.
		/// </summary>
		private void IncreaseVerticalSpacingExecute(object obj)
		{
			var selectedBoxList = PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList();
			var changeStateCommand = new ChangeStateCommand(new ObservableCollection<IBox>(selectedBoxList.ToList()));
			LayoutManager.IncreaseVerticalSpacing(PanelsManager.SelectedPanel.ActiveItem, selectedBoxList);
			changeStateCommand.NewState();
			PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(changeStateCommand);
		}
		private bool IncreaseVerticalSpacingCanExecute(object obj)
		{
			return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.CurrentSelection != null && PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
		}

		/// <summary>
		/// Same sequence, decreasing vertical spacing.
		/// </summary>
		private void DecreaseVerticalSpacingExecute(object obj)
		{
			var selectedBoxList = PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList();
			var changeStateCommand = new ChangeStateCommand(new ObservableCollection<IBox>(selectedBoxList.ToList()));
			LayoutManager.DecreaseVerticalSpacing(PanelsManager.SelectedPanel.ActiveItem, selectedBoxList);
			changeStateCommand.NewState();
			PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(changeStateCommand);
		}

		private bool DecreaseVerticalSpacingCanExecute(object obj)
		{
			return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.CurrentSelection != null && PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
		}
		#endregion
	}
}
