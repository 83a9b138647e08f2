using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace DorneZa.SimLauncherX.Common
{
    /// <summary>
    /// The keys of the program's grids: Enter commits the cell being edited and stays on its row,
    /// every other key does what the grid's default provider does.
    /// </summary>
    public class GridCustomKeyboardCommandProvider : DefaultKeyboardCommandProvider
    {
        private readonly RadGridView grid;

        public GridCustomKeyboardCommandProvider(RadGridView grid)
            : base(grid)
        {
            this.grid = grid;
        }

        public override IEnumerable<ICommand> ProvideCommandsForKey(Key key)
        {
            if (key == Key.Enter)
            {
                return new List<ICommand> { new RelayCommand(() => grid.CommitEdit()) };
            }

            return base.ProvideCommandsForKey(key);
        }
    }
}
