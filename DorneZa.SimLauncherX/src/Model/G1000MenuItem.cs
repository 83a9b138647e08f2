namespace DorneZa.SimLauncherX.Model
{
    using System.Collections.Generic;
    using GalaSoft.MvvmLight;

    /// <summary>
    ///     One soft key of a G1000 menu: it opens a submenu, or toggles, or checks itself within its group, or cycles
    ///     through its values.
    /// </summary>
    public class G1000MenuItem : ObservableObject
    {
        public const string TextPropertyName = "Text";

        private string text;

        public string Text
        {
            get { return this.text; }

            set
            {
                if (this.text == value)
                {
                    return;
                }

                this.RaisePropertyChanging(TextPropertyName);
                this.text = value;
                this.RaisePropertyChanged(TextPropertyName);
            }
        }

        public const string IsCheckedPropertyName = "IsChecked";

        private bool isChecked;

        public bool IsChecked
        {
            get { return this.isChecked; }

            set
            {
                if (this.isChecked == value)
                {
                    return;
                }

                this.RaisePropertyChanging(IsCheckedPropertyName);
                this.isChecked = value;
                this.RaisePropertyChanged(IsCheckedPropertyName);
            }
        }

        public bool IsEnabled { get; set; } = true;

        public bool IsToggle { get; set; } = true;

        public bool IsCycleButton { get; set; }

        private List<string> cycleValues;

        /// <summary>
        ///     The values a cycle button steps through; it shows the first one.
        /// </summary>
        public List<string> CycleValues
        {
            get { return this.cycleValues; }

            set
            {
                this.cycleValues = value;
                if (value != null && value.Count > 0)
                {
                    this.Text = value[0];
                }
            }
        }

        /// <summary>
        ///     Keys of one group in a menu are checked one at a time.
        /// </summary>
        public string MenuItemGroup { get; set; }

        /// <summary>
        ///     The menu that holds this key.
        /// </summary>
        public G1000Menu Menu { get; set; }

        private G1000Menu subMenu;

        public G1000Menu SubMenu
        {
            get { return this.subMenu; }

            set
            {
                this.subMenu = value;
                if (value != null && this.Menu != null)
                {
                    value.ParentMenu = this.Menu;
                }
            }
        }

        public void Execute(object parameter)
        {
            if (this.IsCycleButton && this.cycleValues != null && this.cycleValues.Count > 0)
            {
                this.Text = this.cycleValues[(this.cycleValues.IndexOf(this.text) + 1) % this.cycleValues.Count];
            }
            else if (this.MenuItemGroup != null && this.Menu != null)
            {
                foreach (G1000MenuItem item in this.Menu.MenuItems)
                {
                    if (item.MenuItemGroup == this.MenuItemGroup)
                    {
                        item.IsChecked = item == this;
                    }
                }
            }
            else if (this.IsToggle)
            {
                this.IsChecked = !this.isChecked;
            }
        }
    }
}
