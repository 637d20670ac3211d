/*
 * Base dialog for picking rows from a grid that a subclass supplies by overriding
 * GetSelectableGrid. Every button property reads the grid's SelectionMode. When it is not None,
 * the dialog shows Принять/Отмена, enables and shows OK, and returns the selected rows. When it is
 * None, each property falls back to a *WhenNotSelectable member that a subclass overrides. The
 * grid's SelectionChanged keeps CustomError set while nothing is selected, and the grid's
 * RowSelected event finishes with that row at once.
 */
using System;
using System.Windows;
using solbeBex.Client.Presentation.BaseControl.DialogMessage;
using solbeBex.Client.Presentation.Controls;
using solbeBex.Client.Utility;

namespace solbeBex.Client.Presentation.BaseControl.Selection
{
    public class SelectControl : DialogControl
    {
        #region Selectable Grids

        /// <summary>
        /// Each call removes the handlers before adding them, so setting SelectionMode to a
        /// non-None value more than once still raises the selection events once per row.
        /// </summary>
        protected void BindGrid()
        {
            var grid = TryGetSelectableGrid();
            grid.SelectionChanged -= Grid_SelectionChanged;
            grid.SelectionChanged += Grid_SelectionChanged;
            grid.RowSelected -= Grid_RowSelected;
            grid.RowSelected += Grid_RowSelected;
            // Sets CustomError straight away, so the dialog reflects the grid's current selection
            // before the grid raises any event.
            UpdateHasSelection();
        }

        private void Grid_SelectionChanged(object sender, EventArgs args)
        {
            UpdateHasSelection();
        }

        /// <summary>
        /// A row picked in the grid finishes the dialog with just that row. In MultiRow it is
        /// wrapped in a one-element array, so the receiver gets the same shape as from OK; any
        /// other mode takes the single-row path.
        /// </summary>
        private void Grid_RowSelected(object sender, RowSelectedEventArgs args)
        {
            switch (SelectionMode)
            {
                case GridSelectionMode.MultiRow:
                    InvokeMultiDataSelected(new object[] { args.RowObject });
                    return;
                case GridSelectionMode.SingleRow:
                default:
                    InvokeDataSelected(args.RowObject);
                    return;
            }
        }

        public override bool AutoSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Both null and an empty array count as no selection, and the error text is cleared only
        /// when at least one row is selected.
        /// </summary>
        private void UpdateHasSelection()
        {
            var grid = TryGetSelectableGrid();
            var selectedRows = grid.GetSelectedRows();
            if (selectedRows == null || selectedRows.Length == 0)
                CustomError = "Необходимо выбрать записи";
            else
                CustomError = null;
        }

        /// <summary>
        /// Режим выбора данных
        /// </summary>
        public GridSelectionMode SelectionMode
        {
            get
            {
                // The mode is not stored here; the grid owns it, so each read calls
                // GetSelectableGrid again.
                return TryGetSelectableGrid().SelectionMode;
            }
            set
            {
                TryGetSelectableGrid().SelectionMode = value;
                // Handlers are attached only for a selectable mode, so a control that stays in
                // None never subscribes to the grid's events.
                if (value != GridSelectionMode.None)
                    BindGrid();
            }
        }

        /// <summary>
        /// Получить таблицу для выбираемых данных
        /// </summary>
        /// <remarks>Переопределить этот метод, и в нём вернуть таблицу с выбираемыми данными.</remarks>
        public virtual ISelectableGrid GetSelectableGrid()
        {
            throw new NotImplementedException("Необходимо переопределить GetSelectableGrid");
        }

        /// <summary>
        /// Wraps the virtual getter so callers fail at once: NullReferenceException when the
        /// override returns null, and NotImplementedException when there is no override.
        /// </summary>
        public ISelectableGrid TryGetSelectableGrid()
        {
            var selectableGrid = GetSelectableGrid();
            if (selectableGrid == null)
                throw new NullReferenceException("Необходимо указать существующую таблицу ISelectableGrid");
            return selectableGrid;
        }

        #endregion

        #region Selectable buttons

        /// <summary>
        /// In a selectable mode the standard buttons are always enabled; otherwise
        /// IsStandartOkCancelEnabledWhenNotSelectable decides, and it is false by default.
        /// </summary>
        public override bool IsStandartOkCancelEnabled
        {
            get
            {
                if (SelectionMode != GridSelectionMode.None)
                    return true;
                return IsStandartOkCancelEnabledWhenNotSelectable;
            }
        }

        /// <summary>
        /// Defaults for None mode: OK is hidden, and the captions come from DialogControl's own
        /// OkContent and CancelContent.
        /// </summary>
        public virtual bool IsOkVisibleWhenNotSelectable { get { return false; } }

        public virtual object CancelContentWhenNotSelectable { get { return base.CancelContent; } }

        public virtual object OkContentWhenNotSelectable { get { return base.OkContent; } }

        public override object OkContent
        {
            get
            {
                if (SelectionMode != GridSelectionMode.None)
                    return "Принять";
                return OkContentWhenNotSelectable;
            }
        }

        public override object CancelContent
        {
            get
            {
                if (SelectionMode != GridSelectionMode.None)
                    return "Отмена";
                return CancelContentWhenNotSelectable;
            }
        }

        public override bool IsOkVisible
        {
            get
            {
                if (SelectionMode != GridSelectionMode.None)
                    return true;
                return IsOkVisibleWhenNotSelectable;
            }
        }

        /// <summary>
        /// Данные когда нет выбора данных.
        /// </summary>
        /// <remarks>Переопределите этот метод, и в нём вы располагаете функционал.</remarks>
        public virtual bool IsStandartOkCancelEnabledWhenNotSelectable
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Данные когда нет выбора данных.
        /// </summary>
        /// <remarks>Переопределите этот метод, и в нём вы располагаете функционал.</remarks>
        public virtual void OkClickedWhenNotSelectable()
        {
            throw new NotImplementedException("Необходимо переопределить OkCLickedWhenNotSelectable");
        }

        /// <summary>
        /// In None mode the subclass handles OK entirely. Otherwise, SingleRow returns the first
        /// selected row and MultiRow returns the whole array.
        /// </summary>
        public override void OkClicked()
        {
            if (SelectionMode == GridSelectionMode.None)
            {
                OkClickedWhenNotSelectable();
                return;
            }
            var grid = TryGetSelectableGrid();
            var selectedRows = grid.GetSelectedRows();
            // With nothing selected no result is raised; UpdateHasSelection sets CustomError
            // instead. On this path GetSelectedRows must return an array, not null.
            if (selectedRows.Length == 0)
            {
                UpdateHasSelection();
                return;
            }
            switch (SelectionMode)
            {
                case GridSelectionMode.None:
                    OkClickedWhenNotSelectable();
                    return;
                case GridSelectionMode.SingleRow:
                    InvokeDataSelected(selectedRows[0]);
                    return;
                case GridSelectionMode.MultiRow:
                    InvokeMultiDataSelected(selectedRows);
                    return;
            }
        }

        #endregion
    }
}
