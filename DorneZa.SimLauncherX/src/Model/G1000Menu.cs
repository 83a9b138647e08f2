namespace DorneZa.SimLauncherX.Model
{
    using System.Collections.Generic;

    /// <summary>
    ///     The twelve soft keys of a G1000 display. A null slot is a blank key.
    /// </summary>
    public class G1000Menu
    {
        public G1000Menu(List<G1000MenuItem> menuItems)
        {
            this.MenuItems = menuItems;
            for (int i = 0; i < menuItems.Count; i++)
            {
                if (menuItems[i] == null)
                {
                    menuItems[i] = new G1000MenuItem() { Text = string.Empty, IsEnabled = false, IsToggle = false };
                }

                menuItems[i].Menu = this;
                if (menuItems[i].SubMenu != null)
                {
                    menuItems[i].SubMenu.ParentMenu = this;
                }
            }
        }

        public List<G1000MenuItem> MenuItems { get; private set; }

        /// <summary>
        ///     The menu a BACK key returns to.
        /// </summary>
        public G1000Menu ParentMenu { get; set; }

        public G1000MenuItem this[int index]
        {
            get { return this.MenuItems[index]; }
        }
    }
}
